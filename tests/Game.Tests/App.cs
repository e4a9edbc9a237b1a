// Test helper: the server stand-in hosted in-process on a free loopback port (from the seed, or from a copy a test
// edits), the game pointed at it as its HTTP proxy, a fresh save folder, and the example's scene and driver. The
// engine is one global state, so tests run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public sealed class App : IDisposable
	{
		WebApplication server;
		readonly int port = FreePort();
		readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		readonly Action<JsonObject> editSeed;
		public readonly Example.Driver driver = new Example.Driver();
		public string screen;

		public App(bool withServer = true, Action<JsonObject> editSeed = null)
		{
			this.editSeed = editSeed;
			if (withServer) StartServer();
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
			Start();
		}

		/// <summary>Starts a fresh server stand-in (its state, tokens included, anew from the seed) on this port.</summary>
		public void StartServer()
		{
			if (server != null) server.StopAsync().GetAwaiter().GetResult();
			string seed = Path.Combine(AppContext.BaseDirectory, "seed.json");
			if (editSeed != null)
			{
				JsonObject edited = JsonNode.Parse(File.ReadAllText(seed), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
				editSeed(edited);
				seed = saveFolder + ".seed.json";
				File.WriteAllText(seed, edited.ToJsonString());
			}
			server = Server.ServerHost.Build(new[] { "--urls", "http://127.0.0.1:" + port, "--seed", seed });
			server.StartAsync().GetAwaiter().GetResult();
		}

		/// <summary>Starts the app (again, as after closing it), keeping the server and the save folder.</summary>
		public void Start()
		{
			Engine.Reset();
			Example.Scene.Build();
			screen = driver.Execute("show");
		}

		public string Do(params string[] commands)
		{
			foreach (string command in commands) screen = driver.Execute(command);
			return screen;
		}

		/// <summary>
		/// Signs in through the game: the first start's profile screen, its Facebook button, the login screen's
		/// Facebook button, the referral code typed and submitted. asBudi: as the seeded user 1 (15,000 points, a phone,
		/// referral code BUDIKU). closeProfile: the back key then closes the profile screen.
		/// </summary>
		public void SignIn(string referralCode = "", bool asBudi = false, bool closeProfile = true)
		{
			string file = Path.Combine(saveFolder, "budi.json");
			if (asBudi)
			{
				Directory.CreateDirectory(saveFolder);
				File.WriteAllText(file, "{\"id\": \"20000000000000002\", \"name\": \"Budi Santoso\"}");
			}
			Environment.SetEnvironmentVariable("FACEBOOK_TEST_USER_FILE", asBudi ? file : null);
			try
			{
				Do("tap ProfileMenuManager.SelectFacebook", "tap LoginManager.SelectKeyboardConfirm",
					"type LoginManager.textReferralInput " + referralCode, "tap LoginManager.ClickSubmitReferral");
				if (closeProfile) Do("key Escape");
			}
			finally
			{
				Environment.SetEnvironmentVariable("FACEBOOK_TEST_USER_FILE", null);
			}
		}

		/// <summary>The text of the first screen line whose path ends with the given suffix, or null.</summary>
		public string Label(string pathSuffix)
		{
			string line = screen.Split('\n').FirstOrDefault(l => l.Contains(": ") && l.Substring(0, l.IndexOf(": ")).EndsWith(pathSuffix));
			return line?.Substring(line.IndexOf(": ") + 2);
		}

		static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		public void Dispose()
		{
			Engine.Reset();
			if (server != null) server.StopAsync().GetAwaiter().GetResult();
			if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
			File.Delete(saveFolder + ".seed.json");
		}
	}
}
