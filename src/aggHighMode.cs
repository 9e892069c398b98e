namespace LorviRa
{
    /// <summary>
    /// This aggregation provides for isolating and returning the mode of the set, that is the value in the set that occurs most frequently.
    /// For example, the mode aggregation applied to a set  {1,2,2,3} returns the result of 2, as there is two instances 2 whereas there is only one instance of 1 or 3.
    /// </summary>
    public class aggHighMode : clsAggregation
    {
        public override string Name()
        {
            return "High Mode";
        }
        public override string Description()
        {
            return "Selects the mode in a unique set, resolving ties taking the high value.";
        }
        public override string Key()
        {
            return "HIGHMODE";
        }


        /// <summary>
        /// Each run gets a new list. Finish turns a null result from the list into a null value.
        /// </summary>
        public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
        {
            cCol = new colWeightedList();
            return null;
        }
        public object SingleValue(ctcDirection bDirection, ref object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
        {
            return dBaseVal;
        }
        /// <summary>
        /// Only Value2 is used here. Nulls are skipped, and each other value goes in with weight 1.
        /// Value1 stays untouched until Finish.
        /// </summary>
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
            object[] Modes = cCol.GetHighWeightedValues();
            if (Modes == null)
            {
                Value1 = null;
            }
            else
            {
                // Several values share the highest weight, so the tie goes to the largest. For
                // tied values 1 and 3 the result is 3.
                if (Modes.Length > 1)
                {
                    Value1 = null;
                    foreach (object o in Modes)
                    {
                        if (Value1 == null)
                        {
                            Value1 = (double)o;
                        }
                        else
                        {
                            if ((double)o > (double)Value1) Value1 = (double)o;
                        }
                    }
                }
                else
                {
                    Value1 = (double)Modes[0];
                }
            }
            // The list is cleared and dropped, so every run needs Base again before Combine.
            cCol.Clear();
            cCol = null;
        }
    }
}
