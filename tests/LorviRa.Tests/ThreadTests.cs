/*
 * Runs threads and links on loopback with fixed ports: a full app exchanging a counter with its
 * plug-in, a plug-in listed twice under a limit of one instance, the start order of threads and a
 * plug-in that fails to load. It also covers the console message cap, a link round trip with
 * listener shutdown, BufferOut and BufferIn escaping, and parameter lookup. Each test stops its
 * threads and clears links so the next can bind the same ports.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LorviRa;
using Xunit;

namespace LorviRa.Tests
{
    public class ThreadTests
    {
        [Fact]
        public void LoadedAppCountsToTenThroughTheControllerAndThePlugin()
        {
            Folders.Lay("example", "KEY example\nNAME Example\nPLUGIN counter\n");
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            TextWriter writer = TextWriter.Synchronized(output);
            // Console output is captured so the test can check the messages both sides log.
            Console.SetOut(writer);
            try
            {
                DMachine.Load();
                DMachine.Apps.loadApp("example");
                Stopwatch watch = Stopwatch.StartNew();
                // The synchronized writer locks itself while it writes, so the text is read under that lock.
                while (!Read(writer, output).Contains("count 10") && watch.Elapsed.TotalSeconds < 30) Thread.Sleep(100);
                // Unload runs while output is still captured and before the assertions, so ports
                // are freed even if an assertion fails.
                Folders.Unload(DMachine.Apps.Loaded.Single().Value);
            }
            finally
            {
                Console.SetOut(console);
            }
            string text = Read(writer, output);
            Assert.Contains("counter>\t5\tActrl", text);
            Assert.Contains("ctrl>\t8\tBcounter", text);
            Assert.Contains("ctrl>\t7\tcount 9", text);
            // The plug-in answers only counts below 10, so receiving 9 makes it send "count 10",
            // which ends the wait.
            Assert.Contains("counter>\t8\tcount 10", text);
        }

        static string Read(TextWriter writer, StringWriter output)
        {
            lock (writer) return output.ToString();
        }

        [Fact]
        public void PluginWithMaxInstancesOneListedTwiceStartsOnce()
        {
            // Listing the plug-in twice under MaxInstances 1 still loads only one instance.
            // Together with the app's other thread, that makes two threads.
            Folders.Lay("twice", "KEY twice\nPLUGIN counter\nPLUGIN counter\n");
            DMachine.Load();
            DMachine.Apps.loadApp("twice");
            clsApp app = DMachine.Apps.Loaded.Single().Value;
            int threads = ((colThreader)app.Threads).Count();
            Assert.Equal(1, app.Plugins.Available.Single().Value.Instances);
            trdDynamic plugin = app.Plugins.Loaded.Single().Value;
            // Clearing the loaded plug-ins must stop its thread, return Instances to 0 and empty
            // Loaded. The loop below waits up to 10 seconds for Stopped.
            app.Plugins.clearLoaded();
            Stopwatch watch = Stopwatch.StartNew();
            while (plugin.OpState != ctOpState.Stopped && watch.Elapsed.TotalSeconds < 10) Thread.Sleep(100);
            Folders.Unload(app);
            Assert.Equal(2, threads);
            Assert.Equal(ctOpState.Stopped, plugin.OpState);
            Assert.Equal(0, app.Plugins.Available.Single().Value.Instances);
            Assert.Empty(app.Plugins.Loaded);
        }

        class trdProbe : clsThread
        {
            public string Seen;
            string m_Set;
            /// <summary>
            /// The constructor sleeps before setting m_Set. If Main ran before the constructor
            /// returned, Seen would stay null, so "set" proves the thread starts only once the
            /// object is whole.
            /// </summary>
            public trdProbe() : base("probe", 3250, "")
            {
                Thread.Sleep(300);
                m_Set = "set";
            }
            public override void Main()
            { Seen = m_Set; }
        }

        [Fact]
        public void ThreadsStartOnceWholeAndAPluginThatFailsToLoadStops()
        {
            Folders.Lay();
            DMachine.Load();
            modTCOM.IcolThreader threads = new colThreader();
            trdProbe probe = new trdProbe();
            modTCOM.IclsThread t = probe;
            threads.Add(ref t);
            Stopwatch watch = Stopwatch.StartNew();
            while (probe.Seen == null && watch.Elapsed.TotalSeconds < 5) Thread.Sleep(100);
            probe.linkClear();
            Assert.Equal("set", probe.Seen);

            threads = new colThreader();
            // No missing.dll exists, so the plug-in thread has to reach Stopped on its own. The
            // stopwatch is not restarted, so this wait's 10-second limit counts from the first
            // start.
            trdDynamic missing = new trdDynamic(new clsPluginHeader("missing.dll", "Missing", "missing", "Generic", "application.png", "Plugin", "", 1, false, ePluginType.Active, 3251), ref threads);
            t = missing;
            threads.Add(ref t);
            while (missing.OpState != ctOpState.Stopped && watch.Elapsed.TotalSeconds < 10) Thread.Sleep(100);
            threads.Clear();
            missing.linkClear();
            Assert.Equal(ctOpState.Stopped, missing.OpState);
        }

        [Fact]
        public void ConsoleMessagesGrowByTenAndRollTheOldestOutAtTheCap()
        {
            Folders.Lay();
            DMachine.Load();
            clsApp app = new clsApp(new clsAppHeader());
            // The new app's threads are stopped at once, so only its message log is exercised.
            Folders.Unload(app);
            for (int i = 0; i < 11; i++) app.ConsoleMessage("<" + i + ">");
            // Each entry is stored with its type name in front, as in "CMT_info<10>", and after 11
            // messages the first one is still kept.
            Assert.Contains("CMT_info<10>", app.ConsoleMessages());
            Assert.Contains("<0>", app.ConsoleMessages());
            for (int i = 11; i < 9991; i++) app.ConsoleMessage("<" + i + ">");
            string text = app.ConsoleMessages();
            Assert.DoesNotContain("<0>", text);
            // 9991 messages leave <1> first and <0> gone, so at most 9990 are kept and the oldest
            // rolls out.
            Assert.StartsWith("CMT_info<1>", text);
            Assert.Contains("<9990>", text);
        }

        [Fact]
        public void LinkCarriesAnEnderToTheNamedHostAndItsListenerShutsDown()
        {
            Folders.Lay();
            DMachine.Load();
            clsLinker linker = new clsLinker(IPAddress.Loopback, 3250);
            try
            {
                // Links[0] is the linker's own listener on port 3250. The client link added next
                // is Links[1], and the connection the listener accepts appears as Links[2].
                clsLink listener = (clsLink)linker.Links[0];
                linker.linkAdd(IPAddress.Loopback.ToString(), 3250, ctlRole.Client, ctlPolarity.RW);
                string raw = "a" + (char)181 + "b";
                // The text holds character 181, which must reach the accepted side unchanged.
                linker.Links[1].MessagesOut.Enqueue(raw);
                Stopwatch watch = Stopwatch.StartNew();
                while (!(linker.Links.Count > 2 && linker.Links[2].MessagesIn.Count > 0) && watch.Elapsed.TotalSeconds < 10) Thread.Sleep(100);
                Assert.Equal(raw, linker.Links[2].MessagesIn.Dequeue());
                listener.MaxPending = 5;
                // A plain client connects and disconnects before Shutdown; the listener must still
                // reach Finish within the 15-second limit.
                using (TcpClient client = new TcpClient()) client.Connect(IPAddress.Loopback, 3250);
                listener.Shutdown();
                while (listener.State != ctlState.Finish && watch.Elapsed.TotalSeconds < 15) Thread.Sleep(100);
                Assert.Equal(ctlState.Finish, listener.State);
            }
            finally
            {
                linker.linkClear();
            }
        }

        [Fact]
        public void BufferOutEscapesWhatBufferInRestores()
        {
            string raw = "a" + (char)181 + "b" + (char)180 + "c" + (char)180 + (char)81;
            string escaped = clsLink.BufferOut(raw);
            // BufferOut removes every character 181 from the text, and BufferIn turns the result
            // back into the exact original.
            Assert.DoesNotContain((char)181, escaped);
            Assert.Equal(raw, clsLink.BufferIn(escaped));
        }

        [Fact]
        public void ParamsFindTheLatestOfARepeatedName()
        {
            clsThreadParams p = new clsThreadParams();
            p.paramAdd("a", 1);
            p.paramAdd("b", 2);
            p.paramAdd("a", 3);
            // A repeated name is added again rather than replaced. Lookups find the latest entry,
            // index 2 counted from zero, with value 3, and all three entries stay counted.
            Assert.Equal(2, p.paramGetIndex("a"));
            Assert.Equal(3, p["a"].Value);
            // Removing a name that is absent returns -1.
            Assert.Equal(-1, p.paramRemove("missing"));
            Assert.Equal(3, p.paramCount());
        }
    }
}
