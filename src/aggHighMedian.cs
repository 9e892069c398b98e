/*
 * Computes a median of the non-null values, taking the larger of the two middle values when there
 * are two. Base creates the list, Combine adds each non-null Value2 with a null weight, and Finish
 * reads the middle values, writes the choice to Value1, then clears and drops the list.
 */
namespace LorviRa
{
    public class aggHighMedian : clsAggregation
    {
        public override string Name()
        {
            return ("High Median");
        }
        public override string Description()
        {
            return ("Selects the median number in a list, resolving ties by taking the high median.");
        }
        public override string Key()
        {
            return ("HIGHMEDIAN");
        }
        public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
        {
            cCol = new colWeightedList(true);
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
                cCol.Add((double)Value2, null);            
            }
        }
        public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            object[] Values;

            Values = cCol.GetMidValues();
            // A null from GetMidValues gives a null result instead of reaching the casts below.
            if (Values == null) { Value1 = (null); }
            else
            {
                if (Values.Length > 1)
                {
                    // The two values are compared rather than assumed ordered: middle values 6 and
                    // 4 give 6, as do 4 and 6.
                    if ((double)Values[0] > (double)Values[1])
                    {
                        Value1 = ((double)Values[0]);
                    }
                    else
                    {
                        Value1 = ((double)Values[1]);
                    }
                }
                else
                {
                    Value1 = ((double)Values[0]);
                }
            }
            cCol.Clear();
            // After this the list is gone, so another run needs Base again.
            cCol = null;
        }
    }
}
