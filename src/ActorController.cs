/*
 * Represents one combatant in a turn-based battle and ties its stats, skills, rage, buffs and
 * targeting to its model, health bar and floating-text display. Init fills it from mercenary or
 * monster data and spawns the model, bar and text display in that order. It then applies
 * battlefield buffs, saved HP and rage, and builds AI data. Each turn Prepare plays any control
 * reaction, fires turn-start buffs and, after a delay, OnTriggerBuffFinished handles death, skips
 * a forbidden turn, or passes the actor to the battle controller's ActorPrepare. Action uses the
 * skill at CurrentSkillIdx and ends the round itself when that skill fails. Team lists and round
 * ending belong to the shared battle controller.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.GameLogic.Data;
using System;

public class ActorController
{
    public enum Status
    {
        DEAD = 0,           // dead status
        WAITING,            // end of action, waiting for next turn
        ACTION,             // doing action
    }

    public enum Team
    {
        Player = 0,
        Enemy = 1,
    }

    /// <summary>
    /// Only Init adds to this list, and it appends without clearing. CurrentSkillIdx, TakeRage and
    /// getSkillIndex all index into it.
    /// </summary>
    private readonly List<SimpleSkillData> _skillList = new List<SimpleSkillData>();
    /// <summary>
    /// InitCharacterBar binds this to the bar's rage bar and resets it. Init later overwrites Rage
    /// for battlefield or battle-type-9 data.
    /// </summary>
    private readonly RageManager _rageManager = new RageManager();
    protected Status _status = Status.WAITING;
    /// <summary>
    /// Previous target, saved by the setter so ResetSkill can restore it after an ally-targeted
    /// skill.
    /// </summary>
    private ActorController _lastTarget;
    private ActorController _target;
    /// <summary>
    /// Monster spawn effect; DiePresentation hides it and RelivePresentation shows it again.
    /// </summary>
    private GameObject _monsterBornEffect;
    /// <summary>
    /// Set to effectTimes + 1 and decremented after each monster Prepare. For example, effectTimes
    /// 2 gives 3, so the effect is destroyed after the third Prepare.
    /// </summary>
    private int _monsterBornEffectTimes;

    /// <summary>
    /// One-shot: FinishSubstitution invokes it and then sets it to null, so every subscriber is
    /// dropped after a single run.
    /// </summary>
    public event Action onSubstitutionFinish;

    public ActorController forcetarget { get; set; }
    /// <summary>
    /// The getter picks in priority order. A target on this actor's own team, set for an ally
    /// skill, always wins. Next comes forcetarget, but only while it is still in its team's
    /// on-stage list. Last comes the stored target. The setter does nothing once this actor is dead
    /// and otherwise remembers the previous target.
    /// </summary>
    public ActorController target
    {
        get
        {
            if (_target != null && _target.actorTeam == this.actorTeam)
            {
                return _target;
            }
            if (this.forcetarget != null && this.forcetarget.inOnstageTeam)
            {
                return forcetarget;
            }
            return this._target;
        }
        set
        {
            if (!IsDead)
            {
                _lastTarget = _target;
                _target = value;
            }
        }
    }
    /// <summary>
    /// Index into SkillList that Action passes to UseSkill; ResetSkill returns it to 0.
    /// </summary>
    public int CurrentSkillIdx { get; set; }
    public List<SimpleSkillData> SkillList
    {
        get { return _skillList; }
    }
    public Status currentStatus
    {
        get { return _status; }
    }
    public ActorAIData AIData { get; private set; }
    public BattleAtt battleAtt { get; private set; }
    public RageManager rageManager
    {
        get { return _rageManager; }
    }
    public BuffManager BuffManager { get; protected set; }
    public HaloManager HaloManager { get; protected set; }
    public Character character { get; private set; }
    public BattleController battleController { get; private set; }
    public CharacterBar characterBar { get; private set; }
    public int Job;
    public int Race;
    /// <summary>
    /// Slot in the team list. SelectTarget tries the same slot on the chosen team first, and Relive
    /// sends it as the command's actor id.
    /// </summary>
    public int index { get; set; }
    public int actorID { get; private set; }
    public bool isMercenary { get; private set; }
    public bool isAssist { get; private set; }
    public bool isTotem { get; private set; }
    public string HeadIcon { get; private set; }
    public Team actorTeam { get; private set; }
    public bool IsPlayerTeam
    {
        get { return actorTeam == Team.Player; }
    }

    public bool IsDead
    {
        get { return _status == Status.DEAD; }
    }
    public int AtkCount { get; set; }
    public int actionSequenceStart { get; set; }

    public MercenaryData merData { get; private set; }
    public Assets.GameLogic.Data.MonsterData monData { get; private set; }
    public int positionInTeam
    {
        get { return index; }
    }

    public bool isControlled
    {
        get
        {
            return battleAtt.isControlled;
        }
    }

    public bool shouldShowBuff
    {
        // Write-only. Does nothing before a character exists or after Clear has released it.
        set
        {
            if (this.character == null)
            {
                return;
            }
            this.character.GetComponent<BuffPresentationMgr>().shouldShowBuff = value;
        }
    }
    public ActorBase actorBase { get; private set; }
    /// <summary>
    /// In the code here, only ResetForSpell sets this flag.
    /// </summary>
    public bool init;

    public bool inOnstageTeam
    {
        // Membership is by reference in the battle controller's current team list, so an actor
        // removed from that list counts as off stage.
        get
        {
            var team = this.IsPlayerTeam ? this.battleController.PlayerTeam : this.battleController.EnemyTeam;
            return team.Contains(this);
        }
    }

    public bool substituting { get; private set; }

    /// <summary>
    /// 开始替换英雄，替换过程中不能进行采取行动
    /// </summary>
    public void StartSubstitution()
    {
        // Action code is expected to check this flag; FinishSubstitution clears it.
        this.substituting = true;
    }

    public void FinishSubstitution()
    {
        // The flag is cleared before the callback runs, so handlers see the actor as no longer
        // substituting.
        this.substituting = false;
        if (this.onSubstitutionFinish != null)
        {
            this.onSubstitutionFinish();
            this.onSubstitutionFinish = null;
        }
    }


    /// <summary>
    /// 重置英雄（复制给符咒使用）
    /// </summary>
    public void ResetForSpell(ActorController actorController)
    {
        // Builds a minimal actor on the given actor's team with id 9999 and mercenary data made
        // from that id. No character, bar, skills or buff manager are created, so only battleAtt,
        // AIData and team-based lookups are usable.
        this.init = true;
        this.battleController = BattleController.Instance;
        this.actorTeam = actorController.actorTeam;

        this.actorID = 9999;
        this.isMercenary = true;
        this.isAssist = false;
        this.isTotem = false;

        var data = new MercenaryData(9999, false);
        this.battleAtt = new BattleAtt(this, data);

        this.AIData = new ActorAIData(this);
    }

    public void SetTeam(Team team)
    {
        actorTeam = team;
    }

    public int getSkillIndex(int skillId)
    {
        // Returns the list position of the first skill with this id, or -1 when none matches.
        var ss = this.SkillList.Find(skill => skill.id == skillId);
        if (ss == null)
            return -1;  
        return this.SkillList.IndexOf(ss);
    }

    /// <summary>
    /// Must run before any turn logic; the order of the steps below matters because each spawned
    /// part depends on the previous one.
    /// </summary>
    public void Init(BattleController battle, BattleSelectionData data, Team team, int index, bool batleField = false)
    {
        #region setup
        this.battleController = battle;
        this.index = index;
        this.actorTeam = team;
        this.actorID = data.actorID;
        this.isMercenary = data.isMercenary;
        this.isAssist = data.isAssist;
        this.actorBase = new ActorBase(this);
        #endregion

        if (this.isMercenary)
        {
            // Mercenary skills are kept only when both id and level are positive. Each skill's
            // rage cost is read from the skill system's table.
            this.Job = data.data.Job;
            this.Race = data.data.Race;
            this.isTotem = false;
            this.HeadIcon = data.data.headIcon;
            this.merData = data.data;
            this.battleAtt = new BattleAtt(this, data.data);
            this.InitCharacter(data.data.appearance);
            foreach (var skill in data.data.SkillList)
            {
                if (skill.id > 0 && skill.level > 0)
                    this._skillList.Add(new SimpleSkillData() { id = skill.id, level = skill.level, rage = GameLayer.SkillSystem.GetSkillDataByID(skill.id).rage });
            }

        }
        else
        {
            // Monster data is looked up by actorID. Every positive skill id is added at level 1.
            var monData = GameLayer.BattleSystem.GetMonsterDataByID(actorID);
            this.monData = monData;
            this.Job = monData.job;
            this.Race = monData.race;
            // Any non-zero isTotem value counts as a totem.
            this.isTotem = monData.isTotem != 0;
            this.HeadIcon = monData.headIcon;
            this.battleAtt = new BattleAtt(this, monData);
            this.InitCharacter(monData.appearance);
            foreach (var skillId in monData.skill)
            {
                if (skillId > 0)
                    this._skillList.Add(new SimpleSkillData() { id = skillId, level = 1, rage = GameLayer.SkillSystem.GetSkillDataByID(skillId).rage });
            }
            // Only monsters get a spawn effect, and it mounts on the character created just above.
            this.LoadBornEffect(monData);
        }
        // The bar needs the character's layer, the text display follows the bar, and the buff
        // manager must exist before the battlefield buffs below are added.
        this.InitCharacterBar();
        this.InitNumerialInfo();
        this.InitBuffManager();

        if (batleField)
        {
            AttrChangeMerData[] attrChangeDatas;
            // Player actors receive every battlefield buff and use the player attribute list;
            // enemies use the enemy attribute list and get no buffs here.
            if (this.IsPlayerTeam)
            {
                var buffInfos = this.battleController.context.battleFieldBuffInfoList;
                foreach (var buff in buffInfos)
                {
                    BuffManager.AddBuff(buff.m_nBuffId, this);
                }
                attrChangeDatas = this.battleController.context.battleFieldStateChangeMerDatas;
            }
            else
            {
                attrChangeDatas = this.battleController.context.battleFieldEnemyStateChangeDatas;
            }

            // Runs after the buffs so MaxHP already includes their changes.
            this.battleAtt.HP = this.battleAtt.MaxHP;// 由buff决定初始血量
            AttrChangeMerData attrChangeData = null;
            if (attrChangeDatas != null)
            {
                for (int i = 0, len = attrChangeDatas.Length; i < len; i++)
                {
                    var changeData = attrChangeDatas[i];
                    // The first entry whose id matches this actor wins; later duplicates are
                    // ignored.
                    if (changeData.m_nMerId == data.actorID)
                    {
                        attrChangeData = changeData;
                        break;
                    }
                }

                if (attrChangeData != null)
                {
                    // Base HP from the source data, not the buff-adjusted MaxHP, so the stored HP
                    // is read as a share of the base value.
                    var maxHp = merData != null ? merData.HP : monData.hp;
                    this.rageManager.Rage = attrChangeData.m_nMerAnger;
                    this.rageManager.UpdateUi();
                    // Stored HP is capped at base HP, then scaled to the current MaxHP. For
                    // example, MaxHP 1200, base 1000 and stored 500 give 1200 * 500 / 1000 = 600.
                    // A stored value of 1500 is capped to 1000, which gives the full 1200.
                    this.battleAtt.HP = this.battleAtt.MaxHP * Math.Min(attrChangeData.m_nMerHp, maxHp) / maxHp;
                }
            }
        }

        // In battle type 9, enemy HP and rage come from per-enemy data matched by id and slot. An
        // enemy with HP at or below zero gets no rage and is marked dead at once by CheckBornDie.
        if (battleController.context.battleType == 9 && team == Team.Enemy)
        {
            var d = battleController.context.GetCorpsEnemyDataById(data.actorID, index);
            battleAtt.HP = d.m_nEnemyHP;
            this.rageManager.Rage = battleAtt.HP <= 0 ? 0 : d.m_nEnemyAnger;
            this.CheckBornDie();
        }

        // The bar and rage display are refreshed, and AI data is built, only after every HP and
        // rage override above.
        this.UpdateHP();
        this.UpdateRage();
        this.AIData = new ActorAIData(this);
    }
    public void InitCharacterIcon()
    {
        this.battleController._uiBattleController.InitCharacterIcon(this);
    }

    public void PositionCharacterBar()
    {
        // Places the bar at the character's foot anchor, shifted 0.5 along negative z.
        var position = this.character.anchorFoot.position;
        position.z -= 0.5f;
        this.characterBar.transform.position = position;
    }

    private void InitNumerialInfo()
    {
        // Parented to the HUD root, yet follows the character bar 30 units above it, so
        // characterBar must already be set. It stays active even when off-screen.
        var prefab = ResourceMgr.Load<GameObject>("Prefabs/UI/NumerialInfo");
        var go = NGUITools.AddChild(UIManager.HUDRoot, prefab);
        this._numerialInfo = go.GetComponent<NumerialInfo>();

        var uiFollowTarget = NGUITools.AddMissingComponent<UIFollowTarget>(go);
        uiFollowTarget.target = this.characterBar.transform;
        uiFollowTarget.disableIfInvisible = false;
        uiFollowTarget.offset = new Vector2(0, 30);
        uiFollowTarget.ResetCamera();
    }

    private void LoadBornEffect(MonsterData monData)
    {
        // Destroys any earlier effect so a repeated Init does not leave two.
        if (this._monsterBornEffect)
        {
            GameObject.Destroy(this._monsterBornEffect);
        }

        // An empty path or a failed load leaves the effect unset and the countdown unchanged.
        if (!string.IsNullOrEmpty(monData.bornEffect))
        {
            var effect = ResourceMgr.Load<GameObject>(monData.bornEffect);
            if (effect == null)
            {
                return;
            }
            this._monsterBornEffect = GameObject.Instantiate(effect) as GameObject;
            var presentation = _monsterBornEffect.GetComponent<BuffPresentation>();
            if (presentation)
            {
                presentation.Mount(this.character);
            }
            _monsterBornEffectTimes = monData.effectTimes + 1;
        }
    }

    private void ReduceBornEffectTimes()
    {
        // Only the decrement that lands exactly on zero destroys the effect; later decrements go
        // negative and do nothing.
        this._monsterBornEffectTimes--;
        if (this._monsterBornEffectTimes == 0 && this._monsterBornEffect)
        {
            GameObject.Destroy(this._monsterBornEffect);
        }
    }

    private NumerialInfo _numerialInfo;

    private void InitCharacter(string res)
    {
        UnityEngine.Object character = null;
        if (character == null)
        {
            // If the resource fails to load, character stays null, and later steps that read it
            // depend on it existing.
            character = ResourceMgr.Load<UnityEngine.Object>(res);
        }
        if (character)
        {
            GameObject go = GameObject.Instantiate(character) as GameObject;
            go.transform.parent = this.battleController.transform;

            // Layer 12 is then copied to the bar root and the bar in InitCharacterBar.
            NGUITools.SetLayer(go, 12);
            this.character = go.GetComponent<Character>();
            this.character.InitHost(this, this.battleController);
        }
    }

    private void InitCharacterBar()
    {
        NGUITools.SetLayer(this.battleController.characterBarRoot, this.character.gameObject.layer);

        // An enemy monster with a non-zero SpecialBloodBar uses the single shared boss bar. Every
        // other actor gets its own bar instance.
        if (!IsPlayerTeam && this.monData != null && this.monData.SpecialBloodBar != 0)
        {
            this.characterBar = BattleUI.Instance.bossBar;
            BattleUI.Instance.ShowBossCharactorBar(true);
        }
        else
        {
            var prefab = ResourceMgr.Load<GameObject>("Prefabs/Battle/CharacterBar");
            var go = NGUITools.AddChild(this.battleController.characterBarRoot, prefab);
            NGUITools.SetLayer(go, this.character.gameObject.layer);
            this.characterBar = go.GetComponent<CharacterBar>();

            var trans = this.characterBar.transform;
            // Scales the UI prefab down to world size beside the model.
            trans.localScale = new Vector3(0.006f, 0.006f, 0.006f);

            // Copies only the camera's Y rotation, so the bar turns with the view horizontally but
            // stays upright.
            var billboard = NGUITools.AddMissingComponent<SyncTargetTransform>(go);
            billboard._target = Camera.main.transform;
            billboard._syncPosition = false;
            billboard._syncRotationX = false;
            billboard._syncRotationY = true;
            billboard._syncRotationZ = false;

            go.name = go.name + this.character.name;

        }

        this.characterBar.Init(this, this.battleController);
        this._rageManager.Initialize(this.characterBar.rageBar);
        // Binds rage to this bar and resets it. Init's later rage overrides depend on running
        // after this.
        this._rageManager.Reset();
    }

    private void InitBuffManager()
    {
        // Existing managers are kept, so calling Init again keeps their current buffs and halos.
        if (BuffManager == null)
        {
            this.BuffManager = new BuffManager(this);
        }
        if (this.HaloManager == null)
        {
            this.HaloManager = new HaloManager(this);
        }
    }

    private void OnTriggerBuffFinished()
    {
        // A dead actor clears the skill UI, plays its death presentation and resets rage. If a
        // death skill is triggered, this path returns without ending the round.
        if (IsDead)
        {
            this.battleController._uiBattleController.ShowSkills(null);

            if (battleController.isRealtimePvp)
            {
                battleController.context.RecordRealtimePvpStatus(0, IsPlayerTeam);
            }
            DiePresentation();
            _rageManager.Reset();
            if (GameLayer.SkillSystem.TriggerDeadSkill(this, true))
            {
                return;
            }
            battleController.RoundEnd();
        }
        else if (battleAtt.ActionFobidden)
        {
            if (battleController.isRealtimePvp)
            {
                battleController.context.RecordRealtimePvpStatus(0, IsPlayerTeam);
            }
            this.TriggerBuffManager(2);
            battleController.RoundEnd();
        }
        else
        {
            // Otherwise the battle controller takes over this actor's turn.
            this.battleController.ActorPrepare(this);
        }
    }

    public bool CopyMercenary(ActorController source, Team team, int index)
    {
        // Only mercenaries with data can be copied; otherwise nothing changes and false is
        // returned.
        if (!source.isMercenary)
        {
            return false;
        }
        var mer = source.merData;
        if (mer == null)
        {
            return false;
        }
        var data = new BattleSelectionData();
        data.actorID = source.actorID;
        data.isMercenary = true;
        data.data = mer;
        // The copy runs Init without the battlefield flag, so the source's battlefield buffs and
        // saved HP are not applied. isAssist stays false.
        this.Init(source.battleController, data, team, index);
        return true;
    }

    public void ResetSkill()
    {
        this.CurrentSkillIdx = 0;
        // Undoes an ally-targeted skill's retarget by returning to the previous target.
        if (_target != null && _target.actorTeam == this.actorTeam)
        {
            _target = _lastTarget;
        }
    }

    public void Action()
    {
        ActorController targetActor = null;
        // A chaotic actor attacks a living teammate other than itself. With one candidate, that
        // one is chosen. With more, a 50/50 roll picks the first or second in list order. For
        // example, [dead A, B, C, D] gives candidates B, C, D, and D is never chosen.
        if (this.battleAtt.Chaos)
        {
            var team = this.GetOwnTeam();
            List<ActorController> leaveActors = new List<ActorController>();
            for (int i = 0; i < team.Count; i++)
            {
                if (this == team[i])
                {
                    continue;
                }
                if (team[i].IsDead)
                {
                    continue;
                }
                leaveActors.Add(team[i]);
            }
            if (leaveActors.Count > 0)
            {
                if (leaveActors.Count == 1)
                {
                    targetActor = leaveActors[0];
                }
                else
                {
                    var d = BattleRandom.CommonRange(0, 1f);
                    if (d < 0.5f)
                    {
                        targetActor = leaveActors[0];
                    }
                    else
                    {
                        targetActor = leaveActors[1];
                    }
                }
            }
        }

        if (targetActor == null)
        {
            // Without chaos, or with no living teammate, the normal target rules apply.
            targetActor = target;
        }
        var player = GameLayer.SkillSystem.CurBattle.skillPlayer;
        var channel = player.CreateChannel();
        var result = GameLayer.SkillSystem.UseSkill(this, targetActor, CurrentSkillIdx, channel);
        if (battleController.isRealtimePvp)
        {
            if (!battleController.context.realtimePvpAiEnemy && !this.IsPlayerTeam)
            {
                // For a non-AI remote enemy, a failed status check returns early, skipping round
                // end, channel playback and trigger 2.
                if (!battleController.context.VerifyRealtimePvpActionStatus())
                {
                    return;
                }
            }
            else
            {
                // Other actors record action status 2 for real-time PvP.
                battleController.context.RecordRealtimePvpStatus(2, IsPlayerTeam);
            }
        }
        if (!result)
        {
            // If the skill could not be used, the round ends here. On success, the played channel
            // is allowed to end the round.
            battleController.RoundEnd();
        }
        else
        {
            channel.TriggerRoundEndEnable(true);
            channel.Play();
        }
        // Trigger 2 fires on every path except the early PvP return.
        TriggerBuffManager(2);
    }

    public virtual bool SelectTarget()
    {
        List<ActorController> team = null;
        // With no target or an enemy target the choice is made from the enemy team; with an ally
        // target it is made from this actor's own team.
        if (target == null || target.actorTeam != actorTeam)
            team = GetTargetTeam();
        else
            team = GetOwnTeam();

        // The slot matching this actor's index is preferred if alive; otherwise the first living
        // member is chosen. Returns false only when every member is dead, leaving target
        // unchanged.
        if (index < team.Count && !team[index].IsDead)
        {
            target = team[index];
            return true;
        }
        else
        {
            for (int i = 0; i < team.Count; i++)
            {
                if (!team[i].IsDead)
                {
                    target = team[i];
                    return true;
                }
            }
        }
        return false;
    }

    public void RelivePresentation()
    {
        // Plays the revive animation, refreshes the action bar and HP display, and shows the spawn
        // effect hidden by DiePresentation.
        character.PlayAction(Character.Action.Relive);

        battleController._actionBar.RefreshSprite(0);
        UpdateHP();

        if (this._monsterBornEffect)
        {
            this._monsterBornEffect.SetActive(true);
        }
    }

    public void Relive(SkillContext context, float factor)
    {
        // HP is a share of MaxHP. For example, factor 0.3 and MaxHP 2000 give 600. A result below
        // 1 aborts, and the actor stays dead.
        var hp = factor * battleAtt.MaxHP;
        if (hp < 1)
        {
            return;
        }
        battleAtt.SetHP(hp);
        var player = GameLayer.SkillSystem.CurBattle.skillPlayer;
        var channel = player.CreateChannel();
        var com = new SkillPlayer.Command();
        com.type = SkillPlayer.CommandType.Relive;
        // Team and slot are sent as bytes in the command.
        com.teamID = (byte)actorTeam;
        com.actorID = (byte)index;
        com.hp = hp;
        channel.AddCommand(com);
        var parent = context != null ? context.PlayChannel : null;
        // Inside a skill, the revive plays at the end phase of that skill's channel; otherwise it
        // plays at once.
        if (parent != null)
        {
            parent.BindChannel(channel, SkillPlayer.Phase.End);
        }
        else
        {
            channel.Play();
        }
        // The status change comes after the command is queued, so the actor counts as alive from
        // this call on.
        this._status = Status.WAITING;
    }

    public virtual void Prepare()
    {
        // Silent counts as controlled here, which lengthens the delay and plays the hit reaction,
        // but only ActionFobidden makes OnTriggerBuffFinished skip the turn.
        var controlled = this.battleAtt.CheckBuffStatus((int)BuffStatusType.Stunned) ||
                         this.battleAtt.CheckBuffStatus((int)BuffStatusType.Frozen) ||
                         this.battleAtt.CheckBuffStatus((int)BuffStatusType.Silent);

        var hit = false;

        var forbidden = battleAtt.ActionFobidden;
        if (forbidden || controlled)
        {
            character.PlayAction(Character.Action.Attacked);
            hit = true;
        }
        // Trigger 0 is the turn-start trigger, fired before the delay.
        TriggerBuffManager(0);

        // Delays are 2 seconds when forbidden, 1 when only controlled, and 0 otherwise.
        var duration = 0f;
        if (forbidden)
        {
            duration = 2f;
        }
        else if (controlled)
        {
            duration = 1f;
        }
        BootScript.Instance.DelayAction(() =>
        {
            OnTriggerBuffFinished();
            if (!isMercenary)
            {
                // Monster spawn-effect countdowns advance once per prepared turn.
                ReduceBornEffectTimes();
            }
        }, duration);
    }

    private void DropItem()
    {
        // Only monsters drop items.
        if (!isMercenary)
        {
            battleController.DropItem(this);
        }
    }

    public void TriggerBuffManager(int trigger)
    {
        // Buffs are triggered before halos, with the same code. This class uses 0 at turn start
        // and 2 after acting or skipping.
        this.BuffManager.Trigger(trigger);
        this.HaloManager.Trigger(trigger);
    }

    public void ClearEndBuff()
    {
        this.BuffManager.ClearEndBuff();
    }

    public void UpdateHP()
    {
        // Does nothing until both the bar and the stats exist.
        if (characterBar != null && battleAtt != null)
        {
            characterBar.MaxHP = battleAtt.MaxHP;
            characterBar.CurHP = battleAtt.HP;
        }
    }

    public void ShowCharactor(bool show)
    {
        character.gameObject.SetActive(show);
    }

    public void ShowCharactorBar(bool show)
    {
        characterBar.gameObject.SetActive(show);
    }

    public List<ActorController> GetTargetTeam()
    {
        // Returns the controller's live lists, not copies, so changes to them show up here.
        if (actorTeam == Team.Player)
            return battleController.EnemyTeam;
        else
            return battleController.PlayerTeam;
    }

    public List<ActorController> GetOwnTeam()
    {
        if (actorTeam == Team.Player)
            return battleController.PlayerTeam;
        else
            return battleController.EnemyTeam;
    }

    public void UpdateRage()
    {
        _rageManager.UpdateUi();
    }

    public bool TakeRage(int skillIdx)
    {
        // Returns false without spending rage for an index out of range or a skill missing from
        // the table.
        if (skillIdx < 0 || skillIdx >= SkillList.Count)
        {
            return false;
        }
        var skill = GameLayer.SkillSystem.GetSkillDataByID(SkillList[skillIdx].id);
        if (skill == null)
        {
            return false;
        }
        // A special skill used while a NonCost value is set that is not this skill's id stops the
        // DoNotConsume effect and succeeds without spending rage.
        if (skill.isSpec != 0 && battleAtt.NonCost > 0 && SkillList[skillIdx].id != battleAtt.NonCost)
        {
            this.BuffManager.StopBuffByEffect((int)_EffectType.DoNotConsume, 0);
            return true;
        }
        // Otherwise the full cost is deducted only if affordable. For example, rage 80 and cost 50
        // leave 30 and return true; rage 40 returns false and rage stays unchanged.
        if (rageManager.Rage >= skill.rage)
        {
            rageManager.Rage -= skill.rage;
            return true;
        }
        return false;
    }

    #region ActorController NumInterInfo Implementation
    /// <summary>
    /// 显示行动时的BUFF文本
    /// </summary>
    /// <param name="buffType"></param>
    public void ShowActionBuffText(BuffConcreteType buffType)
    {
        this._numerialInfo.ShowActionBuffText(buffType);
    }

    /// <summary>
    /// 显示buff文字提示，根据buff类型
    /// </summary>
    /// <param name="buffType"></param>
    /// <param name="attrType">如果buffType为攻防提升、降低类型，此参数有意义</param>
    public void ShowBuffText(BuffConcreteType buffType, AttrType attrType = AttrType.PhyAtk)
    {
        this._numerialInfo.SetBuffText(buffType, attrType);
    }

    /// <summary>
    /// 显示符咒显示
    /// </summary>
    /// <param name="type"></param>
    /// <param name="msg"></param>
    public void ShowSpellText(BuffConcreteType type, string msg)
    {
        this._numerialInfo.ShowSpellText(type, msg);
    }

    /// <summary>
    /// 显示BUFF数值，根据已增加or已减少，根据不同类型的BUFF
    /// </summary>
    /// <param name="buffType"></param>
    /// <param name="numType"></param>
    /// <param name="num"></param>
    public void ShowBuffNum(BuffConcreteType buffType, BuffNumType numType, int num)
    {
        this._numerialInfo.SetBuffNum(buffType, numType, num);
    }

    /// <summary>
    /// 显示免疫buff文字
    /// </summary>
    /// <param name="buffStatusType"></param>
    public void ShowAntiBuffStatusText(BuffStatusType buffStatusType)
    {
        this._numerialInfo.SetAntiBuffStatusText(buffStatusType);
    }

    /// <summary>
    /// 显示通过技能加血or掉血数值
    /// </summary>
    /// <param name="type"></param>
    /// <param name="num"></param>
    public void ShowNumerialInfo(NumerialInfo.Type type, int num = 0)
    {
        this._numerialInfo.SetInfo(type, num);
    }
    public void ShowMsg(string msg)
    {
        // Substitution messages go through the same floating-text display.
        this._numerialInfo.ShowHeroSubstitution(msg);
    }
    #endregion

    public void CheckBornDie()
    {
        // Marks the actor dead at spawn and poses the animator as dead, without the death
        // presentation, drops or death skills.
        if (battleAtt.HP <= 0)
        {
            _status = Status.DEAD;
            character._animator.SetBool("Dead", true);
        }
    }

    public void Die(SkillContext context)
    {
        // Guard values are read first and decide whether the actor revives at the end.
        var isGuard = battleAtt.Guard;
        var rate = battleAtt.GuardRate;
        this.AIData.OnDie();
        _status = Status.DEAD;
        BootScript.Instance.DelayActionForFrames(() =>
        {
            // Status buffs are stopped one frame later rather than at once.
            BuffManager.StopBuffType((int)BuffTypeEnum.STATUS);
        }, 1);
        ResetSkill();
        // Written to the field directly because the target setter ignores changes once the actor
        // is dead.
        this._target = null;
        if (isGuard)
        {
            // The guard rate is the revive factor, so a rate giving under 1 HP leaves the actor
            // dead.
            Relive(context, rate);
        }
    }

    public void DiePresentation()
    {
        character.PlayAction(Character.Action.Die);
        // Monsters drop items; the spawn effect is hidden until RelivePresentation.
        DropItem();
        if (this._monsterBornEffect)
        {
            this._monsterBornEffect.SetActive(false);
        }
    }

    public void WinPresentation()
    {
        character.PlayAction(Character.Action.Win);
    }

    public void Reset()
    {
        // Clears battle-end buffs, undoes ally targeting and starts AI data fresh for the next
        // battle.
        this.BuffManager.BattleEndClear();
        ResetSkill();
        AIData = new ActorAIData(this);
    }

    public void Clear()
    {
        // The objects are deactivated rather than destroyed, and their references are dropped, so
        // calls that use character or characterBar need a new Init.
        characterBar.gameObject.SetActive(false);
        characterBar = null;
        character.gameObject.SetActive(false);
        character = null;
        if (this._numerialInfo)
        {
            this._numerialInfo.gameObject.SetActive(false);
            this._numerialInfo = null;
        }
    }

    public override string ToString()
    {
        // Shows head icon, slot and attack speed.
        return "{" + HeadIcon + "," + index + "," + battleAtt.AtkSPD + "}";
    }
}
