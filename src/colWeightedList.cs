/*
 * Keeps a list of numeric values, each paired with a weight, in a clsCollection. In keyed mode an
 * entry is keyed by its value's text, so repeated adds merge by summing their weights. In
 * single-storage mode entries are appended without keys, so repeats stay separate. Add, Subtract,
 * Multiply and Divide change an entry's weight by looking up that text key, and create the entry
 * when it is absent. Bubble sorts reorder the collection in place by value or by weight, and the
 * query methods scan it for the highest, lowest or middle entries. The middle queries sort first,
 * so calling them changes the stored order, and every index-based read uses positions 1 to Count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorviRa
{
    /// <summary>
    /// Entries are stored as objects in c, so each read casts them back to clsWeightedValue and
    /// then unboxes value and weight as double. Stored values and weights must therefore be boxed
    /// doubles for the sorts and queries to work.
    /// </summary>
    public class colWeightedList
    {
        /// <summary>
        /// Backing store for every entry; it is created in the constructor and emptied by Clear and
        /// the finalizer.
        /// </summary>
        private clsCollection c;
        /// <summary>
        /// When true, entries are added without a key, so the same value can appear many times;
        /// when false, value.ToString() is the key and repeated values merge. It is fixed at
        /// construction.
        /// </summary>
        private bool m_SingleStorage;
        /// <summary>
        /// Holds a value and its weight as objects, so a weight can be null, which the search
        /// sentinels in GetHighWeightedValues and GetLowWeightedValues rely on.
        /// </summary>
        public class clsWeightedValue
        {
            public object value, weight;
            public clsWeightedValue(object v, object w)
            {
                value = v;
                weight = w;
            }

        }

        /// <summary>
        /// Counts one occurrence: in keyed mode each call raises the value's weight by 1, so three
        /// calls to Add(2) leave 2 with weight 3.
        /// </summary>
        public void Add(double value)
        {
            Add(value, 1);
        }
        /// <summary>
        /// In keyed mode the lookup key is value.ToString(), so an existing entry's weight grows by
        /// the new one: Add(4, 1.5) then Add(4, 2) leaves weight 3.5. In single-storage mode the
        /// pair is simply appended.
        /// </summary>
        public void Add(double value, double weight)
        {
            if (m_SingleStorage)
                c.Add(new colWeightedList.clsWeightedValue(value, weight));
            else
            {
                // Merging requires the stored weight to be a boxed double, since unboxing to
                // double needs the exact type.
                if (c.Contains(value.ToString()))
                    // Weight By Name.
                    ((colWeightedList.clsWeightedValue)c[value.ToString()].Value).weight = (double)(((colWeightedList.clsWeightedValue)c[value.ToString()].Value).weight) + weight;
                else
                    c.Add(new colWeightedList.clsWeightedValue(value, weight), value.ToString());
            }
        }
        /// <summary>
        /// Works like the double overload, but the weight arrives boxed. A new entry keeps the
        /// object as given, while merging unboxes both the stored and the new weight as double.
        /// </summary>
        public void Add(double value, object weight)
        {
            if (m_SingleStorage)
                c.Add(new colWeightedList.clsWeightedValue(value, weight));
            else
            {
                if (c.Contains(value.ToString()))
                    // Weight By Name.
                    ((colWeightedList.clsWeightedValue)c[value.ToString()].Value).weight = (double)(((colWeightedList.clsWeightedValue)c[value.ToString()].Value).weight) + (double)weight;
                else
                    c.Add(new colWeightedList.clsWeightedValue(value, weight), value.ToString());
            }
        }
        /// <summary>
        /// Accepts any value object and keys it by its ToString(), so two objects with the same
        /// text share one entry. The later value casts in the sorts and queries expect a boxed
        /// double.
        /// </summary>
        public void Add(object value, object weight)
        {
            if (m_SingleStorage)
                c.Add(new colWeightedList.clsWeightedValue(value, weight));
            else
            {
                if (c.Contains(value.ToString()))
                    // Weight By Name.
                    ((colWeightedList.clsWeightedValue)c[value.ToString()].Value).weight = (double)(((colWeightedList.clsWeightedValue)c[value.ToString()].Value).weight) + (double)weight;
                else
                    c.Add(new colWeightedList.clsWeightedValue(value, weight), value.ToString());
            }

        }
        /// <summary>
        /// Empties the collection; the storage mode stays as constructed.
        /// </summary>
        public void Clear()
        {
            c.Clear();
        }
        /// <summary>
        /// The collection holds its entries as objects; this walks them as weighted values.
        /// </summary>
        private IEnumerable<KeyValuePair<string, colWeightedList.clsWeightedValue>> Entries()
        {
            foreach (KeyValuePair<string, object> item in c)
                yield return new KeyValuePair<string, colWeightedList.clsWeightedValue>(item.Key, (colWeightedList.clsWeightedValue)item.Value);
        }
        /// <summary>
        /// Dividing by 1 leaves an existing weight unchanged, so for a present value this has no
        /// effect, and for an absent one it adds the value with weight 1.
        /// </summary>
        public void Divide(double value)
        {
            Divide(value, 1);
        }
        /// <summary>
        /// Works on the text key in either storage mode. An absent value starts as if its weight
        /// were 1, so it is stored with 1 / weight: Divide(7, 4) on an empty list gives 7 with
        /// weight 0.25. A weight of 0 follows double division and yields Infinity or NaN rather
        /// than throwing.
        /// </summary>
        public void Divide(double value, double weight)
        {
            // Divide By Weight.
            if (c.Contains(value.ToString()))
                ((colWeightedList.clsWeightedValue)c[value.ToString()].Value).weight = (double)(((colWeightedList.clsWeightedValue)c[value.ToString()].Value).weight) / weight;
            else
                c.Add(new colWeightedList.clsWeightedValue(value, 1d / weight), value.ToString());
        }
        /// <summary>
        /// Multiplying by 1 changes no existing weight; an absent value is added with weight 1.
        /// </summary>
        public void Multiply(double value)
        {
            Multiply(value, 1);
        }
        /// <summary>
        /// An absent value starts as if its weight were 1, so it is stored with the factor itself.
        /// Multiply(3, 5) adds 3 with weight 5, and a second Multiply(3, 5) makes it 25.
        /// </summary>
        public void Multiply(double value, double weight)
        {
            // Multiple By Weight.
            if (c.Contains(value.ToString()))
                ((colWeightedList.clsWeightedValue)c[value.ToString()].Value).weight = (double)(((colWeightedList.clsWeightedValue)c[value.ToString()].Value).weight) * weight;
            else
                c.Add(new colWeightedList.clsWeightedValue(value, weight), value.ToString());
        }
        /// <summary>
        /// Lowers the value's weight by 1; an absent value is added with weight -1.
        /// </summary>
        public void Subtract(double value)
        {
            Subtract(value, 1);
        }
        /// <summary>
        /// An absent value starts as if its weight were 0, so it is stored with -weight. A weight
        /// may reach zero or go below it, and the entry is kept.
        /// </summary>
        public void Subtract(double value, double weight)
        {
            // Subtract Weight.
            if (c.Contains(value.ToString()))
                ((colWeightedList.clsWeightedValue)c[value.ToString()].Value).weight = (double)(((colWeightedList.clsWeightedValue)c[value.ToString()].Value).weight) - weight;
            else
                c.Add(new colWeightedList.clsWeightedValue(value, -weight), value.ToString());
        }
        /// <summary>
        /// Removes the entry keyed by value.ToString(); an absent value is ignored rather than
        /// passed to Remove.
        /// </summary>
        public void Remove(double value)
        {
            if (c.Contains(value.ToString()))
                c.Remove(value.ToString());
        }
        #region Sorting
        /// <summary>
        /// Exchanges two positions by removing and reinserting each entry. Each reinsert supplies
        /// the key again (the value text in keyed mode, null in single-storage mode), so text
        /// lookups keep working after the move.
        /// </summary>
        private void Swap(int index1, int index2)
        {
            if (index1 == index2)
                return;

            // Swap the current and previous items.
            if (index2 > index1)
            {
                int swapIndex = index1;
                index1 = index2;
                index2 = swapIndex;
            }

            colWeightedList.clsWeightedValue itemTmp;

            itemTmp = (colWeightedList.clsWeightedValue)c[index1].Value;
            c.Remove(index1);
            // Inserting at index2 is expected to push the entry that sat there to index2 + 1,
            // which is why the next step reads from index2 + 1.
            c.Add(itemTmp, (m_SingleStorage) ? null : itemTmp.value.ToString(), index2);

            // Trace for [A, B] with Swap(1, 2): B is removed and inserted at 1, giving [B, A]. A
            // is then read from position 2, removed and reinserted at position 2, leaving [B, A].
            itemTmp = (colWeightedList.clsWeightedValue)c[index2 + 1].Value;
            c.Remove(index2 + 1);
            c.Add(itemTmp, (m_SingleStorage) ? null : itemTmp.value.ToString(), index1);
            itemTmp = null;
        }

        /// <summary>
        /// Bubble sort into descending value order. Each pass walks adjacent pairs from (Count-1,
        /// Count) up to (1, 2), so the largest value rises toward position 1. Passes repeat until
        /// one makes no swap, and equal values are never swapped.
        /// </summary>
        public void SortValueHighToLow()
        {
            // Zero or one entry is already sorted; without this return, the inner loop would start
            // by reading position 0 or -1.
            if (c.Count <= 1)
                return;

            int i;
            bool swapped;
            do
            {
                swapped = false;
                i = c.Count - 1;

                do
                {
                    // Trace for values 1, 3, 2: the first pass gives 3, 1, 2, the second gives 3,
                    // 2, 1, and the third finds no swap and ends the sort.
                    if ((double)((colWeightedList.clsWeightedValue)c[i].Value).value < (double)((colWeightedList.clsWeightedValue)c[i + 1].Value).value)
                    {
                        Swap(i, i + 1);
                        swapped = true;
                    }
                    i--;
                }
                while (i >= 1);
            }
            while (swapped == true);
        }
        /// <summary>
        /// Low to high.
        /// </summary>
        public void SortValueLowToHigh()
        {
            // Mirrors SortValueHighToLow with the comparison reversed, so the smallest value rises
            // to position 1; GetMidValues depends on this order.
            if (c.Count <= 1)
                return;

            int i;
            bool swapped;
            do
            {
                swapped = false;
                i = c.Count - 1;

                do
                {
                    if ((double)(((colWeightedList.clsWeightedValue)c[i].Value).value) > (double)((colWeightedList.clsWeightedValue)c[i + 1].Value).value)
                    {
                        Swap(i, i + 1);
                        swapped = true;
                    }
                    i--;
                }
                while (i >= 1);
            }
            while (swapped == true);
        }
        /// <summary>
        /// Same bubble sort keyed on weight, largest weight first. Entries with equal weights keep
        /// their relative order because equal pairs are never swapped.
        /// </summary>
        public void SortWeightHighToLow()
        {
            if (c.Count <= 1)
                return;

            int i;
            bool swapped;
            do
            {
                swapped = false;
                i = c.Count - 1;

                do
                {
                    if ((double)(((colWeightedList.clsWeightedValue)c[i].Value).weight) < (double)((colWeightedList.clsWeightedValue)c[i + 1].Value).weight)
                    {
                        Swap(i, i + 1);
                        swapped = true;
                    }
                    i--;
                }
                while (i >= 1);
            }
            while (swapped == true);
        }
        /// <summary>
        /// Low to high.
        /// </summary>
        public void SortWeightLowToHigh()
        {
            // Ascending-weight version, used by GetMidWeightedValues and by
            // GetMidUniqueWeightedValues(false).
            if (c.Count <= 1)
                return;

            int i;
            bool swapped;
            do
            {
                swapped = false;
                i = c.Count - 1;

                do
                {
                    if ((double)(((colWeightedList.clsWeightedValue)c[i].Value).weight) > (double)((colWeightedList.clsWeightedValue)c[i + 1].Value).weight)
                    {
                        Swap(i, i + 1);
                        swapped = true;
                    }
                    i--;
                }
                while (i >= 1);
            }
            while (swapped == true);
        }
        #endregion
        #region Values
        /// <summary>
        /// Scans every entry once and collects the largest value, once for each entry that holds
        /// it. Values 2, 5, 5 (possible in single-storage mode) return [5, 5]. Returns null when
        /// the list is empty.
        /// </summary>
        public object[] GetHighValues()
        {
            List<object> tmp = new List<object>();
            object[] returnValue = null;
            int count = -1;
            if (c.Count > 0)
            {
                double highest = 0;
                // first stays false until the first entry is seen, so that entry always becomes
                // the starting maximum whatever its sign; the initial 0 in highest is never
                // compared on its own.
                bool first = false;

                foreach (System.Collections.Generic.KeyValuePair<string, colWeightedList.clsWeightedValue> item in Entries())
                {
                    if ((double)item.Value.value > highest || !first)
                    {
                        highest = (double)item.Value.value;
                        first = true;
                        // count only marks that something was found: it stays -1 when there is no
                        // entry, which makes the method return null.
                        count = 0;
                        tmp.Clear();
                        tmp.Add(highest);
                    }
                    else if ((double)item.Value.value == highest)
                    {
                        highest = (double)item.Value.value;
                        first = true;
                        count++;
                        tmp.Add(highest);
                    }

                }
            }

            // Copies the collected values into an array of the same length.
            if (count >= 0)
            {
                returnValue = new object[tmp.Count];
                count = 0;
                foreach (object item in tmp)
                {
                    returnValue[count] = item;
                    count++;
                }
                return returnValue;
            }
            else
                return returnValue;
        }
        /// <summary>
        /// Mirrors GetHighValues for the smallest value, with the same null result for an empty
        /// list and one copy per tied entry.
        /// </summary>
        public object[] GetLowValues()
        {
            List<object> tmp = new List<object>();
            object[] returnValue = null;
            int count = -1;
            if (c.Count > 0)
            {
                double lowest = 0;
                bool first = false;

                foreach (System.Collections.Generic.KeyValuePair<string, colWeightedList.clsWeightedValue> item in Entries())
                {
                    if ((double)item.Value.value < lowest || !first)
                    {
                        lowest = (double)item.Value.value;
                        first = true;
                        count = 0;
                        tmp.Clear();
                        tmp.Add(lowest);
                    }
                    else if ((double)item.Value.value == lowest)
                    {
                        lowest = (double)item.Value.value;
                        first = true;
                        count++;
                        tmp.Add(lowest);
                    }

                }
            }

            if (count >= 0)
            {
                returnValue = new object[tmp.Count];
                count = 0;
                foreach (object item in tmp)
                {
                    returnValue[count] = item;
                    count++;
                }
                return returnValue;
            }
            else
                return returnValue;

        }
        /// <summary>
        /// Returns the median value or values after sorting ascending, which leaves the collection
        /// reordered. With 5 entries mid is 2 and the odd branch returns position 3. With 4 entries
        /// mid is 2 and positions 2 and 3 are returned, or only one when they are equal. Returns
        /// null for an empty list.
        /// </summary>
        public object[] GetMidValues()
        {
            object[] returnvalue = null;
            double mid = 0;
            SortValueLowToHigh();
            if (c.Count > 0)
            {
                // Integer division happens before the result is stored as double, so 5 / 2 gives
                // 2, not 2.5, and the next test can tell odd counts apart.
                mid = c.Count / 2;

                // Make sure the count is not odd.
                if ((double)c.Count / 2 == mid)
                {
                    if ((double)((colWeightedList.clsWeightedValue)c[mid].Value).value == (double)((colWeightedList.clsWeightedValue)c[mid + 1.0].Value).value)
                    {
                        returnvalue = new object[1];
                        returnvalue[0] = (double)((colWeightedList.clsWeightedValue)c[mid].Value).value;
                    }
                    else
                    {
                        returnvalue = new object[2];
                        returnvalue[0] = (double)((colWeightedList.clsWeightedValue)c[mid].Value).value;
                        returnvalue[1] = (double)((colWeightedList.clsWeightedValue)c[mid + 1.0].Value).value;
                    }
                }
                else
                {
                    returnvalue = new object[1];
                    // For an odd count, the middle of positions 1 to Count is mid + 1.
                    returnvalue[0] = (double)((colWeightedList.clsWeightedValue)c[mid + 1.0].Value).value;
                }
            }
            return returnvalue;
        }
        #endregion
        #region Weighted
        /// <summary>
        /// Returns the values, not the weights, of every entry sharing the largest weight, in
        /// collection order: weights a=1, b=3, c=3 give [b, c]. Returns null when the list is
        /// empty.
        /// </summary>
        public object[] GetHighWeightedValues()
        {
            List<object> tmp = new List<object>();
            object[] returnValue = null;
            int count = -1;

            if (c.Count > 0)
            {
                // A sentinel with a null weight stands for "no maximum yet", so the first entry
                // always replaces it.
                colWeightedList.clsWeightedValue highest = new colWeightedList.clsWeightedValue(null, null);

                foreach (System.Collections.Generic.KeyValuePair<string, colWeightedList.clsWeightedValue> item in Entries())
                {
                    if (highest.weight == null || (double)item.Value.weight > (double)highest.weight)
                    {
                        highest.value = item.Value.value;
                        highest.weight = item.Value.weight;
                        count = 0;
                        tmp.Clear();
                        // The value is unboxed as double before being collected, so the returned
                        // items are boxed doubles.
                        tmp.Add((double)highest.value);
                    }
                    else if ((double)item.Value.weight == (double)highest.weight)
                    {
                        highest.value = item.Value.value;
                        highest.weight = item.Value.weight;
                        count++;
                        tmp.Add((double)highest.value);
                    }

                }
                highest = null;
            }

            if (count >= 0)
            {
                returnValue = new object[tmp.Count];
                count = 0;
                foreach (object item in tmp)
                {
                    returnValue[count] = item;
                    count++;
                }
                return returnValue;
            }
            else
                return returnValue;
        }
        /// <summary>
        /// Mirrors GetHighWeightedValues for the smallest weight, returning the values of all
        /// entries tied at that weight.
        /// </summary>
        public object[] GetLowWeightedValues()
        {
            List<object> tmp = new List<object>();
            object[] returnValue = null;
            int count = -1;

            if (c.Count > 0)
            {
                colWeightedList.clsWeightedValue lowest = new colWeightedList.clsWeightedValue(null, null);

                foreach (System.Collections.Generic.KeyValuePair<string, colWeightedList.clsWeightedValue> item in Entries())
                {
                    if (lowest.weight == null || (double)item.Value.weight < (double)lowest.weight)
                    {
                        lowest.value = item.Value.value;
                        lowest.weight = item.Value.weight;
                        count = 0;
                        tmp.Clear();
                        tmp.Add((double)lowest.value);
                    }
                    else if ((double)item.Value.weight == (double)lowest.weight)
                    {
                        lowest.value = item.Value.value;
                        lowest.weight = item.Value.weight;
                        count++;
                        tmp.Add((double)lowest.value);
                    }

                }
                lowest = null;
            }

            if (count >= 0)
            {
                returnValue = new object[tmp.Count];
                count = 0;
                foreach (object item in tmp)
                {
                    returnValue[count] = item;
                    count++;
                }
                return returnValue;
            }
            else
                return returnValue;

        }
        /// <summary>
        /// Sorts by weight ascending, which reorders the collection, then picks the middle
        /// positions the same way GetMidValues does but returns their values. When the two middle
        /// weights are equal, only the first middle entry's value is returned even if the values
        /// differ: weights 1, 2, 2, 5 return just the value at position 2.
        /// </summary>
        public object[] GetMidWeightedValues()
        {
            object[] returnvalue = null;
            double mid = 0;
            if (c.Count > 0)
            {
                SortWeightLowToHigh();
                mid = c.Count / 2;

                // Make sure the count is not odd.
                if ((double)c.Count / 2 == mid)
                {
                    if ((double)((colWeightedList.clsWeightedValue)c[mid].Value).weight == (double)((colWeightedList.clsWeightedValue)c[mid + 1.0].Value).weight)
                    {
                        returnvalue = new object[1];
                        returnvalue[0] = (double)((colWeightedList.clsWeightedValue)c[mid].Value).value;
                    }
                    else
                    {
                        returnvalue = new object[2];
                        returnvalue[0] = (double)((colWeightedList.clsWeightedValue)c[mid].Value).value;
                        returnvalue[1] = (double)((colWeightedList.clsWeightedValue)c[mid + 1.0].Value).value;
                    }
                }
                else
                {
                    returnvalue = new object[1];
                    returnvalue[0] = (double)((colWeightedList.clsWeightedValue)c[mid + 1.0].Value).value;
                }
            }
            return returnvalue;
        }
        /// <summary>
        /// Uses ascending weight order.
        /// </summary>
        public object[] GetMidUniqueWeightedValues()
        {
            return GetMidUniqueWeightedValues(false);
        }
        /// <summary>
        /// Pull the hilow unique weighted values.
        /// </summary>
        /// <param name="bHighToLow">High to low means from the middle to the lowest unique.</param>
        public object[] GetMidUniqueWeightedValues(bool bHighToLow)
        {
            object[] returnvalue = null;
            // The position counter starts at 1 and runs to Count, matching the positions used
            // elsewhere.
            int count = 1;
            double mid = 0;
            clsCollection tmp = null;
            if (c.Count > 0)
            {
                // tmp keeps one entry per distinct weight text, so the middle is taken over
                // distinct weights only.
                tmp = new clsCollection();
                if (bHighToLow)
                    SortWeightHighToLow();
                else
                    SortWeightLowToHigh();
                // Add the unique.
                do
                {
                    // After sorting, the first entry seen for each weight is kept and later ones
                    // with the same weight text are skipped. Weights 1, 1, 2, 3 leave three
                    // entries in tmp, so mid is 1 and the odd branch returns the value at tmp
                    // position 2, the one with weight 2.
                    if (!tmp.Contains(((colWeightedList.clsWeightedValue)c[count].Value).weight.ToString()))
                        tmp.Add(((colWeightedList.clsWeightedValue)c[count].Value), ((colWeightedList.clsWeightedValue)c[count].Value).weight.ToString());
                    count++;
                }
                while (count <= c.Count);

                // Go on.
                mid = tmp.Count / 2;

                // Make sure the count is not odd.
                if ((double)tmp.Count / 2 == mid)
                {
                    // Compares the stored entry objects themselves rather than their weights or
                    // values.
                    if (tmp[mid].Value == tmp[mid + 1.0].Value)
                    {
                        returnvalue = new object[1];
                        returnvalue[0] = (double)((colWeightedList.clsWeightedValue)tmp[mid].Value).value;
                    }
                    else
                    {
                        returnvalue = new object[2];
                        returnvalue[0] = (double)((colWeightedList.clsWeightedValue)tmp[mid].Value).value;
                        returnvalue[1] = (double)((colWeightedList.clsWeightedValue)tmp[mid + 1.0].Value).value;
                    }
                }
                else
                {
                    returnvalue = new object[1];
                    returnvalue[0] = (double)((colWeightedList.clsWeightedValue)tmp[mid + 1.0].Value).value;
                }
                // Only tmp is emptied after use; c keeps the new sort order.
                tmp.Clear();
                tmp = null;
            }
            return returnvalue;
        }
        #endregion
        /// <summary>
        /// Returns the boxed weight for the value's text key, or null when no such entry exists, so
        /// callers can tell an absent value from a zero weight.
        /// </summary>
        public object GetWeight(double value)
        {
            if (c.Contains(value.ToString()))
                return ((colWeightedList.clsWeightedValue)c[value.ToString()].Value).weight;
            else
                return null;
        }

        #region Debug
        /// <summary>
        /// Lists every value with its weight.
        /// </summary>
        public string DisplayStructure()
        {
            string Results = "";
            if (c.Count > 0)
            {
                int i = 1;
                do
                {
                    // A newline is added only between entries, so the result has no trailing line
                    // break, and an empty list gives an empty string.
                    if (Results.Length > 0)
                        Results += Environment.NewLine;
                    // Each line reads as value = weight using each object's ToString(), for
                    // example 4 = 3.5.
                    Results += ((colWeightedList.clsWeightedValue)c[i].Value).value.ToString() + " = " + ((colWeightedList.clsWeightedValue)c[i].Value).weight.ToString();
                    i++;
                }
                while (i <= c.Count);
            }
            return Results;
        }
        #endregion

        /// <summary>
        /// Defaults to keyed mode, where repeated values merge.
        /// </summary>
        public colWeightedList() : this(false)
        {
        }

        /// <summary>
        /// The storage mode cannot change afterwards, because existing entries were stored with or
        /// without keys to match it.
        /// </summary>
        public colWeightedList(bool bSingleStorage)
        {
            c = new clsCollection();
            m_SingleStorage = bSingleStorage;
        }
        /// <summary>
        /// Clears the collection when the list is finalized.
        /// </summary>
        ~colWeightedList()
        {
            c.Clear();
            c = null;
        }
    }
}
