/*
 * Polls every link's incoming queue in an endless loop. Handshake messages exchange keys between
 * the two ends. Counter messages go to the second link with their count raised by one. Stored
 * sleep requests are honored once, before the loop starts, and any exception ends the loop after
 * printing its message.
 */
using System;
using System.Threading;
using LorviRa.Threading;
namespace LorviRa {
	public class trdController : clsThread {
		
		private string m_Key = "ctrl";
		
		public string Key {
			get { return m_Key; }
		}
		
		public trdController() : base("Controller", 3250, "Actrl") {
		}
		public trdController(ref modTCOM.IcolThreader p, string sName) : base(ref p, sName, 3250) {
		}
		~trdController() {
		}
		public override void Main() {
			try {
				if (bSleepMilliseconds) {
					bSleepMilliseconds = false;
					Thread.Sleep(iSleepMilliseconds);
				}
				if (bSleepTimeSpan) {
					bSleepTimeSpan = false;
					Thread.Sleep(tsSleepTimeSpan);
				}
				
				modTCOM.IclsLink cCurLink = null;
				
				int iNumLinks;
				int iIndex;
				string sNewMsg = null;
				
				while (true) {
					
					// The count is reread on each pass, so links added while running are swept on
					// the next pass.
					iNumLinks = GetLinkCount();
					if (iNumLinks > 0) {
						iIndex = 0;
						
						do {
							GetLink(iIndex, ref cCurLink);
							
							while (cCurLink.MessagesIn.Count > 0) {
								sNewMsg = cCurLink.MessagesIn.Dequeue();
								ProcessMessage(iIndex, sNewMsg);
							}
							
							iIndex = iIndex + 1;
						} while (iIndex < iNumLinks);
					}
					Thread.Sleep(100);
				}
			} catch(Exception ex) {
				System.Console.WriteLine(m_Key + ">ERROR>\t" + ex.Message);
			}
		}
		
		private void ProcessMessage(int index, string sMsg) {
			System.Console.WriteLine(m_Key + ">\t" + sMsg.Length + "\t" + sMsg);
			if (sMsg.Length > 0) {
				// An 'A' with a key stores the remote key and replies with 'B' plus this key. A
				// bare 'A' sends this key only while the remote key is still 'unknown'.
				if (sMsg.Substring(0, 1) == "A")       {
					if (sMsg.Length > 1) {
						Links[index].RemoteKey = sMsg.Substring(1);
						Links[index].MessagesOut.Enqueue("B" + m_Key);
					} else {
						if (Links[index].RemoteKey == "unknown") {
							Links[index].MessagesOut.Enqueue("A" + m_Key);
						}
					}
				} else if (sMsg.Substring(0, 1) == "B") {
					if (sMsg.Length > 1) {
						Links[index].RemoteKey = sMsg.Substring(1);
					} else {
						if (Links[index].RemoteKey == "unknown") {
							Links[index].MessagesOut.Enqueue("A");
						}
					}
				} else {
					// 'ping 7' is forwarded as 'ping 8' on link 1, whatever link it came from.
					// Messages without a numeric second word are dropped, as is everything when
					// there are fewer than two links.
					var aArr = sMsg.Split(' ');
					long lCount;
					if (aArr.Length > 1 && long.TryParse(aArr[1], out lCount) && GetLinkCount() > 1) {
						aArr[1] = (lCount + 1).ToString();
						Links[1].MessagesOut.Enqueue(aArr[0] + " " + aArr[1]);
					}
				}
			}
		}
		
		private bool bSleepMilliseconds = false;
		private bool bSleepTimeSpan = false;
		private int iSleepMilliseconds = 0;
		private TimeSpan tsSleepTimeSpan;
		
		/// <summary>
		/// Only records the request; Main takes the delay before entering its loop.
		/// </summary>
		public override void Sleep(int millisecondsTimeout) {
			bSleepMilliseconds = true;
			iSleepMilliseconds = millisecondsTimeout;
		}
		public override void Sleep(TimeSpan timeout) {
			bSleepTimeSpan = true;
			tsSleepTimeSpan = timeout;
		}
	}
}
