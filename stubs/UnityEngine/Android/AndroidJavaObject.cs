// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass (Unity engine, the Java bridge): no phone here, so each call is logged with its full arguments and answers default(T) (or what a test sets in StandInAnswer).
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		private readonly string _className;

		// Stand-in only (not Unity API): a test's answer for a static call (method, arguments), where
		// it needs the phone to say something other than the default, e.g. an app installed; null
		// (or an answer of another type) gives default(T).
		public static Func<string, object[], object> StandInAnswer;

		public AndroidJavaObject (string pClassName, params object[] pArgs)
		{
			_className = pClassName;
			Log ("new", pArgs);
		}

		private void Log (string pCall, object[] pArgs)
		{
			string lArgs = string.Join (", ", (pArgs ?? new object[] { null }).Select (a => a == null ? "null" : Convert.ToString (a, CultureInfo.InvariantCulture)));
			Debug.Log (GetType ().Name + "(" + _className + ")." + pCall + "(" + lArgs + ")");
		}

		public void CallStatic (string pMethod, params object[] pArgs)
		{
			Log ("CallStatic", new object[] { pMethod }.Concat (pArgs ?? new object[] { null }).ToArray ());
		}

		public T CallStatic<T> (string pMethod, params object[] pArgs)
		{
			Log ("CallStatic<" + typeof (T).Name + ">", new object[] { pMethod }.Concat (pArgs ?? new object[] { null }).ToArray ());
			object lAnswer = StandInAnswer != null ? StandInAnswer (pMethod, pArgs) : null;
			return lAnswer is T ? (T)lAnswer : default (T);
		}

		public T GetStatic<T> (string pField)
		{
			Log ("GetStatic<" + typeof (T).Name + ">", new object[] { pField });
			return default (T);
		}

		public void Dispose ()
		{
			Log ("Dispose", new object[0]);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string pClassName) : base (pClassName) { }
	}
}
