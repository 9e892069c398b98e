/*
 * Holds a tree of time-series nodes and runs aggregations over them. Each node has a type (Auto,
 * List or Single), its own single value and a list of child nodes, and m_Count tracks how full the
 * node is. Queue pushes a value in, either growing the node or passing the value through its
 * children so an older value comes out, and DeQueue takes the oldest value back.
 * AggregateFromQuery reads a braced range spec, walks that range through an aggregation's Base,
 * SingleValue, Combine and Finish, and recurses into the children with the rest of the query. A
 * creation string builds the whole tree, with one braced spec for each level.
 */
using System;
using System.Collections.Generic;
using LorviRa.Properties;
using System.Windows.Forms;
using System.Collections;

namespace LorviRa
{
    public partial class clsTimeCalc
    {
        /// <summary>
        /// The type is tested both by equality and as bit flags, and it decides how the indexer,
        /// Queue, DeQueue and the aggregation walk treat the node.
        /// </summary>
        private ctcType m_Type;
        private clsAggregation m_Aggregation;
        /// <summary>
        /// Sets how many children the creation string makes up front, and the fill limit of a List
        /// node in Queue, where a negative value means no limit.
        /// </summary>
        private int m_MaxCount;
        /// <summary>
        /// Default value given to each Single child that the creation string makes.
        /// </summary>
        private object m_SubDefault;
        private string m_Key;
        private int m_Level;
        /// <summary>
        /// Starts at 0 while m_WithSingle is false, so readers check that flag before using the
        /// value.
        /// </summary>
        private object m_SingleValue = 0;
        private bool m_WithSingle = false;
        private ctcAggregation m_AggregationBase = ctcAggregation.Sum;
        private ctcAggregation m_AggregationSingle = ctcAggregation.Sum;
        private ctcAggregation m_AggregationCombine = ctcAggregation.Sum;
        private ctcAggregation m_AggregationSpecial = ctcAggregation.Sum;
        private ctcAggregation m_AggregationFinalize = ctcAggregation.Sum;
        private List<clsTimeCalc> m_List;
        /// <summary>
        /// The number of braced levels below this node in the creation string; above 0, Queue
        /// passes each value straight through the children.
        /// </summary>
        private int m_LevelsBelow;
        /// <summary>
        /// -1 means empty. When filled through Queue, an Auto node has 0 for its single value alone
        /// and n when n children follow it, while a List node has one less than its child count.
        /// </summary>
        private int m_Count = -1;
        private bool m_AutoQue = false;


        public List<clsTimeCalc> List { get { return m_List; } }
        public int LevelsBelow { get { return m_LevelsBelow; } set { m_LevelsBelow = value; } }
        public bool AutoQue { get { return m_AutoQue; } set { m_AutoQue = value; } }
        /// <summary>
        /// An Auto node filled through Queue with its single value and two children reports 3.
        /// </summary>
        public int Count { get { return m_Count + 1; } }
        public string Key { get { return m_Key; } set { m_Key = value; } }
        public int Level { get { return m_Level; } set { m_Level = value; } }
        public object SubDefault { get { return m_SubDefault; } set { m_SubDefault = value; } }
        public int MaxCount{get{return m_MaxCount;} set{m_MaxCount=value;}}
        public clsAggregation Aggregation { get { return m_Aggregation; } set { m_Aggregation = value; } }
        public ctcAggregation AggregationBase { get { return m_AggregationBase; } set { m_AggregationBase = value; } }
        public ctcAggregation AggregationSingle{get { return m_AggregationSingle; } set { m_AggregationSingle = value; } }
        public ctcAggregation AggregationCombine { get { return m_AggregationCombine; } set { m_AggregationCombine = value; } }
        public ctcAggregation AggregationSpecial { get { return m_AggregationSpecial; } set { m_AggregationSpecial = value; } }
        public ctcAggregation AggregationFinalize { get { return m_AggregationFinalize; } set { m_AggregationFinalize = value; } }

