using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LorviRa;
using LorviRa.modTCOM;
using System.Reflection;

namespace LorviRa
{
	//Template for Plugins OR for an internal Thread class.
	public partial class clsThread : clsLinker, IclsThread
	{
		/// <summary>
		/// Parameters are held in their own list instead of in the inherited collection, so the
		/// indexers below hide the linker's members.
		/// </summary>
		clsThreadParams m_Params;
		protected Thread m_Thread;
		string m_Name;
		int m_Port;
		protected Assembly m_Asm;
		protected IclsPluginHeader m_Assembly;
		IcolThreader m_Parent;
		ctOpState m_OpState;

		//~~~~~ PROPERTIES
		
		public IcolThreader Parent
		{
			get { return m_Parent; }
			set { m_Parent = value; }
		}

		//~~~~~ FUNCTIONS
		public bool paramAdd(string sName, object oValue)
		{ return this.m_Params.paramAdd(sName, oValue); }
		public bool paramClear()
		{ return this.m_Params.paramClear(); }
		public int paramCount()
		{ return this.m_Params.paramCount(); }
		public int paramGetIndex(string sName)
		{ return this.m_Params.paramGetIndex(sName); }
		/// <summary>
		/// Read-only here; writes must go through paramAdd, since the setters of clsThreadParams
		/// are not exposed.
		/// </summary>
		public new KeyValuePair<string, object> this[int index]
		{
			get { return m_Params[index]; }
		}
		public new KeyValuePair<string, object> this[string sName]
		{
			get { return m_Params[sName]; }
		}
		public int paramRemove(int index)
		{ return m_Params.paramRemove(index); }
		public int paramRemove(string sName)
		{ return m_Params.paramRemove(sName); }

		//For Plugins that require a mainloop Thread when run as clsThread extended Object.
		//Plugins built using this class should utilize an internal thread other than the default in order to provide asynchronous behaviors.
		//Additional threads can be added to support continuous processes that are not server-listening related.  Server-listening related processes can be done inside the mainloop thread.
		//  Why this standardized protocol?  So that each Plugin works in the first place, but also standardizes 
		//  the approach to building useful plugins so that they remain consistent in behaviors.
		public ctOpState OpState
		{
			get { return m_OpState; }
			set { m_OpState = value; }
		}

		/// <summary>
		/// The thread delegate binds to this virtual method, so the override runs; calling
		/// base.Main() from it only prints the warning again.
		/// </summary>
		public virtual void Main()
		{
			//Do not call base.Main() or it is an infinite loop!
			Console.WriteLine(m_Assembly.Key + ">\t" + "Over-ride Main()!");
		}

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public int Port
		{
			get { return m_Port; }
			set { m_Port = value; }
		}

		//System.Threading.Thread mimic's
		public virtual void Sleep(int millisecondsTimeout)
		{
			// The base versions do not sleep; a plugin that relies on Sleep must override it.
			Console.WriteLine(m_Assembly.Key + ">\t" + "Over-ride Sleep(int millisecondsTimeout)!");
		}
		public virtual void Sleep(TimeSpan timeout)
		{ 
			Console.WriteLine(m_Assembly.Key + ">\t" + "Over-ride Sleep(System.TimeSpan timeout)!");
		}
		public void Start()
		{ m_Thread.Start(); }
		public ThreadState State()
		{ return m_Thread.ThreadState; }
		/// <summary>
		/// Links are shut down before Abort so their state is published while the thread still
		/// exists; Abort raises ThreadAbortException inside Main.
		/// </summary>
		public void Stop()
		{
			//Shutdown the Links properly so that the system knows these Links are no longer valid/available.
			foreach (clsLink L in (this.Links))
			{ L.Shutdown(); }

			//Kill it.
			this.m_Thread.Abort();
		}
		/// <summary>
		/// Thread.Suspend and Resume are deprecated; suspending while the thread holds a lock can
		/// block other threads.
		/// </summary>
		public void Pause()
		{ this.m_Thread.Suspend(); }
		public void Resume()
		{ this.m_Thread.Resume(); }

