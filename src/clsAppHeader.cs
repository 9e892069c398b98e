/*
 * Holds the fields that describe one app, which colApps.addAvailable fills from an .app definition
 * file. Each property reads and writes a public m_ field, so a write through either the field or
 * the property changes the same value.
 */
using System.Collections.Generic;
using LorviRa.Properties;

namespace LorviRa
{
    public class clsAppHeader : LorviRa.modTCOM.IclsAppHeader
    {
        #region "Properties that define DorraTor App"
        //these define a DorraTor App
        public string m_Key = null;

        public string Key
        {
            get { return m_Key; }
            set { m_Key = value; }
        }

        public string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string m_AppGroup = null;

        public string AppGroup
        {
            get { return m_AppGroup; }
            set { m_AppGroup = value; }
        }

        public string m_Icon = null;

        public string Icon
        {
            get { return m_Icon; }
            set { m_Icon = value; }
        }

        public string m_Description;

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>
        /// This is null until assigned; addAvailable assigns a list with one entry per PLUGIN line,
        /// which may be empty.
        /// </summary>
        public List<string> m_Plugins;

        public List<string> Plugins
        {
            get { return m_Plugins; }
            set { m_Plugins = value; }
        }

        public int m_Instances = 0;

        public int Instances
        {
            get { return m_Instances; }
            set { m_Instances = value; }
        }

        public int m_MaxInstances;

        public int MaxInstances
        {
            get { return m_MaxInstances; }
            set { m_MaxInstances = value; }
        }

        /// <summary>
        /// This is an int rather than a flag; addAvailable parses it with Convert.ToInt32 from the
        /// AUTOSTART line.
        /// </summary>
        public int m_AutoStart = 0;

        public int AutoStart
        {
            get { return m_AutoStart; }
            set { m_AutoStart = value; }
        }

        #endregion
    }
}
