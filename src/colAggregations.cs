/*
 * A dictionary of aggregation objects keyed by string, with no added behavior.
 */
using System.Collections.Generic;
using LorviRa;
namespace LorviRa {
	public class colAggregations : Dictionary<string, clsAggregation> {
		public colAggregations() {
		}
	}
}
