/*
 * Keeps the most recent non-null value seen, holding the running result directly in Value1 with no
 * list. Combine overwrites Value1 whenever Value2 is non-null, and Finish has nothing left to do.
 */
namespace LorviRa
{
    public class aggClose : clsAggregation
    {
        public override string Name()
        {
            return ("Close");
        }
        public override string Description()
        {
            return ("Selects the ending numerical value.");
        }
        public override string Key()
        {
            return ("CLOSE");
        }
        public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
        {
            return (null);
        }
        public object SingleValue(ctcDirection bDirection, ref object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
        {
            return (dBaseVal);
        }
        public override void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            bFlag = false;
            // A null Value2 never replaces a value already held: feeding 5, null, 8 ends at 8, and
            // feeding 5 then null ends at 5.
            if (Value1 == null)
            {
                if (Value2 == null) { Value1 = (null); }
                else { Value1 = ((double)Value2); }
            }
            else
            {
                if (Value2 != null)
                {
                    Value1 = ((double)Value2);
                }
            }
        }
        /// <summary>
        /// Empty because Combine already leaves the answer in Value1.
        /// </summary>
        public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
        }
    }
}
