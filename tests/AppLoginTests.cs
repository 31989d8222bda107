using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SimpleJSON;
using UnityEngine;
using Xunit;

/// <summary>Job 15: the app login's request, its saved id and dialog ad, once a run.</summary>
public class AppLoginTests : EngineTest
{
	// AppLogin keeps "applied this run" in a static; each test is a new run of the player.
	public AppLoginTests() { typeof(AppLogin).GetField("_inited", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false); }

	/// <summary>
	/// Holds the USERID of an applied answer, and the empty string before any answer has been
	/// applied.
	/// </summary>
	private static string Id { get { return PlayerPrefs.GetString("KEY_SPALS_ID"); } }

	private static string Entry(string app, int freq)
	{
		return "{\"URL_SCHEME\":\"" + app + "://\",\"TEXT\":\"Try " + app + "\",\"LINK_URL\":\"" + app + ".example/app\",\"FREQUENCY\":" + freq + "}";
	}

	/// <summary>
	/// Lists the field names of an urlencoded body in order: "pn=x&amp;pv=y" gives "pn,pv".
	/// </summary>
	private static string Fields(string body) { return string.Join(",", body.Split('&').Select(f => f.Split('=')[0])); }

	private static void Resume() { Core.Instance.gameObject.SendMessage("OnApplicationPause", false); }

	[Fact]
	public void BootPostsTheLoginAndSavesTheIdAndTheDialogAd()
	{
		using (Loopback server = new Loopback("ads.example"))
		{
			server.Text = "{\"USERID\":\"u1\",\"DIALOGAD\":" + Entry("a", 30) + "}";
			Boot();
			Assert.True(Loopback.Until(() => Id == "u1"));
			// Each recorded request is "path authorization", a newline, and then the body.
			string[] request = server.Requests.Single().Split('\n');
			Assert.Equal("/post/post_android.php Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("YOUR_USER:YOUR_PASSWORD")), request[0]);
			Assert.Equal("pn,pv,ov,lang,model,json", Fields(request[1]));
			Assert.Contains("&lang=en&", request[1]);
			// On the first login, json=1 is the last field and no id is sent.
			Assert.EndsWith("&json=1", request[1]);
		}
		// The dialog ad was taken from the answer; a tenth of a second of frames lets its shown
		// time be saved.
		Assert.True(AdsManager.Instance.GetDialogAds());
		Frames(0.1f);
		Assert.NotEqual("0", PlayerPrefs.GetString("KEY_LAST_DIALOG_ADS_TIME", "0"));
		AdsManager.Instance.ShowDialogAds();
		Assert.Contains("CallStatic(showDialogAds, Notice, Try a, Cancel, Install, http://a.example/app)", Log);
	}

	[Fact]
	public void AFailedLoginLeavesTheSettingsToTheNextAndTheyApplyOnceARun()
	{
		using (Loopback server = new Loopback("ads.example"))
		{
			// A 500 makes WWW report an error, so the login fails and no id is saved.
			server.Status = 500;
			Boot();
			Assert.True(Loopback.Until(() => Log.Contains("SPALS login error.")));
			Assert.Equal("", Id);

			server.Status = 200;
			server.Text = "{\"USERID\":\"u2\"}";
			Resume();
			Assert.True(Loopback.Until(() => Id == "u2"));
			Assert.False(AdsManager.Instance.GetDialogAds());

			server.Text = "{\"USERID\":\"u3\",\"DIALOGAD\":" + Entry("c", 0) + "}";
			Resume();
			// Two successes split the log into 3 pieces, so this waits for the third request and
			// the second success.
			Assert.True(Loopback.Until(() => server.Requests.Count == 3 && Log.Split("SPALS login success.").Length == 3));
			// The third answer is not applied, because the settings already took effect in this
			// run; its request still carries the saved id u2.
			Assert.Equal("u2", Id);
			Assert.False(AdsManager.Instance.GetDialogAds());
			Assert.EndsWith("&json=1&id=u2", server.Requests.Last());
		}
	}

	[Fact]
	public void TheFirstCompleteDialogEntryForAnAppNotInstalledWins()
	{
		AndroidJavaObject.StandInAnswer = (method, args) => method == "isAppInstalled" && (string)args[0] == "b://" ? (object)true : null;
		try
		{
			using (Loopback server = new Loopback("ads.example"))
			{
				server.Text = "{\"USERID\":\"u4\",\"DIALOGAD\":" + Entry("b", 0) + ",\"DIALOGAD2\":" + Entry("c", 0) + ",\"DIALOGAD3\":" + Entry("d", 0) + "}";
				Boot();
				Assert.True(Loopback.Until(() => Id == "u4"));
			}
			Frames(0.1f);
			AdsManager.Instance.ShowDialogAds();
			// b counts as installed and is skipped, so c, the next complete entry, is shown.
			Assert.Contains("CallStatic(showDialogAds, Notice, Try c, Cancel, Install, http://c.example/app)", Log);
			// An entry without FREQUENCY is refused, and the same entry with it is taken.
			Assert.False(AppLogin.Instance.GetDialogAds(JSON.Parse("{\"URL_SCHEME\":\"e://\",\"TEXT\":\"Try e\",\"LINK_URL\":\"e.example\"}")));
			Assert.True(AppLogin.Instance.GetDialogAds(JSON.Parse(Entry("e", 0))));
		}
		finally
		{
			AndroidJavaObject.StandInAnswer = null;
		}
	}
}

/// <summary>The ad server's part on loopback: answers every request with Status and Answer and keeps
/// each as "path authorization\nbody"; while it lives, UNITY_WWW_HOSTS points the host at it.</summary>
internal sealed class Loopback : IDisposable
{
	private readonly HttpListener _listener = new HttpListener();
	public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
	public volatile int Status = 200;
	public volatile byte[] Answer = new byte[0];

	public Loopback(string host)
	{
		// Binding to port 0 lets the system pick a free port; its number is read, and the probe
		// stops so the listener can take that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		_listener.Start();
		// Overrides EngineTest's mapping of ads.example to port 9 while this server lives.
		Environment.SetEnvironmentVariable("UNITY_WWW_HOSTS", host + "=http://127.0.0.1:" + port);
		Task.Run(Serve);
	}

	public string Text { set { Answer = Encoding.UTF8.GetBytes(value); } }

	private async Task Serve()
	{
		try
		{
			while (true)
			{
				HttpListenerContext c = await _listener.GetContextAsync();
				using (StreamReader body = new StreamReader(c.Request.InputStream))
					Requests.Enqueue(c.Request.Url.AbsolutePath + " " + c.Request.Headers["Authorization"] + "\n" + body.ReadToEnd());
				// The volatile field is read once, so the bytes written belong to a single Answer
				// value.
				byte[] answer = Answer;
				c.Response.StatusCode = Status;
				c.Response.OutputStream.Write(answer, 0, answer.Length);
				c.Response.Close();
			}
		}
		catch (Exception) { } // closed
	}

	/// <summary>Runs frames until the condition holds, for at most five seconds of wall time.</summary>
	public static bool Until(Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done() && watch.Elapsed.TotalSeconds < 5)
		{
			// Each pass runs one frame and then sleeps 5 ms, giving the HTTP threads time to
			// answer.
			EngineLoop.RunFrame();
			Thread.Sleep(5);
		}
		// Checks once more, so a condition that became true just at the timeout still counts.
		return done();
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("UNITY_WWW_HOSTS", null);
		_listener.Close();
	}
}