		//~~~~~ CONSTRUCTOR
		public clsThread(ref IcolThreader p, IclsPluginHeader pAssembly)
		{
			m_OpState = ctOpState.cteNull;
			m_Asm = null;
			m_Assembly = null;

			m_OpState = ctOpState.cteStarting;
			//Custom headers contain information used to define the kind of thread to create, and any roles/information needed for that thread.
			//E.g. Ancestor needs to hold a Crawler address & port by default, and be connected to the Master Child Map maintained by the PlugInManager.
			m_Assembly = pAssembly;

			//Bind a Linker with the IP Address details collected from the provided Assembly.
			FriendInit(modNetworking.LocalNonLoopbackIP(), pAssembly.ListenPort, "A");

			//Everything concerning this thread, relative to the rest of the application must be known by now.
			this.Parent = p;
			this.m_Name = pAssembly.Name;
			this.m_Port = pAssembly.ListenPort;

			//Setup this Thread instance's parameters, override for your purposes, but try to keep a base for inheritance concerns.
			m_Params = new clsThreadParams();

			//Setup the thread with which to run the Plugin, and override Main()
			//It is started by colThreader.Add, once a subclass's constructor has run too.
			m_Thread = new Thread(new ThreadStart(Main));
		}

		/// <summary>
		/// Same steps as the constructor above; only the header is passed by ref.
		/// </summary>
		public clsThread(ref IcolThreader p, ref IclsPluginHeader pAssembly)
		{
			m_OpState = ctOpState.cteNull;
			m_Asm = null;
			m_Assembly = null;

			m_OpState = ctOpState.cteStarting;
			//Custom headers contain information used to define the kind of thread to create, and any roles/information needed for that thread.
			//E.g. Ancestor needs to hold a Crawler address & port by default, and be connected to the Master Child Map maintained by the PlugInManager.
			m_Assembly = pAssembly;

			//Bind a Linker with the IP Address details collected from the provided Assembly.
			FriendInit(modNetworking.LocalNonLoopbackIP(), pAssembly.ListenPort, "A");

			//Everything concerning this thread, relative to the rest of the application must be known by now.
			this.Parent = p;
			this.m_Name = pAssembly.Name;
			this.m_Port = pAssembly.ListenPort;

			//Setup this Thread instance's parameters, override for your purposes, but try to keep a base for inheritance concerns.
			m_Params = new clsThreadParams();

			//Setup the thread with which to run the Plugin, and override Main()
			//It is started by colThreader.Add, once a subclass's constructor has run too.
			m_Thread = new Thread(new ThreadStart(Main));
		}

		/// <summary>
		/// Same steps as the header constructors, for an internal thread that has no plugin header.
		/// </summary>
		public clsThread(IcolThreader p, string sName, int port, string sGreeting)
		{
			m_OpState = ctOpState.cteNull;
			m_Asm = null;
			m_Assembly = null;

			m_OpState = ctOpState.cteStarting;
			FriendInit(modNetworking.LocalNonLoopbackIP(), port, sGreeting);

			this.Parent = p;
			this.m_Name = sName;
			this.m_Port = port;

			m_Params = new clsThreadParams();

			m_Thread = new Thread(new ThreadStart(Main));
		}
		public clsThread(ref IcolThreader p, string sName, int port, string sGreeting)
			: this(p, sName, port, sGreeting)
		{ }
		public clsThread(string sName, int port, string sGreeting)
			: this(null, sName, port, sGreeting)
		{ }

		//All of this nonsense is to provide a way to get people to use the server listening port within code, without reference/awareness of the servers own variables/structures/?AddressSpace
		public clsThread(ref IcolThreader p, string sName, string sGreeting)
			: this(ref p, sName, -1, sGreeting)
		{ }
		public clsThread(ref IcolThreader p)
			: this(ref p, "", -1, "ready")
		{ }
		public clsThread(ref IcolThreader p, string sName)
			: this(ref p, sName, -1, "ready")
		{ }
		public clsThread(ref IcolThreader p, string sName, int port)
			: this(ref p, sName, port, "ready")
		{ }
		public clsThread(IcolThreader p, string sName, int port)
			: this(p, sName, port, "ready")
		{ }

		//~~~~~ DECONSTRUCTORS

		~clsThread()
		{
			try
			{ m_OpState = ctOpState.cteStopping; }
			catch
			{ }
			try
			{  this.Stop(); }
			catch
			{ }
			try
			{ this.m_Params.Clear(); }
			catch
			{ }
			try
			{ this.m_Params = null; }
			catch
			{ }
		}

	}
	//~~~~~ END CLASS clsThread
}
//~~~~~ END FILE clsThread.cs
