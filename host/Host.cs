// The start: does the engine's part for the game on this machine (each scene's root objects, the frame loop).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		/// <summary>--gate N: the gate's port on 127.0.0.1 (default 47001); --data DIR: persistentDataPath (default a temp folder).</summary>
		public static int Main(string[] args)
		{
			int gate = 47001;
			string data = Path.Combine(Path.GetTempPath(), "game-host");
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--gate") gate = int.Parse(args[i + 1]);
				else if (args[i] == "--data") data = args[i + 1];
			}
			Engine.persistentDataPath = data;
			Scenes.Register(gate);
			bool stop = false;
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop = true; };
			Application.LoadLevel("BootScene");
			string screen = null;
			while (!Engine.hasQuit)
			{
				if (Screen() != screen && (screen = Screen()) != null)
					Debug.Log("screen " + screen);
				if (stop)
				{
					Engine.Quit();
					break;
				}
				Engine.Step(1f / 30);
				Thread.Sleep(33);
			}
			return 0;
		}

		// The full-screen UI showing, for the log.
		static string Screen()
		{
			if (!UIManager.Inst)
				return null;
			foreach (Transform ui in UIManager.Inst.fullScreenUIRoot.transform)
				if (ui.gameObject.activeSelf)
					return ui.name;
			return null;
		}
	}

	/// <summary>What each scene holds: its root objects and the fields set on them in the scene.</summary>
	public static class Scenes
	{
		/// <summary>Registers every scene the game loads (battle scenes by the names the tables give); returns the table so a caller can wrap a scene.</summary>
		public static Dictionary<string, Action> Register(int gatePort)
		{
			var table = new Dictionary<string, Action>
			{
				["BootScene"] = () => Boot(gatePort),
				["PreloadScene"] = () => Root<PreloadScene>("PreloadScene"),
				["CampScene"] = Camp,
				["MapScene"] = Map,
				["ArenaChooseScene"] = Arena,
				["BattleFieldScene"] = BattleField,
				["CorpsBattleScene"] = () => Root<CorpsMapController>("CorpsMap"),
				["DramaScene"] = () => Root<DramaTrigger>("DramaTrigger"),
				["MercenaryScene"] = () => Root<MercenaryHall>("MercenaryHall"),
				["AltarScene"] = () => Root<AltarScene>("AltarScene"),
			};
			var battleScenes = SceneNames<MapLevelData>(r => r.sceneName)
				.Concat(SceneNames<BattlefieldMatchData>(r => r.sceneName))
				.Concat(SceneNames<CorpsBattlePointData>(r => r.sceneName));
			foreach (var name in battleScenes.Where(n => n.Length > 0))
				table.TryAdd(name, Battle);
			foreach (var scene in table)
			{
				var build = scene.Value;
				var name = scene.Key;
				Engine.RegisterScene(name, () =>
				{
					Debug.Log("scene " + name);
					build();
				});
			}
			return table;
		}

		static IEnumerable<string> SceneNames<T>(Func<T, string> sceneName) where T : DataBase, new()
		{
			var table = Resources.Load<TextAsset>("Data/" + typeof(T).Name);
			var stream = new MemoryStream(table != null ? table.bytes : new byte[0]);
			while (stream.Position < stream.Length)
			{
				var row = new T();
				row.Decode(stream);
				yield return sceneName(row);
			}
		}

		static T Root<T>(string name) where T : Component
		{
			return new GameObject(name).AddComponent<T>();
		}

		static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}

		// BootScript and the managers live under a NotDestroyObject root, so they outlive the scene.
		static void Boot(int gatePort)
		{
			var root = Root<NotDestroyObject>("NotDestroyObject").gameObject;
			var ui = Child(root, "UIRoot");
			ui.AddComponent<UIRoot>();
			var manager = ui.AddComponent<UIManager>();
			GameObject Layer(string name)
			{
				var layer = Child(ui, name);
				layer.AddComponent<UIPanel>();
				return layer;
			}
			manager.hudRoot = Layer("HUDRoot");
			manager.fullScreenUIRoot = Layer("FullScreenUI");
			manager.popupUIRoot = Layer("PopupUI");
			manager.frontUIRoot = Layer("FrontUI");
			manager.tipRoot = Layer("TipUI");
			manager.dramaUIRoot = Layer("DramaUI");
			manager.loadingUIRoot = Layer("LoadingUI");
			manager.guideUIRoot = Layer("GuideUI");
			manager.warningUIRoot = Layer("WarningUI");
			manager.rollingMsgRoot = Layer("RollingMsg");
			manager.flyRoot = Layer("FlyRoot");
			manager.spriteFlyRoot = Layer("SpriteFlyRoot");
			manager.interactionBlock = Layer("InteractionBlock");
			manager.interactionBlock.SetActive(false);

			var boot = Child(root, "Boot");
			var config = boot.AddComponent<BootConfig>();
			config.serverIP = new byte[] { 127, 0, 0, 1 };
			config.serverPort = gatePort;
			boot.AddComponent<BootScript>().bootConfig = config;

			Child(root, "ResourceMgr").AddComponent<ResourceMgr>();
			Child(root, "Doorgod").AddComponent<Doorgod>();
			Child(root, "SceneLoading").AddComponent<SceneLoading>();
			Child(root, "AudioManager").AddComponent<AudioManager>();
			Child(root, "AudioGame").AddComponent<AudioGame>();
			Child(root, "ResFlyManager").AddComponent<ResFlyManager>();
			Child(root, "SDKLoader").AddComponent<SDKLoader>();
			Child(root, "IAP").AddComponent<IAP>();
			Child(root, "NotificationManager").AddComponent<NotificationManager>();
			Child(root, "TimedGC").AddComponent<TimedGC>();
		}

		static void Camp()
		{
			var camp = new GameObject("Camp");
			var buildings = Child(camp, "Buildings");
			for (int id = 1; id <= 12; id++)
				Child(buildings, "Building" + id).AddComponent<InteractiveUnit>().unitID = id;
			var camera = Child(camp, "Main Camera");
			camera.AddComponent<Camera>();
			camera.AddComponent<Animator>();
			camera.AddComponent<CameraController>();
			camp.AddComponent<CampController>().buildingRoot = buildings.transform;

			var workers = Root<WorkingMerManage>("WorkingMerManage");
			workers.workers = new List<WorkNpc>();
			workers.merWorks = new MerWorker[0];
		}

		// Anchors in a row along z, at x.
		static Transform[] Anchors(GameObject parent, string name, int count, float x)
		{
			var anchors = new Transform[count];
			for (int i = 0; i < count; i++)
			{
				anchors[i] = Child(parent, name + i).transform;
				anchors[i].position = new Vector3(x, 0, 2 * i - count + 1);
			}
			return anchors;
		}

		static void Battle()
		{
			var battle = new GameObject("Battle");
			var camera = Child(battle, "Main Camera");
			camera.AddComponent<Camera>();
			var controller = battle.AddComponent<BattleController>();
			controller.battleCameraController = camera.AddComponent<BattleCameraController>();
			controller._playerPos = Anchors(battle, "PlayerPos", 5, -5);
			controller._enemyPos = Anchors(battle, "EnemyPos", 5, 5);
		}

		static void Arena()
		{
			var arena = Root<ArenaChooseScene>("ArenaChooseScene");
			arena.resIndicator = Array.ConvertAll(Anchors(arena.gameObject, "ResIndicator", 6, 0), t => t.gameObject);
		}

		static void BattleField()
		{
			var map = Root<BattleFieldMapController>("BattleFieldMap");
			map.nodeAnchorRoots = new CellTable[3];
			for (int i = 0; i < 3; i++)
				map.nodeAnchorRoots[i] = Child(map.gameObject, "NodeAnchorRoot" + i).AddComponent<CellTable>();
		}

		static void Map()
		{
			var map = new GameObject("Map");
			var camera = Child(map, "Main Camera");
			camera.AddComponent<Camera>();
			var root = map.AddComponent<MapRootController>();
			root.cameraController = camera.AddComponent<CameraController>();
			root.mainlandRoot = Child(map, "Mainland");
			root.worldMapRoot = Child(map, "WorldMap");
		}
	}
}
