/*
 * Drives frmMain through its controls to check listing, manual loading and autostart of app
 * definitions. It also checks which aggregation keys DMachine.Load registers, how colApps parses
 * .app files into headers with defaults, and that colPlugins ignores a DLL that is not an
 * assembly. Each window test unloads its apps before Close, so the threads' fixed ports are free
 * for the next test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LorviRa;
using Xunit;

namespace LorviRa.Tests
{
    public class AppTests
    {
        [Fact]
        public void WindowListsAppsAndLoadsTheSelectedOne()
        {
            // The app "two" gives neither APPGROUP nor DESCRIPTION, so its row shows the defaults
            // "Generic" and "". Rows are sorted before comparing because the order of Available is
            // not relied on.
            Folders.Lay("one", "KEY one\nNAME First\nAPPGROUP Tools\nDESCRIPTION the first\n", "two", "KEY two\nNAME Second\n");
            frmMain form = new frmMain();
            form.Show();
            ListView available = (ListView)form.Controls["lvwAvailable"];
            ListView loaded = (ListView)form.Controls["lvwLoaded"];
            Assert.Equal(new[] { "First|Tools|the first", "Second|Generic|" },
                available.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).OrderBy(s => s));

            Button load = (Button)form.Controls["btnLoad"];
            // No row is selected yet, so the click loads nothing.
            load.PerformClick();
            Assert.Empty(loaded.Items);

            available.Items.Cast<ListViewItem>().First(i => i.Text == "Second").Selected = true;
            load.PerformClick();
            // The loaded list shows the key in its first column and the definition's name in its
            // second.
            Assert.Equal("two", loaded.Items.Cast<ListViewItem>().Single().Text);
            Assert.Equal("Second", loaded.Items[0].SubItems[1].Text);

            foreach (KeyValuePair<string, clsApp> x in DMachine.Apps.Loaded) Folders.Unload(x.Value);
            // Close runs FormClosing, which ends in DMachine.Unload, and that clears Aggregations.
            form.Close();
            Assert.Null(DMachine.Aggregations);
        }

        [Fact]
        public void AutoStartLoadsTheAppWhenTheWindowOpens()
        {
            // AUTOSTART 0 leaves "one" unloaded, and any other value loads the app as the window
            // opens.
            Folders.Lay("one", "KEY one\nAUTOSTART 0\n", "two", "KEY two\nAUTOSTART 1\n");
            frmMain form = new frmMain();
            form.Show();
            Assert.Equal(new[] { "two" }, DMachine.Apps.Loaded.Select(x => x.Key));
            foreach (KeyValuePair<string, clsApp> x in DMachine.Apps.Loaded) Folders.Unload(x.Value);
            form.Close();
        }

        [Fact]
        public void LoadRegistersEachAggregationUnderItsKey()
        {
            Folders.Lay();
            DMachine.Load();
            // Ordinal sorting makes the order of these 21 keys exact. Each registered object's
            // Key() must match the key it is stored under.
            Assert.Equal(new[] { "AVERAGEANTIMODE", "AVERAGEMEDIAN", "AVERAGEMODE", "AVERAGEWEIGHTEDMEDIAN", "CLOSE", "DISTINCT", "HIGH",
                "HIGHANTIMODE", "HIGHMEDIAN", "HIGHMODE", "HIGHWEIGHTEDMEDIAN", "LOW", "LOWANTIMODE", "LOWMEDIAN", "LOWMODE",
                "LOWWEIGHTEDMEDIAN", "MEAN", "MULTIPLY", "OPEN", "RUNNINGAVERAGE", "SUM" }, DMachine.Aggregations.Keys.OrderBy(k => k, System.StringComparer.Ordinal));
            foreach (KeyValuePair<string, clsAggregation> x in DMachine.Aggregations) Assert.Equal(x.Key, x.Value.Key());
        }

        [Fact]
        public void ParserReadsEveryFieldAndKeepsTheDefaults()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // Field names match regardless of case ("key", "Name"). Blank lines are skipped. Each
            // PLUGIN line adds one entry, with its whole rest ("b c") as the name. AUTOSTART keeps
            // the number 2 rather than a flag.
            File.WriteAllText(Path.Combine(dir, "full.app"), "key full\nName Full App\nAPPGROUP Tools\nICON cog.png\nDESCRIPTION does it all\n\nPLUGIN a\nPLUGIN b c\nMAXINSTANCES 3\nAUTOSTART 2\n");
            File.WriteAllText(Path.Combine(dir, "bare.app"), "UNKNOWNFIELD x\nDESCRIPTION\n");
            colApps apps = new colApps();
            apps.populateAvailable(dir + Path.DirectorySeparatorChar);

            clsAppHeader full = apps.Available.Single(x => x.Key == "full").Value;
            Assert.Equal(new object[] { "full", "Full App", "Tools", "cog.png", "does it all", 3, 2, 0 },
                new object[] { full.Key, full.Name, full.AppGroup, full.Icon, full.Description, full.MaxInstances, full.AutoStart, full.Instances });
            Assert.Equal(new[] { "a", "b c" }, full.Plugins);

            // With no KEY line, the key and name default to "unknown". The unknown field is
            // ignored, and a DESCRIPTION with no value gives "".
            clsAppHeader bare = apps.Available.Single(x => x.Key == "unknown").Value;
            Assert.Equal(new object[] { "unknown", "unknown", "Generic", "application.png", "", 0, 0 },
                new object[] { bare.Key, bare.Name, bare.AppGroup, bare.Icon, bare.Description, bare.MaxInstances, bare.AutoStart });
            Assert.Empty(bare.Plugins);
        }

        [Fact]
        public void PluginFolderSkipsAFileThatIsNoAssembly()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "native.dll"), "not an assembly");
            // The text file named native.dll sits beside the real plug-in; only the plug-in keyed
            // "counter" must end up in Available.
            File.Copy(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "CounterPlugin.dll"), Path.Combine(dir, "CounterPlugin.dll"));
            colPlugins plugins = new colPlugins();
            plugins.populateAvailable(dir + Path.DirectorySeparatorChar);
            Assert.Equal("counter", plugins.Available.Single().Key);
        }
    }
}
