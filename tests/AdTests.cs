/*
 * Drives the ad components frame by frame against a local HttpListener that serves files held in
 * memory. Server takes a free loopback port, points both ad hosts at it through GAME_HOSTS,
 * records every request's path and query, and puts the old variable back on Dispose. Each test
 * builds banners with Banner, steps frames with Until while the real downloads finish, and reads
 * the screen through Shown. Png makes tiny image heads whose width tells which ad is on screen.
 * The last test drives the ad chick with a seeded Random and a readiness flag set by reflection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The title ad list, the link banners, the loading screen and the ad chick, against a
// server on 127.0.0.1 that GAME_HOSTS points the code's hosts at.
public class AdTests : GameTest
{
	/// <summary>
	/// One server per test, disposed by the test's using, so GAME_HOSTS is set only while that test
	/// runs.
	/// </summary>
	sealed class Server : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		/// <summary>
		/// The value from before the test. It is null when the variable was unset, and setting null
		/// on Dispose removes the variable again.
		/// </summary>
		readonly string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS");
		/// <summary>
		/// Files is keyed by absolute path, with no query. Requests keeps path and query, and both
		/// are read under the lock on Files because the listener loop runs on a pool thread.
		/// </summary>
		public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
		public readonly List<string> Requests = new List<string>();

		public Server()
		{
			// Binding to port 0 lets the OS pick a free port, and the probe is stopped so
			// HttpListener can take that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			// Both host names map to the same port as comma-separated host=address pairs, so the
			// game's asset requests also land here.
			Environment.SetEnvironmentVariable("GAME_HOSTS", "www.adserver.example=127.0.0.1:" + port + ",assets.example=127.0.0.1:" + port);
			Task.Run(async () =>
			{
				while (true)
				{
					HttpListenerContext c;
					// After listener.Close in Dispose, GetContextAsync throws, and that is the
					// only way out of the loop.
					try { c = await listener.GetContextAsync(); } catch (Exception) { return; }
					byte[] body;
					lock (Files) { Requests.Add(c.Request.Url.PathAndQuery); Files.TryGetValue(c.Request.Url.AbsolutePath, out body); }
					// A path with no file gets a 404 and an empty body, which the tests use for
					// failed downloads and for the ad image that is never served.
					c.Response.StatusCode = body == null ? 404 : 200;
					if (body != null) c.Response.OutputStream.Write(body);
					c.Response.Close();
				}
			});
		}

		public void Serve(string path, string text) { lock (Files) Files[path] = Encoding.UTF8.GetBytes(text); }
		/// <summary>
		/// Matches the exact path-and-query string that was recorded, so "/sub?score=7" has to be
		/// asked for with its query.
		/// </summary>
		public bool Asked(string path) { lock (Files) return Requests.Contains(path); }

		public void Dispose()
		{
			listener.Close();
			Environment.SetEnvironmentVariable("GAME_HOSTS", hosts);
		}
	}

	const string Host = "http://www.adserver.example";

	// The head of a PNG of w x h: all the size reading needs.
	static byte[] Png(int w, int h)
	{
		var b = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 0, 0, 0, 0, 0 };
		// Each size goes into two bytes, high byte first. For example, w = 300 gives b[18] = 1 and
		// b[19] = 44. Sizes above 65535 lose their upper bits.
		b[18] = (byte)(w >> 8); b[19] = (byte)w; b[22] = (byte)(h >> 8); b[23] = (byte)h;
		return b;
	}

	// Frames until done (real seconds bounded: the downloads are real).
	static void Until(Func<bool> done, Action each = null)
	{
		var clock = Stopwatch.StartNew();
		// Each pass advances 1/30 s of game time, runs the callback, then sleeps 2 ms so the
		// listener thread can answer. After 10 real seconds the loop gives up, and the assert
		// below fails.
		while (!done() && clock.Elapsed.TotalSeconds < 10) { Engine.Frame(1 / 30f); each?.Invoke(); Thread.Sleep(2); }
		Assert.True(done());
	}

	// A banner as the menus hold it: a renderer (hidden until loaded) under a positioned parent.
	static T Banner<T>() where T : Component
	{
		GameObject go = new GameObject("Banner");
		go.transform.SetParent(new GameObject("BannerPos").transform, false);
		Renderer r = go.AddComponent<MeshRenderer>();
		r.sharedMaterial = new Material();
		// The renderer starts disabled, so Shown reads 0 until the component under test turns it
		// on.
		r.enabled = false;
		return go.AddComponent<T>();
	}

	static int Shown(Component banner)
	{
		Renderer r = banner.GetComponent<Renderer>();
		// Returns 0 for hidden, -1 for visible with no texture yet, or else the texture width,
		// which identifies the ad by its Png size.
		return !r.enabled ? 0 : r.material.mainTexture == null ? -1 : r.material.mainTexture.width;
	}

	[Fact]
	public void TitleAdListShowsEachAdInTurnAndATapOpensTypeOne()
	{
		using var server = new Server();
		// Builds one ad element. Its link is Host + "/link" + img, so the ad with /a.png opens
		// /link/a.png.
		string Ad(int type, string img, string pos) => "<ad><type>" + type + "</type><imgurl>" + Host + img + "</imgurl><linkurl>" + Host + "/link" + img
			+ "</linkurl><position>" + pos + "</position><refreshrate>1</refreshrate></ad>";
		// Three ads: type 1 with a 20-wide image, type 0 with an image that gets a 404, and type 1
		// with a 30-wide image. The type 0 ad should leave the banner hidden, which Shown reads as
		// 0.
		server.Serve("/ad/hiyokomamire_android.xml", "<ads>" + Ad(1, "/a.png", "header") + Ad(0, "/none.png", "futter") + Ad(1, "/c.png", "futter") + "</ads>");
		server.Files["/a.png"] = Png(20, 10);
		server.Files["/c.png"] = Png(30, 10);
		LoadWWWTexture title = Banner<LoadWWWTexture>();
		// Turned on by hand, so the banner reads -1 until the first texture arrives.
		title.GetComponent<Renderer>().enabled = true;

		var seen = new List<int>();
		var textures = new List<Texture>();
		Until(() => seen.Count >= 5, () =>
		{
			int now = Shown(title);
			// Skips frames with no texture and frames where nothing changed, so each entry in seen
			// is a new ad.
			if (now == -1 || seen.Count > 0 && seen[seen.Count - 1] == now) return;
			seen.Add(now);
			if (now > 0) textures.Add(title.GetComponent<Renderer>().material.mainTexture);
			// A tap on every ad. Only type 1 ads may open a URL, and every tap counts for
			// analytics.
			title.SendMessage("OpenURL");
		});
		// One more frame so the texture replaced last is released before it is checked.
		Engine.Frame();
		Assert.All(textures.SkipLast(1), t => Assert.True(t == null));	// each ad's texture released
		int[] order = { 20, 0, 30 };
		// Each ad follows the one before it, cycling through the list. For example, after 30 the
		// index is (2 + 1) % 3 = 0, so 20 comes next. The cycle may begin at any ad.
		for (int i = 1; i < seen.Count; i++) Assert.Equal(order[(Array.IndexOf(order, seen[i - 1]) + 1) % 3], seen[i]);
		// The banner's parent ends at y 217, the same y the header link banner gets in the next
		// test.
		Assert.Equal(217, title.transform.parent.localPosition.y);
		Assert.Equal(seen.Where(s => s > 0).Select(s => "OpenURL " + Host + (s == 20 ? "/link/a.png" : "/link/c.png")), Engine.Log.Where(l => l.StartsWith("OpenURL")));
		// All five taps count, including the taps on the hidden type 0 ad.
		Assert.Equal(5, Engine.Log.Count(l => l == "Analytics LinkTitleAd"));
	}

	[Fact]
	public void LinkBannersSendTheChickTotalToTheirLink()
	{
		using var server = new Server();
		// Puts 7 into the chick total, so the link banners should call their links with score=7.
		BaseSetting.AddGetHiyokoCount(3, 7);
		server.Serve("/ad/sublink_android.txt", "1," + Host + "/sub," + Host + "/b.png");
		server.Serve("/ad/link_android.txt", "1," + Host + "/icon," + Host + "/b.png,header");
		server.Files["/b.png"] = Png(40, 10);
		LoadWWWSubTexture sub = Banner<LoadWWWSubTexture>();
		LoadWWWTextureIcon icon = Banner<LoadWWWTextureIcon>();

		// The banners request their own links, with the total appended as a score query, instead
		// of opening them.
		Until(() => server.Asked("/sub?score=7") && server.Asked("/icon?score=7"));
		Assert.Equal(new[] { 40, 40 }, new[] { Shown(sub), Shown(icon) });
		Assert.Equal(217, icon.transform.parent.localPosition.y);
		sub.OpenURL();
		icon.SendMessage("OpenURL");
		// For type 1 a tap opens nothing.
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("OpenURL"));
	}

	[Fact]
	public void LinkBannersHideForTypeFourOpenTypeZeroAndHideWithoutNetwork()
	{
		using var server = new Server();
		server.Serve("/ad/link_android.txt", "4," + Host + "/icon," + Host + "/b.png,futter");
		LoadWWWTextureIcon icon = Banner<LoadWWWTextureIcon>();
		// A type 4 link banner deactivates its object.
		Until(() => !icon.gameObject.activeSelf);

		server.Serve("/ad/sublink_android.txt", "0," + Host + "/shop," + Host + "/b.png");
		server.Files["/b.png"] = Png(40, 10);
		LoadWWWSubTexture sub = Banner<LoadWWWSubTexture>();
		Until(() => Shown(sub) == 40);
		sub.OpenURL();
		// A type 0 banner logs its analytics and then opens its link unchanged.
		Assert.Equal(new[] { "Analytics LinkShopAd", "OpenURL " + Host + "/shop" }, Engine.Log.TakeLast(2));
		// Neither banner here requested a scored link.
		Assert.DoesNotContain(server.Requests, r => r.Contains("score"));

		Application.internetReachability = NetworkReachability.NotReachable;
		var banners = new Component[] { Banner<LoadWWWTexture>(), Banner<LoadWWWSubTexture>(), Banner<LoadWWWTextureIcon>() };
		Engine.Frame();
		// Without network, each of the three kinds deactivates in its first frame.
		Assert.All(banners, b => Assert.False(b.gameObject.activeSelf));
	}

	[Fact]
	public void LoadingBoxDownloadsTheAdBundleThenGoesToDataTransfer()
	{
		using var server = new Server();
		LoadingBox Box()
		{
			LoadingBox box = new GameObject("LoadingBox").AddComponent<LoadingBox>();
			box.msg = box.gameObject.AddComponent<UILabel>();
			box.spLoadingAnime = box.gameObject.AddComponent<UISpriteAnimation>();
			return box;
		}
		LoadAppAd Ad() => new GameObject("AppAd").AddComponent<LoadAppAd>();

		LoadingBox failed = Box();
		Engine.Frame();
		Assert.Equal("Checking data...", failed.msg.text);
		// With no bundle served, the box destroys itself, and Unity's overloaded == reads the
		// destroyed box as null. Its label can still be read afterwards.
		Until(() => failed == null);
		Assert.Equal("Download failed.", failed.msg.text);
		LoadAppAd none = Ad();
		Engine.Frame();
		// Without a downloaded bundle, the ad holder gets no children.
		Assert.Equal(0, none.transform.childCount);

		// Any bytes will do here; the test only needs the bundle request to succeed.
		server.Files["/chick-a/ab/Android/topad"] = new byte[] { 1, 2, 3 };
		LoadingBox box = Box();
		Until(() => box.msg.text.EndsWith("%"));
		Assert.Equal("Downloading\n100%", box.msg.text);
		Until(() => Engine.Log.Contains("LoadLevel DataTransfer"));
		// The loading animation is stopped by the time the next scene loads.
		Assert.False(box.spLoadingAnime.isPlaying);
		LoadAppAd ad = Ad();
		Engine.Frame();
		Assert.Equal("myAd(Clone)", ad.transform.GetChild(0).name);
	}

	[Fact]
	public void AdChickGivesAPiyoTimeForAVideoAndCoinsForFree()
	{
		GameController game = StartGame();
		float inTime = AdMovieChickController.adInTime;
		// Shortened so the chick's entrance fits into a second of Run. The finally block restores
		// it along with the random seed.
		AdMovieChickController.adInTime = 0.5f;
		try
		{
			BaseSetting.IsAdChick = true;
			GameObject go = new GameObject("AdMovieChick");
			AdMovieChickController chick = go.AddComponent<AdMovieChickController>();
			chick.anime = go.AddComponent<Animator>();
			chick.adSprite = new GameObject("AdSprite");
			chick.adSprite.transform.SetParent(go.transform, false);
			// Lets the chick come in before the first offer.
			Engine.Run(1f);

			// A video that is no longer ready gives the game back at its speed, then a free offer of
			// chicks: as many drop as it shows.
			UnityEngine.Random.InitState(2);
			chick.OpenReward();
			FieldInfo ready = typeof(AdfurikunMovieRewardUtility).GetField("mPrepared", BindingFlags.Instance | BindingFlags.NonPublic);
			// Clearing the private ready flag makes the movie button take its no-video path.
			ready.SetValue(AdfurikunMovieRewardUtility.instance, false);
			BaseSetting.gameSpeed = 2;
			go.GetComponentInChildren<AdChickPopupItem>().transform.Find("ButtonMovie").gameObject.SendMessage("OnClick");
			// That path restores the game speed, 2 here, instead of a fixed 1.
			Assert.Equal(2, Time.timeScale);
			BaseSetting.gameSpeed = Time.timeScale = 1;
			ready.SetValue(AdfurikunMovieRewardUtility.instance, true);
			Engine.Run(1f);
			chick.OpenReward();
			AdChickPopupItem free = chick.adSprite.GetComponentInChildren<AdChickPopupItem>();
			Assert.Equal("rouletteitem_piichiro", free.itemSprite.spriteName);
			int chicks = Chicks(0), shown = int.Parse(free.itemLabel.text);
			free.transform.Find("ButtonClose").gameObject.SendMessage("OnClick");
			// The promised chicks drop over the next seconds. Only id 0 chicks are counted, so the
			// drop is expected to be all id 0.
			Engine.Run(7f);
			Assert.Equal(chicks + shown, Chicks(0));

			chick.OpenReward();
			// An open offer pauses the game.
			Assert.Equal(0, Time.timeScale);
			go.GetComponentInChildren<AdChickPopupItem>().transform.Find("ButtonMovie").gameObject.SendMessage("OnClick");
			Engine.Run(1f);
			AdChickPopupItem prize = chick.adSprite.GetComponentInChildren<AdChickPopupItem>();
			Assert.Equal("rouletteitem_piyopiyotime", prize.itemSprite.spriteName);
			// After the video's prize the game runs again at speed 1.
			Assert.Equal(1, Time.timeScale);

			UnityEngine.Random.InitState(1);	// the next offer: coins
			prize.transform.Find("ButtonClose").gameObject.SendMessage("OnClick");
			Engine.Run(0.6f);
			chick.OpenReward();
			AdChickPopupItem coins = chick.adSprite.GetComponentInChildren<AdChickPopupItem>();
			Assert.Equal("rouletteitem_coin1", coins.itemSprite.spriteName);
			int before = BaseSetting.HiyokoPoints, amount = int.Parse(coins.itemLabel.text);
			coins.transform.Find("ButtonClose").gameObject.SendMessage("OnClick");
			// Coins are added as soon as the box is closed.
			Assert.Equal(before + amount, BaseSetting.HiyokoPoints);
			Assert.Equal(GameController.StageStatu.Normal, game.stageStatu);
			Engine.Run(1f);
			// The piyo-piyo time prize starts about a second after its box closes, not on the
			// close itself.
			Assert.Equal(GameController.StageStatu.PiyoPiyoTime, game.stageStatu);
			Assert.Equal(new[] { "Analytics AdMovieFreeItem", "Ad playMovieReward", "Analytics AdMoviePiyoTime", "Analytics AdMovieFreeItem" },
				Engine.Log.Where(l => l.StartsWith("Ad play") || l.StartsWith("Analytics AdMovie")));
			// One box cycle an offer: the video's close does not send the box out a second time.
			string[] offer = { "isFrameIn", "isOpenBox", "isFrameOut" };
			// One entrance-and-exit pair from the start, then three in, open, out cycles.
			Assert.Equal(new[] { "isFrameIn", "isFrameOut" }.Concat(offer).Concat(offer).Concat(offer), chick.anime.triggers);
		}
		finally
		{
			AdMovieChickController.adInTime = inTime;
			UnityEngine.Random.InitState(Environment.TickCount);
		}
	}
}
