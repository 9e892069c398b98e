/*
 * Hosts a plugin loaded by reflection from an assembly file and drives it through a state loop in
 * Main. Initializing loads it, Loading waits for DoneInit, and Running passes each link's incoming
 * messages to it and calls Run. Error and Stopping kill it, Killing waits for DoneKill, and the
 * loop then rests in Stopped. Messages starting with "A" or "B" are a key exchange handled here;
 * all other messages go to the plugin. Every pass waits 100 ms, through the plugin's Sleep once
 * one is loaded.
 */
using System;
using System.Reflection;
using System.Threading;

namespace LorviRa
{
    public class trdDynamic : clsThread
    {
        /// <summary>
        /// Null until DynSpawn succeeds, and set back to null by DynKill outside the Killing state.
        /// </summary>
        private modTCOM.IPluginThread m_DynObj;

        public trdDynamic(modTCOM.IclsPluginHeader header, ref modTCOM.IcolThreader Threads)
            : base(ref Threads, header)
        { }

        public modTCOM.IclsPluginHeader Assembly { get { return m_Assembly; } }
        /// <summary>
        /// Unloads the plugin through the states: Stopping kills it, Killing waits until it is done.
        /// </summary>
        public void Kill()
        { OpState = ctOpState.Stopping; }
        private void DynKill()
        {
            // In the Killing state the plugin is kept, so that state can wait for DoneKill.
            if (m_DynObj != null)
            {
                m_DynObj.Kill();
                if (OpState != ctOpState.Killing) m_DynObj = null;
            }
            if (m_Asm != null)
            {
                m_Asm = null;
            }
            // Outside Killing, as in the finalizer, the plugin is dropped and the thread goes
            // straight to Stopped.
            if (OpState != ctOpState.Killing) OpState = ctOpState.Stopped;
        }
        private void DynSpawn()
        {
            // CreateInstance returns null when the class is not found. The Initialize call then
            // throws and the catch moves to Error.
            try
            {
                // get a reference to the assembly that the plugin is in
                m_Asm = System.Reflection.Assembly.LoadFrom(m_Assembly.Filename);
                // creating an instance of the plugin class
                m_DynObj = (modTCOM.IPluginThread)m_Asm.CreateInstance(m_Assembly.ClassName);
                m_DynObj.Initialize(this);
            }
            catch (Exception ex)
            {
                Console.WriteLine(m_Assembly.Key + ">\tUnable to spawn: " + ex.Message);
                OpState = ctOpState.Error;
            }
        }

        /// <summary>
        /// The loop has no exit: after Stopped it keeps sleeping every 100 ms.
        /// </summary>
        public override void Main()
        {
            modTCOM.IclsLink oLink = null;
            int nLC;
            string sMsg;
            while (true)
            {
                switch (OpState)
                {
                    case ctOpState.Running:
                        nLC = GetLinkCount();
                        if (nLC > 0)
                        {
                            for (int i = 0; i < nLC; i++)
                            {
                                GetLink(i, ref oLink);
                                // All waiting messages on a link are handled in one pass. Without
                                // a plugin, each one is dequeued and dropped and the state is set
                                // to Error.
                                while (oLink.MessagesIn.Count > 0)
                                {
                                    sMsg = oLink.MessagesIn.Dequeue();
                                    if (m_DynObj != null)
                                    {
                                        ProcessMessage(i, sMsg);
                                    }
                                    else
                                    {
                                        OpState = ctOpState.Error;
                                    }
                                }
                            }
                        }
                        if (m_DynObj != null)
                        {
                            m_DynObj.Run();
                        }
                        else
                        {
                            OpState = ctOpState.Error;
                        }
                        break;
                    case ctOpState.Initializing:
                        Console.WriteLine(m_Assembly.Key + ">\tdyn.Initializing");
                        // Loading is set before DynSpawn, so a spawn failure's Error overrides it.
                        OpState = ctOpState.Loading;

                        DynSpawn();

                        break;
                    case ctOpState.Loading:
                        Console.WriteLine(m_Assembly.Key + ">\tdyn.Loading");
                        // Waits here across passes until the plugin reports that it has finished
                        // initializing.
                        if (m_DynObj.DoneInit)
                        {
                            OpState = ctOpState.Running;
                            Console.WriteLine(m_Assembly.Key + ">\tdyn.Running");
                        }
                        break;
                    case ctOpState.Error:
                        Console.WriteLine(m_Assembly.Key + ">\tdyn.Error");
                        OpState = ctOpState.Stopping;
                        break;
                    case ctOpState.Stopping:
                        Console.WriteLine(m_Assembly.Key + ">\tdyn.Stopping");
                        OpState = ctOpState.Killing;
                        DynKill();
                        break;
                    case ctOpState.Killing:
                        Console.WriteLine(m_Assembly.Key + ">\tdyn.Killing");
                        // If no plugin is loaded there is nothing to wait for, so the thread moves
                        // straight to Stopped.
                        if (m_DynObj != null)
                        {
                            if (m_DynObj.DoneKill)
                            {
                                OpState = ctOpState.Stopped;
                            }
                        }
                        else
                        {
                            OpState = ctOpState.Stopped;
                        }
                        break;
                    case ctOpState.Stopped:
                        break;
                    case ctOpState.Query:
                        break;
                    case ctOpState.Undefined:
                        break;
                    case ctOpState.Hibernating:
                        break;
                    case ctOpState.Clearing:
                        break;
                }
                if (m_DynObj != null)
                {
                    m_DynObj.Sleep(100);
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
        }
        /// <summary>
        /// Key exchange: "A" + key stores the peer's key and replies "B" + own key. A bare "A"
        /// replies "A" + own key while the peer's key is still "unknown". "B" + key only stores the
        /// key, and a bare "B" asks again with a bare "A". Trace: the peer sends "A", we reply "A"
        /// + ours, and the peer answers "B" + theirs, which we store.
        /// </summary>
        private void ProcessMessage(int index, string sMsg)
        {
            Console.WriteLine(m_Assembly.Key + ">\t" + sMsg.Length + "\t" + sMsg);
            if (sMsg.Length > 0)
            {
                if (sMsg.Substring(0, 1) == "A")
                {
                    if (sMsg.Length > 1)
                    {

                        Links[index].RemoteKey = sMsg.Substring(1);
                        Links[index].MessagesOut.Enqueue("B" + m_Assembly.Key);
                    }
                    else
                    {
                        if (Links[index].RemoteKey == "unknown")
                        {
                            Links[index].MessagesOut.Enqueue("A" + m_Assembly.Key);
                        }
                    }
                }
                else if (sMsg.Substring(0, 1) == "B")
                {
                    if (sMsg.Length > 1)
                    {
                        Links[index].RemoteKey = sMsg.Substring(1);
                    }
                    else
                    {
                        if (Links[index].RemoteKey == "unknown")
                        {
                            Links[index].MessagesOut.Enqueue("A");
                        }
                    }
                }
                else
                {
                    // All other non-empty messages go to the plugin with their link index.
                    m_DynObj.ProcessMessage(index, sMsg);
                }
            }
        }
        /// <summary>
        /// Both Sleep overloads forward to the plugin, so they need m_DynObj to be set.
        /// </summary>
        public override void Sleep(int millisecondsTimeout)
        {
            m_DynObj.Sleep(millisecondsTimeout);
        }
        public override void Sleep(TimeSpan timeout)
        {
            m_DynObj.Sleep(timeout);
        }
        ~trdDynamic()
        {
            // DynKill runs outside the Killing state here, so the plugin is released and the state
            // becomes Stopped.
            DynKill();
        }
    }

}
