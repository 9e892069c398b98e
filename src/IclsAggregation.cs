/*
 * Contract for a pluggable aggregation. Name, Description and Key identify it, and Key is an
 * upper-case code such as "SUM". Base starts a run and may create the working list cCol.
 * SingleValue, then Combine once per incoming value, folds the inputs through the ref
 * Value1..Value3 slots and cCol. Finish leaves the result in Value1.
 */
namespace LorviRa
{
    public interface IclsAggregation
    {
        string Name();
        string Description();
        string Key();

        object _Base(bool bUseCallingType, ref clsAggregation aCallingType, ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag);
        object Base(ctcDirection bDirection, ref colWeightedList cCol, ref bool bFlag);

        object _SingleValue(bool bUseCallingType, ref clsAggregation aCallingType, ctcDirection bDirection, object dBaseVal, ref colWeightedList cCol, ref bool bFlag);
        object SingleValue(ctcDirection bDirection, object dBaseVal, ref colWeightedList cCol, ref bool bFlag);

        /// <summary>
        /// The underscore forms take the same inputs as the plain forms, plus bUseCallingType and
        /// an aggregation passed by reference.
        /// </summary>
        void _Combine(bool bUseCallingType, ref clsAggregation aCallingType, ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag);
        void Combine(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag);

        void _Finish(bool bUseCallingType, ref clsAggregation aCallingType, ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag);
        void Finish(ctcDirection bDirection, ref object Value1, ref object Value2, ref object Value3, ref colWeightedList cCol, ref bool bFlag);
    }
}
