/*
 * Checks colWeightedList and clsCollection. The weighted-list helpers show their two modes: by
 * default equal values merge into one entry whose weights add up, while the list built with true
 * keeps each value separately. The clsCollection test shows that numeric indexes are positions
 * counted from one and strings are keys.
 */
using LorviRa;
using Xunit;

namespace LorviRa.Tests
{
    public class CollectionTests
    {
        /// <summary>
        /// Adds each value with weight 1, so a repeated value becomes one entry of weight 2.
        /// </summary>
        static colWeightedList Keyed(params double[] values)
        {
            colWeightedList l = new colWeightedList();
            foreach (double v in values) l.Add(v, 1d);
            return l;
        }

        static colWeightedList Single(params double[] values)
        {
            colWeightedList l = new colWeightedList(true);
            foreach (double v in values) l.Add(v, 1d);
            return l;
        }

        [Fact]
        public void WeightedListSortsByValueAndByWeight()
        {
            colWeightedList l = Keyed(2, 3, 1, 3);
            l.SortValueHighToLow();
            // DisplayStructure writes one "value = weight" line per entry. From 2,3,1,3 the merged
            // 3 carries weight 2.
            Assert.Equal("3 = 2|2 = 1|1 = 1", l.DisplayStructure().Replace(System.Environment.NewLine, "|"));
            l.SortValueLowToHigh();
            Assert.Equal("1 = 1|2 = 1|3 = 2", l.DisplayStructure().Replace(System.Environment.NewLine, "|"));
            // Only the weight-2 entry's place is asserted, because the weight-1 entries tie.
            l.SortWeightHighToLow();
            Assert.StartsWith("3 = 2", l.DisplayStructure());
            l.SortWeightLowToHigh();
            Assert.EndsWith("3 = 2", l.DisplayStructure());
        }

        [Fact]
        public void WeightedListHighAndLowValuesAndWeights()
        {
            // The kept-separate list returns both 5s, the merged one only one.
            Assert.Equal(new object[] { 5d, 5d }, Single(5, 1, 5).GetHighValues());
            Assert.Equal(new object[] { 5d }, Keyed(5, 1, 5).GetHighValues());
            Assert.Equal(new object[] { -4d }, Keyed(-1, -4, -2).GetLowValues());
            Assert.Equal(new object[] { 5d }, Keyed(5, 1, 5, 3).GetHighWeightedValues());
            // In 5,1,5,3 the 5 has weight 2, and 1 and 3 share the lowest weight, 1. Both come
            // back.
            Assert.Equal(new object[] { 1d, 3d }, Keyed(5, 1, 5, 3).GetLowWeightedValues());
            Assert.Null(Keyed().GetHighValues());
            Assert.Null(Keyed().GetLowWeightedValues());
        }

        [Fact]
        public void WeightedListMiddles()
        {
            Assert.Equal(new object[] { 5d }, Single(9, 1, 5, 3, 7).GetMidValues());
            // Four distinct values have two middles, 2 and 3 of 1,2,3,4. Five kept separately have
            // one middle, 5 of 1,3,5,7,9.
            Assert.Equal(new object[] { 2d, 3d }, Keyed(4, 3, 2, 1).GetMidValues());
            Assert.Equal(new object[] { 2d }, Single(2, 3, 1, 2).GetMidValues());
            Assert.Equal(new object[] { 4d }, Keyed(4, 4, 6, 6, 6, 2).GetMidWeightedValues());
            Assert.Equal(new object[] { 4d }, Keyed(2, 4, 4, 7, 6, 6, 6).GetMidUniqueWeightedValues());
            Assert.Null(Keyed().GetMidValues());
        }

        [Fact]
        public void CollectionNumbersArePositionsFromOneAndStringsAreKeys()
        {
            clsCollection c = new clsCollection();
            c.Add("a", "2");
            c.Add("b", "1");
            // A number as the third argument inserts at that position: "front" goes first and
            // "middle" third. The strings "2" and "1" are only keys.
            c.Add("front", "x", 1);
            c.Add("middle", "y", (object)3);
            Assert.Equal(new object[] { "front", "a", "middle", "b" }, new object[] { c[1].Value, c[2].Value, c[3].Value, c[4].Value });
            Assert.Equal("b", c["1"].Value);
            // An object that holds an int selects by position, while one that holds a string
            // selects by key.
            Assert.Equal("a", c[(object)2].Value);
            Assert.Equal("b", c[(object)"1"].Value);
            // Remove(1) drops the item at position 1 ("front") and Remove("1") drops the item
            // keyed "1" ("b"). That leaves "a" and "middle", so the key "x" is gone too.
            c.Remove(1);
            c.Remove("1");
            Assert.Equal(2, c.Count);
            Assert.Equal("a", c[1].Value);
            Assert.False(c.Contains("x"));
        }
    }
}
