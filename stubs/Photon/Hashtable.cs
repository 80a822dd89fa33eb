// Stands in for ExitGames.Client.Photon.Hashtable (Photon's property table).
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	/// <summary>A Dictionary whose indexer returns null for a missing key instead of throwing.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable() { }

		public Hashtable(int capacity) : base(capacity) { }

		public new object this[object key]
		{
			get
			{
				object value;
				return TryGetValue(key, out value) ? value : null;
			}
			set { base[key] = value; }
		}

		public object Clone()
		{
			var copy = new Hashtable(Count);
			foreach (KeyValuePair<object, object> pair in this) copy.Add(pair.Key, pair.Value);
			return copy;
		}
	}
}
