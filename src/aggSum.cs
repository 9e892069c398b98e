/*
 * Keeps a running total in Value1 as Combine is called for each value. No list is needed, so Base
 * returns null without touching cCol, and Finish leaves Value1 as it is.
 */
namespace LorviRa
{
    public class aggSum : clsAggregation
    {
        public override string Name()
        {
            return "Sum";
        }
        public override string Description()
        {
            return "Combines values with addition.";
        }
        public override string Key()
        {
            return "SUM";
        }


        public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
        {
            return null;
        }
        public object SingleValue(ctcDirection bDirection, ref object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
        {
            return dBaseVal;
        }
        /// <summary>
        /// Value1 stays null until the first non-null Value2 arrives, and later nulls are skipped.
        /// Trace: start with Value1 = null; Value2 = 3 gives 3; Value2 = 4 gives 7; Value2 = null
        /// leaves 7. Both values are unboxed as double, so any other boxed type throws
        /// InvalidCastException.
        /// </summary>
        public override void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            bFlag = false;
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
                    Value1 = (double)Value1 + (double)Value2;
                }
            }
        }
        public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            
        }
    }
}
