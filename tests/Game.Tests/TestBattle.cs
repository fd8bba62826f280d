using System.Collections.Generic;
using Battle.Data;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>
	/// A battle scene as the host builds one (a BattleController root, here without its Start: spells
	/// and the battle UI), whose teams get monsters of MonsterData through ActorController.Init.
	/// </summary>
	static class TestBattle
	{
		public static BattleController Start()
		{
			Engine.Reset();
			var res = new GameObject("ResourceMgr");
			res.AddComponent<ResourceMgr>();
			UnityEngine.Object.DontDestroyOnLoad(res);
			GameLayer.Spawn();
			// The battle's delayed actions need a BootScript; its Awake would start the login.
			var boot = new GameObject("Boot");
			boot.SetActive(false);
			BootScript.Instance = boot.AddComponent<BootScript>();
			GameLayer.BattleSystem.battleContext = new BattleContext { battleType = BattleType.TestLevel, originalEnemyOnstageList = new List<BattleSelectionData>() };
			Engine.RegisterScene("TestBattle", () =>
			{
				new GameObject("BattleController").AddComponent<BattleController>().enabled = false;
				new GameObject("Main Camera").AddComponent<Camera>();
			});
			Application.LoadLevel("TestBattle");
			Engine.Step(0f);
			GameLayer.SkillSystem.RegCurrentBattle(BattleController.Instance);
			return BattleController.Instance;
		}

		public static ActorController Join(this BattleController battle, int monsterId, ActorController.Team team)
		{
			var list = team == ActorController.Team.Player ? battle.PlayerTeam : battle.EnemyTeam;
			var actor = new ActorController();
			actor.Init(battle, new BattleSelectionData { actorID = monsterId }, team, list.Count);
			list.Add(actor);
			return actor;
		}

		public static bool Use(this ActorController caster, int skillIdx, ActorController target)
		{
			return GameLayer.SkillSystem.UseSkill(caster, target, skillIdx, new SkillPlayer.Channel());
		}

		public static void Kill(this ActorController actor)
		{
			actor.battleAtt.HP = 0;
			actor.battleAtt.CheckDead(null);
		}
	}
}
