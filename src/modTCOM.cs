/*
 * Holds the enums and interfaces that the host and its plug-ins share. A plug-in implements
 * IPluginThread: the host fills a header from ReadHeader's ref parameters, passes an IclsThread to
 * Initialize, then calls Run and ProcessMessage. Through that IclsThread a plug-in reaches its
 * links, and each link carries text through its MessagesIn and MessagesOut queues.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace LorviRa
{
	public enum eConsoleMessageType { CMT_info }
	public enum ePluginType { Active, Synchronous, Passive }
	public enum ctlRole { Client, Server }
	public enum ctlPolarity { None, Normal, Reverse, RW, IAmMaster }
	public enum ctlState { Start, Ready, Error, ShutDown, ShuttingDown, Finish }
	public enum ctlStartAction { Undefined, Accept, Connect, Listen }
	public enum ctOpState
	{
		Undefined, Initializing, Loading, Running, Error, Stopping, Killing, Stopped, Query, Hibernating, Clearing,
		/// <summary>
		/// These aliases take the values of the members they name, so cteNull equals Undefined and
		/// a switch cannot have cases for both.
		/// </summary>
		cteNull = Undefined, cteStarting = Initializing, cteStopping = Stopping
	}
}

namespace LorviRa.modTCOM
{
	public interface IclsApp
	{ }

	public interface IclsAppHeader
	{
		string Name { get; }
	}

	public interface IclsPluginHeader
	{
		string Filename { get; }
		string Name { get; }
		string Key { get; }
		string ClassName { get; }
		int Instances { get; set; }
		int MaxInstances { get; }
		ePluginType PluginType { get; }
		int ListenPort { get; }
	}

	//What the host calls on a plug-in (the public class named Plugin in a DLL in Plugins\).
	public interface IPluginThread
	{
		string Key { get; }
		bool DoneInit { get; }
		bool DoneKill { get; }
		/// <summary>
		/// Every field is a ref parameter, so the plug-in overwrites whatever the host passed in.
		/// </summary>
		void ReadHeader(ref string Key, ref string Name, ref string AppGroup, ref string Icon, ref string Description, ref int Instances, ref bool AutoStart, ref ePluginType PluginType, ref int ListenPort);
		void Initialize(IclsThread host);
		void Run();
		void Kill();
		void Sleep(int millisecondsTimeout);
		void Sleep(TimeSpan timeout);
		/// <summary>
		/// index is a position in the host thread's Links; the counter plug-in replies on
		/// Links[index].
		/// </summary>
		void ProcessMessage(int index, string sMsg);
	}

	public interface IclsThread
	{
		IcolThreader Parent { get; set; }
		string Name { get; }
		int Port { get; }
		List<IclsLink> Links { get; }
		void Start();
		void Stop();
		ThreadState State();
	}

	public interface IcolThreader
	{
		int Add(ref IclsThread nT);
		bool Clear();
	}

	public interface IclsLinker
	{
		int linkAdd(ref Socket sock, ctlRole role, ctlPolarity polarity, string sGreeting);
		int linkAdd(string hostname, int port, ctlRole role, ctlPolarity polarity);
	}

	public interface IclsLink
	{
		Socket m_Sock { get; }
		Queue<string> MessagesIn { get; }
		Queue<string> MessagesOut { get; }
		string RemoteKey { get; set; }
	}
}
