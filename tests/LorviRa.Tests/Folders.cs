using System;
using System.IO;
using LorviRa;
using LorviRa.modTCOM;
using Xunit;

// Threads and links use fixed ports (3250), and the Apps folder beside the program is shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorviRa.Tests
{
    static class Folders
    {
        // The folders as the program names them (the test host's base directory may lack its last separator).
        static string Apps { get { return AppDomain.CurrentDomain.BaseDirectory + @"Apps\"; } }
        static string Plugins { get { return AppDomain.CurrentDomain.BaseDirectory + @"Plugins\"; } }

        // Lays out Apps\ (only the given definitions, name then text) and Plugins\ (the stand-in plug-in) beside the program.
        public static void Lay(params string[] apps)
        {
            if (Directory.Exists(Apps)) Directory.Delete(Apps, true);
            Directory.CreateDirectory(Apps);
            for (int i = 0; i + 1 < apps.Length; i += 2) File.WriteAllText(Apps + apps[i] + ".app", apps[i + 1]);
            Directory.CreateDirectory(Plugins);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CounterPlugin.dll"), Plugins + "CounterPlugin.dll", true);
        }

        // Stops an app's threads and closes their links, so that their ports are free for the next test.
        public static void Unload(clsApp app)
        {
            colThreader threads = (colThreader)app.Threads;
            clsLinker[] linkers = new clsLinker[threads.Count()];
            for (int i = 0; i < linkers.Length; i++) linkers[i] = (clsLinker)threads[i];
            threads.Clear();
            foreach (clsLinker l in linkers) l.linkClear();
        }
    }
}
