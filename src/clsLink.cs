/*
 * Runs one TCP link as a timer-driven state machine. A constructor picks a start action (accept,
 * connect or listen), and a background thread runs the first step. After that, each step re-arms a
 * one-shot timer whose Elapsed handler runs the next step. A Server link accepts incoming
 * connections and hands each to the parent as a new Client link. A Client link moves bytes between
 * the socket and two string buffers, splitting input into MessagesIn on an ender byte and framing
 * MessagesOut for sending. The wait between steps shrinks when the link is busy and grows when it
 * is idle.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using System.Net.Sockets;
using System.Net;
using System.Text;

namespace LorviRa
{
    public partial class clsLink : LorviRa.modTCOM.IclsLink
    {
        /// <summary>
        /// Wire framing: LM_ENDER ends each message. Inside a message, LM_BUFFCHAR opens a
        /// two-character escape, followed by LM_BUFFCHAR_B for a literal LM_BUFFCHAR or by
        /// LM_ENDER_B for a literal LM_ENDER.
        /// </summary>
        private const byte LM_BUFFCHAR = 180;
        private const byte LM_BUFFCHAR_B = 80;
        private const byte LM_ENDER = 181;
        private const byte LM_ENDER_B = 81;

        /// <summary>
        /// t runs only the first step. Later steps run on the timer's Elapsed callback, which
        /// System.Timers.Timer raises on a thread-pool thread when no synchronizing object is set.
        /// </summary>
        internal Thread t = null;
        internal System.Timers.Timer tmr = null;

        internal Socket m_Socket;
        public Socket m_Sock { get { return m_Socket; } set { m_Socket = value; } } //default socket for out going comms, for in coming comms this is the socket the thread listens on

        public Exception Err;
        private LorviRa.modTCOM.IclsLinker m_Parent;
        private ctlRole m_Role;
        private ctlPolarity m_Polarity;
        private ctlState m_State;
        private ctlStartAction m_StartAction;
        /// <summary>
        /// MessagesIn receives decoded, complete messages from PerformReadParse for other code to
        /// dequeue. MessagesOut is drained and framed by PerformWriteParse.
        /// </summary>
        private Queue<string> m_MessagesIn;
        private Queue<string> m_MessagesOut;
        /// <summary>
        /// Holds recent per-step action counts; CalculateInterval reads an aggregate of them back.
        /// </summary>
        private clsTimeCalc m_TC;
        #region accessors
        public Queue<string> MessagesIn { get { return m_MessagesIn; } set { m_MessagesIn = value; } }
        public Queue<string> MessagesOut { get { return m_MessagesOut; } set { m_MessagesOut = value; } }
        public int BufferBlockSize { get { return m_BufferBlockSize; } set { m_BufferBlockSize = value; } }
        public int WaitOnShutDown { get { return m_WaitOnShutDown; } set { m_WaitOnShutDown = value; } }
        public int Interval { get { return m_Interval; } set { m_Interval = value; } }
        public int IntervalLow { get { return m_IntervalLow; } set { m_IntervalLow = value; } }
        public int IntervalHigh { get { return m_IntervalHigh; } set { m_IntervalHigh = value; } }
        public int IntervalQuanta { get { return m_IntervalQuanta; } set { m_IntervalQuanta = value; } }
        public string UniqueID { get { return m_UniqueID; } }
        public int MaxPending { 
            get { return m_MaxPending; }
            // Stores the backlog, drops any current connection (Disconnect(true) lets the socket
            // be reused), and calls Listen again with the new value if the socket is bound. m_Sock
            // must not be null here.
            set { 
                m_MaxPending = value;
                if (m_Sock.Connected) m_Sock.Disconnect(true);
                if (m_Sock.IsBound) m_Sock.Listen(value);
            } 
        }
        public ctlState State { get { return m_State; } }
        public LorviRa.modTCOM.IclsLinker Parent { get { return m_Parent; } }
        private IPEndPoint m_localIPEndPoint;
        private IPEndPoint m_remoteIPEndPoint;
        public IPEndPoint localIPEndPoint { get { return m_localIPEndPoint; } }
        public IPEndPoint remoteIPEndPoint { get { return m_remoteIPEndPoint; } }
        private int m_MaxPending;
        private string m_UniqueID;
        private int m_WaitOnShutDown;
        private int m_Interval;
        private int m_IntervalLow;
        private int m_IntervalHigh;
        private int m_IntervalQuanta;
        private int m_BufferBlockSize;
        private string m_Greeting;
        public string Greeting { get { return m_Greeting; } set { m_Greeting = value; } }
        private string m_RemoteKey;
        public string RemoteKey { get { return m_RemoteKey; } set { m_RemoteKey = value; } }
        
        /// <summary>
        /// m_RBuff holds received characters, one per byte, and may end in a partial message.
        /// m_SBuff holds framed text waiting to be sent.
        /// </summary>
        private StringBuilder m_RBuff;
        private StringBuilder m_SBuff;
        #endregion accessors

        //server Accepting
        private Socket ptSock;
        //server Listening or Client connecting
        private IPEndPoint ptIPEP;

        #region link layer functions
        /// <summary>
        /// Returns true with s set only when a client is already waiting. A null or unbound socket,
        /// no pending client, or any exception gives false.
        /// </summary>
        private bool pAccept(ref Socket s)
        {
            try
            {
                if (m_Sock == null) { return false; }
                if (m_Sock.IsBound == false) { return false; }
                // Accept only a client that is waiting, so the timer tick never blocks.
                if (!m_Sock.Poll(0, SelectMode.SelectRead)) { return false; }
                s = m_Sock.Accept();
                if (s != null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns 0 without trying to accept if the listening socket is missing or unbound.
        /// </summary>
        public double PerformListen()
        {
            if (m_Sock == null) { return 0; }
            if (m_Sock.IsBound == false) { return 0; }
            double hReturn = 0;
            try
            {
                Socket s = null;
                // Drains every pending connection in one step. Each accepted socket becomes a new
                // Client link with IAmMaster polarity and this link's greeting. The return value
                // counts the accepted connections.
                while (pAccept(ref s))
                {
                    m_Parent.linkAdd(ref s, ctlRole.Client, ctlPolarity.IAmMaster, m_Greeting);
                    hReturn++;
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(t.Name + " ERROR: " + err.Message);
            }
            return hReturn;
        }
        /// <summary>
        /// Returns the number of chunks read in this step, or 0 when there is no socket, or the
        /// socket is neither bound nor connected.
        /// </summary>
        public double PerformRead()
        {
            if (m_Sock == null) { return 0; }
            if (m_Sock.IsBound == false && m_Sock.Connected == false) { return 0; }
            double hReturn = 0;
            try
            {
                byte[] Data = new byte[1024]; //The array is only used here temporarily, so the garbage collector will get it.
                int count = 0;
                SocketFlags flags = SocketFlags.None;

                // Each pass takes what is available, up to 1024 bytes, and appends it as
                // characters. The loop ends when nothing is pending or PerformReceive fails.
                while (this.PerformReceive(ref Data, ref count, ref flags) > 0)
                {
                    m_RBuff.Append(BytesToString(Data, count));
                    hReturn++;
                }


            }
            catch (Exception err)
            {
                Console.WriteLine(t.Name + " ERROR: " + err.Message);
            }
            return hReturn;
        }
        /// <summary>
        /// Splits m_RBuff on LM_ENDER and returns the number of enders seen. Trace for "ab", ender,
        /// ender, "c": at i = 2, "ab" is unescaped and queued, head = 2 and nP = 3. At i = 3 the
        /// empty frame is skipped, head = 3 and nP = 4. Then the first 4 characters are removed and
        /// "c" waits for its ender.
        /// </summary>
        public double PerformReadParse()
        {
            Int32 nP = 0;
            Double hReturn = 0;
            try
            {
                if (m_RBuff.Length > 0)
                {
                    int head = -1;

                    int i = 0;
                    byte data = 0;
                    do
                    {
                        data = Convert.ToByte( m_RBuff[i] );
                        if ( data == LM_ENDER)
                        {
                            // Two enders in a row give an empty frame. It is not queued but still
                            // counts.
                            if (i > head + 1)
                            {
                                MessagesIn.Enqueue(BufferIn(m_RBuff.ToString(head + 1, i - head - 1)));
                            }
                            head = i;
                            nP = i + 1;
                            hReturn++;
                        }
                        i++;
                    } while (i < m_RBuff.Length);
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(t.Name + " ERROR: " + err.Message);
            }
            try
            {
                // Only text through the last ender is removed. With no ender found, nP stays 0 and
                // the whole buffer is kept.
                if (nP > 0)
                {
                    m_RBuff.Remove(0, nP);
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(t.Name + " ERROR: " + err.Message);
            }
            return hReturn;
        }
        /// <summary>
        /// Checking Available keeps Receive from blocking the step. A failure stores the exception
        /// in Err, sets the Error state and returns 0, which ends the read loop; the next timer
        /// step then runs tsError.
        /// </summary>
        private int PerformReceive(ref byte[] bytes, ref int count, ref SocketFlags flags)
        {
            try
            {
                if (m_Sock == null) { return 0; }
                if (m_Sock.IsBound == false && m_Sock.Connected == false) { return 0; }
                if (m_Sock.Available > 0)
                {
                    count = m_Sock.Receive(bytes, flags);
                }
                else
                {
                    count = 0;
                }
                return count;
            }
            catch (Exception err)
            {
                Err = err;
                m_State = ctlState.Error;
                return 0;
            }
        }
        /// <summary>
        /// Sends all of m_SBuff in blocks of m_BufferBlockSize and returns the number of Send
        /// calls. Trace for 300 bytes with block size 128: nStop = 299, and the chunks are 0..127,
        /// 128..255 and 256..299 (Delta = 44), so nP = 300 and the return value is 3.
        /// </summary>
        public double PerformWrite()
        {
            if (m_Sock == null) { return 0; }
            if (m_Sock.IsBound == false && m_Sock.Connected == false) { return 0; }

            Double hReturn = 0;
            int nP = 0;
            try
            {
                if (m_SBuff.Length < 1)
                {
                    return 0;
                }
                byte[] Data = StringToBytes(m_SBuff.ToString());
                int nStop = Data.Length - 1;

                SocketFlags flags = SocketFlags.None;
                if (nStop >= 0)
                {
                    if (nStop >= 0)
                    {
                        int nStart = 0;
                        int Delta = 0;
                        while (nStart <= nStop)
                        {
                            if (nStart + this.m_BufferBlockSize > nStop)
                            {
                                Delta = nStop - nStart + 1;
                            }
                            else
                            {
                                Delta = this.m_BufferBlockSize;
                            }
                            // The count that Send returns is not checked; nP advances by the
                            // requested Delta.
                            m_Sock.Send(Data, nStart, Delta, flags);
                            nP += Delta;
                            hReturn++;
                            nStart += this.m_BufferBlockSize;
                        }
                    }
                    else
                    {
                        m_Sock.Send(Data, nStop + 1, flags);
                        m_SBuff.Remove(0, (nStop + 1));
                        hReturn++;
                    }
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(t.Name + " ERROR: " + err.Message);
                Err = err;
                m_State = ctlState.Error;
            }
            try
            {
                // Removes only the characters counted in nP. If Send throws partway through, the
                // unsent rest stays in m_SBuff.
                m_SBuff.Remove(0, nP);
            }
            catch (Exception err)
            {
                Console.WriteLine(t.Name + " ERROR: " + err.Message);
            }
            return hReturn;
        }
        /// <summary>
        /// This peforms adding the ender to m_SBuff, constituting a "send"
        /// </summary>
        /// <returns></returns>
        public double PerformWriteParse()
        {
            // Returns the number of messages framed. For example, message "hi" becomes
            // BufferOut("hi") followed by one LM_ENDER.
            double hReturn = 0;
            try
            {
                string sMsg = "";
                while (PerformWriteParseM(ref sMsg))
                {
                    m_SBuff.Append(BufferOut(sMsg));
                    m_SBuff.Append( Convert.ToChar(LM_ENDER) );
                    hReturn++;
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(t.Name + " ERROR: " + err.Message);
            }
            return hReturn;
        }
        /// <summary>
        /// Returns false when MessagesOut is empty or the dequeued message is empty. An empty
        /// message is dropped and also stops this step's draining, so later messages wait for the
        /// next step.
        /// </summary>
        private bool PerformWriteParseM(ref string sMsg)
        {
            try
            {
                if (MessagesOut.Count > 0)
                {
                    sMsg = MessagesOut.Dequeue();
                }
                else
                {
                    sMsg = "";
                }
                if (sMsg.Length > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        #endregion link layer functions
        /// <summary>
        /// This is a publication state, regardless it must be set first before Starting. 
        /// Master implies all traffic is initiated by this server.
        /// </summary>
        public ctlPolarity Polarity
        {
            get { return m_Polarity; } set { m_Polarity = value; }
        }
        /// <summary>
        /// This is a publication state, regardless it must be set first before Starting. 
        /// If this is a Server, then it establishes a socket and Accepts a remote client connection, 
        /// later on becoming a client.
        /// If this is a Client, then it connects to a remote socket becoming the Client.
        /// </summary>
        public ctlRole Role
        {
            get { return m_Role; } set { m_Role = value; }
        }

        /// <summary>
        /// Runs one step for the current state. Start leads to tsStart, Ready to tsRun, and
        /// ShutDown or Error to tsShutDown. Each step that continues arms the timer again.
        /// </summary>
        private void ThreadExec()
        {
            switch (m_State)
            {
                case ctlState.Error:
                    tsError();
                    break;
                case ctlState.Finish:
                    t.Abort();
                    break;
                case ctlState.Ready:
                    tsRun();
                    break;
                case ctlState.ShutDown:
                    tsShutDown();
                    break;
                case ctlState.ShuttingDown:
                    tsShutDownQuery();
                    break;
                case ctlState.Start:
                    tsStart();
                    break;
            }
        }
        
        /// <summary>
        /// Sets an interval timer that is: 
        /// Enabled, not AutoReset (it is restarted after each step) and started,
        /// so that ThreadExec runs again once the interval has elapsed.
        /// The interval is set during construction with accessor Interval, and CalculateInterval
        /// changes it between steps.
        /// </summary>
        private void MyRun()
        {
            if (tmr == null)
            {
                tmr = new System.Timers.Timer(m_Interval);
                tmr.Elapsed += new ElapsedEventHandler(tmr_Elapsed);
            }
            // The interval is read on every arm, so a change from CalculateInterval applies to the
            // very next wait.
            tmr.Interval = m_Interval;
            tmr.AutoReset = false;
            tmr.Enabled = true;
            tmr.Start();
        }
        /// <summary>
        /// This calibrates a dynamic interval between performIterations.
        /// takeing a sum of any actions (send, write, accept).
        /// </summary>
        /// <param name="dActions"></param>
        private void CalculateInterval(double dActions)
        {
            // Records this step's action count, then replaces dActions with the aggregate that
            // m_TC returns for the query.
            m_TC.Queue(dActions);
            dActions = (double)m_TC.AggregateFromQuery("{RUNNINGAVERAGE:beg:end:complete}");
            // IntervalHigh is the shortest wait (100 ms by default) and IntervalLow the longest
            // (1000 ms). With an average of 3 at 500 ms the wait becomes 400 ms. With the default
            // quanta of 100 the steps land exactly on both bounds.
            if (dActions > 1)
            {
                // Busy: wait less, down to IntervalHigh.
                if (m_Interval > m_IntervalHigh)
                {
                    m_Interval -= m_IntervalQuanta;
                }
            }
            else if (dActions < .5)
            {
                // Idle: wait more, up to IntervalLow.
                if (m_Interval < m_IntervalLow)
                {
                    m_Interval += m_IntervalQuanta;
                }
            }
            else
            {
                //nop
            }
        }
 
        /// <summary>
        /// ThreadExec state for Error
        /// </summary>
        private void tsError()
        {
            // Err must be set before this runs. tsShutDown does not arm the timer again.
            Console.WriteLine("ERROR=" + Err.Message);
            tsShutDown();
        }
        /// <summary>
        /// ThreadExec state for Run
        /// </summary>
        private void tsRun()
        {
            // A Client reads, parses, frames and writes in that order, so replies queued during
            // message handling can go out in the same step. A Server only accepts. The summed
            // counts drive CalculateInterval.
            double dActions = 0;
            try
            {
                switch (m_Role)
                {
                    case ctlRole.Client:
                        dActions += PerformRead();
                        dActions += PerformReadParse();
                        dActions += PerformWriteParse();
                        dActions += PerformWrite();
                        break;
                    case ctlRole.Server:
                        dActions += PerformListen();
                        break;
                }
                CalculateInterval(dActions);
            }
            catch (Exception err)
            {
                Err = err;
                m_State = ctlState.Error;
            }
            // The timer is armed even after an error, so the next step runs tsError.
            MyRun();
        }
        /// <summary>
        /// ThreadExec state for ShutDown
        /// </summary>
        private void tsShutDown()
        {
            // A bound socket is closed with m_WaitOnShutDown as the close timeout. The timer is
            // then closed and set to null, so a tick that is already pending finds tmr null in
            // tmr_Elapsed and does nothing.
            m_State = ctlState.ShuttingDown;
            if (m_Sock.IsBound)
            {
                m_Sock.Close(m_WaitOnShutDown);
            }
            if (tmr != null)
            {
                tmr.Close();
                tmr.Dispose();
                tmr = null;
            }
            m_State = ctlState.Finish;
        }
        /// <summary>
        /// ThreadExec state for ShutDownQuery
        /// </summary>
        private void tsShutDownQuery()
        {
            // Moves to Finish once the socket is no longer bound; otherwise the state is left
            // unchanged.
            if (m_Sock.IsBound == false)
            {
                m_State = ctlState.Finish;
            }
        }
        /// <summary>
        /// ThreadExec state for Start
        /// Establishes a link based on the start action.
        /// </summary>
        private void tsStart()
        {
            // Establishes the connection. Success moves to Ready and a failure to Error, and the
            // timer is armed in both cases.
            try
            {
                switch (m_StartAction)
                {
                    case ctlStartAction.Accept:
                        Console.WriteLine(t.Name + " Accepting: " + ptSock.RemoteEndPoint.ToString());
                        // Closes the placeholder socket made by the constructor and adopts the
                        // accepted one.
                        m_Sock.Close();
                        m_Sock = ptSock;
                        // Queuing the greeting here makes it the first message this link sends.
                        if (m_Greeting.Length > 0) MessagesOut.Enqueue( m_Greeting );
                        break;
                    case ctlStartAction.Connect:
                        Console.WriteLine(t.Name + " Connecting To: " + ptIPEP.ToString());
                        m_Sock.Connect(ptIPEP);
                        break;
                    case ctlStartAction.Listen:
                        Console.WriteLine(t.Name + " Listening On: " + ptIPEP.ToString());
                        m_Sock.Bind(ptIPEP);
                        // MaxPending sets the backlog of connections that are waiting but not yet
                        // accepted.
                        m_Sock.Listen(this.MaxPending);
                        break;
                }
                m_State = ctlState.Ready;
                MyRun();
            }
            catch (Exception err)
            {
                Err = err;
                m_State = ctlState.Error;
            }
            MyRun();
        }
        /// <summary>
        /// Event that is the Timer functioning as a pretend Interval Timer.
        /// </summary>
        /// <param name="sender">parent object passed by event signal</param>
        /// <param name="e">Event Arugment passed by event signal, critically this includes SignalTime</param>
        private void tmr_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (tmr != null)
            {
                // The timer is one-shot (AutoReset false), so disabling it here keeps a step from
                // overlapping the next; the step arms it again through MyRun.
                tmr.Enabled = false;
                ThreadExec();
            }
        }
        
        /// <summary>
        /// Undoes BufferOut by replacing the LM_BUFFCHAR + LM_ENDER_B pair with LM_ENDER, then
        /// LM_BUFFCHAR + LM_BUFFCHAR_B with LM_BUFFCHAR.
        /// </summary>
        public static string BufferIn(string sData)
        {
            
            sData = sData.Replace(Convert.ToChar(LM_BUFFCHAR).ToString() + Convert.ToChar(LM_ENDER_B).ToString(), Convert.ToChar(LM_ENDER).ToString());
            sData = sData.Replace(Convert.ToChar(LM_BUFFCHAR).ToString() + Convert.ToChar(LM_BUFFCHAR_B).ToString(), Convert.ToChar(LM_BUFFCHAR).ToString());
            return sData;
        }
        public static string BufferOut(string sData)
        {
            // LM_BUFFCHAR is escaped first, so the escape prefixes added on the next line are not
            // escaped again.
            sData = sData.Replace(Convert.ToChar(LM_BUFFCHAR).ToString(), Convert.ToChar(LM_BUFFCHAR).ToString() + Convert.ToChar(LM_BUFFCHAR_B).ToString());
            sData = sData.Replace(Convert.ToChar(LM_ENDER).ToString(), Convert.ToChar(LM_BUFFCHAR).ToString() + Convert.ToChar(LM_ENDER_B).ToString());
            return sData;
        }
        /// <summary>
        /// Maps each byte to the char with the same code, so values 0–255 pass through
        /// StringToBytes and back unchanged. Only the first max bytes are used.
        /// </summary>
        public static string BytesToString(byte[] Data, int max)
        {
            int i;
            StringBuilder tmp = new StringBuilder("");
            for (i = 0; i < max; i++)
            {
                try
                {
                    tmp = tmp.Append((char)Data[i]);
                }
                catch (Exception)
                {
                }
            }
            return tmp.ToString();
        }
        /// <summary>
        /// A char above 255 makes Convert.ToByte throw. The catch leaves that byte as 0.
        /// </summary>
        public static byte[] StringToBytes(string data)
        {
            int max = data.Length;
            byte[] Data = new byte[max];
            int i = 0;
            while (i < max)
            {
                try
                {
                    Data[i] = Convert.ToByte( data[i] );
                }
                catch (Exception)
                {
                }
                i++;
            }
            return Data;
        }
        /// <summary>
        /// Creates arrays and strings associated with the link.
        /// Creates and Starts the thread that will run ThreadExec
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="role"></param>
        /// <param name="polarity"></param>
        private void MyNew(ref clsLinker parent, ctlRole role, ctlPolarity polarity)
        {
            // The constructors set m_UniqueID before this runs, because the thread name uses it.
            MessagesIn = new Queue<string>();
            MessagesOut = new Queue<string>();

            m_Parent = parent;
            m_Role = role;
            m_Polarity = polarity;
            m_State = ctlState.Start;

            //Copy default values from the parent.
            m_Interval = parent.Interval;
            // These values overwrite the constructor defaults with the parent's settings.
            m_IntervalLow = parent.IntervalLow;
            m_IntervalHigh = parent.IntervalHigh;
            m_IntervalQuanta = parent.IntervalQuanta;
            m_WaitOnShutDown = parent.WaitOnShutDown;
            m_BufferBlockSize = parent.BufferBlockSize;

            m_SBuff = new StringBuilder(128); 
            m_RBuff = new StringBuilder(512);
            m_TC = new clsTimeCalc("diminsions={[array]:revolving:5:nothing:sum:sum:sum:sum:sum}{[value]:revolving:nothing:sum:sum:sum:sum:sum} autoqueue");
            
            // The thread starts last, after every field is ready. It runs ThreadExec once in the
            // Start state, which runs tsStart and arms the timer.
            t = new Thread(ThreadExec);
            t.IsBackground = true;
            t.Name ="LINK THREAD <UniqueID=" + m_UniqueID.ToString() + ">";
            t.Start();
        }
        ~clsLink()
        {
            // Shutdown only changes the state; the socket and timer are released by a later timer
            // step.
            try
            {
                Shutdown();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Requests a stop; the next step runs tsShutDown.
        /// </summary>
        public void Shutdown()
        {
            m_State = ctlState.ShutDown;
        }
        private void MyShutdown()
        {
            // Each resource is released in its own try, so a failure in one does not skip the
            // rest. The message queues are cleared only when m_Sock is not null.
            try
            {
                if (tmr != null)
                {
                    tmr.Enabled = false;
                    tmr.Close();
                    tmr.Dispose();
                    tmr = null;
                }
            }
            catch (Exception) { }
            try
            {
                if (m_TC != null)
                {
                    m_TC.Clear();
                    m_TC = null;
                }
            }
            catch (Exception) { }
            try
            {
                if (m_Sock != null)
                {
                    m_Sock.Close();
                    MessagesIn.Clear();
                    MessagesIn = null;
                    MessagesOut.Clear();
                    MessagesOut = null;
                    m_Sock = null;
                }
            }
            catch (Exception) { }
            try
            {
                if (m_RBuff != null)
                {
                    m_RBuff = null;
                }
            }
            catch (Exception) { }
            try
            {
                if (m_SBuff != null)
                {
                    m_SBuff = null;
                }
            }
            catch (Exception) { }
            try
            {
                if (t != null)
                {
                    t.Abort();
                    t = null;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// This constructor is used when accepting an incoming request, it has a prepopulated socket.
        /// </summary>
        /// <param name="role"></param>
        /// <param name="polarity"></param>
        /// <param name="sock"></param>
        public clsLink(clsLinker parent, ctlRole role, ctlPolarity polarity, ref Socket sock)
            : this(parent, role, polarity, ref sock, "")
        {
            //same as chained default, nothing else should be needed here
        }
        /// <summary>
        /// This constructor is used when accepting an incoming request, it has a prepopulated socket.
        /// </summary>
        /// <param name="role"></param>
        /// <param name="polarity"></param>
        /// <param name="sock"></param>
        /// <param name="sGreeting">If a greeting, the link will retransmit the greeting after it connects.</param>
        public clsLink(clsLinker parent, ctlRole role, ctlPolarity polarity, ref Socket sock, string sGreeting)
        {
            // The interval, wait and block-size defaults here are replaced in MyNew by the
            // parent's values.
            Err = null;
            m_State = ctlState.Start;
            m_StartAction = ctlStartAction.Undefined;
            m_MaxPending = 20;
            m_UniqueID = "";
            m_WaitOnShutDown = 10; // ms
            m_Interval = 500; // ms
            m_IntervalLow = 1000; //ms
            m_IntervalHigh = 100; //ms
            m_IntervalQuanta = 100;//ms
            m_BufferBlockSize = 128; // bytes
            m_Greeting = "";
            m_RemoteKey = "unknown";

            // The ID is the current tick count of the clock, so links created in the same tick
            // share it.
            m_UniqueID = DateTime.Now.Ticks.ToString();
            
            m_Greeting = sGreeting;
            // Placeholder socket; tsStart closes it and switches to the accepted socket in ptSock.
            m_Sock =  new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            m_StartAction = ctlStartAction.Accept;
            ptSock = sock;

            MyNew(ref parent, role, polarity);
        }
        /// <summary>
        /// This constructor creates a new link without a greeting 
        /// and is the second layer of abstraction for simplifying programmer usage.
        /// </summary>
        /// <param name="role"></param>
        /// <param name="polarity"></param>
        /// <param name="localEP"></param>
        public clsLink(clsLinker parent, ctlRole role, ctlPolarity polarity, IPEndPoint localEP)
            : this(parent, role, polarity, localEP, "")
        {
            //same as chained default, nothing else should be needed here
        }
        /// <summary>
        /// This constructor creates a new link with a greeting
        /// </summary>
        /// <param name="role"></param>
        /// <param name="polarity"></param>
        /// <param name="localEP"></param>
        /// <param name="sGreeting">If a greeting, the link will retransmit the greeting after it connects.</param>
        public clsLink(clsLinker parent, ctlRole role, ctlPolarity polarity, IPEndPoint localEP, string sGreeting)
        {
            Err = null;
            m_State = ctlState.Start;
            m_StartAction = ctlStartAction.Undefined;
            m_MaxPending = 20;
            m_UniqueID = "";
            m_WaitOnShutDown = 10; // ms
            m_Interval = 500; // ms
            m_IntervalLow = 1000; //ms
            m_IntervalHigh = 100; //ms
            m_IntervalQuanta = 100;//ms
            m_BufferBlockSize = 128; // bytes
            m_Greeting = "";
            m_RemoteKey = "unknown";


            m_UniqueID = DateTime.Now.Ticks.ToString();
            m_Greeting = sGreeting;
            m_Sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // This constructor always listens on localEP, whatever the role. The role then decides
            // whether tsRun accepts (Server) or reads and writes (Client).
            m_StartAction = ctlStartAction.Listen;
            ptIPEP = localEP;
            
            MyNew(ref parent, role, polarity);
        }
        /// <summary>
        /// This constructor is when give a hostname and a port: for listening on hostname on port, connecting to hostname on port.
        /// </summary>
        /// <param name="role"></param>
        /// <param name="polarity"></param>
        /// <param name="localEP"></param>
        public clsLink(clsLinker parent, ctlRole role, ctlPolarity polarity, string hostname, int port)
        {
            Err = null;
            m_State = ctlState.Start;
            m_StartAction = ctlStartAction.Undefined;
            m_MaxPending = 20;
            m_UniqueID = "";
            m_WaitOnShutDown = 10; // ms
            m_Interval = 500; // ms
            m_IntervalLow = 1000; //ms
            m_IntervalHigh = 100; //ms
            m_IntervalQuanta = 100;//ms
            m_BufferBlockSize = 128; // bytes
            m_Greeting = "";
            m_RemoteKey = "unknown";

            m_UniqueID = DateTime.Now.Ticks.ToString();
            m_Sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // This constructor always connects, whatever the role.
            m_StartAction = ctlStartAction.Connect;
            // Takes the first IPv4 address. If the host has none, Array.Find returns null and the
            // IPEndPoint constructor throws before MyNew runs. Dns.GetHostAddresses blocks while
            // it resolves.
            ptIPEP = new IPEndPoint(Array.Find(Dns.GetHostAddresses(hostname), a => a.AddressFamily == AddressFamily.InterNetwork), port);

            MyNew(ref parent, role, polarity);
        }
    }
}
