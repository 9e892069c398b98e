/*
 * Checks each registered aggregation through clsTimeCalc.AggregateFromQuery, using queries of the
 * form "{KEY:start:end:mode}". The tests also cover walks from end to start, empty series,
 * revolving calculations capped at a maximum count, FIFO dequeuing, single and list calculations,
 * and how aggregations combine partial results directly.
 */
using System.Linq;
using LorviRa;
using Xunit;

namespace LorviRa.Tests
{
    public class AggregationTests
    {
        static object Aggregate(string query, params double[] values)
        {
            // Lays out the folders and loads the aggregation registry only when it is not yet
            // loaded, so it is loaded once for all the cases in this class.
            if (DMachine.Aggregations == null) { Folders.Lay(); DMachine.Load(); }
            clsTimeCalc tc = new clsTimeCalc();
            foreach (double v in values) tc.Queue(v);
            return tc.AggregateFromQuery(query);
        }

        /// <summary>
        /// The cases work out as follows. RUNNINGAVERAGE's 3.125 is what halving the running value
        /// with each next value gives: 1, 1.5, 2.25, 3.125. AVERAGEMEDIAN of 9,1,5,3 sorts to
        /// 1,3,5,9 and averages the middle pair 3 and 5. AVERAGEANTIMODE of 1,1,4,9 averages the
        /// rarest values 4 and 9. In 2,2,5,5,7, 2 and 5 tie as modes, so their average is 3.5, and
        /// 7 is the only antimode.
        /// </summary>
        [Theory]
        [InlineData("SUM", 10, new double[] { 1, 2, 3, 4 })]
        [InlineData("MULTIPLY", 24, new double[] { 1, 2, 3, 4 })]
        [InlineData("MEAN", 2.5, new double[] { 1, 2, 3, 4 })]
        [InlineData("DISTINCT", 4, new double[] { 1, 2, 3, 4 })]
        [InlineData("OPEN", 1, new double[] { 1, 2, 3, 4 })]
        [InlineData("CLOSE", 4, new double[] { 1, 2, 3, 4 })]
        [InlineData("HIGH", 4, new double[] { 1, 2, 3, 4 })]
        [InlineData("LOW", 1, new double[] { 1, 2, 3, 4 })]
        [InlineData("RUNNINGAVERAGE", 3.125, new double[] { 1, 2, 3, 4 })]
        [InlineData("AVERAGEMEDIAN", 4, new double[] { 9, 1, 5, 3 })]
        [InlineData("HIGHMEDIAN", 3, new double[] { 1, 2, 3, 4 })]
        [InlineData("LOWMEDIAN", 7, new double[] { 2, 5, 7, 9, 11 })]
        [InlineData("AVERAGEANTIMODE", 6.5, new double[] { 1, 1, 4, 9 })]
        [InlineData("HIGHANTIMODE", 9, new double[] { 1, 1, 4, 9 })]
        [InlineData("LOWANTIMODE", 7, new double[] { 2, 2, 5, 5, 7 })]
        [InlineData("AVERAGEMODE", 3.5, new double[] { 2, 2, 5, 5, 7 })]
        [InlineData("HIGHMODE", 5, new double[] { 2, 2, 5, 5, 7 })]
        [InlineData("LOWMODE", 2, new double[] { 2, 2, 5, 5, 7 })]
        [InlineData("HIGHWEIGHTEDMEDIAN", 6, new double[] { 2, 4, 6, 6, 8 })]
        [InlineData("LOWWEIGHTEDMEDIAN", 3, new double[] { 2, 3, 3, 4, 8 })]
        [InlineData("AVERAGEWEIGHTEDMEDIAN", 4, new double[] { 2, 3, 5, 8 })]
        public void EachAggregationOverTheQueuedValues(string key, double expected, double[] values)
        {
            Assert.Equal(expected, Aggregate("{" + key + ":beg:end:complete}", values));
        }

        [Fact]
        public void MediansTakeTheMiddleOfOddAndEvenCounts()
        {
            // Five values have one middle, 5 of 1,3,5,7,9. Four values have two middles: 20 and 30
            // average to 25, and the lower middle of 1,2,3,4 is 2.
            Assert.Equal(5d, Aggregate("{AVERAGEMEDIAN:beg:end:complete}", 9, 1, 5, 3, 7));
            Assert.Equal(25d, Aggregate("{AVERAGEMEDIAN:beg:end:complete}", 10, 20, 30, 40));
            Assert.Equal(2d, Aggregate("{LOWMEDIAN:beg:end:complete}", 1, 2, 3, 4));
        }

        [Fact]
        public void ModesResolveTiesAndSingleWinners()
        {
            // 1 is the only value seen twice, so all three mode variants give 1. Of the values
            // seen once, 4 and 9, the lower is 4.
            Assert.Equal(1d, Aggregate("{HIGHMODE:beg:end:complete}", 1, 1, 4, 9));
            Assert.Equal(1d, Aggregate("{LOWMODE:beg:end:complete}", 1, 1, 4, 9));
            Assert.Equal(1d, Aggregate("{AVERAGEMODE:beg:end:complete}", 1, 1, 4, 9));
            Assert.Equal(4d, Aggregate("{LOWANTIMODE:beg:end:complete}", 1, 1, 4, 9));
        }

