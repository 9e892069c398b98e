/*
 * Supplies an aggregation whose Base gives no starting value, whose SingleValue turns any value
 * into 1, and whose Combine keeps a running sum. The total therefore grows by 1 for each single
 * value and by the whole amount of each result combined in, and Finish leaves it unchanged.
 */
namespace LorviRa
{
    public class aggDistinct:clsAggregation
    {
        public override string Name()
        {
            return "Distinct Count";
        }

        public override string Description()
        {
            return "Calculations to count the number of distinct values.";
        }

        public override string Key()
        {
            return "DISTINCT";
        }

        public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
        {
            return null;
        }

        public override object SingleValue(ctcDirection bDirection, object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
        {
            // The base value is ignored, so null and 0 give 1 like any other value.
            return 1d;

        }

        public override void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            bFlag = false;
            // A null on either side counts as absent: a null total takes Value2, and a null Value2
            // leaves the total as it is. Example: null plus 1 is 1, and plus 1 again is 2.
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
                    Value1 = ((double)Value1) + ((double)Value2);
                }
                
            }
        }

        public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
        }
    }
}
