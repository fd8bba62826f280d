/*
 * Scripts a fixed introductory battle from one config record: the actor action orders, per-round
 * guide steps, a rage guide on target selection, the dragon's entrance, and the end of the show.
 * The constructor loads the data table, and every other member reads that record together with
 * BattleController.Instance. LoadDragonBehaviour has to finish its async load before RoundEnd
 * reaches the dragon round, because the drama callback instantiates that prefab. Every guide is
 * registered under guide id 1 in GameLayer.GuideSystem.
 */
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class FirstBattleShow
{
    private FirstBattleConfigData _configData;

    private GameObject _dragonBehaviourPrefab;

    public int[] mercenaries { get { return _configData.mercenary; } }
    public int dragonID { get { return _configData.boss; } }
    /// <summary>
    /// This is the same round at which OnEnemyPrepare ends the show instead of letting the enemy
    /// act.
    /// </summary>
    public int maxRound { get { return _configData.totalRounds + 1; } }

    public FirstBattleShow()
    {
        DataManager<FirstBattleConfigData> _manager = new DataManager<FirstBattleConfigData>();
        _manager.Load("Data/FirstBattleConfigData");
        // Only the first record of the loaded table is kept.
        var _enumerator = _manager.Data.Values.GetEnumerator();
        _enumerator.MoveNext();
        _configData = _enumerator.Current;
    }

    public void FillActionList1(List<ActionBarActor> actionList)
    {
        actionList.Clear();

        var _battle = BattleController.Instance;

        // Actors from both teams are indexed by actorID, and an enemy entry overwrites a player
        // entry that has the same id. Ids in the queue with no matching actor are skipped, so the
        // list follows config order but holds only actors present in the battle.
        Dictionary<int, ActorController> _dict = new Dictionary<int, ActorController>();

        foreach (var _act in _battle.PlayerTeam)
            _dict[_act.actorID] = _act;
        foreach (var _act in _battle.EnemyTeam)
            _dict[_act.actorID] = _act;

        foreach (var _id in _configData.queue1)
        {
            if (_dict.ContainsKey(_id))
            {
                var _actr = _dict[_id];
                actionList.Add(new ActionBarActor(_actr.actorBase));
            }
        }
    }

    /// <summary>
    /// This works the same way as FillActionList1 but reads queue2.
    /// </summary>
    public void FillActionList2(List<ActionBarActor> actionList)
    {
        actionList.Clear();

        var _battle = BattleController.Instance;

        Dictionary<int, ActorController> _dict = new Dictionary<int, ActorController>();

        foreach (var _act in _battle.PlayerTeam)
            _dict[_act.actorID] = _act;
        foreach (var _act in _battle.EnemyTeam)
            _dict[_act.actorID] = _act;

        foreach (var _id in _configData.queue2)
        {
            if (_dict.ContainsKey(_id))
            {
                var _actr = _dict[_id];
                actionList.Add(new ActionBarActor(_actr.actorBase));
            }
        }
    }

    /// <summary>
    /// round, guideStep, targetJob, skillIdx and targetEnemy are parallel arrays read at the same
    /// index. The first entry matching the current round wins, and targetEnemy 1 selects the enemy
    /// team. ShowGuideInParams runs even when no entry matches.
    /// </summary>
    public void GuidePlayer(ActorController player)
    {
        int _roundIdx = BattleController.Instance.roundIndex;
        for (int i = 0; i < _configData.round.Length; i++)
        {
            if (_roundIdx == _configData.round[i])
            {
                AddGuideParam(player, _configData.guideStep[i], _configData.targetJob[i], _configData.skillIdx[i], _configData.targetEnemy[i] == 1);
                break;
            }
        }
        GameLayer.GuideSystem.ShowGuideInParams();
    }

    /// <summary>
    /// This registers step on the player's skill button. When the callback fires, it picks a target
    /// and shows step+1 on that target's character. job 0 means a random living team member,
    /// redrawn until one is alive; otherwise it takes the first living actor with that job.
    /// </summary>
    private void AddGuideParam(ActorController player, int step, int job, int skillIdx, bool isEnemy = true)
    {
        var battle = BattleController.Instance;
        var _uiBattle = BattleController.Instance._uiBattleController;
        GameLayer.GuideSystem.AddGuideParam(1, step, _uiBattle.GetSkillButtonGo(player.index, skillIdx), () =>
        {
            // The team is resolved when the callback runs, not when the guide is registered, so
            // deaths in between are taken into account.
            var team = isEnemy ? battle.EnemyTeam : battle.PlayerTeam;
            ActorController targetActor;
            if (job == 0)
            {
                int idx = BattleRandom.CommonRange(0, team.Count);
                while (team[idx].IsDead)
                {
                    idx = BattleRandom.CommonRange(0, team.Count);
                }
                targetActor = team[idx];
            }
            else
            {
                targetActor = team.First(act => !act.IsDead && act.Job == job);
            }
            GameLayer.GuideSystem.ShowGuide(1, step + 1, targetActor.character.gameObject);
        });
    }

    public void OnSelectTarget(ActorController preparingActor, ActorController target)
    {
        var guideSys = GameLayer.GuideSystem;
        // The rage guide is anchored to the preparing actor's rage bar, and its callback unpauses
        // battle time.
        guideSys.AddGuideParam(1, _configData.rageGuideStep, preparingActor.characterBar.rageBar.gameObject, () =>
        {
            BattleController.Instance.PauseTime(false);
        });

        // Time is paused and the guide shown only when the guide system reports a parameter to
        // show; otherwise the registered callback is the only thing that could unpause.
        if (guideSys.GetGuideParamShouldShow() != null)
        {
            BattleController.Instance.PauseTime(true);
            guideSys.ShowGuideInParams();
        }
    }

    public void OnEnemyPrepare(ActorController enemy, Action action)
    {
        if (BattleController.Instance.roundIndex == _configData.totalRounds + 1)
        {
            GameLayer.BattleSystem.FinishFirstBattleShow();
        }
        else
        {
            // A null action is allowed and simply does nothing.
            if (action != null)
                action();
        }
    }

    public void LoadDragonBehaviour()
    {
        ResourceMgr.LoadAsync<GameObject>("Prefabs/Battle/DragonFirstShow", (prefab) =>
        {
            _dragonBehaviourPrefab = prefab;
        });
    }

    public void RoundEnd()
    {
        var battle = BattleController.Instance;
        // On the dragon round, plot 606's level is changed before drama 4 is triggered. When the
        // drama finishes, the dragon is inserted hidden while the entrance prefab plays.
        if (battle.roundIndex == _configData.dragonRound)
        {
            var _plotData = GameLayer.DramaSystem.GetPlotDataById(606);
            _plotData.level = 980;

            battle.PauseRounding(false);
            
            GameLayer.DramaSystem.TriggerDramaSystem(4, () =>
            {
                battle.PauseRounding(true);

                var dragon = BattleController.Instance.InsertMonster(dragonID);
                dragon.ShowCharactor(false);
                GameObject dragonBehaviour = UnityEngine.Object.Instantiate(_dragonBehaviourPrefab) as GameObject;
                var events = dragonBehaviour.GetComponent<AnimationEvents>();
                // When the entrance animation ends, the prefab is hidden, the dragon is shown, and
                // its bar is positioned before rounding resumes, so the bar is placed for the
                // now-visible character.
                events.onAnimationFinished += () =>
                {
                    dragonBehaviour.SetActive(false);
                    dragon.ShowCharactor(true);
                    dragon.PositionCharacterBar();
                    BattleController.Instance.ResumeRounding();
                };
            });
        }
    }
}
