/*
 * Keeps a list of network links, each built by the link class from an accepted socket, a local
 * endpoint to listen on, or a host and port to connect to. FriendInit must run first: it creates
 * the link list and the list of freed indices and adds a listening server link at index 0, so the
 * parameterless constructor leaves an object whose list methods fail until it is called. Removing
 * a link closes its socket but keeps its slot, while linkClear also deletes the slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using LorviRa.modTCOM;
using LorviRa;

namespace LorviRa
{
	public partial class clsLinker : IclsLinker
	{
		int LinkCount = 0;
		int m_Port = 1412;

		int m_WaitOnShutDown = 10;

		int m_Interval = 500;
		int m_IntervalLow = 1000;
		int m_IntervalHigh = 100;
		int m_IntervalQuanta = 100;

		int m_bufferblocksize = 128;

		/// <summary>
		/// Indices whose sockets linkRemove has closed; linkClear adds each index it empties, so
		/// after clearing three links this holds 2, 1, 0.
		/// </summary>
		List<int> cFreeLinks;
		List<IclsLink> m_Links;

		//~~~~~ PROPERTIES
		public List<IclsLink> Links
		{
			get { return m_Links; }
			set { m_Links = value; }
		}

		public int BufferBlockSize
		{
			get { return m_bufferblocksize; }
			set { m_bufferblocksize = value; }
		}

		public int Interval
		{
			get { return m_Interval; }
			set { m_Interval = value; }
		}
		
		public int IntervalLow
		{
			get { return m_IntervalLow; }
			set { m_IntervalLow = value; }
		}
		public int IntervalHigh
		{
			get { return m_IntervalHigh; }
			set { m_IntervalHigh = value; }
		}
		public int IntervalQuanta
		{
			get { return m_IntervalQuanta; }
			set { m_IntervalQuanta = value; }
		}
				
		public int WaitOnShutDown
		{
			get { return m_WaitOnShutDown; }
			set { m_WaitOnShutDown = value; }
		}


		//~~~~~ LINKER
		public clsLinker()
		{ }
		/// <summary>
		/// The address is the host's first non-loopback one; when there is none it is null and
		/// creating the IPEndPoint in FriendInit throws ArgumentNullException.
		/// </summary>
		public clsLinker(int listenPort)
		{
			this.FriendInit(modNetworking.LocalNonLoopbackIP(), listenPort);
		}
		public clsLinker(IPAddress ip, int listenPort)
			: this(ip, listenPort, "")
		{ }
		public clsLinker(IPAddress ip, int listenPort, string sGreeting)
		{
			FriendInit(ip, listenPort, sGreeting);
		}

		//~~~~~ DECONSTRUCTOR
		~clsLinker()
		{
			// Every failure is swallowed here, including the case where FriendInit never ran and
			// both lists are still null.
			try
			{
				this.linkClear();
				this.Links = null;
				cFreeLinks.Clear();
				cFreeLinks = null;
			}
			catch
			{ }
		}

		//~~~~~ METHODS
		public int linkAdd(ref Socket sock)
		{ return linkAdd(ref sock, ctlRole.Client, ctlPolarity.Normal, ""); }
		public int linkAdd(ref Socket sock, ctlRole role)
		{ return linkAdd(ref sock, role, ctlPolarity.Normal, ""); }
		public int linkAdd(ref Socket sock, ctlPolarity polarity)
		{ return linkAdd(ref sock, ctlRole.Client, polarity, ""); }
		public int linkAdd(ref Socket sock, ctlRole role, ctlPolarity polarity)
		{ return linkAdd(ref sock, role, polarity, ""); }

		public int linkAdd(ref Socket sock, string sGreeting)
		{ return linkAdd(ref sock, ctlRole.Client, ctlPolarity.Normal, sGreeting); }
		public int linkAdd(ref Socket sock, ctlRole role, string sGreeting)
		{ return linkAdd(ref sock, role, ctlPolarity.Normal, sGreeting); }
		public int linkAdd(ref Socket sock, ctlPolarity polarity, string sGreeting)
		{ return linkAdd(ref sock, ctlRole.Client, polarity, sGreeting); }
		/// <summary>
		/// The link is appended and its position looked up with IndexOf, so the returned index is
		/// the one GetLink and linkRemove take.
		/// </summary>
		public int linkAdd(ref Socket sock, ctlRole role, ctlPolarity polarity, string sGreeting)
		{
			clsLink lLink = new clsLink(this, role, polarity, ref sock, sGreeting);
			this.Links.Add(lLink);
			return this.Links.IndexOf(lLink);
		}

		public int linkAdd(IPEndPoint localEP)
		{ return linkAdd(localEP, ctlRole.Server, ctlPolarity.Normal, ""); }
		public int linkAdd(IPEndPoint localEP, ctlRole role)
		{ return linkAdd(localEP, role, ctlPolarity.Normal, ""); }
		public int linkAdd(IPEndPoint localEP, ctlPolarity polarity)
		{ return linkAdd(localEP, ctlRole.Server, polarity, ""); }
		public int linkAdd(IPEndPoint localEP, ctlRole role, ctlPolarity polarity)
		{ return linkAdd(localEP, role, polarity, ""); }

		public int linkAdd(IPEndPoint localEP, string sGreeting)
		{ return this.linkAdd(localEP, ctlRole.Server, ctlPolarity.Normal, sGreeting); }
		public int linkAdd(IPEndPoint localEP, ctlRole role, string sGreeting)
		{ return linkAdd(localEP, role, ctlPolarity.Normal, sGreeting); }
		public int linkAdd(IPEndPoint localEP, ctlPolarity polarity, string sGreeting)
		{ return linkAdd(localEP, ctlRole.Server, polarity, sGreeting); }
		/// <summary>
		/// Add (create a new IclsLink) to this Linker's list of links, binding and listening on the specified local endpoint (IPAddress and Port to listen on).
		/// </summary>
		public int linkAdd(IPEndPoint localEP, ctlRole role, ctlPolarity polarity, string sGreeting)
		{
			clsLink lLink = new clsLink(this, role, polarity, localEP, sGreeting);
			this.Links.Add(lLink);
			return this.Links.IndexOf(lLink);
		}

		/// <summary>
		/// Unlike the socket and endpoint overloads, host overloads default to the Client role with
		/// Reverse polarity and pass no greeting.
		/// </summary>
		public int linkAdd(string hostname, int port)
		{ return linkAdd(hostname, port, ctlRole.Client, ctlPolarity.Reverse); }
		public int linkAdd(string hostname, int port, ctlRole role)
		{ return linkAdd(hostname, port, role, ctlPolarity.Reverse); }
		public int linkAdd(string hostname, int port, ctlPolarity polarity)
		{ return linkAdd(hostname, port, ctlRole.Client, polarity); }
		/// <summary>
		/// Add (create a new IclsLink) to this Linker's list of links, connecting to the specified endpoint (host and port).
		/// </summary>
		public int linkAdd(string hostname, int port, ctlRole role, ctlPolarity polarity)
		{
			clsLink lLink = new clsLink(this, role, polarity, hostname, port);
			this.Links.Add(lLink);
			return this.Links.IndexOf(lLink);
		}

		//~~~~~
		//Removes all Links in the list.
		public void linkClear()
		{
			try
			{
				// Removes from the end: linkRemove closes the last socket and records its index,
				// then RemoveAt drops the entry; any exception ends the loop silently and leaves
				// the remaining links in the list.
				while (this.Links.Count > 0)
				{
					linkRemove(this.Links.Count - 1);
					this.Links.RemoveAt(this.Links.Count - 1);
				}
			}
			catch
			{ }
		}

		public int GetLinkCount()
		{ return this.Links.Count; }

		/// <summary>
		/// For an index out of range the exception is swallowed and Link keeps whatever the caller
		/// passed in.
		/// </summary>
		public void GetLink(int index, ref IclsLink Link)
		{
			try
			{
				Link = this.Links[index];
			}
			catch
			{ }
		}
		
		public int linkIndex(ref IclsLink L)
		{
			// Returns -1 when the link is not in the list.
			return this.Links.IndexOf(L);
		}

		public void linkRemove(int index)
		{
			try
			{
				// The entry stays in Links so later indices do not shift; if Close throws, the
				// index is not recorded in cFreeLinks.
				if (index >= 0 & index < this.Links.Count)
				{
					this.Links[index].m_Sock.Close();
					cFreeLinks.Add(index);
				}
			}
			catch
			{ }
		}

		internal void FriendInit(IPAddress ip, int listenPort)
		{ FriendInit(ip, listenPort, ""); }
		/// <summary>
		/// Replaces both lists with new empty ones, then adds the listening Server link with
		/// polarity None, which becomes index 0 on a fresh linker.
		/// </summary>
		internal void FriendInit(IPAddress ip, int listenPort, string sGreeting)
		{
			cFreeLinks = new List<int>();
			Links = new List<IclsLink>();

			//Create this Linker's default link.
			//This is the link bound to this system's IPAddress and used to listen by server processes.
			linkAdd(new IPEndPoint(ip, listenPort), ctlRole.Server, ctlPolarity.None, sGreeting);
		}

	}
	//~~~~~ END CLASS clsLinker

}
//~~~~~ END FILE clsLinker.cs
