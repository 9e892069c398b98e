/*
 * Picks a middle value from values stored with weights, using the weights to break a two-way tie.
 * Base makes a weighted list, Combine adds each non-null Value2 with weight 1, and Finish asks the
 * list for its middle values and their weights, writes the choice into Value1, then clears and
 * drops the list.
 */
namespace LorviRa
{
    public class aggAverageWeightedMedian : clsAggregation
    {
        public override string Name()
        {
            return ("Average Weighted Median");
        }
        public override string Description()
        {
            return ("Selects the median number in a unique set, resolving ties by considering the mode of the two, or as a last resort taking the mean of the two medians.");
        }
        public override string Key()
        {
            return ("AVERAGEWEIGHTEDMEDIAN");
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
                // Each occurrence contributes weight 1; Finish later compares the weights
                // GetWeight reports for the two middle values.
                cCol.Add((double)Value2, 1d);            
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
                    object[] Weights;
                    Weights = new object[2];
                    Weights[0] = cCol.GetWeight((double)Values[0]);
                    Weights[1] = cCol.GetWeight((double)Values[1]);
                    // The heavier middle value wins: weights 3 and 1 select the first value.
                    if ((double)Weights[0] > (double)Weights[1])
                    {
                        Value1 = ((double)Values[0]);
                    }
                    else if ((double)Weights[1] > (double)Weights[0])
                    {
                        Value1 = ((double)Values[1]);
                    }
                    else
                    {
                        // Equal weights fall back to the mean: middle values 2 and 8 with equal
                        // weight give 5.
                        Value1 = (((double)Values[0] + (double)Values[1]) / 2);
                    }
                }
                else
                {
                    // A single middle value is returned unchanged.
                    Value1 = ((double)Values[0]);
                }
            }
            cCol.Clear();
            cCol = null;
        }
    }
}
