/*
 * Keeps an ordered list of key and item pairs in the base class's inner list, in the manner of a
 * VB collection. Items can be added at the end or before or after another entry. They can be found
 * by key, by 1-based position or by the stored pair, and removed by key or by position. Add does
 * not check keys, so keys may be null or repeated, and every lookup by key takes the first match
 * in list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LorviRa
{
    public class clsCollection : CollectionBase
    {
        public clsCollection()
        { }
        ~clsCollection()
        {
            Clear();
        }
        private void AddBefore(object Item, string Key, int Index)
        {
            // An index outside the list appends the item instead. Otherwise the new pair takes the
            // slot at Index, every later entry moves one place on, and the last one is appended:
            // [A,B,C] with X at 1 becomes [A,X,B] and then [A,X,B,C].
            if (Index < 0 || Index >= this.InnerList.Count)
            {
                this.AddToEnd(Item, Key);
            }
            else
            {
                object oTemp = new KeyValuePair<string,object>(Key,Item);
                object Temp = null;
                for (int i = Index; i < this.InnerList.Count; i++)
                {
                    Temp = this.InnerList[i];
                    this.InnerList[i] = oTemp;
                    oTemp = Temp;
                }
                this.AddToEnd(((KeyValuePair<string, object>)oTemp).Value, ((KeyValuePair<string, object>)oTemp).Key);
            }
        }
        private void AddToEnd(object Item, string Key)
        {
            
            this.InnerList.Add(new KeyValuePair<string, object>(Key, Item));
        }
        public void Add(object Item)
        {
            this.Add(Item, null, null, null);
        }
        public void Add(object Item, string Key)
        {
            this.Add(Item, Key, null, null);
        }
        public void Add(object Item, string Key, object Before)
        {
            this.Add(Item, Key, Before, null);
        }
        public void Add(object Item, string Key, object Before, object After)
        {
            // When both Before and After are given, only After is used. Each is resolved through
            // GetIndex, so it may be a key, a 1-based position or a stored pair.
            if (Before == null & After == null)
            {
                this.AddToEnd(Item, Key);
            }
            else
            {
                int Index = -1;
                if (After == null)
                {
                    Index = this.GetIndex(Before);
                    if (Index < 0)
                    {
                        this.AddToEnd(Item, Key);
                    }
                    else
                    {
                        this.AddBefore(Item, Key, Index);
                    }
                }
                else
                {
                    // This is the slot after the match. If the match is the last entry, the slot
                    // equals Count and the item is appended; for example, a match at index 2 of 3
                    // entries gives 3.
                    Index = this.GetIndex(After) + 1;
                    if (Index < this.InnerList.Count)
                    {
                        if (Index < 0)
                        {
                            this.AddToEnd(Item, Key);
                        }
                        else
                        {
                            this.AddBefore(Item, Key, Index);
                        }
                    }
                    else
                    {
                        this.AddToEnd(Item, Key);
                    }
                }
            }
        }
        public void Clear()
        {
            this.InnerList.Clear();
        }
        public bool Contains(string Key)
        {
            // A null key matches the entries that were added without a key.
            foreach(KeyValuePair<string,object > c in InnerList)
            {
                if (c.Key == Key)
                {
                    return true;
                }
            }
            return false;
        }
        public int Count { get { return this.InnerList.Count; } }
        /// <summary>
        /// Like the VB collection: a string is a key and a number a position, counted from 1; the
        /// stored entry itself also matches.
        /// </summary>
        private int GetIndex(object Ident)
        {
            if (this.InnerList.Count > 0)
            {
                object c;
                for (int i = 0; i < this.InnerList.Count; i++)
                {
                    c = this.InnerList[i];
                    if (c==Ident) { return i; }
                    // A string is only ever compared as a key, never as a position, so a key such
                    // as "2" never reaches the numeric pass.
                    if (Ident is string && ((KeyValuePair<string,object >)c).Key == (string)Ident) { return i; }
                }
                for (int i = 0; i < this.InnerList.Count; i++)
                {
                    // Positions count from 1, so position 1 is index 0.
                    if (!(Ident is string) && i + 1 == Convert.ToInt32(Ident)) { return i; }
                }
            }
            return -1;
        }
        private int GetIndexByKey(string Ident)
        {
            if (this.InnerList.Count > 0)
            {
                object c;
                for (int i = 0; i < this.InnerList.Count; i++)
                {
                    c = this.InnerList[i];
                    if (((KeyValuePair<string, object>)c).Key == Ident) { return i; }
                }
            }
            return -1;
        }

        public void Remove(string Key)
        {
            object c;
            // The loop walks from the end so that removing an entry does not shift the entries
            // still to be checked, and every entry with that key is removed.
            for (int i = this.InnerList.Count - 1; i >= 0; i--)
            {
                c = this.InnerList[i];
                if (((KeyValuePair<string,object >)c).Key == Key)
                {
                    this.InnerList.Remove(c);
                }
            }
        }
        public void Remove(int Index)
        {
            // Index is 1-based, and a value outside 1..Count removes nothing.
            for (int i = this.InnerList.Count - 1; i >= 0; i--)
            {
                if (i + 1 == Index)
                {
                    this.InnerList.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// This indexer counts from 1, as GetIndex does.
        /// </summary>
        public KeyValuePair<string,object> this[int index] { get { return (KeyValuePair<string, object>)this.InnerList[index - 1]; } }
        /// <summary>
        /// A key that is not present gives index -1, and reading the inner list at -1 throws.
        /// </summary>
        public KeyValuePair<string, object> this[string key] { get { return (KeyValuePair<string, object>)this.InnerList[GetIndexByKey(key)]; } }
        public KeyValuePair<string, object> this[object o] { get { return (KeyValuePair<string, object>)this.InnerList[GetIndex(o)]; } }
    }
}
