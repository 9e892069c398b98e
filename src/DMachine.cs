/*
 * Holds the program-wide registries of aggregation objects and apps as static fields, filled by
 * Load and partly torn down by Unload. Load creates one instance of each aggregation class it
 * names and files it under the string that instance's own Key method returns, then builds the app
 * collection and asks it to populate itself. Both fields stay null until Load runs, so any code
 * reading them depends on Load being called first.
 */
using System;

namespace LorviRa
{
    public static class DMachine
    {
        /// <summary>
        /// Lookup of aggregation instances by key; null before Load and again after Unload.
        /// </summary>
        public static colAggregations Aggregations;
        /// <summary>
        /// Set by Load and not touched by Unload, so it survives while Aggregations is dropped.
        /// </summary>
        public static colApps Apps;

        public static void Load() {
            Console.WriteLine("Initializing DMachine...");

            Console.WriteLine("Initializing Base Aggregations...");
            // A second call to Load replaces the collection with a fresh one rather than adding to
            // the old one.
            Aggregations = new colAggregations();
            {
                // One variable is reused for every entry; Add keeps the object reference, so
                // reassigning the variable afterwards leaves the stored entries unchanged.
                clsAggregation aggTemp;

                // AVERAGEANTIMODE
                aggTemp = new aggAverageAntiMode();
                Aggregations.Add(aggTemp.Key(), aggTemp);

                // AVERAGEMEDIAN
                aggTemp = new aggAverageMedian();
                // The key comes from the instance itself, so the stored key always matches what
                // the object reports; aggAverageMedian returns AVERAGEMEDIAN and is filed under
                // that string.
                Aggregations.Add(aggTemp.Key(), aggTemp);


                // AVERAGEMODE
                aggTemp = new aggAverageMode();
                Aggregations.Add(aggTemp.Key(), aggTemp);


                // AVERAGEWEIGHTEDMEDIAN
                aggTemp = new aggAverageWeightedMedian();
                Aggregations.Add(aggTemp.Key(), aggTemp);

                // CLOSE
                aggTemp = new aggClose();
                Aggregations.Add(aggTemp.Key(), aggTemp);


                // DISTINCT
                aggTemp = new aggDistinct();
                Aggregations.Add(aggTemp.Key(), aggTemp);


                // HIGH
                aggTemp = new aggHigh();
                Aggregations.Add(aggTemp.Key(), aggTemp);

                // HIGHANTIMODE
                aggTemp = new aggHighAntiMode();
                Aggregations.Add(aggTemp.Key(), aggTemp);

                // HIGHMEDIAN
                aggTemp = new aggHighMedian();
                Aggregations.Add(aggTemp.Key(), aggTemp);


                // HIGHMODE
                aggTemp = new aggHighMode();
                Aggregations.Add(aggTemp.Key(), aggTemp);

                // HIGHWEIGHTEDMEDIAN
                aggTemp = new aggHighWeightedMedian();
                Aggregations.Add(aggTemp.Key(), aggTemp);

                // LOW
                aggTemp = new aggLow();
                Aggregations.Add(aggTemp.Key(), aggTemp);


                // LOWANTIMODE
                aggTemp = new aggLowAntiMode();
                Aggregations.Add(aggTemp.Key(), aggTemp);

                // LOWMEDIAN
                aggTemp = new aggLowMedian();
                Aggregations.Add(aggTemp.Key(), aggTemp);

                // LOWMODE
                aggTemp = new aggLowMode();
                Aggregations.Add(aggTemp.Key(), aggTemp);


                // LOWWEIGHTEDMEDIAN
                aggTemp = new aggLowWeightedMedian();
                Aggregations.Add(aggTemp.Key(), aggTemp);

                // MEAN
                aggTemp = new aggMean();
                Aggregations.Add(aggTemp.Key(), aggTemp);

                // MULTIPLY
                aggTemp = new aggMultiply();
                Aggregations.Add(aggTemp.Key(), aggTemp);

                // OPEN
                aggTemp = new aggOpen();
                Aggregations.Add(aggTemp.Key(), aggTemp);

                // RUNNINGAVERAGE
                aggTemp = new aggRunningAverage();
                Aggregations.Add(aggTemp.Key(), aggTemp);


                // SUM
                aggTemp = new aggSum();
                Aggregations.Add(aggTemp.Key(), aggTemp);         
            }
            Console.WriteLine("Initializing Apps...");
            Apps = new colApps();
            // populateAvailable runs on the new collection before Load returns, so Apps is already
            // filled when callers reach it.
            Apps.populateAvailable();
        }


        public static void Unload() {
            Console.WriteLine("Removing Aggregations...");
            // The null check makes Unload do nothing beyond printing its message when Load never
            // ran or Unload already ran.
            if (Aggregations != null)
            {
                Aggregations.Clear();
                // Setting the field to null after clearing returns it to the same state it had
                // before Load.
                Aggregations = null;
            }
        }


    }
}
