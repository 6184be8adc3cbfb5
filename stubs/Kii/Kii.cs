// Replacement of the Kii cloud-storage SDK (KiiCorp.Cloud.Storage): users and buckets of objects
// kept as JSON files under GAME_CLOUD_DIR (default ./Cloud), so several game data folders can
// share one cloud. Callbacks run at once with (result, null) or (result, Exception).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace KiiCorp.Cloud.Storage
{
	public delegate void KiiUserCallback(KiiUser user, Exception e);
	public delegate void KiiObjectCallback(KiiObject obj, Exception e);
	public delegate void KiiQueryCallback<T>(KiiQueryResult<T> result, Exception e);

	static class CloudStore
	{
		public static string Dir(string sub)
		{
			string root = Environment.GetEnvironmentVariable("GAME_CLOUD_DIR");
			if (string.IsNullOrEmpty(root)) root = Path.Combine(Directory.GetCurrentDirectory(), "Cloud");
			return Path.Combine(root, sub);
		}

		public static void Write(string path, Dictionary<string, string> data)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonSerializer.Serialize(data));
		}

		public static Dictionary<string, string> Read(string path)
		{
			return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
		}
	}

	public class UserFields { public string Displayname; }

	// A user file is named after its token and holds the id and display name.
	public class KiiUser
	{
		static KiiUser mCurrent;
		static KiiUser() { UnityEngine.Engine.Resetting += () => mCurrent = null; }
		public string ID { get; private set; }
		string mToken;

		public static string AccessToken { get { return mCurrent == null ? null : mCurrent.mToken; } }

		public static void RegisterAsPseudoUser(UserFields fields, KiiUserCallback callback)
		{
			KiiUser user = new KiiUser { ID = Guid.NewGuid().ToString("N"), mToken = Guid.NewGuid().ToString("N") };
			try { CloudStore.Write(Path.Combine(CloudStore.Dir("users"), user.mToken + ".json"), new Dictionary<string, string> { { "id", user.ID }, { "displayname", fields.Displayname } }); }
			catch (Exception e) { callback(null, e); return; }
			mCurrent = user;
			callback(user, null);
		}

		public static void LoginWithToken(string token, KiiUserCallback callback)
		{
			string path = Path.Combine(CloudStore.Dir("users"), token + ".json");
			KiiUser user;
			try
			{
				if (!File.Exists(path)) throw new Exception("Unknown access token");
				user = new KiiUser { ID = CloudStore.Read(path)["id"], mToken = token };
			}
			catch (Exception e) { callback(null, e); return; }
			mCurrent = user;
			callback(user, null);
		}
	}

	public static class Kii
	{
		public static KiiBucket Bucket(string name) { return new KiiBucket(name); }
	}

	public class KiiClause
	{
		internal string Key, Value;
		public static KiiClause Equals(string key, string value) { return new KiiClause { Key = key, Value = value }; }
	}

	public class KiiQuery
	{
		internal KiiClause Clause;
		// At most this many results; 0: all.
		public int Limit;
		public KiiQuery(KiiClause clause) { Clause = clause; }
	}

	public class KiiQueryResult<T> : List<T> { }

	public class KiiBucket
	{
		readonly string mName;
		internal KiiBucket(string name) { mName = name; }
		internal string Dir { get { return CloudStore.Dir(Path.Combine("buckets", mName)); } }

		public KiiObject NewKiiObject() { return new KiiObject(this, null, new Dictionary<string, string>()); }

		// Matching objects in the order of their ids.
		public void Query(KiiQuery query, KiiQueryCallback<KiiObject> callback)
		{
			KiiQueryResult<KiiObject> result = new KiiQueryResult<KiiObject>();
			try
			{
				if (Directory.Exists(Dir))
					foreach (string path in Directory.GetFiles(Dir, "*.json").OrderBy(p => p, StringComparer.Ordinal))
					{
						if (query.Limit > 0 && result.Count >= query.Limit) break;
						KiiObject obj = new KiiObject(this, Path.GetFileNameWithoutExtension(path), CloudStore.Read(path));
						if (obj[query.Clause.Key] == query.Clause.Value) result.Add(obj);
					}
			}
			catch (Exception e) { callback(null, e); return; }
			callback(result, null);
		}
	}

	public class KiiObject
	{
		readonly KiiBucket mBucket;
		readonly Dictionary<string, string> mData;
		string mId;

		internal KiiObject(KiiBucket bucket, string id, Dictionary<string, string> data) { mBucket = bucket; mId = id; mData = data; }

		string FilePath { get { return Path.Combine(mBucket.Dir, mId + ".json"); } }

		// A missing key reads null.
		public string this[string key]
		{
			get { string v; return mData.TryGetValue(key, out v) ? v : null; }
			set { mData[key] = value; }
		}

		// The first save gives the object a new id.
		public void Save(KiiObjectCallback callback)
		{
			try
			{
				if (mId == null) mId = Guid.NewGuid().ToString("N");
				CloudStore.Write(FilePath, mData);
			}
			catch (Exception e) { callback(this, e); return; }
			callback(this, null);
		}

		public void Delete(KiiObjectCallback callback)
		{
			try
			{
				if (mId == null || !File.Exists(FilePath)) throw new Exception("Object not found");
				File.Delete(FilePath);
			}
			catch (Exception e) { callback(this, e); return; }
			callback(this, null);
		}
	}
}
