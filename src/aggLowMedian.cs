/*
 * Computes the median of the non-null inputs and takes the lower value on a tie. Base creates a
 * fresh colWeightedList(true) for the run. Combine adds each non-null Value2 with a null weight,
 * and Finish reads the middle values back and writes the result to Value1. The steps must run in
 * that order: Combine and Finish both use the list that Base created, and Finish clears and
 * releases it.
 */
namespace LorviRa
{
    public class aggLowMedian : clsAggregation
    {
        public override string Name()
        {
            return "Low Median";
        }
        public override string Description()
        {
            return "Selects the median number in a list, resolving ties by taking the low medians.";
        }
        public override string Key()
        {
            return "LOWMEDIAN";
        }


        public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
        {
            cCol = new colWeightedList(true);
            return null;
        }
        public object SingleValue(ctcDirection bDirection, ref object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
        {
            return dBaseVal;
        }
        /// <summary>
        /// bFlag is reset to false on every call. A null Value2 is skipped, so nulls neither count
        /// toward the middle nor shift it.
        /// </summary>
        public override void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            bFlag = false;
            if (Value2 != null)
            {
                cCol.Add((double)Value2, null);
            }
        }
        /// <summary>
        /// If GetMidValues returns null, the result is null.
        /// </summary>
        public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            object[] Values = cCol.GetMidValues();
            if (Values == null)
            {
                Value1 = null;
            }
            else
            {
                // With two middle values, the smaller of the first two is kept. For example, mids
                // {5, 3} give 3. A single middle value is returned as it is.
                if (Values.Length > 1)
                {
                    if ((double)Values[0] < (double)Values[1])
                    {
                        Value1 = (double)Values[0];
                    }
                    else
                    {
                        Value1 = (double)Values[1];
                    }
                }
                else
                {
                    Value1 = (double)Values[0];
                }
            }
            // The list is cleared and the reference set to null, so the next run needs a new Base
            // call.
            cCol.Clear();
            cCol = null;
        }

    }
}
