/*
 * Finds the most heavily weighted value among the non-null inputs and, when several share the top
 * weight, returns the smallest. Base creates a weighted list, Combine adds each non-null Value2
 * with weight 1, and Finish asks the list for its highest-weighted values, reduces them to one
 * answer in Value1, then clears and drops the list.
 */
namespace LorviRa
{
    public class aggLowMode : clsAggregation
    {
        public override string Name()
        {
            return ("Low Mode");
        }
        public override string Description()
        {
            return ("Selects the mode in a unique set, resolving ties taking the low value.");
        }
        public override string Key()
        {
            return ("LOWMODE");
        }
        public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
        {
            cCol = new colWeightedList();
            return (null);
        }
        public object SingleValue(ctcDirection bDirection, ref object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
        {
            return (dBaseVal);
        }
        public override void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            bFlag = false;
            if (Value2 != null)
            {
                cCol.Add((double)Value2, 1d);            
            }
        }
        public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            object[] Modes;
            
            // A null from GetHighWeightedValues yields a null result.
            Modes = cCol.GetHighWeightedValues();
            if (Modes == null) { Value1 = (null); }
            else
            {
                if (Modes.Length > 1)
                {
                    // Value1 is reset so the first mode seeds the minimum search instead of any
                    // value left from earlier calls.
                    Value1 = (null);
                    foreach (object v in Modes)
                    {
                        if (Value1 == null)
                        {
                            Value1 = ((double)v);
                        }
                        else
                        {
                            // Keeps the smallest mode: tied modes 7, 3 and 5 end as 3.
                            if ((double)v < (double)Value1)
                            {
                                Value1 = ((double)v);
                            }
                        }
                    }
                }
                else
                {
                    Value1 = ((double)Modes[0]);
                }
            }
            cCol.Clear();
            cCol = null;
        }
    }
}
