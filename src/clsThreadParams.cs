/*
 * Stores thread parameters as an ordered list of name-value pairs; names may repeat, and name
 * lookups scan from the end so the latest pair with a name wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorviRa
{
	public class clsThreadParams : List<KeyValuePair<string, object>>
	{
		public bool paramAdd(string sName, object oValue)
		{
			try
			{
				Add(new KeyValuePair<string, object>(sName, oValue));
				return true;
			}
			catch (Exception e)
			{
				return false;
			}
		}

		public bool paramClear()
		{
			try
			{
				Clear();
				return true;
			}
			catch (Exception e)
			{
				return false;
			}
		}

		public int paramCount()
		{
			return this.Count;
		}

		public int paramGetIndex(string sName)
		{
			int i = this.Count;
			while (i > 0)
			{
				i--;
				if (this[i].Key == sName)
					return i;
			}
			return -1;       //Return -1 if not found.
		}

		new public KeyValuePair<string, object> this[int index]
		{
			get
			{ return base[index]; }
			set
			{
				// Setting an index past the end appends instead: on a two-entry list, setting [5]
				// adds a pair named "param5" whose value is the whole pair given.
				if (index >= 0 & index < this.Count)
					base[index] = value;
				else
					this.paramAdd("param" + index, value);
			}
		}

		new public KeyValuePair<string, object> this[string sName]
		{
			// An unknown name gives index -1, so the base indexer throws
			// ArgumentOutOfRangeException.
			get
			{ return this[paramGetIndex(sName)]; }
			set
			{
				int i = this.paramGetIndex(sName);
				if (i >= 0 & i < this.Count)
					this[i] = value;
				else
					this.paramAdd(sName, value);
			}
		}

		internal int paramRemove(int index)
		{
			try
			{
				// Remove deletes the first pair equal to this one; the method returns 1 on success
				// and -1 when the index is invalid.
				this.Remove(this[index]);
				return 1;
			}
			catch (Exception e)
			{
				return -1;
			}
		}

		internal int paramRemove(string sName)
		{
			try
			{
				return paramRemove(paramGetIndex(sName));
			}
			catch (Exception e)
			{
				return -1;
			}
		}

	}//~~~~~ END CLASS clsThreadParams
}
//~~~~~ END FILE clsThreadParams.cs
