
/*
 * Reduces a stream of numbers to the array that the weighted list's GetLowWeightedValues returns,
 * and averages that array when it holds more than one value. A caller runs Base first to create
 * the colWeightedList, then Combine once per input, then Finish, and all three share cCol by
 * reference. Finish clears the list and sets the caller's cCol to null, so the next run has to
 * start again at Base.
 */
namespace LorviRa
{
    public class aggAverageAntiMode : clsAggregation
    {
        public override string Name()
        {
            return "Average Anti Mode";
        }

        public override string Description()
        {
            return "Selects the anti-mode in a unique set, resolving ties taking the average.";
        }

        public override string Key()
        {
            return "AVERAGEANTIMODE";
        }

        public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
        {
            //clear and create local outputs
            cCol = new colWeightedList();
            return null;
        }


        public object SingleValue(ctcDirection bDirection, ref object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
        {
            //single value of mode is value
            return dBaseVal;
        }

        public override void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            bFlag = false;
            if (Value2 != null)
            {
                // The unboxing cast needs Value2 to be a boxed double, and each value is added
                // with weight 1.
                cCol.Add((double)Value2, 1);
            }

        }

        public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            object[] AntiModes = cCol.GetLowWeightedValues();
            if (AntiModes == null)
            {
                Value1 = null;
            }
            else
            {
                //modal average
                if (((AntiModes.Length - 1) > 0))
                {
                    Value1 = 0d;
                    foreach (object v in AntiModes)
                    {
                        if (v != null)
                        {
                            // Null entries are left out of the sum but still count in the divisor,
                            // so {2.0, null} gives 1.0.
                            Value1 = (double)Value1 + (double)v;
                        }
                    }
                    Value1 = (double)Value1 / AntiModes.Length;
                }
                else
                {
                    //modal single
                    Value1 = AntiModes[0];
                }
            }
            cCol.Clear();
            cCol = null;

        }


    }
}
