
/*
 * Keeps the first non-null number it is given. Base creates no colWeightedList, because none is
 * used. Combine stores the first non-null Value2 in Value1 and ignores later ones, so Finish has
 * nothing left to do.
 */
namespace LorviRa
{
    public class aggOpen : clsAggregation
    {

        public override string Name()
        {
            return "Open";
        }

        public override string Description()
        {
            return "Selects the starting numerical value.";
        }

        public override string Key()
        {
            return "OPEN";
        }

        public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
        {
            //base value is null since Value1 will have open value (it's the first read)
            return null;
        }


        public object SingleValue(ctcDirection bDirection, ref object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
        {
            //single value of open is value
            return dBaseVal;
        }

        public override void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {
            bFlag = false;
            // Once Value1 holds a value this branch is skipped, so the inputs null, 5, 7 leave
            // Value1 at 5.
            if (Value1 == null)
            {
                if (Value2 == null)
                {
                    Value1 = null;
                }
                else
                {
                    Value1 = Value2;
                }
            }
        }

        /// <summary>
        /// Value1 already holds the result by the time Finish runs.
        /// </summary>
        public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
        {


        }

    }
}
