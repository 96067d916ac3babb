// Stand-in for the SmartFoxServer 2X client's typed containers (Sfs2X.Entities.Data): an SFSObject maps keys to
// typed values, an SFSArray lists them and enumerates its items. A missing key fails, as in the real client.
using System.Collections;
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
	public sealed class SFSObject
	{
		private readonly Dictionary<string, object> data = new Dictionary<string, object>();

		public bool ContainsKey(string key)
		{
			return this.data.ContainsKey(key);
		}

		public void PutInt(string key, int value)
		{
			this.data[key] = value;
		}

		public void PutBool(string key, bool value)
		{
			this.data[key] = value;
		}

		public void PutUtfString(string key, string value)
		{
			this.data[key] = value;
		}

		public void PutSFSObject(string key, SFSObject value)
		{
			this.data[key] = value;
		}

		public void PutSFSArray(string key, SFSArray value)
		{
			this.data[key] = value;
		}

		public int GetInt(string key)
		{
			return (int)this.data[key];
		}

		public bool GetBool(string key)
		{
			return (bool)this.data[key];
		}

		public string GetUtfString(string key)
		{
			return (string)this.data[key];
		}

		public SFSObject GetSFSObject(string key)
		{
			return (SFSObject)this.data[key];
		}

		public SFSArray GetSFSArray(string key)
		{
			return (SFSArray)this.data[key];
		}
	}

	public sealed class SFSArray : IEnumerable
	{
		private readonly List<object> items = new List<object>();

		public int Size()
		{
			return this.items.Count;
		}

		public void AddInt(int value)
		{
			this.items.Add(value);
		}

		public void AddSFSObject(SFSObject value)
		{
			this.items.Add(value);
		}

		public int GetInt(int index)
		{
			return (int)this.items[index];
		}

		public SFSObject GetSFSObject(int index)
		{
			return (SFSObject)this.items[index];
		}

		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}
	}
}

// The client's entities, which the scripts name; nothing in it is used, so it holds only the user's type.
namespace Sfs2X.Entities
{
	internal sealed class User
	{
	}
}
