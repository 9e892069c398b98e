/*
 * A window that lists every app definition DMachine finds and shows which apps are loaded. On Load
 * it calls DMachine.Load, fills the available list, and loads each app whose header has a nonzero
 * AutoStart. The Load button and autostart both go through LoadApp, which loads one app and then
 * rebuilds the loaded list. On closing it clears every loaded app's threads before
 * DMachine.Unload.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorviRa
{
    public partial class frmMain : Form
    {
        public frmMain()
        {
            InitializeComponent();
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            DMachine.Load();
            foreach (KeyValuePair<string, clsAppHeader> x in DMachine.Apps.Available)
            {
                ListViewItem item = new ListViewItem(new string[] { x.Value.Name, x.Value.AppGroup, x.Value.Description });
                // btnLoad_Click casts this Tag back to the key string.
                item.Tag = x.Value.Key;
                lvwAvailable.Items.Add(item);
                // The header keeps AUTOSTART for this: any value but 0 loads the app at once.
                if (x.Value.AutoStart != 0) LoadApp(x.Value.Key);
            }
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            // With nothing selected, a click does nothing.
            if (lvwAvailable.SelectedItems.Count > 0) LoadApp((string)lvwAvailable.SelectedItems[0].Tag);
        }

        private void LoadApp(string sKey)
        {
            DMachine.Apps.loadApp(sKey);
            // The list is rebuilt in full, so each loaded app shows once and prior rows never go
            // stale.
            lvwLoaded.Items.Clear();
            foreach (KeyValuePair<string, clsApp> x in DMachine.Apps.Loaded)
            {
                lvwLoaded.Items.Add(new ListViewItem(new string[] { x.Key, x.Value.def.Name }));
            }
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The apps' threads are foreground threads and would keep the process alive.
            foreach (KeyValuePair<string, clsApp> x in DMachine.Apps.Loaded)
            {
                x.Value.Threads.Clear();
            }
            // The tests expect DMachine.Aggregations to be null after this.
            DMachine.Unload();
        }
    }
}
