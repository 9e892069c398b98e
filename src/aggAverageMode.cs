
/*
 * Reduces a stream of numbers to the array that the weighted list's GetHighWeightedValues returns,
 * and averages that array when it holds several entries. Base creates the colWeightedList shared
 * by reference, Combine adds each non-null input with weight 1, and Finish writes the result to
 * Value1. Finish then clears the list and nulls the caller's cCol, so Base must run again before
 * the next Combine.
 */
namespace LorviRa
{
    public class aggAverageMode : clsAggregation
    {
        public override string Name()
        {
            return "Average Mode";
        }

        public override string Description()
        {
            return "Selects the mode in a unique set, resolving ties taking the average.";
        }

        public override string Key()
        {
            return "AVERAGEMODE";
        }

        public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
        {
            //clear and create local outputs
            cCol = new colWeightedList();
            return null;
        }


        public object SingleValue(ctcDirection bDirection, ref object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
        {
            //single value of average is value
            return dBaseVal;
        }

        public override void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            bFlag = false;
            if (Value2 != null)
            {
                // Value2 must be a boxed double, or this cast throws InvalidCastException.
                cCol.Add((double)Value2, 1);
            }
        }

        public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            object[] Modes = cCol.GetHighWeightedValues();
            if (Modes == null)
            {
                Value1 = null;
            }
            else
            {
                //modal average
                if ((Modes.Length > 1))
                {
                    Value1 = 0d;
                    // Every element is unboxed with no null check; {1.0, 2.0, 6.0} sums to 9.0 and
                    // divides to 3.0.
                    foreach (object v in Modes)
                        Value1 = (double)Value1 + (double)v;

                    Value1 = (double)Value1 / Modes.Length;
                }
                else
                {
                    //modal single
                    Value1 = (double)Modes[0];
                }
            }
            cCol.Clear();
            cCol = null;

        }



    }
}
