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

	/// <summary>The scene's first object: its Awake runs before any other object of the scene wakes, after the placeholders are in.</summary>
	public class SceneAwake : MonoBehaviour
	{
		public Action awake;

		void Awake() { awake(); }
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
				["BattleFieldScene"] = () => Described("BattleFieldScene"),
				["CorpsBattleScene"] = () => Described("CorpsBattleScene"),
				["DramaScene"] = () => Root<DramaTrigger>("DramaTrigger"),
				["MercenaryScene"] = () => Described("MercenaryScene"),
				["AltarScene"] = () => Described("AltarScene"),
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
			var uiCamera = Child(ui, "UICamera");
			uiCamera.AddComponent<Camera>().cullingMask = 1 << CF.LAYER_UI;
			uiCamera.AddComponent<UICamera>();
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
			var notices = Child(manager.rollingMsgRoot, "RollingMessage");
			notices.AddComponent<UILabel>();
			notices.AddComponent<UIRollingMessage>().speed = 100;
			manager.rollingMsgRoot.SetActive(false);
			manager.flyRoot = Layer("FlyRoot");
			manager.spriteFlyRoot = Layer("SpriteFlyRoot");
			manager.interactionBlock = Layer("InteractionBlock");
			// The pool of flying reward icons that ResFlyManager takes from these two roots.
			var flyIcon = Resources.Load<GameObject>("Prefabs/UI/ResFlyItem");
			for (int i = 0; i < 8; i++)
			{
				NGUITools.AddChild(manager.flyRoot, flyIcon);
				NGUITools.AddChild(manager.spriteFlyRoot, flyIcon);
			}
			manager.interactionBlock.SetActive(false);
			// The GM pad the boot scene holds: it stays with the UI root.
			NGUITools.AddChild(ui, Resources.Load<GameObject>("Prefabs/UI/GMPad"));
			NGUITools.SetLayer(ui, CF.LAYER_UI);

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
			var unset = Root<SceneAwake>("SceneAwake");
			var camp = new GameObject("Camp");
			var buildings = Child(camp, "Buildings");
			for (int id = 1; id <= 12; id++)
				Child(buildings, "Building" + id).AddComponent<InteractiveUnit>().unitID = id;
			var camera = Child(camp, "Main Camera");
			camera.AddComponent<Camera>();
			camera.AddComponent<Animator>();
			camera.AddComponent<AnimationEvents>();
			camera.AddComponent<CameraController>();
			var controller = camp.AddComponent<CampController>();
			controller.buildingRoot = buildings.transform;

			// Resource balls drop on three points; one ball prefab stands for the three kinds.
			var drop = Child(camp, "ResDrop").AddComponent<RandomResDrop>();
			drop.root = Child(drop.gameObject, "DropPoints").transform;
			Anchors(drop.root.gameObject, "DropPoint", 3, 0);
			drop.resDropCoinPrefab = drop.resDropAPPrefab = drop.resDropCrystalPrefab = Resources.Load<GameObject>("Prefabs/Camp/ResBall");
			controller.resDropRoot = drop;

			// One idle mercenary roaming the camp, and the worker shown while it works at the mine (building 8).
			var mercenary = Child(camp, "WorkMercenary1");
			mercenary.AddComponent<NavMeshAgent>();
			mercenary.AddComponent<Animator>();
			mercenary.AddComponent<Npc>().pattern = NpcPattern.WORKMER;
			var roam = mercenary.AddComponent<NaviRoam>();
			roam.pattern = NpcPattern.WORKMER;
			roam.NavMeshTransforms = new List<Transform> { buildings.transform };
			var worker = Child(camp, "WorkNpc8");
			worker.AddComponent<Animator>();
			worker.AddComponent<WorkNpc>().buildingId = 8;

			var workers = Root<WorkingMerManage>("WorkingMerManage");
			workers.workers = new List<WorkNpc> { worker.GetComponent<WorkNpc>() };
			workers.merWorks = new[] { mercenary.AddComponent<MerWorker>() };
			workers.merWorks[0].merId = 1;
			unset.awake = () => workers.merWorks[0].workBubble = null;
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
			battle.AddComponent<PerlinShake>();
			controller.battleCameraController = camera.AddComponent<BattleCameraController>();
			controller._playerPos = Anchors(battle, "PlayerPos", 5, -5);
			controller._enemyPos = Anchors(battle, "EnemyPos", 5, 5);
			controller.dropedItemRoot = Child(battle, "DropedItems");
			controller.characterBarRoot = Child(battle, "CharacterBars");
		}

		static void Arena()
		{
			var arena = Root<ArenaChooseScene>("ArenaChooseScene");
			arena.mercenaryCamera = Child(arena.gameObject, "Main Camera").AddComponent<Camera>();
			arena.resIndicator = Array.ConvertAll(Anchors(arena.gameObject, "ResIndicator", 6, 0), t => t.gameObject);
		}

		// A scene whose objects are described in src/Resources/Scenes/<name>.prefab.
		static void Described(string name)
		{
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/" + name));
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
