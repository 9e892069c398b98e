/*
 * Computes a median of the non-null values fed to it, averaging the two middle values when there
 * are two. Base creates the value list, Combine appends each non-null Value2, and Finish reads the
 * middle values, writes the answer into Value1 and discards the list, so the calls must come in
 * that order.
 */
namespace LorviRa
{
    public class aggAverageMedian : clsAggregation
    {
        public override string Name()
        {
            return ("Average Median");
        }
        public override string Description()
        {
            return ("Selects the median number in a list, resolving ties by taking the mean of the two medians.");
        }
        public override string Key()
        {
            return ("AVERAGEMEDIAN");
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
                // Values are added with a null weight, unlike the weighted aggregations, which
                // pass 1.
                cCol.Add((double)Value2, null);            
            }
        }
        public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            object[] Values;

            Values = cCol.GetMidValues();
            if (Values == null) { Value1 = (null); }
            else
            {
                if (Values.Length > 1)
                {
                    // Two middle values are averaged: middle values 4 and 6 give 5.
                    Value1 = (((double)Values[0] + (double)Values[1]) / 2);
                }
                else
                {
                    Value1 = ((double)Values[0]);
                }
            }
            cCol.Clear();
            // Nulling the reference means a later Combine or Finish needs a new Base call first.
            cCol = null;
        }
    }
}
