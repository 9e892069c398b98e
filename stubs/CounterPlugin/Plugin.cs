//Stand-in plug-in: plug-ins are outside code that the host loads from Plugins\.
//This one counts: once its link to the controller knows the controller's key it sends "count 1",
//and it answers each counter message "name N" on the link it came from with "name N+1" while N is below 10.
using System;
using System.Threading;
using LorviRa;
using LorviRa.modTCOM;

namespace CounterPlugin
{
	public class Plugin : IPluginThread
	{
		IclsThread m_Host;
		bool m_DoneInit;
		bool m_DoneKill;
		bool m_Sent;

		public string Key
		{ get { return "counter"; } }
		public bool DoneInit
		{ get { return m_DoneInit; } }
		public bool DoneKill
		{ get { return m_DoneKill; } }

		public void ReadHeader(ref string Key, ref string Name, ref string AppGroup, ref string Icon, ref string Description, ref int Instances, ref bool AutoStart, ref ePluginType PluginType, ref int ListenPort)
		{
			Key = this.Key;
			Name = "Counter";
			AppGroup = "Generic";
			Icon = "application.png";
			Description = "Passes a counter back and forth with the controller.";
			Instances = 1;
			AutoStart = false;
			PluginType = ePluginType.Active;
			ListenPort = 3251;
		}

		public void Initialize(IclsThread host)
		{
			m_Host = host;
			m_DoneInit = true;
		}

		public void Run()
		{
			if (m_Sent) return;
			foreach (IclsLink L in m_Host.Links)
			{
				if (L.RemoteKey != "unknown")
				{
					L.MessagesOut.Enqueue("count 1");
					m_Sent = true;
					return;
				}
			}
		}

		public void Kill()
		{ m_DoneKill = true; }

		public void Sleep(int millisecondsTimeout)
		{ Thread.Sleep(millisecondsTimeout); }
		public void Sleep(TimeSpan timeout)
		{ Thread.Sleep(timeout); }

		public void ProcessMessage(int index, string sMsg)
		{
			string[] aArr = sMsg.Split(' ');
			long lCount;
			if (aArr.Length > 1 && long.TryParse(aArr[1], out lCount) && lCount < 10)
			{
				m_Host.Links[index].MessagesOut.Enqueue(aArr[0] + " " + (lCount + 1));
			}
		}
	}
}
