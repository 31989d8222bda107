// Stand-in for UnityEngine.WWWForm (Unity engine): fields sent urlencoded as the POST body, with their Content-Type header.
using System;
using System.Collections;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		private readonly StringBuilder _fields = new StringBuilder ();

		// A null value (a phone call answering default) is sent empty.
		public void AddField (string pName, string pValue)
		{
			if (_fields.Length > 0) _fields.Append ('&');
			_fields.Append (Uri.EscapeDataString (pName)).Append ('=').Append (Uri.EscapeDataString (pValue ?? string.Empty));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes (_fields.ToString ()); } }

		// A new table each time, as Unity's, for the caller to add its own headers to.
		public Hashtable headers {
			get {
				Hashtable lHeaders = new Hashtable ();
				lHeaders ["Content-Type"] = "application/x-www-form-urlencoded";
				return lHeaders;
			}
		}
	}
}
