using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using LorviRa.modTCOM;
using LorviRa;

namespace LorviRa
{
	public partial class colPlugins
	{
		/// <summary>
		/// Can be null when the parameterless constructor is used, in which case Load fails and
		/// returns false.
		/// </summary>
		public clsApp App;
		private List<KeyValuePair<string, IclsPluginHeader>> m_Available;
		private List<KeyValuePair<string, trdDynamic>> m_Loaded;

		//~~~~~ PROPERTIES
		public List<KeyValuePair<string, IclsPluginHeader>> Available
		{ get { return m_Available; } }
		public List<KeyValuePair<string, trdDynamic>> Loaded
		{ get { return m_Loaded; } }

		//~~~~~ SUBROUTINES
		private void addAvailable(string sFilename)
		{
			//ref {http://msdn.microsoft.com/en-us/library/4xssyw96.aspx}
			Assembly asm;
			string sTypename = "";
			IPluginThread theThread;
			string Name = "";
			string Key = "";
			string AppGroup = "";
			string Icon = "";
			string Description = "";
			int Instances = 0;
			bool AutoStart = false;
			ePluginType PluginType = ePluginType.Synchronous;
			int ListenPort = 0;

			//Load the file.
			asm = Assembly.LoadFrom(sFilename);

			//Search for the name
			foreach (Type t in asm.GetTypes())
			{
				Console.WriteLine(t.Name + "\t" + t.FullName);
				//Base name "Plugin". First match is taken.
				if (t.Name == ("Plugin"))
				{ sTypename = t.FullName; break; }//Save the name and exit the loop.
			}
			
			// Files with no Plugin type are skipped without being recorded.
			if (sTypename.Length > 0)
			{
				//Create an instance of the aggregation.
				//Get its List<KeyValuePair<string, IclsPluginHeader>> and insert it into target.
				//Aggregation in this manner allows for dynamically allocated houses without missing actual class assignments when loaded into memory.
				object theIclsPlugin = asm.CreateInstance(sTypename);
				Console.WriteLine(theIclsPlugin.GetType());

				//Read the IclsPlugin from the Plugin file:::
				//Load &Place the reference extracted from the assembly in our temporary dictionary/list
				theThread = (IPluginThread)theIclsPlugin;
				theThread.ReadHeader(ref Key, ref Name, ref AppGroup, ref Icon, ref Description, ref Instances, ref AutoStart, ref PluginType, ref ListenPort);

				//let's put this file & it's data into our easy-mapping dictionary/list
				clsPluginHeader header = new clsPluginHeader(sFilename, Name, Key, AppGroup, Icon, sTypename, Description, Instances, AutoStart, PluginType, ListenPort);
				KeyValuePair<string, IclsPluginHeader> xref = new KeyValuePair<string, IclsPluginHeader>(Key, header);
				// Keys are not checked for uniqueness; indexAvailable returns the last match.
				m_Available.Add(xref);

				//If AutoStart is set, Load it (Instantiate as Apprentice)
				if (AutoStart)
					this.Load(Key);
				
			}

			//Free up resources...
			theThread = null;
			asm = null;

		}

		private void clearAvailable()
		{
			int i  = m_Available.Count;
			if(i > 0)
			{
				do
				{
					removeAvailable(i - 1);
					i--;
				}while(!(i < 1));
			}
		}

		/// <summary>
		/// Returns -1 when the key is not found; callers that index with the result throw in that
		/// case.
		/// </summary>
		private int indexAvailable(string sKey)
		{
			int i = m_Available.Count;

			if (i > 0)
			{
				do
				{
					if (m_Available[i - 1].Value.Key == sKey)
					{
						return i - 1;
					}

					i--;
				} while (!(i < 1));
			}
			return -1;
		}

		public void populateAvailable()
		{
			populateAvailable("");
		}
		public void populateAvailable(string FromDirectory)
		{
			//Reset collection, so that duplicates don't get loaded
			clearAvailable();

			if (FromDirectory.Length < 1)
				FromDirectory = AppDomain.CurrentDomain.BaseDirectory + "Plugins\\";

			// A missing folder makes GetFileSystemEntries throw out of this method.
			string[] sFilenames = Directory.GetFileSystemEntries(FromDirectory, "*.dll");

			foreach (string file in sFilenames)
			{
				//call indexer; a file that is no plugin is skipped
				try
				{ addAvailable(file); }
				catch (Exception e)
				{ Console.WriteLine("PLUGIN FILE \"" + file + "\" ERROR: " + e.Message); }
			}
		}

