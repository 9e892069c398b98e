/*
 * Enumerations for the aggregation kind, the direction and the value type. Each ctcAggregation
 * member is a distinct power of two, so members can be combined with bitwise OR.
 */
using System;
using System.Collections.Generic;

namespace LorviRa
{
    public enum ctcAggregation
    {
        Undefined = 0,
        Distinct = 1,
        Sum = 2,
        Multiply = 4,
        Mean = 8,
        Median = 16,
        Mode = 32,
        /// <summary>
        /// The value 64 is not used between Mode and High.
        /// </summary>
        High = 128,
        Low = 256,
        Open = 512,
        Close = 1024,
        RunningAverage = 2048,
        SumOfSquares = 4096,
        SumOfCubes = 8192,
        RunningSquares = 16384,
        RunningCubes = 32768
    }
    public enum ctcDirection
    {
        Undefined = 0,
        Forward = 1,
        Backward = 2
    }
    public enum ctcType
    {
        Auto = 0,
        List = 1,
        Single = 2
    }
}
