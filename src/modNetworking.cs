using System.Net.Sockets;
using System.Net;

public static class modNetworking
{
	//~~~~~ FUNCTIONS
	public static IPAddress LocalNonLoopbackIP() {
		//This function finds and returns the first non-loopback IP address.  If not found, it returns null.
		//It is intended to be used by systems running clsLink and clsLinker so that they do not need to be provided IPAddress references.
		foreach (IPAddress ip in Dns.GetHostAddresses(Dns.GetHostName())) {
			// Returns whichever address DNS lists first, IPv4 or IPv6, so the result can change
			// between hosts.
			if (!(IPAddress.IsLoopback(ip))) {
				return ip;
			}
		}
		//Return null if there are no non-loopback options and let the system error-check and/or refuse to load.
		return null;
	}

}
//~~~~~ END FILE modNetworking.cs
