/*
 * Holds one running app: its header, its plugin and thread collections, and a bounded log of
 * console messages. The constructor builds the collections, registers a trdController thread and
 * only then allocates the message array. ConsoleMessage appends entries, growing the array in
 * steps and, past a cap, dropping the oldest; ConsoleMessages joins what is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LorviRa
{

    public partial class clsApp : LorviRa.modTCOM.IclsApp
    {
        public colPlugins Plugins;
        public LorviRa.modTCOM.IcolThreader Threads;
        private LorviRa.modTCOM.IclsAppHeader m_def;
        public LorviRa.modTCOM.IclsAppHeader def
        {
            get { return m_def; }
            set { m_def = value; }
        }
        private clsAppConsoleMessage[] m_ConsoleMessages;
        /// <summary>
        /// Growth stops once a step would reach this size, so the array tops out at 9990 slots.
        /// </summary>
        private int m_MaxConsoleLength;
        private int m_ConsoleMessageStackGrowBy;
        private int m_ConsoleMessageCount;


        #region "console messages"

        public void ConsoleMessage(string sMessage)
        {
            ConsoleMessage(sMessage, eConsoleMessageType.CMT_info);
        }

        public void ConsoleMessage(string sMessage, LorviRa.eConsoleMessageType eCMType)
        {
            int i = m_ConsoleMessages.Length;
            if ((i - m_ConsoleMessageCount > 0))
            {
                //use next slot
                m_ConsoleMessages[m_ConsoleMessageCount] = new clsAppConsoleMessage(sMessage, eCMType);
                m_ConsoleMessageCount += 1;
            }
            else
            {
                i += m_ConsoleMessageStackGrowBy;
                // With a length of 10 and every slot full, i becomes 20, so the array grows to 20
                // and the message lands in slot 10.
                if ((i < m_MaxConsoleLength))
                {
                    //expand
                    clsAppConsoleMessage[] tmp = new clsAppConsoleMessage[i];
                    m_ConsoleMessages.CopyTo(tmp, 0);
                    tmp[m_ConsoleMessageCount] = new clsAppConsoleMessage(sMessage, eCMType);
                    m_ConsoleMessageCount += 1;
                    m_ConsoleMessages = tmp;

                }
                else
                {
                    //do a stack push of messages
                    i = 0;
                    // Moves every entry one slot toward index 0 and discards slot 0, the oldest,
                    // so the new message can take the last slot.
                    while (!(i >= m_ConsoleMessages.Length - 1))
                    {
                        m_ConsoleMessages[i] = m_ConsoleMessages[i + 1];
                        i += 1;
                    }
                    m_ConsoleMessages[m_ConsoleMessages.Length - 1] = new clsAppConsoleMessage(sMessage, eCMType);
                }

            }
        }

        public string ConsoleMessages()
        {
            StringBuilder sText = new StringBuilder("");
            for (int j = 0; j < m_ConsoleMessageCount; j++)
            {
                // The indexer ignores its argument, and entries are appended with no separator,
                // oldest first.
                sText.Append(m_ConsoleMessages[j][0]);
            }
            return sText.ToString();

        }
        #endregion

        public clsApp(clsAppHeader cAH)
        {
            m_MaxConsoleLength = 10000;
            m_ConsoleMessageStackGrowBy = 10;
            m_ConsoleMessageCount = 0;

            def = cAH;

            Plugins = new colPlugins(this);
            Threads = new colThreader(this);
            // The controller is the first thread, so every plugin thread links to its port.
            LorviRa.modTCOM.IclsThread tController = new trdController();
            Threads.Add(ref tController);
            // ConsoleMessage reads this array's Length, so no message can be logged until this
            // line has run.
            m_ConsoleMessages = new clsAppConsoleMessage[m_ConsoleMessageStackGrowBy];
        }

        ~clsApp()
        {
            Threads.Clear();
            Plugins.clearLoaded();
            m_ConsoleMessages = null;
            def = null;
        }

    }
}
