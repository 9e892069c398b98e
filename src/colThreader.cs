/*
 * Keeps named threads in the order they were added and links them together: each thread added
 * after the first gets a client link to the first thread's port on this host, and it is started
 * once it is in the list. Threads are found by 0-based position or by name, and Clear and Remove
 * stop threads before dropping them. Add does not check names, so each lookup by name returns the
 * first match.
 */
using System;
using System.Collections.Generic;
using LorviRa.modTCOM;

namespace LorviRa
{
    public partial class colThreader : IcolThreader
    {
        private List<KeyValuePair<string, IclsThread>> m_Threads;
        public clsApp m_App = null;
        public IclsApp App
        {
            get { return m_App; }
            // The setter casts to clsApp, so any other IclsApp implementation throws here.
            set { m_App = (clsApp)value; }
        }

        public int Add(ref IclsThread nT)
        {
            try
            {
                nT.Parent = this;
                KeyValuePair<string,IclsThread > c = new KeyValuePair<string,IclsThread>(nT.Name, nT);
                // Every thread after the first is linked as a read-write client link to the first
                // thread's port on the local host; the first thread has nobody to link to.
                if (m_Threads.Count > 0)
                {
                    ((IclsLinker)c.Value).linkAdd(System.Net.Dns.GetHostName(), m_Threads[0].Value.Port, ctlRole.Client, ctlPolarity.RW);
                }
                m_Threads.Add(c);
                // Started only now that it is whole and linked.
                nT.Start();
                // Returns the new position, or -1 if anything above threw, in which case the
                // thread may already hold this collection as its parent and is not started.
                return m_Threads.IndexOf(c);
            }
            catch (Exception e)
            {
                // Failures are written to the console with the thread's name, while the overload
                // taking a name and port returns -1 without writing anything.
                Console.WriteLine("THREAD \"" + nT.Name + "\" ERROR: " + e.Message);
                return -1;
            }
        }

        public int Add(string sName,int port)
        {
            try
            {
                // Here the thread is built from this collection, the name and the port, and it is
                // then linked and started in the same order as in the overload above.
                KeyValuePair<string, IclsThread> c = new KeyValuePair<string, IclsThread>(sName,
                    new clsThread(this, sName, port));
                if (m_Threads.Count > 0)
                {
                    ((IclsLinker)c.Value).linkAdd(System.Net.Dns.GetHostName(), m_Threads[0].Value.Port,ctlRole.Client, ctlPolarity.RW);
                }
                m_Threads.Add(c);
                c.Value.Start();
                return m_Threads.IndexOf(c);
            }
            catch (Exception e)
            {
                return -1;
            }
        }

        public bool Clear()
        {
            try
            {
                foreach (KeyValuePair<string,IclsThread > c in m_Threads)
                {
                    // Null entries are skipped. An exception from any Stop ends the loop early and
                    // returns false, and the list is not cleared.
                    if (c.Value != null) c.Value.Stop();
                }
                m_Threads.Clear();
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public int Count()
        {
            return m_Threads.Count;
        }

        public int GetIndex(string sName)
        {
            int c = m_Threads.Count;
            for (int i = 0; i < c; i++)
            {
                // The first match wins, so a repeated name reaches only its earliest thread.
                if (m_Threads[i].Key == sName) return i;
            }
            return -1;
        }

        public IclsThread this[int index]
        {
            get { return m_Threads[index].Value; }
        }

        public IclsThread this[string sName]
        {
            // An unknown name gives index -1, and the list access throws.
            get { return m_Threads[GetIndex(sName)].Value; }
        }

        protected int Remove(int index)
        {
            try
            {
                // A thread that is already stopped is only removed. The method returns 1, or -1 on
                // any exception, such as an index out of range.
                if (m_Threads[index].Value.State() !=System.Threading.ThreadState.Stopped)
                {
                    m_Threads[index].Value.Stop();
                }
                m_Threads.Remove(m_Threads[index]);
                return 1;
            }
            catch (Exception e)
            {
                return -1;
            }
        }

        protected int Remove(string sName)
        {
            try
            {
                // An unknown name passes -1, which Remove(int) turns into a result of -1 through
                // its own catch.
                return Remove(GetIndex(sName));
            }
            catch (Exception e)
            {
                return -1;
            }
        }

        public colThreader()
        {
            App = null;
            m_Threads = new List<KeyValuePair<string,IclsThread >>();
        }

        public colThreader(clsApp pApp)
        {
            App = pApp;
            m_Threads = new List<KeyValuePair<string,IclsThread >>();
        }

        ~colThreader()
        {
            m_Threads.Clear();
            m_Threads = null;
        }
    }
}
