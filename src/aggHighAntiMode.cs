
/*
 * Reduces a stream of numbers to the array that the weighted list's GetLowWeightedValues returns
 * and, when that array holds more than one value, keeps the largest. Base creates the
 * colWeightedList shared by reference across calls, and Combine adds each non-null input with
 * weight 1. Finish leaves the answer in Value1, then clears the list and sets the caller's cCol to
 * null, so each run starts again at Base.
 */
namespace LorviRa
{
    public class aggHighAntiMode : clsAggregation
    {
        public override string Name()
        {
            return "High Anti Mode";
        }

        public override string Description()
        {
            return "Selects the anti-mode in a unique set, resolving ties taking the high value.";
        }

        public override string Key()
        {
            return "HIGHANTIMODE";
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
                //modal high value
                if ((AntiModes.Length > 1))
                {
                    // Starting from null lets the first element seed the maximum, so an
                    // all-negative set works: {-4.0, -1.0} gives -1.0.
                    Value1 = null;
                    foreach (object v in AntiModes)
                    {

                        if (Value1 == null)
                        {
                            Value1 = (double)v;
                        }
                        else
                        {
                            // The comparison is strict, so an equal later entry does not replace
                            // the earlier one; for {1.5, 3.0, 2.0} the result is 3.0.
                            if ((double)v > (double)Value1)
                                Value1 = (double)v;
                        }
                    }
                }
                else
                {
                    //modal single
                    Value1 = (double)AntiModes[0];
                }
            }
            cCol.Clear();
            cCol = null;

        }




    }
}