		private void removeAvailable(int index)
		{
			m_Available.Remove(m_Available[index]);
		}
		private void removeAvailable(string key)
		{
			m_Available.Remove(m_Available[indexAvailable(key)]);
		}

		public bool Load(string sKey)
		{
			//Also an overload / condition for internal threading
			try
			{
				// Unknown keys return false without any message.
				int i = indexAvailable(sKey);
				if (!(i < 0))
				{
					IclsThread lConstruct;
					//Load the plugin code into an internal thread.
					if (m_Available[i].Value.Instances < m_Available[i].Value.MaxInstances || m_Available[i].Value.MaxInstances < 1)
					{
						// Active and Synchronous plugins are built the same way; Passive plugins
						// create nothing but still return true.
						if (m_Available[i].Value.PluginType == ePluginType.Active)
						{	//Sharp-type threads don't loop, so they won't gobble-up server processing-time, but only occupy a fractional amount of RAM.
							//Therefore they are initialized now, but started later when the thread-control object gets to them in the wait-queue.
							lConstruct = new trdDynamic(m_Available[i].Value, ref App.Threads);
							if (App.Threads.Add(ref lConstruct) < 0) return false;
							m_Available[i].Value.Instances += 1;
							m_Loaded.Add(new KeyValuePair<string, trdDynamic>(sKey, (trdDynamic)lConstruct));
						}
						else if (m_Available[i].Value.PluginType == ePluginType.Synchronous)
						{	//Liteware are thread-similar plugins though that are non-threaded, they are thread-similar because they only process information using lock-free and static methods.
							//These classes are much like libraries of support-functions written to help the main threads access and manage their data.
							lConstruct = new trdDynamic(m_Available[i].Value, ref App.Threads);
							if (App.Threads.Add(ref lConstruct) < 0) return false;
							m_Available[i].Value.Instances += 1;
							m_Loaded.Add(new KeyValuePair<string, trdDynamic>(sKey, (trdDynamic)lConstruct));
						}
						else if (m_Available[i].Value.PluginType == ePluginType.Passive)
						{
							//Liquidware are non-threaded plugins, generally because they do only time-variant, very rarely called tasks sometimes pertaining only to settings stored in external files or a database.
							//No reply is generated from liquidware, as they do little more than automated API control tasks.
						}
						
						return true;
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("PLUGIN \"" + sKey + "\" ERROR: " + e.Message);
			}
			return false;
		}

		public void clearLoaded()
		{
			try
			{
				// Works from the end so the remaining indexes stay valid; the first failure ends
				// the loop silently.
				int i = m_Loaded.Count;
				if (i > 0)
				{
					do
					{
						removeLoaded(i-1);
						i--;
					} while (!(i < 1));
				}
			}
			catch (Exception e)
			{ }
		}
		private int indexLoaded(string sKey)
		{
			int i = m_Loaded.Count;
			if (i > 0)
			{
				do
				{
					if (m_Loaded[i - 1].Key == sKey)
					{
						return i - 1;
					}

					i--;
				} while (!(i < 1));
			}
			return -1;
		}

		/// <summary>
		/// Decreases the header count, kills the thread and then removes the entry, in that order,
		/// so the index refers to the same plugin throughout.
		/// </summary>
		private void removeLoaded(int index)
		{
			//Decrement the number of running instances of the same Plugin
			m_Available[indexAvailable(m_Loaded[index].Value.Assembly.Key)].Value.Instances -= 1;

			this.Unload(index);
			m_Loaded.Remove(m_Loaded[index]);
		}
		private void removeLoaded(string key)
		{ removeLoaded(indexLoaded(key)); }

		public void Unload(int index)
		{
			//Kill the thread
			m_Loaded[index].Value.Kill();
		}
		private void Unload(string key)
		{ Unload(indexLoaded(key)); }

		//~~~~~ CONSTRUCTOR
		public colPlugins()
			: this(null)
		{ }
		public colPlugins(clsApp pApp)
		{
			// The loaded list is keyed by string while the decrement looks up the Value's own Key.
			App = pApp;
			m_Available = new List<KeyValuePair<string, IclsPluginHeader>>();
			m_Loaded = new List<KeyValuePair<string, trdDynamic>>();
		}

		//~~~~~ DECONSTRUCTOR
		~colPlugins()
		{
			this.clearLoaded();
			this.clearAvailable();
			m_Loaded = null;
			m_Available = null;
		}

	}
	//~~~~~ END CLASS colPlugins
}
//~~~~~ END FILE colPlugins.cs
