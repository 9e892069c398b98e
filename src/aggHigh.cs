/*
 * Tracks the largest non-null value seen, keeping the running maximum in Value1 across Combine
 * calls; Base returns null as the starting value and Finish adds nothing.
 */
namespace LorviRa
{
    public class aggHigh : clsAggregation
    {
        public override string Name()
        {
            return ("High");
        }
        public override string Description()
        {
            return ("Selects the highest numerical value.");
        }
        public override string Key()
        {
            return ("HIGH");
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
            // The first non-null value seeds the maximum; until then Value1 stays null.
            if (Value1 == null)
            {
                if (Value2 == null) { Value1 = (null); }
                else { Value1 = ((double)Value2); }
            }
            else
            {
                // A null Value2 leaves the current maximum in place, stored again as a double.
                if (Value2 == null) { Value1 = ((double)Value1); }
                else
                {
                    // Strict comparison keeps the held value on ties; with Value1 at 4, a Value2
                    // of 9 replaces it and a Value2 of 2 does not.
                    if ((double)Value2 > (double)Value1)
                    {
                        Value1 = ((double)Value2);
                    }
                }
            }
        }
        public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
        }
    }
}