        /// <summary>
        /// Index -1, or any index outside the list, means the node's own single value, which is how
        /// a parent reads a child's value as child[-1]. An index within the list, on an Auto or
        /// List node, reads that child's own value.
        /// </summary>
        public object this[int index]
        {
            get
            {
                if (m_List != null)
                {
                    if ((m_List.Count >= (index + 1)& index >= 0) && (m_Type == ctcType.Auto || ((m_Type & ctcType.List)>0)))
                    {
                        return m_List[index][-1];
                    }
                    else if (((m_Type == ctcType.Auto) || ((m_Type & ctcType.Single) > 0)) && m_WithSingle)
                    {
                        return m_SingleValue;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    if (((m_Type == ctcType.Auto) || ((m_Type & ctcType.Single) > 0)) && m_WithSingle)
                    {
                        return m_SingleValue;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            set
            {
                // Values are stored as double. An out-of-range write on an Auto node or a node
                // with the Single bit sets the single value and marks it present; any other node
                // ignores the write.
                if (m_List != null)
                {
                    if ((m_List.Count >= (index + 1) & index >= 0) && (m_Type == ctcType.Auto || ((m_Type & ctcType.List) > 0)))
                    {
                        m_List[index][-1] = Convert.ToDouble(value);
                    }
                    else if ((m_Type == ctcType.Auto) || ((m_Type & ctcType.Single) > 0))
                    {
                        m_SingleValue = Convert.ToDouble(value);
                        m_WithSingle = true;
                    }
                }
                else
                {
                    if ((m_Type == ctcType.Auto) || ((m_Type & ctcType.Single) > 0))
                    {
                        m_SingleValue = Convert.ToDouble(value);
                        m_WithSingle = true;
                    }
                }
            }
        }

        public object AggregateFromQuery(string sQuery)
        {
            string tS = "";
            string[] mS;
            int i = 0;
            string dimS = "";
            string cAgg="SUM";
            int cStart = -2;
            int cEnd=-1;
            int cDepth=0;
                // The query begins with {aggregation:start:end:depth}, where start and end are
                // BEG, END or a number, and depth is a number or complete. When the later parts
                // are missing, start, end and depth stay at BEG, END and 0.
                tS = PullFirst(ref sQuery, "{", "}");
                mS = SafeSplit(tS, ":");
                foreach (string s in mS)
                {
                    switch (i)
                    {
                        case 0:
                            cAgg = s;
                            break;
                        case 1:
                            if (s.ToUpper() == "BEG")
                            {
                                cStart = -2;
                            }
                            else if (s.ToUpper() == "END")
                            {
                                cStart = -1;
                            }
                            else
                            {
                                cStart = System.Convert.ToInt32(s);
                            }
                            break;
                        case 2:
                            if (s.ToUpper() == "BEG")
                            {
                                cEnd = -2;
                            }
                            else if (s.ToUpper() == "END")
                            {
                                cEnd = -1;
                            }
                            else
                            {
                                cEnd = System.Convert.ToInt32(s);
                            }
                            break;
                        case 3:
                            if (s == "complete")
                            {
                                cDepth = -1;
                            }
                            else
                            {
                                cDepth = Convert.ToInt32(s);
                            }
                            break;
                    }
                    i++;
                }
                // Depth counts the levels still to use this spec, this node included. A nonzero
                // depth after the decrement puts the spec back in front for the children, with
                // numbers where BEG and END were, and these read back as the same markers -2 and
                // -1; complete is -1 and never runs out. Example: {SUM:BEG:END:2}rest passes
                // {SUM:-2:-1:1}rest to the children, and they pass only rest.
                if (cDepth > 0) cDepth--;
                    if ((cDepth > 0) | (cDepth < 0))
                    {
                        tS = "{" + cAgg + ":" + cStart + ":" + cEnd + ":" + cDepth + "}";
                        dimS = tS + sQuery;
                    }
                    else
                    {
                        dimS = sQuery;
                    }
                    // The aggregation name is looked up in the shared registry, and the children
                    // receive dimS as their query.
                    return aggregationItr(AggregationFromString(cAgg), dimS, cStart, cEnd, cDepth);
        }

        /// <summary>
        /// Steps iI by iStep and returns true once it has passed the bound on the side it is moving
        /// toward: iTL when going down, iTH when going up. Example: iI 3, step -1 and iTL 3 give iI
        /// 2 and true.
        /// </summary>
        private bool getItr(ref int iI, int iTL, int iTH, int iStep)
        {
            try
            {
                iI = iI + iStep;
                if (iStep < 0)
                {
                    if (iI < iTL) return true;
                }
                else
                {
                    if (iI > iTH) return true;
                }
                return false;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Turns the -2 and -1 markers into real positions: BEG is 0 and END is the list count. Any
        /// other value outside 0..Count, or any value without a list, becomes 0.
        /// </summary>
        private void aggregationPos(ref int pos)
        {
            if (pos == -2)
            {
                pos = 0;
            }
            else if (pos == -1)
            {
                if (m_List != null)
                {
                    pos = m_List.Count;
                }
                else
                {
                    pos = 0;
                }
            }
            else
            {
                if (pos < 0 || m_List == null || pos > m_List.Count) pos = 0;
            }
        }
        private object aggregationItr(clsAggregation aAgg, string sQuery, int iStart, int iEnd, int iDepth)
        {
            int i;
            object tN1 = null;
            object tN2 = null;
            // A third accumulator handed to every Combine and Finish call, starting at 0.
            object tN3 = 0d;
            colWeightedList tCol = null;
            bool flg = false;
            aggregationPos(ref iStart);
            aggregationPos(ref iEnd);
            ctcDirection iDir;
            // A start after the end walks backward, and equal ends walk forward.
            if (iStart <= iEnd)
            {
                iDir = ctcDirection.Forward;
            }
            else
            {
                iDir = ctcDirection.Backward;
            }
            // An empty node, with m_Count -1, gives null without calling the aggregation at all.
            if (m_Count >= 0)
            {
                if (m_Type == ctcType.Auto)
                {
                    if (m_List.Count > 0)
                    {
                        // END is position Count, the newest value, so both ends are walked.
                        i = iStart;
                        // Base runs once before the walk so that aggregations keeping state in
                        // tCol can set it up; each visited position then goes through Combine, and
                        // Finish runs once at the end.
                        tN1 = aAgg.Base(iDir, ref tCol, ref flg);
                        do
                        {
                            // Position 0 is the node's own value, passed through SingleValue as
                            // null when the node has none; position i is child i-1, whose own
                            // query result is used. Example: with three children, BEG:END walks
                            // positions 0 to 3.
                            if (i > 0)
                            {
                                tN2 = m_List[i - 1].AggregateFromQuery(sQuery);
                            }
                            else
                            {
                                if (m_WithSingle)
                                {
                                    tN2 = aAgg.SingleValue(iDir, m_SingleValue, ref tCol, ref flg);
                                }
                                else
                                {
                                    tN2 = aAgg.SingleValue(iDir, null, ref tCol, ref flg);
                                }
                            }
                            // A null from a child or from SingleValue is left out of Combine.
                            if (tN2 != null) aAgg.Combine(iDir, ref tN1, ref tN2, ref tN3, ref tCol, ref flg);
                            if (iDir == ctcDirection.Backward) i--; else i++;
                        } while (!(((iDir == ctcDirection.Backward && i < iEnd) || iDir == ctcDirection.Forward && i > iEnd)));
                        aAgg.Finish(iDir, ref tN1, ref tN2, ref tN3, ref tCol, ref flg);
                    }
                    else
                    {
                        // With no children only SingleValue runs, with no Base, Combine or Finish,
                        // and an unset value leaves the result null.
                        if (m_WithSingle) tN1 = aAgg.SingleValue(iDir, m_SingleValue, ref tCol, ref flg);
                    }
                }
                else if (m_Type == ctcType.List)
                {
                    if (m_List.Count > 0)
                    {
                        i = iStart;
                        // Here positions are child indexes and END is Count, so a backward walk
                        // starts one below it. Example: with three children, END:BEG visits 2, 1,
                        // 0, and BEG:END stops before 3 and visits 0, 1, 2.
                        if (iDir == ctcDirection.Backward) i--;
                        tN1 = aAgg.Base(iDir, ref tCol, ref flg);
                        do
                        {
                            tN2 = m_List[i].AggregateFromQuery(sQuery);
                            if (tN2 != null) aAgg.Combine(iDir, ref tN1, ref tN2, ref tN3, ref tCol, ref flg);
                            if (iDir == ctcDirection.Backward) i--; else i++;
                        } while (!(((iDir == ctcDirection.Backward && i < iEnd) || iDir == ctcDirection.Forward && i >= iEnd)));
                        aAgg.Finish(iDir, ref tN1, ref tN2, ref tN3, ref tCol, ref flg);
                    }
                }
                else if (m_Type == ctcType.Single)
                {
                    // A Single node yields only its own value through SingleValue.
                    if (m_WithSingle) tN1 = aAgg.SingleValue(iDir, m_SingleValue, ref tCol, ref flg);
                }
            }
            return tN1;
        }

        public void Clear()
        {
            // A Single node built from a value has no list, which is why the list is checked
            // first.
            if (m_List != null) m_List.Clear();
            // Without its list an Auto calculation holds at most its single value, a List one none.
            if (m_Type == ctcType.Auto && m_Count > 0) m_Count = 0;
            if (m_Type == ctcType.List) m_Count = -1;
        }

        public object DeQueue()
        {
            // Takes out the oldest value and returns it, or returns null when the node is empty.
            object tAns = null;
            if (m_Count > 0)
            {
                if (m_Type == ctcType.Auto)
                {
                    // An Auto node keeps its oldest value as its single value: that value is
                    // returned, the first child's value moves into it, and that child is dropped.
                    // Example: single 1 with children 2 and 3 returns 1 and leaves single 2 with
                    // child 3.
                    tAns = this[-1];
                    m_SingleValue = m_List[0][-1];
                    m_List.Remove(m_List[0]);
                    m_Count--;
                }
                else if (m_Type == ctcType.List)
                {
                    // A List node returns its first child's value and drops that child.
                    tAns = m_List[0][-1];
                    m_List.Remove(m_List[0]);
                    m_Count--;
                }
                else if (m_Type == ctcType.Single)
                {
                    tAns = this[-1];
                    m_Count = -1;
                }
                else
                {
                    return null;
                }
            }
            else if (m_Count == 0)
            {
                // With m_Count 0, an Auto or Single node holds only its single value, which is
                // returned as the node becomes empty.
                if (m_Type == ctcType.Auto | m_Type == ctcType.Single)
                {
                    tAns = this[-1];
                    m_Count = -1;
                }
                else if (m_Type == ctcType.List)
                {
                    // A List node at 0 holds one child, and taking it leaves the node empty at -1.
                    tAns = m_List[0][-1];
                    m_List.Remove(m_List[0]);
                    m_Count--;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
            return tAns;
        }

        public object Queue(object value)
        {
            object tAns = null;
            int j;
            // With levels below, the value goes into the last child and each child's returned
            // value is queued into the child before it; the first child's return is the result,
            // and a node with no children takes nothing. Example: Single children holding a, b and
            // c end up holding b, c and x after x is queued, and a is returned.
            if (LevelsBelow > 0)
            {
                if (m_List.Count > 0)
                {
                    j = m_List.Count - 1;
                    tAns = value;
                    while (!(j < 0))
                    {
                        tAns = m_List[j].Queue(tAns);
                        j--;
                    }
                }
            }
            else
            {
                if (m_Type == ctcType.Auto)
                {
                    // With AutoQue the node holds one value. The first value fills the single
                    // value, and each later value is appended and at once dequeued, so Queue
                    // returns the previous value. Example: queueing 1 and then 2 returns null,
                    // then 1, and leaves 2.
                    if (m_AutoQue)
                    {
                        if (m_Count >= 0)
                        {
                            m_List.Add(new clsTimeCalc(value));
                            m_Count++;
                        }
                        else
                        {
                            m_SingleValue = value;
                            m_WithSingle = true;
                            m_Count = 0;
                        }
                        if (m_Count > 0) { return DeQueue(); } 
                    }
                    else
                    {
                        // Without AutoQue, values pile up: the single value comes first, then one
                        // child per value, and null is returned.
                        if (m_Count >= 0)
                        {
                            m_List.Add(new clsTimeCalc(value));
                            m_Count++;
                        }
                        else
                        {
                            m_SingleValue = value;
                            m_WithSingle = true;
                            m_Count = 0;
                        }
                    }
                }
                else if (m_Type == ctcType.Single)
                {
                    // A Single node swaps the new value in and returns the one it held.
                    tAns = m_SingleValue;
                    m_SingleValue = value;
                    m_WithSingle = true;
                    m_Count = 0;
                }
                else if (m_Type == ctcType.List)
                {
                    // A List node appends while m_Count is at most MaxCount, or always when
                    // MaxCount is negative, and returns null; past that, the value is passed
                    // through the children from last to first, as above.
                    if ((m_Count <= m_MaxCount) | (m_MaxCount < 0))
                    {
                        m_List.Add(new clsTimeCalc(value));
                        m_Count++;
                        tAns = null;
                    }
                    else
                    {
                        j = m_List.Count - 1;
                        tAns = value;
                        while (!(j < 0))
                        {
                            tAns = m_List[j].Queue(tAns);
                            j--;
                        }
                    }
                }
            }
            return tAns;
        }
        
        private clsAggregation AggregationFromString(string sAS)
        {
            // The key is matched in upper case, and an unknown key gives null.
            if (DMachine.Aggregations.ContainsKey(sAS.ToUpper()))
            {
                return DMachine.Aggregations[sAS.ToUpper()];
            }
            else
            {
                return null;
            }
        }

        private string AggregationToString(clsAggregation sAS)
        {
            return sAS.Key();
        }

        private void Chop(ref string s)
        {
            // Drops the first character; a string of two characters or fewer becomes empty.
            if (s.Length > 2)
            {
                s = s.Substring(1, s.Length - 1);
            }
            else
            {
                s = "";
            }
        }

        private void Chomp(ref string s)
        {
            // Drops the last character, and a string of two characters or fewer also becomes
            // empty.
            if (s.Length > 2)
            {
                s = s.Substring(0, s.Length - 1);
            }
            else
            {
                s = "";
            }
        }

        private void ChopChomp(ref string s)
        {
            // Strips the first and last characters, such as the braces around a spec; a string of
            // two characters or fewer becomes empty.
            if (s.Length > 2)
            {
                s = s.Substring(1, s.Length - 2);
            }
            else
            {
                s = "";
            }
        }

        private string[] SafeSplit(string sString, string sSplitString)
        {
            return SafeSplit(sString, sSplitString, false);
        }

        /// <summary>
        /// Drops the empty parts when bRemoveEmpty is set.
        /// </summary>
        private string[] SafeSplit(string sString, string sSplitString, bool bRemoveEmpty)
        {
            return sString.Split(new string[] { sSplitString }, bRemoveEmpty ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);
        }

        /// <summary>
        /// Returns the text between the first sOpen and the next sClose, and removes that part,
        /// both marks included, from s; "" when there is none.
        /// </summary>
        private string PullFirst(ref string s, string sOpen, string sClose)
        {
            int iOpen = s.IndexOf(sOpen);
            int iClose = (iOpen < 0) ? -1 : s.IndexOf(sClose, iOpen + sOpen.Length);
            if (iClose < 0) return "";
            string sPulled = s.Substring(iOpen + sOpen.Length, iClose - iOpen - sOpen.Length);
            s = s.Remove(iOpen, iClose + sClose.Length - iOpen);
            return sPulled;
        }

        private void ParseCreationString(ref string sCS, bool bRemoveDiminsion)
        {
            string tSSub = null;
            clsTimeCalc tChild;
            // The string is split into space-separated words: NAME=VALUE words, of which only
            // DIMINSIONS is read, and the bare word AUTOQUEUE. dimS rebuilds the words that this
            // node passes on to its children.
            string[] tS = SafeSplit(sCS, " ");
            string[] tS1;
            string[] tS2;
            string dimS = "";
            string tL;
            int i;
            foreach (string s in tS)
            {
                if (dimS.Length > 0)
                {
                    dimS += " ";
                }
                tS1 = SafeSplit(s, "=");
                if (tS1.Length > 1)
                {
                    switch (tS1[0].ToUpper())
                    {
                        case "DIMINSIONS":

                            // The first braced spec belongs to this node and is read by ParseMs;
                            // the specs left after it, counted by splitting on {, give the number
                            // of levels below. When exactly one spec is left, it is kept for the
                            // leaf children.
                            tL = PullFirst(ref tS1[1], "{", "}");
                            tS2 = SafeSplit(tS1[1], "{", true);
                            m_LevelsBelow = tS2.Length;
                            if (m_LevelsBelow == 1) { tSSub = tS1[1]; }
                            // More than one level below makes a List node, otherwise a Single one;
                            // when ParseMs runs, it then resets the type from the spec's flags.
                            if (m_LevelsBelow > 1)
                                m_Type = ctcType.List;
                            else
                                m_Type = ctcType.Single;
                            if (dimS.Length > 0)
                            {
                                dimS += " ";
                            }
                            if (tS1.Length > 1)
                            {
                                if (tS1[1].Length > 0)
                                {
                                    // The children's string keeps DIMINSIONS with this node's spec
                                    // removed, so each level reads the next spec as its own.
                                    dimS += "DIMINSIONS=" + tS1[1];
                                    ParseMs(tL, this);
                                }
                            }
                            break;
                    }
                }
                else
                {
                    switch (s.ToUpper())
                    {
                        case "AUTOQUEUE":
                            m_AutoQue = true;
                            if (dimS.Length > 0)
                            {
                                dimS += " ";
                            }
                            dimS += "AUTOQUEUE";
                            break;
                    }
                }
            }
            i = 1;
            // MaxCount, read from the spec, sets how many children are made now, and 0 or less
            // makes none.
            if (m_MaxCount > 0)
            {
                if (m_LevelsBelow < 2)
                {
                    // With at most one level below, each child is a Single node holding SubDefault
                    // and set up from the leaf spec with its braces stripped, and m_Count 0 marks
                    // it as holding its value.
                    ChopChomp(ref tSSub);
                    do
                    {
                        tChild = new clsTimeCalc(m_SubDefault, ctcType.Single);
                        ParseMs(tSSub, tChild);
                        tChild.m_Count = 0;
                        m_List.Add(tChild);
                        i++;
                    } while (!(i > m_MaxCount));
                    m_Count = m_MaxCount;
                }
                else
                {
                    do
                    {
                        // In deeper trees each child is built from the reduced creation string,
                        // one level further down.
                        tChild = new clsTimeCalc(dimS, m_Level + 1);
                        m_List.Add(tChild);
                        i++;
                    } while (!(i > m_MaxCount));
                    m_Count = m_MaxCount;
                }
            }
            if (bRemoveDiminsion) sCS = dimS;
        }
        /// <summary>
        /// Reads key:flags:[max count]:base value:aggregation, where the aggregation may be followed
        /// by four more; the max count is there with five parts or more than eight.
        /// </summary>
        private void ParseMs(string tS,clsTimeCalc mOf)
        {
            object dBaseValue;
            string[] tS1, tS2;
            int i = 0;
            tS1 = SafeSplit(tS, ":");
            // The first part, with its outer characters stripped, becomes the key.
            ChopChomp(ref tS1[i]);
            mOf.m_Key = tS1[i];
            i++;
            tS2 = SafeSplit(tS1[i], ",");
            // The type starts as Auto and each flag in the comma list overrides it, so the last
            // flag wins; REVOLVING also turns on AutoQue and picks Single or List by the levels
            // below.
            mOf.m_Type = ctcType.Auto;
            foreach (string s in tS2)
            {
                switch (s.ToUpper())
                {
                    case "REVOLVING":
                        mOf.m_AutoQue = true;
                        mOf.m_Type = (mOf.m_LevelsBelow <= 0) ? ctcType.Single : ctcType.List;
                        break;
                    case "AUTO":
                        mOf.m_Type = ctcType.Auto;
                        break;
                    case "LIST":
                        mOf.m_Type = ctcType.List;
                        break;
                    case "SINGLE":
                        mOf.m_Type = ctcType.Single;
                        break;
                }
            }
            // Example: x:LIST:3:0:SUM has five parts, so 3 is the max count, 0 the base value and
            // SUM the aggregation. x:AUTO:nothing:SUM has four parts, so nothing is the base value
            // and SUM the aggregation.
            if (tS1.Length == 5 || tS1.Length > 8)
            {
                i++;
                mOf.m_MaxCount = Convert.ToInt32(tS1[i]);                
            }
            i++;
            // An empty part or nothing leaves the node without a single value; any other part is
            // read as a whole number.
            if (tS1[i] == "" || tS1[i] == "nothing")
            {
                dBaseValue = null;
                mOf.m_WithSingle = false;
            }
            else
            {
                dBaseValue = Convert.ToInt64(tS1[i]);
                mOf.m_WithSingle = true;
            }
            // The base value serves both as this node's own value and as the default for the
            // Single children that the creation string makes.
            mOf.m_SubDefault = dBaseValue;
            mOf.m_SingleValue = dBaseValue;
            i++;
            mOf.m_Aggregation = AggregationFromString(tS1[i]);
        }

        public string DisplayStructure()
        {
            return DisplayStructure(0);
        }

        public string DisplayStructure(int levelsAbove)
        {
            string rAns = "";
            string spaces = "";
            int i = levelsAbove;
            // Adds levelsAbove plus one tabs, since the loop body runs before the test.
            do
            {
                spaces += "\t";
                i--;
            }while(!(i<0));
            // Leaves print as $key{...}; nodes with children print as @key[levels](count) followed
            // by the children from last to first, and nodes with an empty list print as
            // %key{value}.
            if (m_LevelsBelow < 1)
            {
                // [T] marks a single value of zero; null reads as zero and shows as Nothing.
                rAns = "$" + m_Key + "{" +((Convert.ToDouble(m_SingleValue) == 0)?"[T]":"[F]")+ ((m_WithSingle && m_SingleValue != null)?m_SingleValue.ToString():"Nothing") + "}";
            }
            else
            {
                if (m_List.Count > 0)
                {
                    // The header ends in a line break only with more than one level below; with
                    // one level below, the children follow a tab-and-bar separator instead.
                    rAns += "@" + m_Key + "[" + m_LevelsBelow + "](" + m_List.Count + ")" + ((m_LevelsBelow > 1) ? Environment.NewLine : "") +((m_LevelsBelow < 2)?"\t\t\t|\t":"");
                    i = m_List.Count - 1;
                    if (!(i < 0))
                    {
                        do
                        {
                            rAns += ((m_LevelsBelow > 1) ? spaces : "") + "\n" + m_List[i].DisplayStructure(levelsAbove + 1);
                            i--;
                        } while (!(i < 0));
                    }
                    rAns += Environment.NewLine;
                }
                else
                {
                    rAns += "%" + m_Key + "{" + (m_WithSingle ? m_SingleValue.ToString() : "Nothing") + "}";
                }
            }
            return rAns;
        }

        public clsTimeCalc() : this(ctcType.Auto){}
        public clsTimeCalc(ctcType type)
        {
            this.m_Type = type;
            m_List = new List<clsTimeCalc>();
        }
        public clsTimeCalc(string CreationString):this(CreationString,0){}
        /// <summary>
        /// Builds a whole tree from a creation string, with iLevel as this node's depth in the
        /// tree.
        /// </summary>
        public clsTimeCalc(string CreationString, int iLevel)
        {
            m_List = new List<clsTimeCalc>();
            m_Level = iLevel;
            ParseCreationString(ref CreationString, true);            
        }

        public clsTimeCalc(object value) : this(value, ctcType.Auto) { }
        public clsTimeCalc(object value, ctcType type)
        {
            this.m_Type = type;
            if(!(type == ctcType.Single)) this.m_List = new List<clsTimeCalc>();
            // A non-null value is queued, so an Auto node starts with it as its single value and
            // m_Count 0, while null leaves the node empty at m_Count -1.
            if(value != null)
            {
                Queue(value);
            }
            else
            {
                m_SingleValue = null;
                m_WithSingle = false;
            }
        }
        ~clsTimeCalc()
        {
            Clear();
            m_List = null;
        }
    }
}
