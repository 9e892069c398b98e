/*
 * A plain holder of a name and an integer index, with no behavior of its own.
 */
using System;
using LorviRa;
namespace LorviRa.Threading {
	
	public class clsThreadLink {
		
		public string Name;
		
		public int Index;
	}
}
