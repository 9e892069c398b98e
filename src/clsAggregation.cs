using System.Linq;
//Requires the correct reference in the main project for some reason?...
using LorviRa.modTCOM;

//The design idea:
//Aggregation type parse and combine
//Load data then pass it to the component-steps
//Do not do data-loss-reducing ops like subsetting and filtering during this class at all.  This class is to just provide means to get the data from one representation to another.

namespace LorviRa
{
	/// <summary>
	/// Base for all aggregations.
	/// </summary>
	public class clsAggregation : IclsAggregation
	{
		public virtual string Name()
		{
			return "";
		}
		public virtual string Description()
		{
			return "";
		}
		public virtual string Key()
		{
			return "";
		}

		/// <summary>
		/// When bUseCallingType is true, the step runs on aCallingType and this instance is
		/// ignored.
		/// </summary>
		public object _Base(bool bUseCallingType, ref clsAggregation aCallingType, ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
		{
			if (bUseCallingType)
				return aCallingType.Base(bDirection, ref cCol, ref bFlag);
			else
				return Base(bDirection, ref cCol, ref bFlag);
		}
		public virtual object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
		{
			return null;
		}

		public object _SingleValue(bool bUseCallingType, ref clsAggregation aCallingType, ctcDirection bDirection, object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
		{
			if (bUseCallingType)
				return aCallingType.SingleValue(bDirection, dBaseVal, ref cCol, ref bFlag);
			else
				return SingleValue(bDirection, dBaseVal, ref cCol, ref bFlag);
		}
		/// <summary>
		/// The base passes the base value through unchanged; the SingleValue methods of the
		/// subclasses that take it by ref do the same, and aggDistinct overrides this one.
		/// </summary>
		public virtual object SingleValue(ctcDirection bDirection, object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
		{
			return dBaseVal;
		}

		public void _Combine(bool bUseCallingType, ref clsAggregation aCallingType, ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
		{
			if (bUseCallingType)
				aCallingType.Combine(bDirection, ref Value1, ref Value2, ref Value3, ref cCol, ref bFlag);
			else
				Combine(bDirection, ref Value1, ref Value2, ref Value3, ref cCol, ref bFlag);
		}
		public virtual void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
		{ }

		public void _Finish(bool bUseCallingType, ref clsAggregation aCallingType, ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
		{
			if (bUseCallingType)
				aCallingType.Finish(bDirection, ref Value1, ref Value2, ref Value3, ref cCol, ref bFlag);
			else
				Finish(bDirection, ref Value1, ref Value2, ref Value3, ref cCol, ref bFlag);
		}
		public virtual void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
		{ }
	}

	/// <summary>
	/// Averages a mean.
	/// </summary>
	/// <remarks></remarks>
	public class aggMean : clsAggregation
	{
		public override string Name()
		{ 
			return "Mean";
		}
		public override string Description()
		{ 
			return "Averages a mean.";
		}
		public override string Key()
		{ 
			return "MEAN";
		}

		/// <summary>
		/// The mean starts from null; Combine treats null as an empty sum.
		/// </summary>
		public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
		{
			return null;
		}

		public object SingleValue(ctcDirection bDirection, ref object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
		{
			return dBaseVal;
		}

		/// <summary>
		/// Value1 holds the running sum, Value2 the incoming value and Value3 the count; Value3
		/// must already be a boxed double or the casts throw.
		/// </summary>
		public override void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
		{
			//Reset the flag
			bFlag = false;

			// With both null, the count is not increased, so a null input leaves no trace.
			if (Value1 == null) {
				if (Value2 == null){
					Value1 = null;
				}else {
					Value1 = (double)Value2;
					Value3 = (double)Value3 + 1;
				}
			} else {
				if (Value2 == null) {
					// A null input leaves the sum and the count as they are: 4 and null give 4.
					Value1 = (double)Value1;
				} else {
					Value1 = (double)Value1 + (double)Value2;
					Value3 = (double)Value3 + 1;
				}
			}
		}

		/// <summary>
		/// A count of zero leaves Value1 as it is, which is null when nothing was combined.
		/// </summary>
		public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
		{ if ((double)Value3 > 0) Value1 = (double)Value1 / (double)Value3; }
	}

	/// <summary>
	/// Selects the anti-mode of a series, taking the low value on ties.
	/// </summary>
	public class aggLowAntiMode : clsAggregation
	{
		public override string Name()
		{ 
			return "Low Anti Mode";
		}
		public override string Description()
		{ 
			return "Selects the anti-mode in a unique set, resolving ties taking the low value.";
		}
		public override string Key()
		{ 
			return "LOWANTIMODE";
		}

		public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
		{
			// Replaces the caller's list, so each run must call Base before Combine.
			cCol = new colWeightedList();
			return null;
		}

		public object SingleValue(ctcDirection bDirection, ref object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
		{ return dBaseVal; }

		public override void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
		{ 
			//Reset the Flag
			bFlag = false;
			if (Value2 != null)
			{
				// Each value adds weight 1, so a value's weight is the number of times it
				// occurred.
				cCol.Add((double)Value2, 1d);
			}
		}

		/// <summary>
		/// The anti-mode is the value with the lowest weight; for 3, 3 and 5 it is 5.
		/// </summary>
		public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
		{
			//Find the anti-mode.
			object[] Modes = cCol.GetLowWeightedValues();
			//If there are no modes, exit.
			if (Modes == null)
			{ Value1 = null; }
			else if (Modes.Length > 1)
			//Otherwise, if there are more than one, take the lowest anti-mode.
			{
				// With tied low weights the smallest wins; 2, 7 and 4 each seen once give 2.
				Value1 = null;
				foreach (object v in Modes)
				{
					if (Value1 == null)
					{ Value1 = (double)v; }
					else
					{
						if ((double)v < (double)Value1)
							Value1 = (double)v;
					}
				}
			}
			else
			//If there is only one value that is the mode, take it.
			{ Value1 = (double)(Modes[0]); }

			//clear & nullify
			cCol.Clear();
			// The list is cleared and the caller's reference nulled, so the same list cannot be
			// finished twice.
			cCol = null;
		}
	}

	/// <summary>
	/// Selects the high weighted median of a series.
	/// </summary>
	public class aggHighWeightedMedian : clsAggregation
	{
		public override string Name()
		{ 
			return "High Weighted Median";
		}
		public override string Description()
		{ 
			return "Selects the median number in a unique set, resolving ties by considering the mode of the two, or as a last resort taking the high median.";
		}
		public override string Key()
		{ 
			return "HIGHWEIGHTEDMEDIAN";
		}

		public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag)
		{
			cCol = new colWeightedList();
			return null;
		}
		
		public object SingleValue(ctcDirection bDirection, ref object dBaseVal, ref colWeightedList cCol, ref bool bFlag)
		{ return dBaseVal;}

		public override void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
		{ 
			//Reset the Flag
			bFlag = false;
			if (Value2 != null)
			{
				cCol.Add((double)Value2, 1d);
			}
		}

		/// <summary>
		/// Two middle values are decided by weight and then by size.
		/// </summary>
		public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag)
		{
			//Find the median.
			object[] Values = cCol.GetMidValues();
			//If there are no values, exit.
			if (Values == null)
			{ Value1 = null; }
			else if (Values.Length > 1)
			//Otherwise, if there is a pair of them, take the median or mode.
			{
				//count the number of doubles that are equal to that value, their quantity relative to the cohort presents how deterministic the mode is.
				object[] Weights = new object[2];
				Weights[0] = cCol.GetWeight((double)(Values[0]));
				Weights[1] = cCol.GetWeight((double)(Values[1]));

				// With middles 4 and 6 and weights 1 and 2, the result is 6 because its weight is
				// larger.
				if ((double)Weights[0] > (double)Weights[1])
				{
					Value1 = (double)(Values[0]);
				}
				else if ((double)Weights[1] > (double)Weights[0])
				{
					Value1 = (double)(Values[1]);
				}
				else
				{
					//Assume a high-weighted number, so take the largest of the bunch.
					if ((double)Values[0] > (double)Values[1])
					{ Value1 = (double)(Values[0]); }
					else
					{ Value1 = (double)(Values[1]); }
				}
			}
			else
			//If there is only one value, which is the median, take it.
			{ Value1 = (double)(Values[0]); }

			//clear & nullify
			cCol.Clear();
			cCol = null;
		}
	}
}
//~~~~~ END FILE clsAggregation.cs
