/*
 * Supplies an aggregation that multiplies values together: Base gives no starting value, Combine
 * multiplies the running product by each new value, and Finish leaves the product as it is.
 */
namespace LorviRa
{
    public class aggMultiply:clsAggregation
    {
        public override string Name()
        {
            return "Multiply";
        }

        public override string Description()
        {
            return "Combines values with multiplication.";
        }

        public override string Key()
        {
            return "MULTIPLY";
        }

        public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
        {
            // Null is used here instead of 1, so the product stays null until a value arrives.
            return null;
        }

        public object SingleValue(ctcDirection bDirection, ref object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
        {
            return dBaseVal;

        }

        public override void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            bFlag = false;
            // Nulls are skipped, and the first non-null value starts the product. Example: null,
            // then 2, then 3, then null gives 6, and no values at all leave null rather than 1.
            if (Value1 == null)
            {
                if (Value2 == null)
                {
                    Value1 = null;
                }
                else
                {
                    Value1 = (double)Value2;
                }
            }
            else
            {
                if (Value2 == null)
                {
                    Value1 = (double)Value1;
                }
                else
                {
                    Value1 = ((double)Value1) * ((double)Value2);
                }

            }
        }

        public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
        }
    }
}