        [Fact]
        public void BackwardWalkAndEmptySeries()
        {
            // Walking from end to beg, the first value met is the last one queued (9) and the last
            // value met is the first one queued (5).
            Assert.Equal(9d, Aggregate("{OPEN:end:beg:complete}", 5, 7, 9));
            Assert.Equal(5d, Aggregate("{CLOSE:end:beg:complete}", 5, 7, 9));
            // With nothing queued, SUM yields null, not 0.
            Assert.Null(Aggregate("{SUM:beg:end:complete}"));
        }

        [Fact]
        public void RevolvingCalculationKeepsTheLastFiveValues()
        {
            Folders.Lay();
            DMachine.Load();
            // The array level keeps at most 5 values, so queuing 1 to 7 leaves 3,4,5,6,7: the sum
            // is 25 and 2 has rolled out.
            clsTimeCalc tc = new clsTimeCalc("diminsions={[array]:revolving:5:nothing:sum:sum:sum:sum:sum}{[value]:revolving:nothing:sum:sum:sum:sum:sum} autoqueue");
            for (int i = 1; i <= 7; i++) tc.Queue((double)i);
            Assert.Equal(25d, tc.AggregateFromQuery("{SUM:beg:end:complete}"));
            string structure = tc.DisplayStructure();
            foreach (string v in new[] { "3", "4", "5", "6", "7" }) Assert.Contains("{[F]" + v + "}", structure);
            Assert.DoesNotContain("{[F]2}", structure);
        }

        [Fact]
        public void RevolvingSpecWithFivePartsKeepsItsMaxCountAndShowsEmptyAndWholeLeaves()
        {
            DMachine.Load();
            // This spec has five parts and caps the array at 3. Queuing 1 to 5 keeps 3,4,5 with
            // sum 12, and the range 1:3 gives a smaller total of 9. After one value, the empty
            // slots show "{[T]Nothing}". When the empty-leaf part is 0, they show "{[T]0}"
            // instead.
            clsTimeCalc tc = new clsTimeCalc("diminsions={[array]:revolving:3:nothing:sum}{[value]:revolving:nothing:sum} autoqueue");
            tc.Queue(1d);
            Assert.Contains("{[T]Nothing}", tc.DisplayStructure());
            for (int i = 2; i <= 5; i++) tc.Queue((double)i);
            Assert.Equal(12d, tc.AggregateFromQuery("{SUM:beg:end:complete}"));
            Assert.Equal(9d, tc.AggregateFromQuery("{SUM:1:3:complete}"));
            Assert.Contains("{[T]0}", new clsTimeCalc("diminsions={[array]:revolving:2:0:sum}{[value]:revolving:0:sum}").DisplayStructure());
        }

        [Fact]
        public void DeQueueReturnsTheOldestFirst()
        {
            clsTimeCalc tc = new clsTimeCalc();
            tc.Queue(1d);
            tc.Queue(2d);
            tc.Queue(3d);
            // Values come out oldest first, and a dequeue on an empty queue returns null.
            Assert.Equal(new object[] { 1d, 2d, 3d, null }, new[] { tc.DeQueue(), tc.DeQueue(), tc.DeQueue(), tc.DeQueue() });
            Assert.Equal(0, tc.Count);
            tc.Queue(4d);
            tc.Queue(5d);
            tc.Queue(6d);
            tc.Clear();
            Assert.Equal(new object[] { 4d, null }, new[] { tc.DeQueue(), tc.DeQueue() });
        }

        [Fact]
        public void SingleAndListCalculationsCountWhatTheyHold()
        {
            DMachine.Load();
            // A Single calculation built on 5 sums to 5.
            Assert.Equal(5d, new clsTimeCalc(5d, ctcType.Single).AggregateFromQuery("{SUM:beg:end:complete}"));
            clsTimeCalc list = new clsTimeCalc(ctcType.List);
            list.MaxCount = 2;
            // The test expects ten values queued under MaxCount 2 to leave a Count of 4, with 1
            // still the first dequeued.
            for (int i = 1; i <= 10; i++) list.Queue((double)i);
            Assert.Equal(4, list.Count);
            Assert.Equal(4, list.List.Count);
            Assert.Equal(1d, list.DeQueue());
        }

        [Fact]
        public void MeanSkipsAMissingValue()
        {
            aggMean mean = new aggMean();
            colWeightedList col = null;
            bool flag = false;
            object sum = null, count = 0d, four = 4d, missing = null;
            // Combine is called with 4, then with null. Finish then gives 4, so the null was not
            // counted, since 4/2 would give 2.
            mean.Combine(ctcDirection.Forward, ref sum, ref four, ref count, ref col, ref flag);
            mean.Combine(ctcDirection.Forward, ref sum, ref missing, ref count, ref col, ref flag);
            mean.Finish(ctcDirection.Forward, ref sum, ref missing, ref count, ref col, ref flag);
            Assert.Equal(4d, sum);
        }
    }
}
