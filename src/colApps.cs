using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;


namespace LorviRa
{
    /// <summary>
    /// Keeps two lists: headers read from .app files, and the apps built from them. Both key on the
    /// header Key, and neither list rejects a duplicate key.
    /// </summary>
    public class colApps
    {
        private List<KeyValuePair<string, clsAppHeader>> m_Available;
        private List<KeyValuePair<string, clsApp>> m_Loaded;


        public List<KeyValuePair<string, clsAppHeader>> Available
        {
            get { return m_Available; }
        }

        public List<KeyValuePair<string, clsApp>> Loaded
        {
            get { return m_Loaded; }
        }

        //add App .ini definition
        private void addAvailable(string sFilename)
        {
            // Parses one definition file line by line. The first word of a line is the field name,
            // in any case, and the rest of the line is its value.
            KeyValuePair<string, clsAppHeader> available;
            //load the file

            string[] sContents = File.ReadAllLines(sFilename);
            string[] sLine;
            // These defaults survive when a field is missing. Two files with no KEY line both get
            // the key "unknown".
            string Key = "unknown";
            string Name = "unknown";
            string AppGroup = "Generic";
            string Icon = "application.png";
            string Description = "";
            List<string> Plugin = new List<string>();
            int maxInstances = 0;
            int autoStart = 0;

            char[] charSeparators = new char[] { ' ' };

            foreach (string sText in sContents)
            {
                // An empty line is skipped. A line that is only a keyword has an empty value.
                if (sText.Length > 0)
                {
                    //split into key and value pairs
                    sLine = sText.Split(charSeparators, 2);
                    if (sLine.Length < 2) sLine = new string[] { sLine[0], "" };

                    //read the definition
                    switch (sLine[0].ToUpper())
                    {
                        case "KEY":
                            Key = sLine[1];
                            break;
                        case "NAME":
                            Name = sLine[1];
                            break;
                        case "APPGROUP":
                            AppGroup = sLine[1];
                            break;
                        case "ICON":
                            Icon = sLine[1];
                            break;
                        case "DESCRIPTION":
                            Description = sLine[1];
                            break;
                        // PLUGIN may repeat; each line adds one plugin name, kept in file order.
                        case "PLUGIN":
                            Plugin.Add(sLine[1]);
                            break;
                        case "MAXINSTANCES":
                            // A value that is not a number makes Convert.ToInt32 throw a
                            // FormatException, and populateAvailable then drops the whole file.
                            maxInstances = Convert.ToInt32(sLine[1]);
                            break;
                        case "AUTOSTART":
                            autoStart = Convert.ToInt32(sLine[1]);
                            break;
                    }
                }
            }

            //add this to the list of available apps
            available = new KeyValuePair<string, clsAppHeader>(Key, new clsAppHeader());

            available.Value.Key = Key;
            available.Value.Name = Name;
            available.Value.AppGroup = AppGroup;
            available.Value.Icon = Icon;
            available.Value.Description = Description;
            available.Value.Plugins = Plugin;
            available.Value.Instances = 0;
            available.Value.MaxInstances = maxInstances;
            available.Value.AutoStart = autoStart;
            m_Available.Add(available);
            Plugin = null;
        }

        ///remove All Available apps
        private void clearAvailable()
        {
            // Removes entries from the last one back to index 0, so no index shifts while the list
            // shrinks.
            int i = m_Available.Count;
            if (i > 0)
            {
                do
                {
                    removeAvailable(i - 1);
                    i -= 1;
                } while (i >= 1);
            }
        }

        /// <summary>
        /// Looks up the given app key and returns the index, or -1 if key not found
        /// </summary>
        /// <param name="sKey">The key for the application</param>
        /// <returns></returns>
        /// <remarks></remarks>
        private int indexAvailable(string sKey)
        {
            // Searches from the end, so when keys repeat, the last one added wins.
            int i = m_Available.Count;
            if (i > 0)
            {

                //check all
                do
                {
                    if ((m_Available[i - 1].Value.Key == sKey))
                        return i - 1;

                    i -= 1;

                } while (i >= 1);

            }

            //key not found
            return -1;

        }

        //load the app selected
        public void loadApp(string headerKey)
        {
            KeyValuePair<string, clsApp> loaded;

            foreach (var available in m_Available)
            {
                // Only the first header with a matching key is loaded, and the method then
                // returns. An unknown key does nothing.
                if (available.Value.Key == headerKey)
                {
                    //create new App, and move in the definition
                    loaded = new KeyValuePair<string, clsApp>(headerKey, new clsApp(available.Value));

                    //populate available plugins
                    loaded.Value.Plugins.populateAvailable();

                    //load plugins associated
                    foreach (string s in available.Value.Plugins)
                    {
                        loaded.Value.Plugins.Load(s);
                    }
                    m_Loaded.Add(loaded);
                    return;
                }
            }

        }

        /// <summary>
        /// looks in 'apps' subdirectory & loads definitions
        /// </summary>
        /// <remarks></remarks>
        public void populateAvailable()
        {
            populateAvailable("");
        }


        /// <summary>
        /// looks in 'FromDirectory' & loads definitions
        /// </summary>
        /// <param name="FromDirectory">Directory where App(s) are located</param>
        /// <remarks></remarks>
        public void populateAvailable(string FromDirectory)
        {
            //clear previous values
            clearAvailable();

            //default path
            if (FromDirectory.Length < 1)
                FromDirectory = AppDomain.CurrentDomain.BaseDirectory + @"Apps\";

            //read the directory
            string[] sFiles = Directory.GetFileSystemEntries(FromDirectory, "*.app");
            foreach (var fN in sFiles)
            {
                try
                {
                    addAvailable(fN);
                }
                catch (Exception e)
                {
                    Console.WriteLine("APP \"" + fN + "\" ERROR: " + e.Message);
                }
            }
        }


        /// <summary>
        /// Removes an app by index from Available apps
        /// </summary>
        /// <param name="index">Index to remove from list</param>
        /// <remarks></remarks>
        private void removeAvailable(int index)
        {
            m_Available.Remove(m_Available[index]);
        }


        /// <summary>
        /// Removes an app by key from Available apps
        /// </summary>
        /// <param name="key">(String) Unique Key for app as indexed in Available list</param>
        /// <remarks></remarks>
        private void removeAvailable(string key)
        {
            // An unknown key makes indexAvailable return -1, and the indexer then throws
            // ArgumentOutOfRangeException.
            m_Available.Remove(m_Available[indexAvailable(key)]);
        }

        public colApps()
        {
            m_Available = new List<KeyValuePair<string, clsAppHeader>>();
            m_Loaded = new List<KeyValuePair<string, clsApp>>();
        }

        ~colApps()
        {
            clearAvailable();
            m_Loaded = null;
            m_Available = null;
        }

    }
}
