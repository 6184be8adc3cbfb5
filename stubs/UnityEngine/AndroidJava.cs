// Stand-in for Unity's Java bridge (AndroidJavaObject/AndroidJavaClass) on a device: each call is
// recorded in Engine.Log; results are default unless a host has put an answer in Answers (keyed by
// method or field name) or the device has one (free storage, "GetFreeStrage"); an object-typed
// result is an object named after the method or field.
// A runnable passed as an argument runs at once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		public static Dictionary<string, object> Answers = new Dictionary<string, object>();
		// What the device answers where a host has not: the free bytes of the data folder's disk.
		static readonly Dictionary<string, Func<object>> device = new Dictionary<string, Func<object>>
		{
			{ "GetFreeStrage", () => new System.IO.DriveInfo(Application.persistentDataPath).AvailableFreeSpace }
		};
		protected readonly string name;

		public AndroidJavaObject(string className, params object[] args) { name = className; }

		static T Answer<T>(string key)
		{
			if (Answers.TryGetValue(key, out var v) || device.TryGetValue(key, out var d) && (v = d()) != null)
				return v is T t ? t : (T)Convert.ChangeType(v, typeof(T));
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(key);
			return default(T);
		}

		void Invoke(string method, object[] args)
		{
			Engine.Record("AndroidJava " + name + "." + method + "(" + string.Join(", ", args.Select(a => a is AndroidJavaRunnable ? "runnable" : a?.ToString() ?? "null")) + ")");
			foreach (var a in args) if (a is AndroidJavaRunnable r) r();
		}

		public void Call(string method, params object[] args) { Invoke(method, args); }
		public T Call<T>(string method, params object[] args) { Invoke(method, args); return Answer<T>(method); }
		public T CallStatic<T>(string method, params object[] args) { Invoke(method, args); return Answer<T>(method); }
		public T GetStatic<T>(string field) => Answer<T>(field);
		public void Dispose() { }
		public override string ToString() => name;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
