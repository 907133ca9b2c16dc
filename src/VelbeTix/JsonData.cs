using System;
using System.Collections.Generic;

namespace VelbeTix
{
	/// <summary>
	/// A JSON object's members by name, each as its text (an object or array as its JSON), so a
	/// reply read into a CCResult can also be asked for a member that has no field. Serializable,
	/// so CCResult.Clone can copy it.
	/// </summary>
	[Serializable]
	public class JsonData
	{
		private Dictionary<string, string> _members = new Dictionary<string, string>();

		/// <summary>
		/// An absent name throws, as a missing key does.
		/// </summary>
		public string this[string name]
		{
			get { return _members[name]; }
			set { _members[name] = value; }
		}
	}
}
