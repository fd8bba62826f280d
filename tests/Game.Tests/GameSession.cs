using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// One run of the game from its boot scene, through the host's scene table, against the game-server
	/// stand-in on 127.0.0.1 (free ports). The engine and the game are static: one session at a time.
	/// <code>
	/// using (var game = new GameSession(role => role["name"] = "Ann"))   // the sample role, or a copy edited here
	/// {
	///     game.Boot();                         // loads BootScene, steps until the camp shows MainUI (J1-J3); Boot(() => ...) until else
	///     game.StepUntil(() => ...);           // steps frames, engine time following real time; fails after 20 s
	///     game.Server.Push(command.CMD_X);     // the StandInServer
	///     game.RestartServer();                // drops every connection, listens again on the same ports
	///     game.Exceptions                      // what the game's messages threw
	/// }                                        // stops the server, disconnects, Engine.Reset()
	/// </code>
	/// </summary>
	public sealed class GameSession : IDisposable
	{
		static readonly PropertyInfo DoorgodUrl = typeof(LocalGameCfg).GetProperty("doorgodUrl");

		readonly string _dir = Path.Combine(Path.GetTempPath(), "game-session-" + Guid.NewGuid().ToString("N"));
		readonly string _roleFile;

		public StandInServer Server { get; } = new StandInServer();
		public List<Exception> Exceptions { get; } = new List<Exception>();

		public GameSession(Action<JsonObject> editRole = null)
		{
			Directory.CreateDirectory(_dir);
			_roleFile = Path.Combine(AppContext.BaseDirectory, "role.sample.json");
			if (editRole != null)
			{
				var role = JsonNode.Parse(File.ReadAllText(_roleFile), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
				editRole(role);
				File.WriteAllText(_roleFile = Path.Combine(_dir, "role.json"), role.ToJsonString());
			}
			Server.Start(0, 0, 0, _roleFile);

			Engine.Reset();
			Engine.persistentDataPath = _dir;
			LocalConfig.DeleteAll();   // static, loaded once per process: a fresh install's config is empty
			Engine.onException = Exceptions.Add;
			var scenes = global::Host.Scenes.Register(Server.GatePort);
			Engine.RegisterScene("PreloadScene", () =>
			{
				DoorgodUrl.SetValue(ResourceMgr.Instance.localGameCfg, "http://127.0.0.1:" + Server.DoorgodPort + "/doorgod");
				scenes["PreloadScene"]();
			});
		}

		/// <summary>True once the camp scene is loaded and shows MainUI.</summary>
		public static bool InCamp
		{
#pragma warning disable 618
			get { return Application.loadedLevelName == "CampScene" && !SceneLoading.inst.isLoading && MainUI.Instance && MainUI.Instance.gameObject.activeInHierarchy; }
#pragma warning restore 618
		}

		/// <summary>Checks until only once the game has spawned new systems (after the doorgod check), so no state of an earlier session counts.</summary>
		public void Boot(Func<bool> until = null)
		{
			var stale = GameLayer.NetCmdSystem;
			Application.LoadLevel("BootScene");
			StepUntil(() => GameLayer.NetCmdSystem != stale);
			StepUntil(until ?? (() => InCamp));
		}

		public void StepUntil(Func<bool> condition, double seconds = 20)
		{
			var clock = Stopwatch.StartNew();
			double last = 0;
			while (!condition())
			{
				Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out; the game threw: " + string.Join("\n", Exceptions));
				Thread.Sleep(5);
				double now = clock.Elapsed.TotalSeconds;
				Engine.Step((float)Math.Min(now - last, 0.1));
				last = now;
			}
		}

		public void RestartServer()
		{
			Server.Stop();
			Server.Start(Server.GatePort, Server.GamePort, Server.DoorgodPort, _roleFile);
		}

		public void Dispose()
		{
			Server.Stop();
			if (GameLayer.spawned)
				GameLayer.NetCmdSystem.Disconnect();
			Engine.onException = null;
			Engine.Reset();
			Directory.Delete(_dir, true);
		}
	}
}
