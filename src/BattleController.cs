/*
 * Runs one battle scene from setup to result. It builds the player and enemy teams from the battle
 * context and orders turns through a speed-based action bar. Each turn is routed to player input,
 * auto battle, AI, replayed instructions or a realtime PvP opponent. It also decides wave changes,
 * rewards and the final outcome. Unity calls Awake, which binds the context and sets Instance, and
 * then Start, which sets up spells, round limits, timers and the UI; InitForBattle and
 * PrepareForBattle must then build the teams and the action bar before Go runs the first AtkStart.
 * A turn flows from AtkStart through preparation, target selection and Action, and RoundEnd
 * advances the bar and loops back to AtkStart until CheckBattleEnd or EndBattle stops it.
 */
using System.Collections.Generic;
using UnityEngine;
using CProto;
using System;
using System.Linq;
using System.Collections;
using Battle.Data;
using Assets.GameLogic.Data;
using Assets.Core;
using Assets.Core.Helper;
using SkillData = Assets.GameLogic.Data.SkillData;

/// <summary>
/// 战斗总控
/// </summary>
public class BattleController : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned by PlaySubstitutionParticle at the spot where a substituted-out actor stood.
    /// </summary>
    public GameObject realtimePvpSubstitutionParticle;

    /// <summary>
    /// Assigned in Awake; AddPlayerActor and CorpsBattleTimeOut read the teams back through this
    /// static reference.
    /// </summary>
    public static BattleController Instance;
    /// <summary>
    /// Team size cap: CopyMercenary refuses to add beyond it, InitTeam stops adding first-battle
    /// mercenaries at it, and PositionCharacters has a dedicated layout for exactly this many
    /// actors.
    /// </summary>
    public static readonly int TeamMemberMax = 3;

    public Transform newIndicatorTran;

    /// <summary>
    /// Copied from context.BattleRoundLimit in Start; ActorAtkRoundLeft subtracts the player-turn
    /// counter from it.
    /// </summary>
    int ActorAtkRoundMax;                 //最大回合数
    public List<ActorController> PlayerTeam{get{return _playerTeam;}}
    public List<ActorController> EnemyTeam { get { return _enemyTeam; } }
    public List<ActorController> playerAlternateTeam { get { return _playerAlternateTeam; } }
    public List<ActorController> enemyAlternateTeam { get { return _enemyAlternateTeam; } }

    /// <summary>
    /// Dead actors on the player side, benched alternates included, each count as one point for the
    /// enemy; one dead on the field plus one dead alternate gives 2.
    /// </summary>
    public int realtimePvpEnemyKillScore
    {
        get
        {
            return _playerTeam.Concat(_playerAlternateTeam).Count(a => a.IsDead);
        }
    }

    /// <summary>
    /// Mirror of realtimePvpEnemyKillScore: every dead enemy, on the field or benched, is one point
    /// for the player.
    /// </summary>
    public int realtimePvpPlayerKillScore
    {
        get
        {
            return _enemyTeam.Concat(_enemyAlternateTeam).Count(a => a.IsDead);
        }
    }

    /// <summary>
    /// True means the next target click applies a skill, false means it applies the spell held by
    /// the alchemy system; OnSelectedSkill and OnSelectedSpell switch it, and OnSelectedTarget,
    /// ShowAttackedSign and CanSelectTarget branch on it.
    /// </summary>
    private bool isSkilluse = true;

    public bool IsSkillUse {
        get
        {
            return isSkilluse;
        }
        set
        {
            isSkilluse = value;
        }
    }

    /// <summary>
    /// Dead counts snapshotted at each AtkStart, so RoundEnd in a quick realtime PvP fight can
    /// compare only the deaths caused during the current turn.
    /// </summary>
    private int _deadEnemyActorCount;
    private int _deadPlayerActorCount;

	/// <summary>
	/// Set in Awake; many properties here dereference it, so they must not be read before Awake has
	/// run.
	/// </summary>
	public BattleContext context
	{
		get;
		private set;
	}

    /// <summary>
    /// Set by Go and never cleared in this class, while battleStarted is cleared again by Stop at
    /// the end of each wave.
    /// </summary>
    public bool gameStarted
    {
        get;
        private set;
    }

    public bool battleStarted
    {
        get;
        private set;
    }

    public bool battlePrepared
    {
        get;
        private set;
    }

    /// <summary>
    /// Toggled only by SwitchAutoBattle and forced off in Start; while on, ShowAttackedSign only
    /// clears highlights and AtkStart skips camera and indicator setup.
    /// </summary>
    public bool autoBattle
    {
        get;
        private set;
    }

    /// <summary>
    /// Counts drop boxes spawned by DropItem; BattleEndCoroutine waits until the UI's collected-box
    /// count matches it.
    /// </summary>
    public int boxNumberDroped
    {
        get;
        private set;
    }

    /// <summary>
    /// Incremented at every AtkStart and reset to 0 by Stop; firstBattleShowFinish compares it with
    /// the scripted maximum round.
    /// </summary>
    public int roundIndex
    {
        get;
        private set;
    }

    /// <summary>
    /// 回合数计数
    /// </summary>
    public int ActorAtkRound
    {
        // Counts only turns that begin with a player-side actor outside realtime PvP (see
        // CalculateAtkRound), and is reset in Start.
        get;
        private set;
    }

    /// <summary>
    /// 回合数剩余
    /// </summary>
    public int ActorAtkRoundLeft
    {
        get
        {
            // Can go negative once the counter passes the limit; with a limit of 30 and 30 player
            // turns taken it is 0, which CheckBattleEnd treats as out of rounds.
            return ActorAtkRoundMax - ActorAtkRound;
        }
    }

    /// <summary>
    /// 新手战斗
    /// </summary>
    public bool isFirstBattleShow
    {
        get
        {
            return context.battleType == (int)BattleType.FirstBattleShow;
        }
    }

    public float receivedInvasionGold
    {
        get;
        private set;
    }

    public float receivedInvasionMaterial
    {
        get;
        private set;
    }

    public bool isRealtimePvp
    {
        get
        {
            return context.battleType == (int)BattleType.RealtimePVP;
        }
    }

    public bool waitingEnemy
    {
        get
        {
            // True while the targeting phase is open for an enemy-side actor, which happens in the
            // realtime PvP branch of ActorPrepare while waiting for the opponent.
            return IsTargeting && _currentPreparingActor != null && !_currentPreparingActor.IsPlayerTeam;
        }
    }

    public List<ActionBarActor> actionBarList
    {
        get
        {
            return _actionBarList;
        }
    }

    /// <summary>
    /// Slot lists for the field; an entry's position matches actor.index, and SubstituteActor swaps
    /// entries between these and the alternate lists.
    /// </summary>
    private readonly List<ActorController> _playerTeam = new List<ActorController>();
    private readonly List<ActorController> _enemyTeam = new List<ActorController>();
    /// <summary>
    /// Turn queue shown by the action bar; entry 0 is the actor whose turn is running, and
    /// ActionListNextTurn drops it when the turn is over.
    /// </summary>
    private readonly List<ActionBarActor> _actionBarList = new List<ActionBarActor>();
    private List<ActorController>  _playerAlternateTeam = new List<ActorController>();
    private List<ActorController> _enemyAlternateTeam = new List<ActorController>();

    public BattleSceneActionBar _actionBar
    {
        get
        {
            // Resolved through BattleUI on every access, so it is only usable after the BattleUI
            // full-screen UI has been created in Start.
            return BattleUI.Instance.actionBar;
        }
    }

    public Transform enemyIndicator;
    public Transform playerIndicator;
    /// <summary>
    /// Slot anchors; PositionCharacters reads indices 0 to 4, so each array needs five entries even
    /// though a team holds at most three actors.
    /// </summary>
    public Transform[] _playerPos;
    public Transform[] _enemyPos;
    /// <summary>
    /// Placement used by InsertMonster for monsters added mid-battle, outside the normal slot
    /// layout.
    /// </summary>
    public Transform _specialEnemyPos;
    /// <summary>
    /// Template cloned once per actor by InitActor; the template itself is hidden in Start.
    /// </summary>
    public GameObject selectSign;
    public SkillPlayer skillPlayer;
    public BattleCameraController battleCameraController;
    public GameObject dropedItemRoot;
    public UIBattleControllWidget _uiBattleController;
    public GameObject characterBarRoot;

    public GameObject waveParticle;

    /// <summary>
    /// Set when InsertNextAttacker places an actor directly after the current one; until
    /// ActionListNextTurn or InitActionList clears it, further insertions are ignored.
    /// </summary>
    private bool _actionListChged;
    /// <summary>
    /// Skill commands collected through AddSkillActionRecord; BattleEndCoroutine clones them into
    /// the battle record.
    /// </summary>
    private readonly List<SkillActionData> _skillActionList = new List<SkillActionData>();

    /// <summary>
    /// Created by PrepareForBattle with both team rosters, finished and submitted in
    /// BattleEndCoroutine, then set back to null.
    /// </summary>
    private CProto.BattleRecData _curBattleRec;
    /// <summary>
    /// While true, RoundEnd does not start the next turn; ResumeRounding clears it and restarts
    /// with AtkStart.
    /// </summary>
    private bool roundPaused;

    // 新手战斗相关开始======>
    private FirstBattleShow _firstBattleShow;
    /// <summary>
    /// Set by SubstituteActorInActionList when the replaced actor was the head of the bar;
    /// ActionListNextTurn then skips its own removal because that entry is already gone.
    /// </summary>
    private bool _lastActorKickedOut;
    // 新手战斗相关结束======<

    private ActorController _lastAtkr;

    /// <summary>
    /// Actor whose choice is awaited; ActorPrepare sets it only for player-side actors and for
    /// realtime PvP enemies, and the target-selection methods read its skill list.
    /// </summary>
    private ActorController _currentPreparingActor;
    public ActorController currentPreparingActor
    {
        get
        {
            return _currentPreparingActor;
        }
    }

    public bool IsTargeting
    {
        get
        {
            return _isTargeting;
        }
        set
        {
            // Changing the flag also refreshes target highlights, which are shown only when the
            // preparing actor belongs to the player team.
            _isTargeting = value;
            bool showAtkIndicator = _currentPreparingActor != null && _currentPreparingActor.IsPlayerTeam;
            ShowAttackedSign(_isTargeting && showAtkIndicator);
        }
    }

    public bool hasAtkRound
    {
        // Corps battle flag: RoundEnd sets it when it starts the interactive timer, and the timer
        // clears it after reporting, so one timer runs per reporting window.
        get;
        set;
    }
    public bool isCorpsBattleFinish
    {
        // If still false when the scene is destroyed, CheckCorpsBattleEndVerify reports a final
        // failed progress to the server.
        get;
        set;
    }
    /// <summary>
    /// Seconds, measured on the real-time clock, that CorpsBattleInteractiveTimer waits before
    /// sending a progress report.
    /// </summary>
    private float corpsBattleInterval = 5f;

    public bool firstBattleShowFinish
    {
        get
        {
            // The && keeps _firstBattleShow, which Start creates only for first-battle shows, from
            // being read in other battle types.
            return isFirstBattleShow && roundIndex == _firstBattleShow.maxRound;
        }
    }

    /// <summary>
    /// Shared battle clock for pausing and speed scaling; OnDestroy switches it back to normal
    /// scale.
    /// </summary>
    private BattleTime _battleTime = new BattleTime();
    public BattleTime battleTime
    {
        get
        {
            return _battleTime;
        }
    }

    #region Utils
    private DateTime dateTimeNow
    {
        get
        {
            // Local wall-clock time; CorpsBattleTimeOut polls it every frame to measure its
            // countdown.
            return System.DateTime.Now;
        }
    }
    #endregion

    #region 法术技能

    private SpellData _curSpellData
    {
        get
        {
            // The selected spell lives in the alchemy system, not in this controller;
            // OnSelectedSpell writes it there.
            return GameLayer.AlchemySystem.currentUseSpell;
        }
    }

    /// <summary>
    /// True between StartRealtimePvpRoundWaiting and StopRealtimePvpRoundWaiting, so stopping twice
    /// is harmless and starting restarts the countdown.
    /// </summary>
    private bool _realtimePvpRoundWaiting;
    /// <summary>
    /// Index into the preparing actor's SkillList; reset to 0 on each preparation and clamped back
    /// to 0 where it could exceed the list.
    /// </summary>
    private int _skillTargeting;
    private bool _isTargeting;
    /// <summary>
    /// Start points this at context.fightingSpellDataList when spells are allowed, so adding and
    /// removing here change that same list, or at a fresh empty list otherwise.
    /// </summary>
    private List<SpellData> _spellDataList;
    public List<SpellData> SpellDataList 
    { 
        get
        {
            return _spellDataList;
        }
    }

    public int ChosenSpot
    {
        get
        {
            // Total spot cost of the selected spells; for spells costing 2 and 3 it returns 5.
            int spot = 0;
            SpellDataList.ForEach(delegate (SpellData data)
            {
                spot += data.spot;
            });
            return spot;
        }
    }

    public bool IsSpellBeenSelected(int spellId)
    {
        // Matches by spell ID, unlike AddSpellData, which checks membership with List.Contains.
        return SpellDataList.Find(data => data.ID == spellId) != null;
    }

    public bool AddSpellData(SpellData spellData, bool showWarning = true, HUDText dt = null)
    {
        // A spell that is already selected is rejected without any warning; only the size and spot
        // limits show a bubble.
        if (SpellDataList.Contains(spellData))
        {
            return false;
        }
        // At most two spells can be selected, matching the limit AutoFillSpell fills up to.
        if (SpellDataList.Count >= 2)
        {
            if (showWarning)
            {
                UIManager.ShowBubbleWidget(Localization.Get("alchemy_spell_full_desc"), Color.red, fontSize: 30, relatedEffect: dt);
            } 
            return false;
        }
        int spellSpot = context.SpellSpot;
        int chosenSpot = 0;
        foreach (SpellData data in SpellDataList)
        {
            chosenSpot += data.spot;
        }
        // Spot budget check: with a budget of 5, 3 already chosen and a new spell costing 3, the
        // total is 6 and the spell is refused.
        if (chosenSpot + spellData.spot > spellSpot)
        {
            if (showWarning)
            {
                UIManager.ShowBubbleWidget(Localization.Get("alchemy_spell_spot_notenough_desc"), Color.red, fontSize: 30, relatedEffect: dt);
            }
            return false;
        }
        SpellDataList.Add(spellData);
        return true;
    }

    public bool RemoveSpellData(SpellData spellData)
    {
        return SpellDataList.Remove(spellData);
    }

    private int spellMaxUse;
    #endregion

    #region Actor Operation 
    /// <summary>
    /// 临时移除玩家战斗场上人员
    /// </summary>
    /// <param name="merData"></param>
    public void RemovePlayerActor(MercenaryData merData)
    {
        // Expects the mercenary to be present in both the onstage selection list and the player
        // team; both entries are found by BaseId.
        var bsl = context.fightingOnstageList;
        bsl.RemoveAt(bsl.FindIndex(data => data.actorID == merData.BaseId));

        var ai = _playerTeam.FindIndex(actor => actor.actorID == merData.BaseId);
        var actor = _playerTeam[ai];

        // The actor is cleared before it leaves the list, and the survivors are then re-laid out
        // and renumbered so that index equals list position again.
        actor.Clear();
        _playerTeam.RemoveAt(ai);

        PositionCharacters(ActorController.Team.Player, _playerTeam, _playerPos);
        for (int i = 0; i < _playerTeam.Count; i++)
        {
            _playerTeam[i].index = i;
            _playerTeam[i].character.ResetTransform();
        }
    }

    public void AddPlayerActor(MercenaryData merData)
    {
        // Appends the mercenary to the context's onstage list and creates its actor at index
        // Count, which is the next free slot.
        var fightList = context.fightingOnstageList;
        var data = new BattleSelectionData()
        {
            isMercenary = true,
            actorID = merData.BaseId,
            data = merData
        };
        fightList.Add(data);
        var last = this._playerTeam.Count;
        InitActor(this._playerTeam, data, ActorController.Team.Player, last);

        var pTeam = Instance.PlayerTeam;
        // Re-lays out the whole team for its new size before resetting every character's
        // transform.
        PositionCharacters(ActorController.Team.Player, _playerTeam, _playerPos);
        _playerTeam.ForEach(actor => actor.character.ResetTransform());
    }

    /// <summary>
    /// 中途插怪(新手战斗用 一次只能插一个怪 并且同时只能有一个插怪)
    /// </summary>
    /// <param name="monsterID">怪物ID</param>
    public ActorController InsertMonster(int monsterID)
    {
        // The new monster gets the next enemy index and is built by InitActor, so its birth skill
        // fires immediately.
        BattleSelectionData data = new BattleSelectionData();
        data.actorID = monsterID;
        int currentEnemyCount = _enemyTeam.Count;
        ActorController actor = InitActor(_enemyTeam, data, ActorController.Team.Enemy, currentEnemyCount);

        // 更新行动条
        if (isFirstBattleShow)
        {
            // In the first-battle show the scripted turn order is refilled, and the bar sprites
            // redrawn, to include the inserted monster.
            _firstBattleShow.FillActionList2(_actionBarList);
            _actionBar.RefreshSprite(0);
        }

        // 使布置人员复位
        actor.character.transform.position = _specialEnemyPos.position;
        actor.character.transform.rotation = _specialEnemyPos.rotation;

        return actor;
    }

    /// <summary>
    /// 中途插佣兵
    /// </summary>
    /// <param name="source">原佣兵 ＝> SOURCE</param>
    /// <returns></returns>
    public bool CopyMercenary(ActorController source, ActorController.Team destTeam = ActorController.Team.Enemy)
    {
        // The destination defaults to the enemy team; the player team and its anchors are used
        // only when asked for.
        List<ActorController> tempTeam = _enemyTeam;
        Transform[] pos = _enemyPos;
        if (destTeam == ActorController.Team.Player)
        {
            tempTeam = _playerTeam;
            pos = _playerPos;
        }

        // Returns false without copying once the destination team already holds TeamMemberMax
        // actors.
        if (tempTeam.Count >= TeamMemberMax)
        {
            return false;
        }
        var ta = new ActorController();
        // If the actor's own copy step fails, nothing is added to the team.
        if(!ta.CopyMercenary(source, destTeam, tempTeam.Count))
            return false;
        tempTeam.Add(ta);
        // AddToActionList only adjusts the new actor's AtkCount; the bar entries are added later
        // when FillActionList reads the teams.
        AddToActionList(ta);
        GameLayer.SkillSystem.TriggerBirthSkill(ta);

        PositionCharacters(destTeam, tempTeam, pos);
        tempTeam.ForEach(v => v.character.ResetTransform());

        return true;
    }

    /// <summary>
    /// 初始化角色头像(只允许调用一次)
    /// </summary>
    public void InitCharactersIcon()
    {
        // Only player actors get icons; the method is meant to run once per battle.
        foreach (var actor in PlayerTeam)
        {
            actor.InitCharacterIcon();
        }
    }
    #endregion


    public void PrepareForBattle()
    {
        // Takes a fresh snapshot of both rosters for the battle record: actor IDs and HP are
        // truncated to int, and array lengths are stored as short.
        _skillActionList.Clear();
		_curBattleRec = new BattleRecData();
        this._curBattleRec.m_ownTeam_arraylen = (short)this._playerTeam.Count;
        this._curBattleRec.m_ownTeamHp_arraylen = this._curBattleRec.m_ownTeam_arraylen;
        this._curBattleRec.m_ownTeam = new int[(int)this._curBattleRec.m_ownTeam_arraylen];
        this._curBattleRec.m_ownTeamHp = new int[(int)this._curBattleRec.m_ownTeamHp_arraylen];
        for (int i = 0; i < this._playerTeam.Count; i++)
        {
            this._curBattleRec.m_ownTeam[i] = this._playerTeam[i].actorID;
            this._curBattleRec.m_ownTeamHp[i] = (int)this._playerTeam[i].battleAtt.HP;
        }
        this._curBattleRec.m_enemyTeam_arraylen = (short)this._enemyTeam.Count;
        this._curBattleRec.m_enemyTeamHp_arraylen = this._curBattleRec.m_enemyTeam_arraylen;
        this._curBattleRec.m_enemyTeam = new int[(int)this._curBattleRec.m_enemyTeam_arraylen];
        this._curBattleRec.m_enemyTeamHp = new int[(int)this._curBattleRec.m_enemyTeamHp_arraylen];
        for (int j = 0; j < this._enemyTeam.Count; j++)
        {
            this._curBattleRec.m_enemyTeam[j] = this._enemyTeam[j].actorID;
            this._curBattleRec.m_enemyTeamHp[j] = (int)this._enemyTeam[j].battleAtt.HP;
        }
        // Reads the first enemy selection, so the enemy onstage list must not be empty; the record
        // is flagged when the enemy side is a mercenary team.
        if (context.enemyOnstageList[0].isMercenary)
        {
            this._curBattleRec.m_nFightMer = 1;
        }
        // The first-battle show uses its scripted turn order, while other battles build the order
        // from speeds in InitActionList.
        if (isFirstBattleShow)
        {
            _firstBattleShow.FillActionList1(_actionBarList);
        }
        else
        {
            InitActionList();
        }
        // The bar UI is reset with the new list and leftover drop boxes are removed before the
        // battle is marked prepared.
        _actionBar.Reset(_actionBarList);
        dropedItemRoot.transform.ClearAllChildren(false);
        battlePrepared = true;
    }

    /// <summary>
    /// 一个回合结束
    /// </summary>
    public void RoundEnd()
    {
        // End-of-turn handling; realtime PvP stops the turn countdown first, so a late timeout
        // cannot act on the finished turn.
        if (isRealtimePvp)
        {
            if (_realtimePvpRoundWaiting)
            {
                StopRealtimePvpRoundWaiting();
            }

            BattleUI.Instance.UpdateRealtimePvpScores();

            // Quick realtime PvP fights end on the first turn where one side loses more actors
            // than the other; if the player side went from 1 dead at AtkStart to 3 while the enemy
            // lost none, 2 > 0 and the player loses. Equal losses keep the fight going.
            if (context.quickFight)
            {
                int teamCountPlayer = _playerTeam.Concat(_playerAlternateTeam).Count(a => a.IsDead);
                int teamCountEnemy = _enemyTeam.Concat(_enemyAlternateTeam).Count(a => a.IsDead);
                LogDeaths();
                if ((teamCountPlayer - _deadPlayerActorCount) > (teamCountEnemy - _deadEnemyActorCount))
                {
                    EndBattle(false);
                }
                else if ((teamCountPlayer - _deadPlayerActorCount) < (teamCountEnemy - _deadEnemyActorCount))
                {
                    EndBattle(true);
                }
            }
        }

		// The actor that just acted shows its buffs again; Action hid them while the turn played
		// out.
		_actionBarList[0].actor.shouldShowBuff = true;
        if (isFirstBattleShow)
        {
            _firstBattleShow.RoundEnd();
        }
        if (isRealtimePvp)
        {
            LogDeaths();

            // In realtime PvP each dead field actor is swapped for the alternate with the same
            // index before the next turn starts.
            SubstituteDeadActors();

            int teamDeadPlayer = _playerTeam.Concat(_playerAlternateTeam).Count(a => a.IsDead);
            int teamDeadEnemy = _enemyTeam.Concat(_enemyAlternateTeam).Count(a => a.IsDead);

            LogDeaths();
        }
        // CheckBattleEnd is not only a test: when it finds an end it starts the end-of-battle
        // coroutine, so the next turn begins only when it returns false.
        Action preRound = () =>
        {
            if (!battleEnd && !CheckBattleEnd() && !roundPaused && battleStarted)
            {
                ActionListNextTurn();
                AtkStart();
            }
        };
        if (context.battleType == (int)BattleType.CorpsBattle)
        {
            // The interactive timer is started once per reporting window and re-armed after the
            // timer clears hasAtkRound.
            if (!hasAtkRound)
            {
                hasAtkRound = true;
                StopCoroutine("CorpsBattleInteractiveTimer");
                StartCoroutine("CorpsBattleInteractiveTimer");
            }
            int isSendActionEnd = 0;
            // isPlayerTeamAllDead is reused to mean that either side is wiped, and isPlayerWin is
            // true only when the enemy side is the wiped one; a wipe sends the final progress and
            // stops both corps timers.
            bool isPlayerTeamAllDead = _playerTeam.TrueForAll(p => p.IsDead);
            bool isPlayerWin = false;
            if (!isPlayerTeamAllDead)
            {
                isPlayerTeamAllDead = _enemyTeam.TrueForAll(e => e.IsDead);
                isPlayerWin = isPlayerTeamAllDead;
            }
            isSendActionEnd = isPlayerTeamAllDead ? 1 : 0;
            if(isSendActionEnd == 1)
            {
                context.SendCorpsBattleProgressToServer(null, isPlayerWin, isSendActionEnd);
                StopCoroutine("CorpsBattleInteractiveTimer");
                StopCoroutine("CorpsBattleTimeOut");
            }
        }
        // Runs after the corps handling as well, so a corps battle still goes through
        // CheckBattleEnd.
        preRound();
    }

    public void AtkEnd() 
    {
        // Buffs queued during the attack are applied to both teams only once the attack is over.
        for (int i = 0; i < _playerTeam.Count; i++)
        {
            _playerTeam[i].BuffManager.RealAddBuffAfter();
        }
        for (int i = 0; i < _enemyTeam.Count; i++)
        {
            _enemyTeam[i].BuffManager.RealAddBuffAfter();
        }
        ActorController nextRounder = null;
        nextRounder = _actionBarList[0].actor;

        // The AI hook runs for the head-of-bar actor only if it is still alive, and only when the
        // AI drives the enemy side.
        if (!nextRounder.IsDead)
        {
            if (context.realtimePvpAiEnemy || !isRealtimePvp)
            {
                GameLayer.AISystem.AfterAttack(nextRounder);
            }
        }
    }

    public void RealtimePVPReadyToGo()
    {
        // Forwards the ready signal to the PvP waiting panel, if it exists, only before the battle
        // has started.
        if(!battleStarted)
        {
            UIPVPBattleStartWaiting pvpWaiting = BattleUI.Instance._pvpWaiting;
            if(pvpWaiting != null)
            {
                pvpWaiting.ReadyToGo();
            }
        }
    }
    public void Go()
    {
        // Guarded by battleStarted, so repeated calls do not start a second turn loop.
        if (!battleStarted)
        {
            gameStarted = true;
            battleStarted = true;
            _uiBattleController.ResetSpellButton();

            // Enemy AI birth hooks run unless the enemy is a human realtime PvP opponent.
            if (context.realtimePvpAiEnemy || !isRealtimePvp)
            {
                for (int i = 0; i < _enemyTeam.Count; i++)
                {
                    GameLayer.AISystem.OnBirth(_enemyTeam[i]);
                }
            }

            // The realtime PvP ping used while waiting for the match is stopped before the first
            // turn.
            if (isRealtimePvp)
            {
                context.StopPing();
            }

            AtkStart();
        }
    }

    public void PauseTime(bool pause)
    {
        _battleTime.Pause(pause);
    }

    public ActorController GetPlayerByIndex(int i)
    {
        ActorController ac = null;
        // Returns null when i is at or beyond the team size.
        if (_playerTeam.Count > i)
        {
            ac = _playerTeam[i];
        }
        return ac;
    }

    public ActorController GetEnemyByIndex(int i)
    {
        ActorController ac = null;
        if (_enemyTeam.Count > i)
        {
            ac = _enemyTeam[i];
        }
        return ac;
    }

    public void InitNextRoundBattle()
    {
        // Teams must exist before PrepareForBattle snapshots them into the battle record and
        // builds the action bar.
        InitForBattle();
        // 更新当前出手的人的Index
        PrepareForBattle();
    }

    // 插入新的单位到出手队列里(idx必须大于0)
    public void InsertNextAttacker(ActorController actor, int idx = 1)
    {
        // Inserts the actor at idx and copies the actionSequence of the entry just before it, so
        // the new entry shares that slot; idx 1 means directly after the current actor. Once an
        // insertion at 1 has been made, further calls are ignored until the next turn.
        if (_actionListChged)
        {
            return;
        }

        int previousIndex = idx - 1;
        // An idx of 0 borrows the current head's sequence and places the new entry in front of it.
        if (previousIndex < 0) { previousIndex = 0; };
        int actionSequence = _actionBarList[previousIndex].actionSequence;
        ActionBarActor newActor = new ActionBarActor(actor.actorBase, actor, actionSequence, 0, actor.battleAtt.AtkSPD);
        _actionBarList.Insert(idx, newActor);

        if (idx == 1)
        {
            _actionListChged = true;
        }
    }

    public void OnSelectedSpell(SpellData spellData)
    {
        // Ignored unless a target is being chosen; after this, target clicks apply the spell
        // instead of a skill.
        if (!IsTargeting)
        {
            return;
        }
        IsSkillUse = false;

        GameLayer.AlchemySystem.currentUseSpell = spellData;
        // Highlights are recomputed from the spell's target type, because IsSkillUse is now false.
        ShowAttackedSign(true);
        SkillData skill = GameLayer.SkillSystem.GetSkillDataByID(_curSpellData.skillId);

        if (_currentPreparingActor.IsPlayerTeam)
        {
            // For player actors the camera returns to the top view while a spell target is chosen.
            battleCameraController.RecoverToTop();
        }
    }

    public void OnSelectedSkill(int skillIdx)
    {
        // Ignored outside targeting; switching to skill mode clears the previous highlights before
        // the new skill is looked up.
        if (!IsTargeting)
        {
            return;
        }
        IsSkillUse = true;
        ShowAttackedSign(false);
        SkillData skill = GameLayer.SkillSystem.GetSkillDataByID(_currentPreparingActor.SkillList[skillIdx].id);
        // An unknown skill leaves the highlights cleared and the selected index unchanged.
        if (skill == null)
        {
            return; 
        }

        _skillTargeting = skillIdx;

        ShowAttackedSign(true);

        if (_currentPreparingActor.IsPlayerTeam)
        {
            // The camera follows the target side: skills aimed at teammates use the top view,
            // others wait at the camera spot matching the actor's slot (left, middle or right).
            if (skill.targetType == (int)CTarget.Teammates || skill.targetType == (int)CTarget.TeammatesAndHimself)
            {
                battleCameraController.RecoverToTop();
            }
            else if (_currentPreparingActor.positionInTeam == (int)BattleCameraController.CameraPos.Left)
            {
                battleCameraController.WaitLeft();
            }
            else if (_currentPreparingActor.positionInTeam == (int)BattleCameraController.CameraPos.Mid)
            {
                battleCameraController.WaitMid();
            }
            else if (_currentPreparingActor.positionInTeam == (int)BattleCameraController.CameraPos.Right)
            {
                battleCameraController.WaitRight();
            }
        }
    }

    private void EnableAttackIndicator(bool show)
    {
        newIndicatorTran.gameObject.SetActive(show);
    }

    /// <summary>
    /// 选择攻击之法术
    /// </summary>
    /// <param name="target"></param>
    private void OnSpellSelectedTarget(ActorController target)
    {
        // Nothing happens unless the alchemy system accepts this target for the preparing actor.
        if (!GameLayer.AlchemySystem.CanSelectTarget(_currentPreparingActor, target))
        {
            return;
        }
        ContinueGame();
        EnableAttackIndicator(false);
        // Recorded battles and realtime PvP collect the choice as an instruction before the spell
        // is applied, so replays and the opponent see the same order.
        if (context.recording || isRealtimePvp)
        {
            context.CollectActionInstruction(_currentPreparingActor, target);
        }
        GameLayer.AlchemySystem.UseSpellAction(_currentPreparingActor, target);
        _uiBattleController.Show(false, false);
    }

    /// <summary>
    /// 选择攻击之技能
    /// </summary>
    /// <param name="target"></param>
    private void OnSkillSelectedTarget(ActorController target)
    {
        // The index is clamped to 0 when it is past the actor's skill list, for example after a
        // substitution brought in an actor with fewer skills.
        ActorController meAct = _currentPreparingActor;
        if (_skillTargeting >= meAct.SkillList.Count)
        {
            _skillTargeting = 0;
        }
        int skillID = meAct.SkillList[_skillTargeting].id;
        SkillData skill = GameLayer.SkillSystem.GetSkillDataByID(skillID);
        if(!GameLayer.SkillSystem.CanSelectTarget(meAct, _skillTargeting, target))
        {
            return;
        }
        ContinueGame();

        // Target and skill index are stored on the actor before Action, which reads them when it
        // performs the attack.
        meAct.target = target;
        meAct.CurrentSkillIdx = _skillTargeting;
        if (context.recording || isRealtimePvp)
		{
            context.CollectActionInstruction(_currentPreparingActor, target);
            // In realtime PvP the choice is made in time, so the turn countdown stops before the
            // action plays.
            if (isRealtimePvp)
            {
                StopRealtimePvpRoundWaiting();
            }
        }
        Action(meAct);

        // The first-battle show script is told about the choice after the action has started.
        if (isFirstBattleShow)
        {
            _firstBattleShow.OnSelectTarget(meAct, target);
        }
    }

    public void OnSelectedTarget(ActorController target)
    {
        // During replay, clicks are ignored because instructions drive every choice through
        // ExecuteInstruction.
        if (context.replay)
        {
            return;
        }

        if (isFirstBattleShow)
        {
            BattleUI.Instance.controlWidget._skillInfo.HideTip();
        }
        // Skill mode needs a preparing actor and spell mode needs a selected spell; without them
        // the click does nothing.
        if (IsSkillUse && _currentPreparingActor == null)
        {
            return;
        }

        if (!IsSkillUse && _curSpellData == null)
        {
            return;
        }

        if (IsTargeting)
        {
            if (IsSkillUse)
            {
                OnSkillSelectedTarget(target);
            }
            else
            {
                OnSpellSelectedTarget(target);
            }
        }
    }

    public void ShowAttackedSign(bool show)
    {
        // In auto battle all highlights are cleared and nothing is shown, whatever the argument.
        if (autoBattle)
        {
            _playerTeam.ForEach(act => { act.character.SetMercenarySelect(false); });
            _enemyTeam.ForEach(act => { act.character.SetMercenarySelect(false); });
            return;
        }
        if (show)
        {
            // Clears every highlight first, so only actors valid for the current skill or spell
            // end up lit.
            ShowAttackedSign(false);
            int targetType;
            if (IsSkillUse)
            {
                ActorController actor = _currentPreparingActor;
                if (actor == null)
                {
                    return;
                }
                int skillID = actor.SkillList[_skillTargeting].id;
                SkillData skill = GameLayer.SkillSystem.GetSkillDataByID(skillID);

                targetType = skill.targetType;
            }
            else
            {
                if (_curSpellData == null)
                {
                    return;
                }

                // Spells reuse skill data: their target type comes from the skill linked to the
                // spell.
                targetType = GameLayer.SkillSystem.GetSkillDataByID(_curSpellData.skillId).targetType;
            }
            // Chooses which team to test with CanSelectTarget; for an Enemies skill each enemy is
            // lit when the skill system accepts it. Self lights nothing, while Himself lights only
            // the preparing actor.
            switch ((CTarget)targetType)
            {
                case CTarget.Teammates:
                    _playerTeam.ForEach(act => { CanSelectTarget(act); });
                    break;
                case CTarget.Enemies:
                    _enemyTeam.ForEach(act => { CanSelectTarget(act); });
                    break;
                case CTarget.TeammatesAndHimself:
                    _playerTeam.ForEach(act => { CanSelectTarget(act); });
                    break;
                case CTarget.EnemiesAndHimself:
                    _enemyTeam.ForEach(act => { CanSelectTarget(act); });
                    break;
                case CTarget.Everyone:
                    _playerTeam.ForEach(act => { CanSelectTarget(act); });
                    _enemyTeam.ForEach(act => { CanSelectTarget(act); });
                    break;
                case CTarget.Self:
                    break;
                case CTarget.DeadTm:
                    _playerTeam.ForEach(act => { CanSelectTarget(act); });
                    break;
                case CTarget.Himself:
                    _currentPreparingActor.character.SetMercenarySelect(show);
                    break;
                case CTarget.DeadEny:
                    _enemyTeam.ForEach(act => { CanSelectTarget(act); });
                    break;
            }
        }
        else
        {
            _playerTeam.ForEach(act => { act.character.SetMercenarySelect(false); });
            _enemyTeam.ForEach(act => { act.character.SetMercenarySelect(false); });
        }
    }

    public void SwitchTargetingStatus(bool bTargeting)
    {
        IsTargeting = bTargeting;
    }

    /// <summary>
    /// set useSpell to false and refresh action bar sprite positions, check battle ended
    /// Used to reset action bar and utilize spell after real time pvp enemy use spell
    /// </summary>
    public void ResetSpellAction()
    {
        // Called after a spell, which does not use up the turn: it returns to skill mode,
        // substitutes dead actors in realtime PvP, and prepares the same head-of-bar actor again
        // instead of advancing the bar, unless CheckBattleEnd has already ended the battle.
        BattleUI.Instance.UpdateRealtimePvpScores();

        _actionBar.RefreshSprite(0);
        IsSkillUse = true;
        _skillTargeting = 0;

        if (isRealtimePvp)
        {
            SubstituteDeadActors();
        }

        bool battleEndByNoActor = CheckBattleEnd();
        if (battleEndByNoActor)
        {
            return;
        }
        ActorController nr = null;
        nr = _actionBarList[0].actor;
        PrepareEnvironmentForActor(nr);
        ActorPrepare(nr);
    }

    void SubstituteDeadActors()
    {
        // Iterates over array copies because SubstituteActor writes the replacement into the same
        // team list.
        foreach (var actor in _playerTeam.ToArray())
        {
            if (actor.IsDead)
            {
                // The dead actor's field slot is also used as the index into the alternates list.
                SubstituteActor(actor.actorTeam, actor.index, actor.index);
            }
        }
        foreach (var actor in _enemyTeam.ToArray())
        {
            if (actor.IsDead)
            {
                SubstituteActor(actor.actorTeam, actor.index, actor.index);
            }
        }
    }

    private void AnchorAttackerIndicator(Character anchor)
    {
        // The attacker marker is shown for player-side actors, and for every actor in realtime
        // PvP; it is then parented to the character and sits just above its origin.
        EnableAttackIndicator(anchor.host.IsPlayerTeam || isRealtimePvp);
        if (anchor != null) newIndicatorTran.parent = anchor.transform;
        newIndicatorTran.position = anchor.host.characterBar.transform.position;
        newIndicatorTran.localPosition = new Vector3(0, 0.06f, 0);

    }

    public void ActorPrepare(ActorController actor)
    {
        if (actor.IsPlayerTeam)
        {
            // Player branch: opens the skill UI for this actor, plays its preparing pose, and in
            // replay pulls the next recorded instruction.
            _skillTargeting = 0;
            _currentPreparingActor = actor;

            _uiBattleController.Show(true, true);
            _uiBattleController.ShowSkills(actor.character);

            actor.character.PlayAction(Character.Action.Preparing);
            if (context.replay)
            {
                if (isRealtimePvp)
                {
                    // Realtime PvP replays pass true here, while enemy turns pass whether the AI
                    // drives the enemy.
                    context.TakeRealtimePvpInstruction(ExecuteInstruction, true);
                }
                else
                {
                    context.TakeInstruction(ExecuteInstruction);
                }
            }

            // Auto battle, first-battle guidance and tutorial prompts run in the callback handed
            // to the drama system.
            GameLayer.DramaSystem.TriggerDramaSystem((int)PlotSceneID.BATTLE_SCENE, () =>
            {
                if (autoBattle)
                {
                    DoAutoBattle();
                }

                if (isFirstBattleShow)
                {
                    _firstBattleShow.GuidePlayer(actor);
                }

                // Each tutorial block runs only when its guide step is current, and chains the
                // next step in the callback of the one shown before it.
                if (GameLayer.GuideSystem.IsCurrentGuideStep(6, 4))
                {
                    GameLayer.GuideSystem.ShowGuide(6, 4, _enemyTeam.First(d => !d.IsDead).character.gameObject, () =>
                    {
                        // The battle clock is paused while the chained guide step is on screen and
                        // resumed in that step's callback.
                        PauseTime(true);
                        GameLayer.GuideSystem.ShowGuide(6, 5, actor.characterBar.rageBar.gameObject, () =>
                        {
                            PauseTime(false);
                        });
                    });
                }
                // Needs a second skill on the actor and enough rage to pay for it.
                if (GameLayer.GuideSystem.IsCurrentGuideStep(6, 6) && actor.rageManager.Rage >= actor.SkillList[1].rage)
                {
                    GameLayer.GuideSystem.ShowGuide(6, 6, _uiBattleController.GetSkillButtonGo(actor.index, 1), () =>
                        {
                            GameLayer.GuideSystem.ShowGuide(6, 7, _enemyTeam.First(e => !e.IsDead).character.gameObject);
                        });
                }
                if (GameLayer.GuideSystem.IsCurrentGuideStep(13, 5))
                {
                    GameLayer.GuideSystem.ShowGuide(13, 5, _enemyTeam.First(f => !f.IsDead).characterBar.jobSprite.cachedGameObject, () =>
                        {
                            GameLayer.GuideSystem.ShowGuide(13, 6, _enemyTeam.First(g => !g.IsDead).character.gameObject);
                        });
                }
                if (GameLayer.GuideSystem.IsCurrentGuideStep(13, 7))
                {
                    var playerGuoDao = _playerTeam.FirstOrDefault(h => !h.IsDead && h.Job == (int)CJob.GUO_DO);
                    if(playerGuoDao != null)
                    {
                        GameLayer.GuideSystem.ShowGuide(13, 7, playerGuoDao.characterBar.jobSprite.cachedGameObject, () =>
                            {
                                GameLayer.GuideSystem.ShowGuide(13, 8, _enemyTeam.First(i => !i.IsDead).character.gameObject);
                            });
                    }
                }
                if (GameLayer.GuideSystem.IsCurrentGuideStep(15, 5))
                {
                    GameLayer.GuideSystem.ShowGuide(15, 5, _actionBar._indicator, () =>
                    {
                        GameLayer.GuideSystem.ShowGuide(15, 6, _uiBattleController.GetSkillButtonGo(actor.index, 1));
                    });
                }
                // Shown only when the second skill's first effect changes HP and a living teammate
                // is below full HP, which becomes the highlighted target.
                if (GameLayer.GuideSystem.IsCurrentGuideStep(23, 6) && actor.rageManager.Rage >= actor.SkillList[1].rage)
                {
                    SkillData skill = GameLayer.SkillSystem.GetSkillDataByID(actor.SkillList[1].id);
                    SkillEffectData skillEffectData = GameLayer.SkillSystem.GetSkillEffectData(skill.effect[0]);
                    if (skillEffectData.effectType == (int)CEffectType.CHANGE_HP)
                    {
                        var actor2 = _playerTeam.FirstOrDefault(p => !p.IsDead && p.characterBar.CurHP < p.characterBar.MaxHP);
                        if (actor2 != null)
                        {
                            GameLayer.GuideSystem.ShowGuide(23, 6, actor2.characterBar.HPBar.gameObject, () =>
                                {
                                    GameLayer.GuideSystem.ShowGuide(23, 7, _uiBattleController.GetSkillButtonGo(actor.index, 1), () =>
                                    {
                                        GameLayer.GuideSystem.ShowGuide(23, 8, actor2.character.gameObject);  
                                    });
                                });
                        }
                    }
                }
                if (GameLayer.GuideSystem.IsCurrentGuideStep(34, 10))
                {
                    GameLayer.GuideSystem.ShowGuide(34, 10, _uiBattleController.GetSpellButton(0).gameObject, () =>
                    {
                        GameLayer.GuideSystem.ShowGuide(34, 11, _enemyTeam.First(j => !j.IsDead).character.gameObject);
                    });
                }
                return;
            });
        }
        else if (isRealtimePvp)
        {
            // Realtime PvP enemy turn: targeting is switched on so waitingEnemy becomes true, and
            // the skill panel is hidden while the spell panel stays available.
            _currentPreparingActor = actor;
            _skillTargeting = 0;
            SwitchTargetingStatus(true);
            _uiBattleController.ShowSkills(null);
            _uiBattleController.ShowSpell(true);

            actor.character.PlayAction(Character.Action.Preparing);

            // The enemy choice comes from a replay, from the local AI, or from the remote opponent
            // through the context.
            if (context.replay)
            {
                context.TakeRealtimePvpInstruction(ExecuteInstruction, context.realtimePvpAiEnemy);
            }
            else if (context.realtimePvpAiEnemy)
            {
                AIExecutor.Execute(actor, () =>
                {
                    // The AI's chosen target is recorded as an instruction before the action runs,
                    // as it would be for a human choice.
                    context.CollectActionInstruction(_currentPreparingActor, actor.target);
                    Action(actor);
                });
            }
            else
            {
                context.ExecuteRealtimePvpEnemyAction();
            }
        }
        else
        {
            // Non-PvP enemy turns act straight after any drama; the first-battle show may run its
            // scripted preamble before the action.
            GameLayer.DramaSystem.TriggerDramaSystem((int)PlotSceneID.BATTLE_SCENE, () =>
            {
                if (isFirstBattleShow)
                {
                    _firstBattleShow.OnEnemyPrepare(actor, () =>
                    {
                        _uiBattleController.ShowSkills(null);
                        Action(actor);
                    });
                }
                else
                {
                    _uiBattleController.ShowSkills(null);
                    Action(actor);
                }
                return;
            });
        }
    }

    public void ExecuteInstruction(InstructionData instructionData)
    {
        if (instructionData.type == BattleInstructionType.Spell)
        {
            // If the target is still mid-substitution, the replayed choice waits for the
            // substitution to finish before it is applied.
            if (instructionData.target.substituting)
            {
                instructionData.target.onSubstitutionFinish += () =>
                {
                    OnSelectedSpell(instructionData.spellData);
                    OnSpellSelectedTarget(instructionData.target);
                };
            }
            else
            {
                OnSelectedSpell(instructionData.spellData);
                OnSpellSelectedTarget(instructionData.target);
            }
        }
        else if (instructionData.type == BattleInstructionType.Skill)
        {
            if (instructionData.target.substituting)
            {
                instructionData.target.onSubstitutionFinish += () =>
                {
                    OnSelectedSkill(instructionData.skillIndex);
                    OnSkillSelectedTarget(instructionData.target);
                };
            }
            else
            {
                OnSelectedSkill(instructionData.skillIndex);
                OnSkillSelectedTarget(instructionData.target);
            }
        }
        else if (instructionData.type == BattleInstructionType.Substitution)
        {
            // Substitution instructions always concern the preparing actor's own team and slot,
            // swapping in the alternate at targetIndex.
            SubstituteActorAsAction(_currentPreparingActor.actorTeam, _currentPreparingActor.index, instructionData.targetIndex);
        }
    }

    public void SwitchAutoBattle()
    {
        autoBattle = !autoBattle;
        // Turning auto battle on while a player actor is choosing acts for it immediately instead
        // of waiting for the next turn.
        if (autoBattle && IsTargeting && _currentPreparingActor.IsPlayerTeam)
        {
            DoAutoBattle();
        }
    }

    public void AddToActionList(ActorController actor)
    {
        // With an empty bar the actor simply starts at its first attack.
        if (_actionBarList.Count == 0)
        {
            actor.AtkCount = 1;
            return;
        }
        var last = _actionBarList[_actionBarList.Count - 1].actor;
        // Pulls the actor's attack count forward so it does not start behind the bar's last entry:
        // last AtkCount 3 with AtkSPD 7 gives 14, a new actor with AtkCount 1 and AtkSPD 5 gives
        // 5, so AtkCount becomes (21 - 1) / 5 = 4.
        var lastTime = (last.AtkCount - 1) * last.battleAtt.AtkSPD;
        var itemTime = actor.AtkCount * actor.battleAtt.AtkSPD;
        if (itemTime < lastTime)
        {
            actor.AtkCount = (last.AtkCount * last.battleAtt.AtkSPD - 1) / actor.battleAtt.AtkSPD;
        }
    }

    public void AddSkillActionRecord(SkillPlayer.Command cmd)
    {
        var skillAct = new SkillActionData();
        // Type, phase and target count are narrowed to bytes, and each target ID is cast to byte
        // as well.
        skillAct.m_nType = (byte)cmd.type;
        skillAct.m_nPhase = (byte)cmd.phase;
        skillAct.m_nTeamID = cmd.teamID;
        skillAct.m_nActorID = cmd.actorID;
        skillAct.m_nTargets_arraylen = (byte)cmd.targets.Count;
        skillAct.m_nTargets = new byte[skillAct.m_nTargets_arraylen];
        for (int i = 0; i < skillAct.m_nTargets_arraylen; i++)
        {
            skillAct.m_nTargets[i] = (byte)cmd.targets[i];
        }
        skillAct.m_nNum = cmd.number;
        skillAct.m_nHp = (int)cmd.hp;
        _skillActionList.Add(skillAct);
    }

    public void DropItem(ActorController monster)
    {
        Dictionary<int, DropItems> monsterDroped; //战斗序号，每个怪物随机掉落掉落物品
        DropItems drops;
        // Drops are planned per battle index and monster slot; the droped flag makes each monster
        // drop at most once.
        if (context.itemMonsterDroped.TryGetValue(context.currentBattleIndex, out monsterDroped) &&
            monsterDroped.TryGetValue(monster.index, out drops) && !drops.droped)
        {
            drops.droped = true;
            Vector3 cPos = monster.character.transform.position;
            // Boxes land at random within 1 unit along x and 1.5 along z of the monster, at its
            // height.
            Vector3 posRange = new Vector3(1, 0f, 1.5f); //物品掉落范围(怪物的x方向上下1， z方向上下1.5)
            float xLow = cPos.x - posRange.x;
            float xUp = cPos.x + posRange.x;
            float zLow = cPos.z - posRange.z;
            float zUp = cPos.z + posRange.z;
            drops.ForEach(item =>
            {
                var SILVER = 1020001;
                if(item.m_nItemId == SILVER)
                {
                }
                else // 非银币
                {
                    // Only items other than SILVER spawn a box, so only those count toward
                    // boxNumberDroped and the end-of-battle wait.
                    GameObject boxPrefab = Resources.Load<GameObject>("Prefabs/Battle/DropPrefab");
                    var box = (GameObject)Instantiate(boxPrefab);
                    box.GetComponent<TreasureFlyOnTime>().itemData = GameLayer.ItemSystem.GetItemData(item.m_nItemId);
                    box.transform.parent = dropedItemRoot.transform;
                    box.transform.position = new Vector3(BattleRandom.CommonRange(xLow, xUp),
                        monster.character.transform.position.y,
                        BattleRandom.CommonRange(zLow, zUp));
                    NGUITools.SetLayer(box, monster.character.gameObject.layer);
                    boxNumberDroped++;
                }
            });
        }
    }

    public void CameraShake()
    {
        // Expects a PerlinShake component on the same GameObject as this controller.
        PerlinShake shake = GetComponent<PerlinShake>();
        shake.PlayShake();
    }

    /// <summary>
    /// 暂停回合
    /// </summary>
    public void PauseRounding( bool hideUI = true)
    {
        // Stops the turn loop at the next RoundEnd; the current action still finishes.
        roundPaused = true;
        if (hideUI)
        {
            UIManager.HideUI();
        }
    }

    /// <summary>
    /// 恢复回合
    /// </summary>
    public void ResumeRounding()
    {
        // Restarts the loop with a new AtkStart only if the battle has started; the UI stays
        // hidden until then.
        roundPaused = false;
        if (battleStarted)
        {
            UIManager.ShowUI();
            AtkStart();
        }
    }

	#region BattleEvent

	private void Awake () 
    {
		// The context must be bound and started before isFirstBattleShow and isRealtimePvp can be
		// evaluated below.
		context = GameLayer.BattleSystem.battleContext;
		context.Start();
		context.RegisterBattleController(this);

        // A live first-battle show forces music and effect volume to full and the battle speed to
        // normal.
        if (!context.replay && isFirstBattleShow)
        {
            LocalConfig.SetStringForRole("Music", "1.0");
            LocalConfig.SetStringForRole("Effect", "1.0");
            GameLayer.BattleSystem.accelerateSpeed = BattleTime.Scale.Scale1;
        }
        GameLayer.AlchemySystem.BattleStart();
        spellMaxUse = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_ALCHEMY_SPELL_USE_MAX);

	    // Instance is set only at the end of Awake.
	    Instance = this;
        if (isRealtimePvp)
        {
            context.StartPing();
        }
	}

    private void AutoFillSpell()
    {
        // Auto-fill waits until the MYSTICAL_GAL guide is fully finished, and stops at once when
        // two spells are already chosen.
        bool guideFinished = GameLayer.GuideSystem.IsGuideFinishedCompletely((int)CBattleGuide.MYSTICAL_GAL);
        if (!guideFinished)
        {
            return;
        }
        int currentCount = SpellDataList.Count;
        if (currentCount == 2)
        {
            return;
        }
        // Candidates are spell books in the inventory, skipping the spell already in the first
        // slot so the same spell is not offered twice.
        List<ItemObj> itemObjList = GameLayer.ItemSystem.GetItemSingleListOfType((int)CONSTANT.ITEM_TYPE_SPELL, (int)CSpellCategory.SPELL_BOOK);
        var spellDataList = new List<SpellData>();
        foreach (ItemObj itemObj in itemObjList)
        {
			// 实际上应该是出战的魔女法术，现在设计没有出战魔女的概念
            int spellId = itemObj.itemData.spellId;

            if (currentCount != 0 && SpellDataList[0].ID == spellId)
            {
				continue;
            }
            SpellData spellData = GameLayer.AlchemySystem.GetSpellDataById(spellId);
            spellDataList.Add(spellData);
        }
        int i = 0;
        int count = spellDataList.Count;
        // AddSpellData runs without warnings, so candidates that would break the spot budget are
        // skipped silently while the loop keeps trying the next one.
        while (currentCount < 2 && i < count)
        {
            AddSpellData(spellDataList[i++], false);
            currentCount = SpellDataList.Count;
        }
    }

    private void ClearUnExistAndOverSpell()
    {
        int spellSpot = context.SpellSpot;
        // A spot budget of zero leaves the selection untouched.
        if (spellSpot == 0)
        {
            return;
        }

        // Outside replays, selected spells whose item count has dropped to zero or below are
        // removed.
        if (!context.replay)
        {
            List<SpellData> spellToDelete = new List<SpellData>();

            foreach (SpellData data in SpellDataList)
            {
                if (GameLayer.ItemSystem.GetItemObjNum(data.itemId) <= 0)
                {
                    spellToDelete.Add(data);
                }
            }

            foreach (SpellData data in spellToDelete)
            {
                SpellDataList.Remove(data);
            }
        }

        int count = SpellDataList.Count;
        // Trims from the end, first down to the configured maximum, then until the spot total
        // fits: with a budget of 4 and spots [3, 2], the total 5 drops the last spell, leaving 3.
        while (count > spellMaxUse)
        {
            SpellDataList.RemoveAt(count - 1);
            count = SpellDataList.Count;
        }
        while (count > 0)
        {
            if (CalculateSpellSpot() > spellSpot)
            {
                SpellDataList.RemoveAt(count - 1);
                count = SpellDataList.Count;
            }
            else
            {
                break;
            }
        }
    }

    private int CalculateSpellSpot()
    {
        int result = 0;
        SpellDataList.ForEach(delegate (SpellData data)
        {
            result += data.spot;
        });
        return result;
    }

    private void InitAtkIndicator()
    {
        newIndicatorTran.gameObject.SetActive(false);
    }

    /// <summary>
    /// 初次开始战斗
    /// </summary>
    void Start()
    {
        // Spell setup happens first so the spell list exists before any UI reads it; realtime PvP
        // keeps the player's choice without auto-fill.
        InitAtkIndicator();
        if (context.CouldUseSpell)
        {
            _spellDataList = context.fightingSpellDataList;
            ClearUnExistAndOverSpell();
            if (!isRealtimePvp)
            {
                AutoFillSpell();
            }
        }
        else
        {
            _spellDataList = new List<SpellData>();
        }
        ActorAtkRound = 0;
        ActorAtkRoundMax = context.BattleRoundLimit;
        
        // May empty the context's onstage selection when a current guide step asks for it.
        ClearOnstageListForGuiding();

        GameLayer.SkillSystem.RegCurrentBattle(this);

        if (isFirstBattleShow)
        {
            _firstBattleShow = new FirstBattleShow();
            _firstBattleShow.LoadDragonBehaviour();
        }

        // Leftovers under every slot anchor are removed before actors are placed.
        foreach (Transform tempPos in _enemyPos)
        {
            tempPos.ClearAllChildren(false);
        }

        foreach (Transform tempPos in _playerPos)
        {
            tempPos.ClearAllChildren(false);
        }

        selectSign.SetActive(false);
        // Map updates are paused during battle and turned back on in OnDestroy.
        GameLayer.MapSystem.allowUpdate = false;

        EnableAttackIndicator(false);

        autoBattle = false;

        // Real-time limits run only in live battles, never in replays.
        if (!context.replay)
        {
            // 联盟boss
            if (context.battleType == (int)BattleType.CorpsBattle)
            {
                StartCoroutine("CorpsBattleTimeOut");
            }
            // 侵略战
            if (context.battleType == (int)BattleType.Invade)
            {
                // The invasion ends 480 seconds after its start time, measured with the local
                // clock; if that moment has passed, the delay is negative.
                float timerLeft = (float)(context.invasionStartTime.AddSeconds(480d) - DateTime.Now).TotalSeconds;
                BootScript.Instance.DelaySystemTimeAction(InvasionTimeOut, timerLeft);
            }
        }

        UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/BattleUI");
        // The control widget is read only after the BattleUI has been shown, since it belongs to
        // that UI.
        _uiBattleController = BattleUI.Instance.controlWidget;
    }

    private void InvasionTimeOut()
    {
        // Does nothing once the battle has ended.
        if (battleEnd == true) return;
        UIManager.ShowBubbleWidget(Localization.Get("warning_pvp_time_out"), Color.red, fontSize: 20);
        _uiBattleController.EndInvasionBattle();
    }

    private void ClearOnstageListForGuiding()
    {
        // If any guide step flagged to clear the onstage list is the current step, the fighting
        // onstage list is emptied.
        if (GameLayer.GuideSystem.guideDataCollection.Any(delegate (GuideData guideData)
        {
            return guideData.clearOnstageList == 1 && GameLayer.GuideSystem.IsCurrentGuideStep(guideData.guideID, guideData.guideStep);
        }))
        {
            context.fightingOnstageList.Clear();
        }
    }

    public void BattleInit()
    {
        battleCameraController.camera.enabled = true;
        _uiBattleController = BattleUI.Instance.controlWidget;
        // Links the control widget back to this controller before its UI is initialised.
        _uiBattleController.battleController = this;
        _uiBattleController.InitBattleUI();
        BattleUI.Instance.UpdateBattleCount();
        battleCameraController.EndRoaming();
    }



    private void OnDestroy()
    {
        // Restores normal battle speed, clears the HUD, re-enables the map and lets the context
        // leave the battle scene.
        _battleTime.Switch(BattleTime.Scale.Scale1, true);
        if ((bool)UIManager.HUDRoot)
        {
            UIManager.HUDRoot.transform.ClearAllChildren(false);
        }
        GameLayer.MapSystem.allowUpdate = true;
        CheckCorpsBattleEndVerify();
        context.OnQuitBattleScene();

        BattleRandom.End();
    }

    private void CheckCorpsBattleEndVerify()
    {
        if (context.battleType == (int)BattleType.CorpsBattle)
        {
            // Leaving before the corps battle finished counts as a final failure report; the
            // member's last fight time is stored either way.
            if (isCorpsBattleFinish == false)
            {
                StopCoroutine("CorpsBattleTimeOut");
                context.SendCorpsBattleProgressToServer(null, false, 1);
            }
            context.SetCorpsMemberLastFightTime();
        }
    }
    #endregion

    #region Team Prepare

    private void PositionCharacters(ActorController.Team team, List<ActorController> actorList, Transform[] pos)
    {
        // One actor stands in the centre slot 2, two actors use slots 1 and 3, and three players
        // use slots 0, 2 and 4; any other count only repositions the health bars.
        if (actorList.Count == 1)
        {
            Transform posTrans = actorList[0].character.transform;
            posTrans.position = pos[2].position;
            posTrans.rotation = pos[2].rotation;
        }
        else if (actorList.Count == 2)
        {
            Transform pOne = actorList[0].character.transform;
            Transform pTwo = actorList[1].character.transform;
            pOne.position = pos[1].position;
            pOne.rotation = pos[1].rotation;
            pTwo.position = pos[3].position;
            pTwo.rotation = pos[3].rotation;
        }
        else if (actorList.Count == TeamMemberMax)
        {
            if (team == ActorController.Team.Player)
            {
                actorList[0].character.transform.position = pos[0].position;
                actorList[0].character.transform.rotation = pos[0].rotation;
                actorList[1].character.transform.position = pos[2].position;
                actorList[1].character.transform.rotation = pos[2].rotation;
                actorList[2].character.transform.position = pos[4].position;
                actorList[2].character.transform.rotation = pos[4].rotation;
            }
            else
            {
                // Enemy boss detection: the first non-mercenary whose monster data is marked as a
                // boss; mercenaries never qualify.
                ActorController boss = null;
                var battleSystem = GameLayer.BattleSystem;
                foreach (var actor in actorList)
                {
                    if (actor.isMercenary) { }
                    else
                    {
                        MonsterData data = battleSystem.GetMonsterDataByID(actor.actorID);
                        if (data.isBoss != 0)
                        {
                            boss = actor;
                            break;
                        }
                    }
                }

                if(boss == null)
                {
                    Func<ActorController, int> getQuality = (actor) =>
                    {
                        if (!actor.isMercenary)
                        {
                            MonsterData monData = battleSystem.GetMonsterDataByID(actor.actorID);
                            return monData.quality;
                        }
                        return 0;
                    };
                    var a0 = getQuality(actorList[0]);
                    var a1 = getQuality(actorList[1]);
                    var a2 = getQuality(actorList[2]);
                    // Without a marked boss, an actor whose quality is higher than both equal
                    // others is treated as the boss: qualities [2, 2, 4] pick the third, [2, 4, 2]
                    // the second, and [4, 2, 2] matches neither rule.
                    if(a0 == a1 && a0 != a2) //a2不一定为boss(无论是否boss品质都需要换素材）
                    {
                        if(a2 > a0) //是boss
                        {
                            boss = actorList[2];
                        }
                    }
                    else if(a0 != a1 && a0 == a2) //a1不一定为boss(无论是否boss品质都需要换素材）
                    {
                        if(a1 > a0) //是boss
                        {
                            boss = actorList[1];
                        }
                    }

                }
                if(boss == null)
                {
                    // Falls back to the middle entry, so list order decides the centre slot.
                    boss = actorList[1];
                }
                // The first non-boss takes slot 0, the boss the centre slot 2, and the next
                // non-boss slot 4.
                var minionIndex = 0;
                while (actorList[minionIndex] == boss) { minionIndex++;}
                actorList[minionIndex].character.transform.position = pos[0].position;
                actorList[minionIndex].character.transform.rotation = pos[0].rotation;
                boss.character.transform.position = pos[2].position;
                boss.character.transform.rotation = pos[2].rotation;
                while (actorList[++minionIndex] == boss) { }
                actorList[minionIndex].character.transform.position = pos[4].position;
                actorList[minionIndex].character.transform.rotation = pos[4].rotation;
            }
        }

        foreach (ActorController actor in actorList)
        {
            actor.PositionCharacterBar();
        }
    }

    private void InitTeam(ActorController.Team team)
    {
        List<ActorController> actorList = null;
        List<BattleSelectionData> bsl = null;
        Transform[] pos = null;

        // The player side comes from the assist onstage list, except in the first-battle show,
        // which builds up to TeamMemberMax mercenaries from the script's IDs.
        if (team == ActorController.Team.Player)
        {
            pos = _playerPos;

            actorList = _playerTeam;
            if(!isFirstBattleShow)
            {
                bsl = context.assistFightOnStageList;
            }
            else // 新手战斗硬塞一下佣兵上去
            {
                bsl = new List<BattleSelectionData>();
                foreach(var mid in _firstBattleShow.mercenaries)
                {
                    if(bsl.Count < TeamMemberMax)
                    {
                        var bsData = new BattleSelectionData();
                        bsData.actorID = mid;
                        bsData.isMercenary = true;
                        bsData.data = GameLayer.MercenarySystem.GetOrCreateLocalMercenary( mid );
                        bsl.Add(bsData);
                    }
                }
            }
        }
        else
        {
            pos = _enemyPos;

            actorList = _enemyTeam;
            bsl = context.enemyOnstageList;
        }

        // 按战斗场布局设置角色
        for (int i = 0; i < bsl.Count; i++)
        {
            BattleSelectionData data = bsl[i];
            // Entries with actorID of zero or less are skipped, but i still advances, so actors
            // keep the index of their selection slot.
            if (data.actorID > 0)
            {
                InitActor(actorList, data, team, i);
            }
        }

        PositionCharacters(team, actorList, pos);
    }

    private ActorController InitActor(List<ActorController> actorList, BattleSelectionData data, ActorController.Team team, int index)
    {
        // Basic attribute correction is turned on only for BattleField battles.
        var enableBasicAttrCorrectionCoef = context.battleType == (int)BattleType.BattleField;
        ActorController actor = new ActorController();
        actor.Init(this, data, team, index, enableBasicAttrCorrectionCoef);
        actorList.Add(actor);
        // Each actor gets its own clone of the selection marker, and its birth skill fires as soon
        // as it joins the list.
        actor.character.SetSelectSign((GameObject)Instantiate(selectSign));
        GameLayer.SkillSystem.TriggerBirthSkill(actor);
        return actor;
    }

    public void InitForBattle()
    {
        if (!battleCameraController.camera.enabled)
        {
            battleCameraController.camera.enabled = true;
        }
        context.InitNextBattle();
        // Teams are built only when empty, so wave survivors kept by ResetTeam carry over, while a
        // side with no survivors is rebuilt from the context.
        if (_playerTeam.Count == 0) { InitTeam(ActorController.Team.Player); }
        if (_enemyTeam.Count == 0) { InitTeam(ActorController.Team.Enemy); }
        // The context records the team actors only after both teams exist.
        context.RecordTeamActors();
        if (BattleUI.Instance != null)
        {
            BattleUI.Instance.UpdateBattleCount();
        }
        if (battleCameraController != null)
        {
            battleCameraController.EndRoaming();
        }
    }

    /// <summary>
    /// 战前光环，良将等作用
    /// </summary>
    /// <param name="team"></param>
    private void InitAssist(ActorController.Team team)
    {
		// Player assists buff the player team when assistTar is 0 and the enemy team otherwise;
		// enemy assists do the reverse. Assists with no buff are skipped.
		List<BattleSelectionData> assistBSLandInvaded = team == ActorController.Team.Player ? GameLayer.BattleSystem.fightingAssistList : GameLayer.BattleSystem.enemyAssistList;
        assistBSLandInvaded.ForEach(delegate (BattleSelectionData assist)
        {
            MercenaryBaseData merData = assist.data.BaseData;
            if (merData.assistBuff == 0)
            {
                return;
            }
            List<ActorController> targetTeam = (team == ActorController.Team.Player && merData.assistTar == 0) || (team != ActorController.Team.Player && merData.assistTar != 0) ? _playerTeam : _enemyTeam;
            targetTeam.ForEach(delegate (ActorController target)
            {
                AssistEffect(target, merData.assistCon, merData.assistParam, merData.assistBuff);
            });
        });
    }

    private void AssistEffect(ActorController target, int con, int param, int buff)
    {
        // Race and job come from mercenary base data or monster data, depending on what the target
        // is.
        int race = 0, job = 0;
        if (target.isMercenary)
        {
            var maindData = GameLayer.MercenarySystem.GetBaseData(target.actorID);
            race = maindData.race;
            job = maindData.job;
        }
        else
        {
            var maindData = GameLayer.BattleSystem.GetMonsterDataByID(target.actorID);
            race = maindData.race;
            job = maindData.job;
        }

        // The halo is added when the condition matches: always, matching race, matching job, or a
        // specific actor ID.
        if (con == (int)CBuffCondition.ALWAYS)
        {
            target.HaloManager.AddHalo(buff, 1);
        }
        else if (con == (int)CBuffCondition.RACE)
        {
            if (param == race)
            {
                target.HaloManager.AddHalo(buff, 1);
            }
        }
        else if (con == (int)CBuffCondition.CLASS)
        {
            if (param == job)
            {
                target.HaloManager.AddHalo(buff, 1);
            }
        }
        else if (con == (int)CBuffCondition.COERTION)
        {
            if (param == target.actorID)
            {
                target.HaloManager.AddHalo(buff, 1);
            }
        }
        // HP is set to MaxHP for every target of a buffing assist, so any max-HP change from the
        // halo starts full.
        target.battleAtt.HP = target.battleAtt.MaxHP;
    }
    #endregion

    #region Attack
    #region Action Start

    private void AtkStart()
    {
        // Snapshots the dead counts that RoundEnd's quick-fight check compares against.
        _deadEnemyActorCount = _enemyTeam.Concat(_enemyAlternateTeam).Count(a => a.IsDead);
        _deadPlayerActorCount = _playerTeam.Concat(_playerAlternateTeam).Count(a => a.IsDead);
        _enemyTeam.ForEach(e => e.UpdateRage());
        // roundIndex counts every turn, while CalculateAtkRound counts only player turns.
        roundIndex++;
        CalculateAtkRound();
        _lastActorKickedOut = false;
        var actor = _actionBarList[0].actor;

        // The turn-change event fires only when the acting side differs from the last actor's
        // side.
        if (_lastAtkr == null || _lastAtkr.actorTeam != actor.actorTeam)
            EventManager.Instance.TriggerEvent(new BattleTurnChangeEvent(actor.IsPlayerTeam));
        _lastAtkr = actor;

        // In quick fights the acting actor gains extra rage from global config at the start of its
        // turn.
        if (context.quickFight)
        {
            actor.rageManager.Rage += GlobalConf.GetValue(CONSTANT.ITEM_TYPE_MER);
            actor.UpdateRage();
        }

        // 进攻前AI触发
        if (context.realtimePvpAiEnemy || !isRealtimePvp)
        {
            GameLayer.AISystem.BeforeAttack(actor);
        }

        // Realtime PvP starts the turn countdown, and the substitution button is enabled only on
        // the player's own turns.
        if (isRealtimePvp)
        {
            StartRealtimePvpRoundWaiting(actor.IsPlayerTeam);
            BattleUI.Instance.EnableSubstitutionBtn(actor.IsPlayerTeam);
        }

        Action prepare = () =>
        {
            actor.Prepare();
            // In auto battle the camera and indicator setup is skipped.
            if (!autoBattle && !actor.IsDead)
            {
                PrepareEnvironmentForActor(actor);
            }
        };

        // An actor that is still substituting prepares only after its substitution finishes.
        if (actor.substituting)
        {
            actor.onSubstitutionFinish += prepare;
        }
        else
        {
            prepare();
        }
    }

    private void PrepareEnvironmentForActor(ActorController actor)
    {
        if (actor != null)
        {
            AnchorAttackerIndicator(actor.character);
        }

        // Player actors get a camera spot matching their slot; enemies and unknown slots use the
        // top view.
        if (actor != null && actor.IsPlayerTeam)
        {
            if (actor.positionInTeam == (int)BattleCameraController.CameraPos.Left)
            {
                battleCameraController.LeftTop();
            }
            else if (actor.positionInTeam == (int)BattleCameraController.CameraPos.Mid)
            {
                battleCameraController.RecoverToTop();
            }
            else if (actor.positionInTeam == (int)BattleCameraController.CameraPos.Right)
            {
                battleCameraController.RightTop();
            }
        }
        else
        {
            battleCameraController.RecoverToTop();
        }
    }

    private int CheckBattleOver()
    {
        int result = 0;
        // Returns 1 when either side is fully dead and 0 otherwise, without ending anything; the
        // corps timer uses it.
        bool playerAllDead = _playerTeam.TrueForAll(p => p.IsDead);
        if (!playerAllDead)
        {
            playerAllDead = _enemyTeam.TrueForAll(e => e.IsDead);
        }
        result = playerAllDead ? 1 : 0;
        return result;
    }

    private void Stop()
    {
        battleStarted = false;
        battlePrepared = false;
        roundIndex = 0;
    }

    public void EndBattle(bool win, bool draw = false)
    {
        // Once OnLevelFinished has set battleEnd, further calls only hide the indicator.
        EnableAttackIndicator(false);
        if (!battleEnd)
        {
            if (isRealtimePvp)
            {
                StopRealtimePvpRoundWaiting();
            }

            _uiBattleController.Show(false, false);
            StartCoroutine(OnLevelFinished(win, draw));
        }
    }

    private bool CheckBattleEnd()
    {
        bool battleEnd = true;
        bool battleEnemyEnd = false;

        // Checks run in order: a wiped player team ends in defeat; otherwise running out of rounds
        // while enemies live ends in defeat; otherwise a wiped enemy team is a win.
        battleEnd = _playerTeam.TrueForAll(p => p.IsDead);
        if (!battleEnd)
        {
            battleEnd = ActorAtkRoundLeft <= 0 && !_enemyTeam.TrueForAll(e => e.IsDead);
        }

        if (!battleEnd)
        {
            battleEnd = _enemyTeam.TrueForAll(e => e.IsDead);
            battleEnemyEnd = battleEnd;
        }

        // A win also needs ActorAtkRoundLeft to be zero or more, so a last-round kill at exactly 0
        // left still counts.
        battleEnemyEnd = battleEnemyEnd && ActorAtkRoundLeft >= 0;
        
        if (battleEnd)
        {
            OnBattleEnd(battleEnemyEnd);
        }
        return battleEnd;
    }

    private IEnumerator BattleEndCoroutine(bool playerWin)
    {
        Stop();
        // If the UI has not collected every spawned box, an OnClick message goes to each transform
        // under the drop root and the coroutine waits frame by frame until the counts match.
        if (BattleUI.Instance.dropBoxNum != boxNumberDroped)
        {
            foreach (var trans in dropedItemRoot.GetComponentsInChildren<Transform>())
            {
                trans.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
            while (BattleUI.Instance.dropBoxNum != boxNumberDroped)
            {
                yield return null;
            }
        }

        if (_curBattleRec != null)
        {
            // Finishes the record with clones of every skill action; BattleField battles also
            // overwrite final HP and rage before the record is stored.
            _curBattleRec.m_skillActions_arraylen = (short)_skillActionList.Count;
            _curBattleRec.m_skillActions = new SkillActionData[_curBattleRec.m_skillActions_arraylen];
            for (int i = 0; i < _skillActionList.Count; i++)
            {
                _curBattleRec.m_skillActions[i] = GameLayer.BattleSystem.cloneSkillActionInfo(_skillActionList[i]);
            }
            if(context.battleType == (int)BattleType.BattleField)
            {
                SetBattleFieldBattleResultData();
            }
            GameLayer.BattleSystem.AddBattleRecord(_curBattleRec);
            _curBattleRec = null;
        }


        if (context.battleType == (int)BattleType.Invade)
        {
            int rsPerc = context.currentBattleIndex.ResPercentageForTeamIndex(context.maxBattleCount);
            // Each wave pays a share of the expected invasion reward: 50000 expected gold with a
            // share of 2000 gives 50000 / 10000 * 2000 = 10000.
            float gold = context.expectedInvasionGold / 10000f * rsPerc;
            float material = context.expectedInvasionMaterial / 10000f * rsPerc;
            receivedInvasionGold += gold;
            receivedInvasionMaterial += material;

            BattleUI.Instance.UpdateInvasionRewardLabel();
            // 最后一战玩家胜利的话统一计入战果
            if (playerWin == true && !context.isLastBattle)
            {
                BattleUI.Instance.ShowInvasionRewardTip((int)gold, (int)material);
            }
        }

		// Waits until the drama system calls back before deciding what follows.
		yield return StartCoroutine(new CoroutineOperation(delegate(Action ac)
		{
			GameLayer.DramaSystem.TriggerDramaSystem((int)PlotSceneID.BATTLE_SCENE, ac);
		}));

        // Another wave follows only when the player won, this is not the last battle, and nothing
        // has already ended the battle through OnLevelFinished.
        bool battleContinue = !battleEnd && playerWin && !context.isLastBattle;

        yield return new WaitForSeconds(1f);

        if (battleContinue)
        {
            // Dead actors are removed and the survivors reset before the next wave's start button
            // appears.
            ResetTeam(_enemyTeam);
            ResetTeam(_playerTeam);
            SwitchWave();
        }
        else
        {
            StartCoroutine(OnLevelFinished(playerWin));
        }
    }

    private void ResetTeam(List<ActorController> actorList)
    {
        // i advances only when an actor is kept, so removals do not skip entries and survivors get
        // consecutive indices.
        for (int i = 0; i < actorList.Count; )
        {
            ActorController actor = actorList[i];
            if (actor.IsDead)
            {
                actor.Clear();
                actorList.RemoveAt(i);
            }
            else
            {
                actor.Reset();
                actor.index = i;
                i++;
            }
        }
    }

    private void OnBattleEnd(bool playerWin)
	{
		StartCoroutine(BattleEndCoroutine(playerWin));
    }

    private void SetBattleFieldBattleResultData()
    {
        // Fills final HP and rage per recorded player slot; slots past the current team size get
        // zeros. It relies on the HP array sized in PrepareForBattle.
        this._curBattleRec.m_ownTeamEngry_arraylen = this._curBattleRec.m_ownTeam_arraylen;
        this._curBattleRec.m_ownTeamEngry = new int[(int)this._curBattleRec.m_ownTeamEngry_arraylen];
        for (int i = 0; i < this._curBattleRec.m_ownTeam_arraylen; i++) {
            if(this._playerTeam == null || this._playerTeam.Count == 0) {
                this._curBattleRec.m_ownTeamHp[i] = 0;
                this._curBattleRec.m_ownTeamEngry[i] = 0;
                continue;
            }
            if (i >= this._playerTeam.Count || this._playerTeam[i] == null)
            {
                this._curBattleRec.m_ownTeamHp[i] = 0;
                this._curBattleRec.m_ownTeamEngry[i] = 0;
                continue;
            }
            this._curBattleRec.m_ownTeamHp[i] = (int)this._playerTeam[i].battleAtt.HP;
            this._curBattleRec.m_ownTeamEngry[i] = this._playerTeam[i].rageManager.Rage;
        }
    }

    private void SwitchWave()
    {
        ClearDeadBody();
    }

    private void ClearDeadBody()
    {
        foreach (var actor in EnemyTeam)
        {
            // Hides every actor still in the enemy list; the start button's callback then begins
            // the next wave through the control widget.
            actor.character.gameObject.SetActive(false);
        }
        _uiBattleController.ShowStartButton(true, () => _uiBattleController.StartBattle());
    }
    #endregion


    public bool battleEnd
    {
        get; 
        private set; 
    }

	private IEnumerator OnLevelFinished(bool win, bool draw = false)
	{
        // battleEnd is set only here, so it also blocks EndBattle and the preRound step in
        // RoundEnd.
        battleEnd = true;
        EventManager.Instance.TriggerEvent(new BattleFinishEvent());
        if(!draw)
        {
            // Unless the result is a draw, living members of the winning side play their win
            // presentation.
            List<ActorController> winTeam = win ? _playerTeam : _enemyTeam;
            foreach(ActorController act in winTeam)
            {
                if(!act.IsDead)
                {
                    act.WinPresentation();
                }
            }
        }
        
        _uiBattleController.ResetAccelerate();
        _uiBattleController.ResetAutoBattleButton();

		yield return new WaitForSeconds(1f);
        // The count of living player actors is narrowed to a byte for the context's result.
        byte livingCharCnt = (byte)_playerTeam.Where(actor => !actor.IsDead).Count();
		context.OnFinished(win, livingCharCnt);
    }

    // 行动中
    public void Action(ActorController actor)
    {
        // Buffs stay hidden until RoundEnd shows them again for the head-of-bar actor.
        EnableAttackIndicator(false);
        actor.Action();
		actor.shouldShowBuff = false;
    }

    /// <summary>
    /// 设置高亮耀斑
    /// </summary>
    /// <param name="target"></param>
    private void CanSelectTarget(ActorController target)
    {
        // Lights the target if the skill system (skill mode) or the alchemy system (spell mode)
        // accepts it for the preparing actor; outside targeting the light is turned off.
        if (IsTargeting)
        {
            var meAct = _currentPreparingActor;
            if (IsSkillUse)
            {
                if (_skillTargeting >= meAct.SkillList.Count)
                {
                    _skillTargeting = 0;
                }
                short skillID = (short)meAct.SkillList[_skillTargeting].id;
                SkillData skill = GameLayer.SkillSystem.GetSkillDataByID(skillID);
                target.character.SetMercenarySelect(GameLayer.SkillSystem.CanSelectTarget(meAct, _skillTargeting, target));
            }
            else
            {
                target.character.SetMercenarySelect(GameLayer.AlchemySystem.CanSelectTarget(meAct, target));
            }
        }
        else
        {
            target.character.SetMercenarySelect(false);
        }
    }
    #endregion

    private void ContinueGame()
    {
        // Hides the battle control widget so no further choices can be made for the running
        // action.
        _uiBattleController.Show(false, false);
    }

    private void DoAutoBattle()
    {
        // Auto battle uses the first skill on a random living enemy, drawing random indices until
        // it hits one that is not dead.
        OnSelectedSkill(0);
        int index = BattleRandom.CommonRange(0, EnemyTeam.Count);
        while (_enemyTeam[index].IsDead)
        {
            index = BattleRandom.CommonRange(0, EnemyTeam.Count);
        }
        OnSkillSelectedTarget(EnemyTeam[index]);
    }

    Character GetCharactorByIdx(int idx)
    {
        // Searches by each actor's index field rather than list position, and returns null when no
        // actor matches.
        Character ch = null;
        for (int i = 0; i < PlayerTeam.Count; i++)
        {
            if (PlayerTeam[i].index == idx)
            {
                ch = PlayerTeam[i].character;
                break;
            }
        }
        return ch;
    }
    #region Action List
    private void InitActionList()
    {
        // Every attack count restarts at 1 and the insertion flag is cleared before the bar is
        // refilled from the current speeds.
        Action<ActorController> resetActionProp = (actor) => { actor.AtkCount = 1; };
        _playerTeam.ForEach(resetActionProp);
        _enemyTeam.ForEach(resetActionProp);
        _actionBarList.Clear();
        _actionListChged = false;
        FillActionList();
    }

    private void ActionListNextTurn()
    {
        // The finished head entry is removed unless substitution already took it out.
        if (!_lastActorKickedOut)
        {
            _actionBarList.RemoveAt(0);
        }
        _actionListChged = false;

        // deadCnt starts at 1 for the normal advance and grows with each dead actor skipped at the
        // front: if the two entries after the finished head are dead, the bar moves by 3.
        int deadCnt = 1;
        while (_actionBarList.Count > 0)
        {
            if (_actionBarList[0].actor.IsDead)
            {
                _actionBar.RefreshDeadSprite(deadCnt);
                _actionBarList.RemoveAt(0);
                deadCnt++;
            }
            else
            {
                break;
            }
        }
        if (deadCnt == 1)
        {
            _actionBar.RefreshDeadSprite(deadCnt);
        }
        RefreshActionList(deadCnt);
    }

    /// <summary>
    /// 计算战斗回合数
    /// </summary>
    private void CalculateAtkRound()
    {
        // Counts only turns headed by a player actor, and none in realtime PvP, which has its own
        // scoring.
        if (!isRealtimePvp)
        {
            if (_actionBarList.Count > 0 && _actionBarList[0].actor.IsPlayerTeam)
            {
                ++ActorAtkRound;
                BattleUI.Instance.UpdateAtkRound();
            }
        }
    }

    private void FillActionList()
    {
        // Keeps at least seven upcoming turns in the queue.
        if (_actionBarList.Count < 7)
        {
            var player = _playerTeam.Select(act => act.actorBase);
            var enemy = _enemyTeam.Select(act => act.actorBase);
            // The flag is true outside realtime PvP; there it follows whether the context's team
            // code is non-zero, and it is passed through to the fill helper.
            var isRealTimePVP = true;
            if(isRealtimePvp)
            {
                isRealTimePVP = context.realtimePvpTeamCode != 0u;
            }
            BattleSystemHelper.FillActionList2(player, enemy, _actionBarList, 7, isRealTimePVP);
        }
    }

    private void RefreshActionList(int moveCnt)
    {
        // The first-battle show keeps its scripted queue, but the bar sprites still shift by the
        // number of removed entries.
        if (!isFirstBattleShow)
        {
            FillActionList();
        }
        _actionBar.RefreshSprite(moveCnt);
    }

    private IEnumerator CorpsBattleInteractiveTimer()
    {
        // Uses real time, so battle speed and pauses do not stretch the reporting window.
        float time = Time.realtimeSinceStartup;
        
        while(Time.realtimeSinceStartup - time < corpsBattleInterval)
        {
            yield return null;
        }

        if(hasAtkRound)
        {
            // Sends a non-final progress report only if the battle is neither over nor finished,
            // then clears hasAtkRound so the next RoundEnd restarts the timer.
            if(CheckBattleOver() == 0 && isCorpsBattleFinish == false)
            {
                context.SendCorpsBattleProgressToServer(null, false, 0);
            }
            hasAtkRound = false;
        }
    }

    private IEnumerator CorpsBattleTimeOut()
    {
        // Time left equals the allowed minutes times 60 minus the seconds since the personal
        // start, capped by the event's end time: 3 minutes with 40 s gone leaves 140 s, but if the
        // event ends in 100 s that is used with the all-timeout message.
        float timeoutTicker = context.corpsPointFightDuration * 60
            - (float)(this.dateTimeNow - context.CorpsPersonalBattleStartTime).TotalSeconds;
        string mentionStr = "corps_battletimeout_desc";
        TimeSpan ts = context.corpsBattleFightEndTIme.GetTimeByTimeZone() - DateTime.Now.AddSeconds(context.timeSpanServerTotalSeconds);
        if(ts.TotalSeconds < timeoutTicker)
        {
            mentionStr = "corps_battlealltimeout_desc";
            timeoutTicker = (float)ts.TotalSeconds;
        }
        DateTime startTime = this.dateTimeNow;
        while (true)
        {
            if ((float)(this.dateTimeNow - startTime).TotalSeconds > timeoutTicker)
            {
                break;
            }
            yield return null;
        }
        // At timeout, targeting is switched off so no further choices can be made.
        this.IsTargeting = false;
        // If either side is already wiped, the normal end handles the result and no box is shown.
        if(Instance.EnemyTeam.Count(actor => !actor.IsDead) == 0 || Instance.PlayerTeam.Count( actor => !actor.IsDead) == 0)
        {
            yield break;
        }
        UIManager.ShowConfirmBox(Localization.Get(mentionStr),
            UIConfirmBox.ButtonType.YES, (result) =>
            {
                // Confirming sends a final failed progress, and its callback finishes the battle
                // as a loss with no survivors.
                context.SendCorpsBattleProgressToServer(() =>
                    {
                        context.OnFinished(false, 0);
                    }, false, 1);
            });
    }
    #endregion

    #region Substitution

    public void SubstituteActorAsAction(ActorController.Team team, int actorIndex, int alternateIndex)
    {
        // Substitution counts as the turn's action, so RoundEnd is called once it has been
        // recorded.
        SubstituteActor(team, actorIndex, alternateIndex);

        if (context.recording || isRealtimePvp)
        {
            context.CollectSubstitutionInstruction(team, actorIndex, alternateIndex);
            if (isRealtimePvp)
            {
                StopRealtimePvpRoundWaiting();
                // Status is recorded for the player or for an AI enemy; for a remote enemy a
                // failed status check returns before RoundEnd, so the turn does not advance.
                if (context.realtimePvpAiEnemy || team == ActorController.Team.Player)
                {
                    context.RecordRealtimePvpStatus(3, team == ActorController.Team.Player);
                }
                else
                {
                    if (!context.VerifyRealtimePvpActionStatus())
                    {
                        return;
                    }
                }
            }
        }

        RoundEnd();
    }

    private void SubstituteActor(ActorController.Team team, int actorIndex, int alternateIndex)
    {
        List<MercenaryData> alternates;
        List<ActorController> enterAlternateTeam, exitTeam;
        Transform[] pos;

        if (team == ActorController.Team.Player)
        {
            alternates = context.playerAlternates;
            enterAlternateTeam = _playerAlternateTeam;
            exitTeam = _playerTeam;
            pos = _playerPos;
        }
        else
        {
            alternates = context.enemyAlternates;
            enterAlternateTeam = _enemyAlternateTeam;
            exitTeam = _enemyTeam;
            pos = _enemyPos;
        }

        ActorController alt = null;
        // The alternate comes from the context's list by index; an existing actor for that
        // mercenary is reused, otherwise a new one is created at the end of the alternate team.
        MercenaryData merData = alternates[alternateIndex];
        int newActorIndex = enterAlternateTeam.FindIndex(a => a.actorID == merData.BaseId);
        if (newActorIndex < 0)
        {
            var data = new BattleSelectionData()
            {
                isMercenary = true,
                actorID = merData.BaseId,
                data = merData
            };
            newActorIndex = enterAlternateTeam.Count;
            alt = InitActor(enterAlternateTeam, data, team, newActorIndex);
			// An AI-driven enemy alternate runs its AI birth hook only after its substitution
			// finishes.
			if (context.realtimePvpAiEnemy)
			{
				alt.onSubstitutionFinish += ()=>
				{
					GameLayer.AISystem.OnBirth(alt);
				};
			}
        }
        else
        {
            alt = enterAlternateTeam[newActorIndex];
        }

        #region 替代人不为空，且存活
        // A missing or dead alternate makes the call a no-op, and the team stays as it was.
        if(alt != null && !alt.IsDead)
        {
            exitTeam[actorIndex].character.gameObject.SetActive(false);
            PlaySubstitutionParticle(exitTeam[actorIndex].character.transform.position);
            alt.character.gameObject.SetActive(false);
            alt.StartSubstitution();

            // The incoming actor stays hidden for one second, then appears with a prompt and
            // finishes its substitution.
            BootScript.Instance.DelayAction(() =>
            {
                alt.character.gameObject.SetActive(true);
                string prompt = Localization.Get("warning_realtimepvp_substitution");
                alt.ShowMsg(prompt);
                alt.FinishSubstitution();
            }, 1f, false);
        }
        #endregion
        else { return; }
        context.UpdateAlternateTeam(team, actorIndex, alternateIndex);

        // The two actors trade places: the leaving actor takes the alternate slot and index, and
        // the incoming one takes the field slot and index.
        ActorController exitActor = exitTeam[actorIndex];
        exitActor.index = alternateIndex;
        exitTeam[actorIndex] = alt;

        alt.index = actorIndex;
        enterAlternateTeam[newActorIndex] = exitActor;

        exitActor.ShowCharactor(false);
        exitActor.ShowCharactorBar(false);
        alt.ShowCharactor(true);
        alt.ShowCharactorBar(true);
        PositionCharacters(team, exitTeam, pos);
        
        alt.character.ResetTransform();
        // The new actor's turn sequence starts from the current head, and its attack count
        // restarts, so its next turns are counted from now.
        alt.actionSequenceStart = _actionBarList[0].actionSequence;
        alt.AtkCount = 1;
        SubstituteActorInActionList(exitActor, alt);

        EventManager.Instance.TriggerEvent(new BattleSubstitutionEvent(exitActor));
    }

    private void PlaySubstitutionParticle(Vector3 pos)
    {
        GameObject particle = (GameObject)Instantiate(realtimePvpSubstitutionParticle);
        particle.SetActive(true);
        if (particle == null)
        {
            return;
        }
        // The effect is lifted 0.3 units above the leaving actor's position.
        pos.y += 0.3f;
        particle.transform.position = pos;
    }

    void SubstituteActorInActionList(ActorController toRemove, ActorController newActor)
    {
        // Remembers whether the removed actor was the current head, so ActionListNextTurn does not
        // remove a second entry.
        _lastActorKickedOut = _actionBarList[0].actorBase.actorID == toRemove.actorID && _actionBarList[0].actorBase.actorTeam == toRemove.actorTeam;

        // All queue entries of the leaving actor, matched by ID and team, are removed.
        _actionBarList.RemoveAll(a => a.actorBase.actorID == toRemove.actorID && a.actorBase.actorTeam == toRemove.actorTeam);

        bool bothPlayerFirst = true;
        if(isRealtimePvp)
        {
            bothPlayerFirst = (context.realtimePvpTeamCode != 0u);
        }
        // Inserts an entry for the new actor before each entry it should act ahead of, by sequence
        // or by the helper's tie-break, adding one to its attack count for each insert.
        for (int i = 0; i < _actionBarList.Count; i++)
        {
            if (newActor.actorBase.actionSequence < _actionBarList[i].actionSequence)
            {
                _actionBarList.Insert(i, new ActionBarActor(newActor.actorBase));
                newActor.AtkCount++;
            }
            else if (newActor.actorBase.actionSequence == _actionBarList[i].actionSequence)
            {
                if (BattleSystemHelper.ActionSequenceCompare(newActor.actorBase, _actionBarList[i].actorBase, bothPlayerFirst) < 0)
                {
                    _actionBarList.Insert(i, new ActionBarActor(newActor.actorBase));
                    newActor.AtkCount++;
                }
            }
        }
    }

    #endregion

    #region Realtime Pvp

    private void StartRealtimePvpRoundWaiting(bool player)
    {
        // Replays never run the countdown.
        if(context.replay)
        {
            return;
        }
        // An already running countdown is stopped first, so only one coroutine is active.
        if (_realtimePvpRoundWaiting)
        {
            StopRealtimePvpRoundWaiting();
        }
        _realtimePvpRoundWaiting = true;
        context.StartRealtimePvpRoundWaiting();
        EventManager.Instance.TriggerEvent(new RealtimePvpRoundWaitingStartEvent(player));
        // Started by name so StopRealtimePvpRoundWaiting can stop it by name.
        StartCoroutine("RealtimePvpRoundWaitingCoroutine");
    }

    private IEnumerator RealtimePvpRoundWaitingCoroutine()
    {
        // Polls the context's remaining time every frame until it runs out.
        while (context.realtimePvpRoundRemainingTime > 0)
        {
            yield return null;
        }

        // On timeout, a player who is still choosing acts automatically, and the ping restarts
        // while the game waits for the other side.
        if (IsTargeting && _currentPreparingActor.IsPlayerTeam)
        {
            DoAutoBattle();
        }
        EventManager.Instance.TriggerEvent(new RealtimePvpRoundWaitingFinishEvent(_currentPreparingActor.IsPlayerTeam));
        context.StartPing();
    }

    private void StopRealtimePvpRoundWaiting()
    {
        // Replays never start the countdown, so there is nothing to stop.
        if (context.replay == true)
        {
            return;
        }

        if (_realtimePvpRoundWaiting)
        {
            _realtimePvpRoundWaiting = false;
            context.StopRealtimePvpRoundWaiting();
            EventManager.Instance.TriggerEvent(new RealtimePvpRoundWaitingStopEvent());
            StopCoroutine("RealtimePvpRoundWaitingCoroutine");
            context.StopPing();
        }
    }
    #endregion
    #region logdeaths
    public void LogDeaths( )
    {
    }


    #endregion
}
