/*
 * Picks a middle value from every value combined into a weighted list. Base puts a fresh list into
 * the caller's cCol, Combine adds each non-null Value2 with weight 1, and Finish reads the middle
 * values, chooses one and drops the list. Base must run before Combine and Finish, since both use
 * the list it creates.
 */
namespace LorviRa
{
    public class aggLowWeightedMedian:clsAggregation
    {
        public override string Name()
        {
            return "Low Weighted Median";
        }

        public override string Description()
        {
            return "Selects the median number in a unique set, resolving ties by considering the mode of the two, or as a last resort taking the low median.";
        }

        public override string Key()
        {
            return "LOWWEIGHTEDMEDIAN";
        }

        public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
        {
            cCol = new colWeightedList();
            return null;
        }

        public object SingleValue(ctcDirection bDirection, ref object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
        {
            return dBaseVal;

        }

        public override void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            bFlag = false;
            if (Value2 != null)
            {
                // The accumulator Value1 is not touched here; only Finish sets it.
                cCol.Add((double)Value2,1);
            }
        }

        public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            object[] Values = cCol.GetMidValues();
            if (Values == null)
            {
                // With no middle values the result is null.
                Value1 = null;
            }
            else if (Values.Length > 1)
            {
                // With two middle values the heavier one wins, and equal weights give the lower
                // value. Example: 3 with weight 2 against 5 with weight 1 gives 3, and 3 against 5
                // with equal weights also gives 3.
                object[] Weights = new object[2];
                Weights[0] = cCol.GetWeight((double)Values[0]);
                Weights[1] = cCol.GetWeight((double)Values[1]);
                if (((double)Weights[0]) > ((double)Weights[1]))
                {
                    Value1 = (double)Values[0];
                }
                else if (((double)Weights[1]) > ((double)Weights[0]))
                {
                    Value1 = (double)Values[1];
                }
                else
                {
                    if (((double)Values[0]) < ((double)Values[1]))
                    {
                        Value1 = (double)Values[0];
                    }
                    else
                    {
                        Value1 = (double)Values[1];
                    }
                }
            }
            else
            {
                Value1 = (double)Values[0];
            }
            cCol.Clear();
            // The list is cleared and the caller's reference is set to null, so the next run needs
            // Base again before Combine.
            cCol = null;
        }
    }
}
