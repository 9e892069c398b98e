/*
 * Holds the description of one plugin file as colPlugins reads it: path, key, names, type, listen
 * port and start options. The constructor fixes every value except Instances, which starts at zero
 * and is the only writable field.
 */
using LorviRa.modTCOM;

namespace LorviRa
{
	public partial class clsPluginHeader : IclsPluginHeader
	{
		string m_Filename;
		string m_Name;
		string m_Key;
		string m_AppGroup;
		string m_Icon;
		string m_ClassName;
		string m_Description;
		/// <summary>
		/// colPlugins.Load raises this by one per started thread and removeLoaded lowers it, and
		/// Load compares it with MaxInstances first.
		/// </summary>
		int m_Instances;
		int m_ListenPort;
		/// <summary>
		/// colPlugins.Load treats a value below 1 as no limit, so 0 lets any number of instances
		/// load.
		/// </summary>
		int m_MaxInstances;
		bool m_AutoStart;
		ePluginType m_PluginType;

		//~~~~~ PROPERTIES
		public string Filename
		{
			get { return m_Filename; }
		}
		public string Name
		{
			get { return m_Name; }
		}
		public string Key
		{
			get { return m_Key; }
		}
		public string AppGroup
		{
			get { return m_AppGroup; }
		}
		public string Icon
		{
			get { return m_Icon; }
		}
		public string ClassName
		{
			get { return m_ClassName; }
		}
		public string Description
		{
			get { return m_Description; }
		}
		public int Instances
		{
			get { return m_Instances; }
			set { m_Instances = value; }
		}
		public int MaxInstances
		{
			get { return m_MaxInstances; }
		}
		public bool AutoStart
		{
			get { return m_AutoStart; }
		}
		public ePluginType PluginType
		{
			get { return m_PluginType; }
		}
		public int ListenPort
		{
			get { return m_ListenPort; }
		}

		//~~~~~ CONSTRUCTOR
		public clsPluginHeader(string sFilename, string sName, string sKey, string sAppGroup, string sIcon, string sClassname, string sDescription, int iMaxInstances, bool bAutoStart , ePluginType pPluginType, int iListenPort)
		{
			m_Instances = 0;
			m_Filename = sFilename;
			m_Name = sName;
			m_Key = sKey;
			m_AppGroup = sAppGroup;
			m_Icon = sIcon;
			m_ClassName = sClassname;
			m_Description = sDescription;
			m_MaxInstances = iMaxInstances;
			m_AutoStart = bAutoStart;
			m_PluginType = pPluginType;
			m_ListenPort = iListenPort;
		}
	}
	//~~~~~ END CLASS clsPluginHeader
}
//~~~~~ END FILE clsPluginHeader.cs
