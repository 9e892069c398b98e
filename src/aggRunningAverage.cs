/*
 * Folds values pairwise into Value1. Base starts the fold with null, each Combine merges in the
 * next value by halving the sum, and Finish leaves the result unchanged.
 */
namespace LorviRa {
	public class aggRunningAverage : clsAggregation {
		
		public override string Name() {
			return "Running Average";
		}
		public override string Description() {
			return "Combines all pairs as a running average.";
		}
		public override string Key() {
			return "RUNNINGAVERAGE";
		}
		
		public override object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag) {
			
			return null;
		}
		public object SingleValue(ctcDirection bDirection, ref object dBaseVal, ref colWeightedList cCol, ref bool bFlag) {
			return dBaseVal;
		}
		
		public override void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag) {
			
			// running average
			bFlag = false;
			// A null on either side is skipped, so a missing value leaves the other value as the
			// result.
			if (Value1 == null) {
				if (Value2 == null) {
					Value1 = null;
				} else {
					Value1 = (double)Value2;
				}
			} else {
				if (Value2 == null) {
					Value1 = (double)Value1;
				} else {
					// Folding 2, 4 and 6 gives 2, then 3, then 4.5, so later values weigh more
					// than in a plain mean.
					Value1 = ((double)Value1 + (double)Value2) / 2;
				}
			}
		}
		
		public override void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag) {
		}
	}
}
