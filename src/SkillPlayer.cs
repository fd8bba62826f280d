/*
 * Turns a battle skill's result into timed presentation for that skill. A Channel collects
 * Commands through AddCommand; Play then starts a prefab-based presentation for each Spell or
 * Skill command and passes the channel itself to it. Each effect command (damage, heal, miss,
 * death and so on) becomes a closure queued by phase: Start closures run at once, while Hit and
 * End closures wait for HandleHit or HandleOneHit and for HandleEnd. Channels form a singly linked
 * chain through _next, and BindChannel makes a later channel's Play one of the tail's queued
 * actions. When the last channel in the chain ends, the round-end flag decides between
 * ResetSpellAction and RoundEnd.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Assets.GameLogic.Data;
public class SkillPlayer : MonoBehaviour
{
    /// <summary>
    /// Play has no branch for CommonPresentation or MAX, so commands of those types are only passed
    /// to AddSkillActionRecord.
    /// </summary>
    public enum CommandType
    {
        PhysicalDamage = 0,
        MagicalDamage = 1,
        PhysicalDamage_Critical = 2,
        MagicalDamage_Critical = 3,
        RateDamage = 4,
        RateDamage_Critical = 5,
        Heal = 6,
        Status = 7,
        Skill = 8,
        Miss = 9,
        Dead = 10,
        CommonPresentation = 11,
        Relive = 12,
        ImmunePhysical = 13,
        ImmuneMagical = 14,
        Reflect = 15,
        VJue = 16,
        ClearBuff = 17,
        ImmAtk = 18,
        Spell = 19,
        MAX,
    }

    /// <summary>
    /// Command.teamID is compared against Player only, so 0 selects PlayerTeam and any other byte
    /// selects EnemyTeam.
    /// </summary>
    public enum TeamID
    {
        Player = 0,
        Enemy
    }

    /// <summary>
    /// InqueueAction runs Start closures at once and stores Hit and End closures; it has no branch
    /// for AfterHit, so an action given that phase is neither run nor stored.
    /// </summary>
    public enum Phase
    {
        Start = 0,
        Hit,
        AfterHit,
        End,
    }
    /// <summary>
    /// One effect or presentation step; Play reads the fields differently per type and may run its
    /// closures after the command list has been cleared.
    /// </summary>
    public class Command
    {
        public CommandType type;
        public Phase phase;
        public byte teamID;
        /// <summary>
        /// Index into the team list chosen by teamID; an index outside that list throws when Play
        /// looks it up.
        /// </summary>
        public byte actorID;
        /// <summary>
        /// Encoded slots across both teams, decoded by ParseTargetData; out-of-range slots are
        /// skipped there.
        /// </summary>
        public List<int> targets = new List<int>();
        /// <summary>
        /// Shown amount for effect commands; for Skill it is the skill ID and for Spell the spell
        /// ID.
        /// </summary>
        public int number;
        /// <summary>
        /// SetHPUI writes this as the target's absolute HP, and a value of 0 or less also plays
        /// death; Relive additionally shows it, truncated to int, as a Guard number.
        /// </summary>
        public float hp;//目标物血量减少与此字段有关
    }
    public static Channel currentPlayingChannel
    {
        get;
        private set;
    }
    public class Channel
    {
        /// <summary>
        /// Filled by AddCommand and emptied at the end of Play or by CleanUp.
        /// </summary>
        private readonly List<Command> _commandList = new List<Command>();
        /// <summary>
        /// Closures waiting for the hit point, run in insertion order by HandleHit (all) or
        /// HandleOneHit (one per call).
        /// </summary>
        private readonly List<Action> _hitActions = new List<Action>();
        private readonly List<Action> _endActions = new List<Action>();
        /// <summary>
        /// Read only by the channel whose _next is null when HandleEnd runs.
        /// </summary>
        private bool _triggerRoundEnd = false;
        private bool _hasEnd = false;
        /// <summary>
        /// Next channel in the chain; BindChannel always appends at the tail, never between
        /// existing links.
        /// </summary>
        private Channel _next = null;
        private List<Action> _afterActions = new List<Action>();
        /// <summary>
        /// Sets the flag on this channel and every channel already linked after it, so the eventual
        /// tail sees it; a channel bound after this call keeps its own value.
        /// </summary>
        public void TriggerRoundEndEnable(bool trigger)
        {
            Channel chan = this;
            chan._triggerRoundEnd = trigger;
            while (chan._next != null)
            {
                chan = chan._next;
                chan._triggerRoundEnd = trigger;
            }
        }

        /// <summary>
        /// 处理命中时的信道事件
        /// </summary>
        public void HandleHit()
        {
            // Runs every queued hit closure in order, then clears the list and returns the camera
            // to its top view.
            foreach (var hitAction in _hitActions)
            {
                hitAction();
            }
            // Clearing here stops HandleMissingHit from running the same closures again at the
            // end.
            _hitActions.Clear();
            BattleController battle = GameLayer.SkillSystem.CurBattle;
            battle.battleCameraController.RecoverToTop();
        }

        /// <summary>
        /// Runs only the oldest queued hit closure and removes it afterwards; unlike HandleHit it
        /// leaves the camera as it is.
        /// </summary>
        public void HandleOneHit()
        {
            if (_hitActions.Count > 0)
            {
                var hitAction = _hitActions[0];
                hitAction();
                _hitActions.RemoveAt(0);
            }
        }

        /// <summary>
        /// Called only from HandleEnd.
        /// </summary>
        void HandleMissingHit()
        {
            //当技能出现命令没有hit点时，将直接执行所有hit事件
            if (_hitActions.Count > 0)
                HandleHit();
        }

        /// <summary>
        /// 处理完成后的信道事件
        /// </summary>
        public void HandleEnd()
        {
            // Hit closures still queued, for example when HandleOneHit was called fewer times than
            // closures were added, run before the end closures, so HP and numbers are applied
            // first.
            HandleMissingHit();//没有命中点直接执行命中事件
            // End closures can include a bound channel's Play, so the next channel starts here,
            // before AtkEnd is called.
            foreach (var endAction in _endActions)
            {
                endAction();
            }
            _endActions.Clear();
            BattleController battle = GameLayer.SkillSystem.CurBattle;
            battle.battleCameraController.RecoverToTop();
            //当前技能的所有命令执行完毕后，进入下一步
            if (_next == null)//到此战斗技能动作需要退出
            {
                GameLayer.SkillSystem.CurBattle.AtkEnd();
                if (!_triggerRoundEnd)
                {
                    GameLayer.SkillSystem.CurBattle.ResetSpellAction();
                }
                else
                {
                    GameLayer.SkillSystem.CurBattle.RoundEnd();
                }
            }
            else
            {
                GameLayer.SkillSystem.CurBattle.AtkEnd();
            }
        }
        /// <summary>
        /// 清理命令列表
        /// </summary>
        public void CleanUp()
        {
            // Clears only the commands; queued hit and end closures and the _next link stay in
            // place.
            _commandList.Clear();
        }

        public void AddCommand(Command cmd)
        {
            _commandList.Add(cmd);
        }

        /// <summary>
        /// Walks to the tail, links guest there and queues guest.Play on the tail's phase. For
        /// example, A.BindChannel(B, Hit) then A.BindChannel(C, End) gives A→B→C: B plays when A's
        /// hit closures run, and C plays when B's end closures run, because B was the tail at the
        /// time.
        /// </summary>
        public void BindChannel(Channel guest, Phase phase)
        {
            Channel chan = this;
            while (chan._next != null)
            {
                chan = chan._next;
            }
            chan._next = guest;

            foreach (var cmd in _commandList)
            {
                BattleController battle = GameLayer.SkillSystem.CurBattle;
                List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                ActorController actor = actors[(int)cmd.actorID];
                if (actor.IsPlayerTeam && actor.merData.BaseId == 8 && phase == Phase.End)
                {
                }
            }

            // The closure goes on the tail, not on this channel; with Phase.Start the guest plays
            // immediately, inside this call.
            chan.InqueueAction(phase, () =>
            {
                guest.Play();
            });
        }

        /// <summary>
        /// 播放当前信道的所有命令
        /// </summary>
        public void Play()
        {
            // Resolved once per Play and captured by the queued closures, which may run later.
            BattleController battle = GameLayer.SkillSystem.CurBattle;
            //没有命令时，直接执行通道执行完成后的事件,否则角色会一直等待
            if (_commandList.Count == 0)
            {
                // With no commands, nothing would ever call HandleEnd, so it is called here to let
                // the chain and the battle move on.
                HandleEnd();
                return;
            }

            // Target slots are decoded now, but most effects run later inside closures that
            // capture the decoded lists and the command.
            for (int i = 0; i < _commandList.Count; i++)
            {
                var cmd = _commandList[i];
                // cmd.number is a spell ID, mapped to SpellData, then to its skill row, whose
                // prefab names the asset under SpellPresentation/.
                if (cmd.type == CommandType.Spell)//播放出招立画面
                {
                    int spellId = cmd.number;
                    List<ActorController> targetList = ParseTargetData(cmd.targets);
                    SpellData spellData = GameLayer.AlchemySystem.GetSpellDataById(spellId);
                    SkillData skillTable = GameLayer.SkillSystem.GetSkillDataByID(spellData.skillId);

                    //获取 Prefab
                    string url = "SpellPresentation/" + skillTable.prefab;
                    GameObject go = null;
                    GameObject goTemplate = ResourceMgr.Load<GameObject>(url);
                    // A prefab that fails to load falls back to SpellTest, so a missing asset
                    // still gives a presentation that can drive the channel.
                    if (goTemplate == null)
                        goTemplate = ResourceMgr.Load<GameObject>("SpellPresentation/SpellTest");
                    go = GameObject.Instantiate(goTemplate) as GameObject;

                    SpellPresentation spellPre = go.GetComponent<SpellPresentation>();
                    //获取受击敌人数量
                    List<Character> hitCharacterList = new List<Character>();
                    // Rage is updated here, straight away, for living player-team targets rather
                    // than in a phase closure.
                    foreach (var target in targetList)
                    {
                        hitCharacterList.Add(target.character);
                        //执行打击反馈 怒气
                        if (target.IsPlayerTeam && !target.IsDead)
                        {
                            target.UpdateRage();
                        }
                    }
                    InqueueAction(Phase.Hit, () => {
                        for (int k = 0; k < targetList.Count; k++)
                        {
                            ActorController target = targetList[k];
                        }
                    });
                    // The first decoded target is the presentation's main target; if
                    // ParseTargetData kept no targets, this indexing throws.
                    spellPre.Play(targetList[0].character, hitCharacterList, this);//第一个目标
                }
                else if (cmd.type == CommandType.Skill)//播放技能演出
                {
                    // The caster comes from teamID and actorID, and cmd.number is the skill ID.
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    int skillID = cmd.number;
                    List<ActorController> targets = ParseTargetData(cmd.targets);//数据包中保存的都是每个目标队伍总列表中的位置
                    // Gives the caster's character a reference back to this channel.
                    actor.character.curPlayChannel = this;
                    SkillData skillTable = GameLayer.SkillSystem.GetSkillDataByID(skillID);
                    {
                        string url = "SkillPresentation/" + skillTable.prefab;
                        GameObject go = null;
                        {
                            if (go == null)
                            {
                                GameObject goTemplate = ResourceMgr.Load<GameObject>(url);
                                if (goTemplate == null)
                                {
                                    // Same fallback as Spell, using SkillTest when the skill's
                                    // prefab fails to load.
                                    goTemplate = ResourceMgr.Load<GameObject>("SkillPresentation/SkillTest");
                                }
                                go = GameObject.Instantiate(goTemplate) as GameObject;
                            }
                        }

                        SkillPresentation skillPre = go.GetComponent<SkillPresentation>();
                        // Stores the actor's index for this skill on the presentation.
                        skillPre._curSkillIndex = actor.getSkillIndex(skillID);
                        //获取受击敌人列表
                        List<Character> hitCharacterList = new List<Character>();
                        foreach (var target in targets)
                        {
                            hitCharacterList.Add(target.character);
                        }
                        // At least one decoded target is required, and targets[0] becomes the main
                        // target.
                        skillPre.Play(actor.character, targets[0].character, hitCharacterList, this);
                        // The if guards only the ForEach, and it compares teams with the first
                        // target alone; when they differ, every target, even a same-team one,
                        // turns to face the caster.
                        if (actor.actorTeam != targets[0].actorTeam)
                        targets.ForEach((v) =>
                        {
                            TurnToAtkr(v.character.transform, actor.character.transform);
                        });
                    }
                    // Caster rage is updated here only if this Skill is the sole command, or if it
                    // is last and nothing is waiting in the hit or end lists. For example,
                    // [Damage(Hit), Skill] leaves one hit closure queued, so the update is left to
                    // the damage closure; Start closures have already run and do not count.
                    if (i == _commandList.Count - 1 && i == 0)
                    {
                        actor.UpdateRage();
                    }
                    else if (i == _commandList.Count - 1 && _hitActions.Count == 0 && _endActions.Count == 0)
                    {
                        actor.UpdateRage();
                    }
                }
                else if (cmd.type == CommandType.PhysicalDamage)
                {
                    // Each damage-like branch queues one closure that, for every target, shows the
                    // number, sets HP and plays Attacked, then updates the caster's rage once.
                    List<ActorController> targets = ParseTargetData(cmd.targets);
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    InqueueAction(cmd.phase, () =>
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            ActorController target = targets[j];
                            target.ShowNumerialInfo(NumerialInfo.Type.PDmg, cmd.number);
                            SetHPUI(target, cmd.hp);
                            PlayHitAction(target);
                        }

                        actor.UpdateRage();
                    });
                }
                else if (cmd.type == CommandType.MagicalDamage)
                {
                    // Same as physical damage except for the magical number style.
                    List<ActorController> targets = ParseTargetData(cmd.targets);
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    InqueueAction(cmd.phase, () =>
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            ActorController target = targets[j];
                            target.ShowNumerialInfo(NumerialInfo.Type.MDmg, cmd.number);
                            SetHPUI(target, cmd.hp);
                            PlayHitAction(target);

                        }
                        actor.UpdateRage();
                    });
                }
                else if (cmd.type == CommandType.PhysicalDamage_Critical)
                {
                    // The critical variants add a camera shake, called once per target, so three
                    // targets shake three times.
                    List<ActorController> targets = ParseTargetData(cmd.targets);
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    InqueueAction(cmd.phase, () =>
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            ActorController target = targets[j];
                            target.ShowNumerialInfo(NumerialInfo.Type.PDmg_Cri, cmd.number);
                            SetHPUI(target, cmd.hp);
                            PlayHitAction(target);
                            battle.CameraShake();
                        }
                        actor.UpdateRage();
                    });
                }
                else if (cmd.type == CommandType.MagicalDamage_Critical)
                {
                    List<ActorController> targets = ParseTargetData(cmd.targets);
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    InqueueAction(cmd.phase, () =>
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            ActorController target = targets[j];
                            target.ShowNumerialInfo(NumerialInfo.Type.MDmg_Cri, cmd.number);
                            SetHPUI(target, cmd.hp);
                            PlayHitAction(target);
                            battle.CameraShake();
                        }
                        actor.UpdateRage();
                    });
                }
                else if (cmd.type == CommandType.RateDamage)
                {
                    // Same flow as plain physical damage, shown in the rate-damage style.
                    List<ActorController> targets = ParseTargetData(cmd.targets);
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    InqueueAction(cmd.phase, () =>
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            ActorController target = targets[j];
                            target.ShowNumerialInfo(NumerialInfo.Type.RateDmg, cmd.number);
                            SetHPUI(target, cmd.hp);
                            PlayHitAction(target);
                        }
                        actor.UpdateRage();
                    });
                }
                else if (cmd.type == CommandType.RateDamage_Critical)
                {
                    List<ActorController> targets = ParseTargetData(cmd.targets);
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    InqueueAction(cmd.phase, () =>
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            ActorController target = targets[j];
                            target.ShowNumerialInfo(NumerialInfo.Type.RateDmg_Cri, cmd.number);
                            SetHPUI(target, cmd.hp);
                            PlayHitAction(target);
                            battle.CameraShake();
                        }
                        actor.UpdateRage();
                    });
                }
                else if (cmd.type == CommandType.Heal)
                {
                    // Plays the healing effect in place of the hit animation; SetHPUI still plays
                    // death if hp is 0 or less.
                    List<ActorController> targets = ParseTargetData(cmd.targets);
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    InqueueAction(cmd.phase, () =>
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            ActorController target = targets[j];
                            target.ShowNumerialInfo(NumerialInfo.Type.Healing, cmd.number);
                            SetHPUI(target, cmd.hp);
                            target.character.PlayHealingEffect();
                        }
                        actor.UpdateRage();
                    });
                }
                else if (cmd.type == CommandType.Status)
                {
                    // Targets and phase are ignored; only the caster's rage is updated,
                    // immediately.
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];

                    actor.UpdateRage();
                }
                else if (cmd.type == CommandType.Miss)
                {
                    // HP is left unchanged; each target shows the miss number and plays Dodge.
                    List<ActorController> targets = ParseTargetData(cmd.targets);
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    InqueueAction(cmd.phase, () =>
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            ActorController target = targets[j];
                            target.ShowNumerialInfo(NumerialInfo.Type.Miss, cmd.number);
                            target.character.PlayAction(Character.Action.Dodge);
                        }
                        actor.UpdateRage();
                    });
                }
                else if (cmd.type == CommandType.Dead)
                {
                    // Death is presented first, and SetHPUI plays DiePresentation again when hp is
                    // 0 or less.
                    List<ActorController> targets = ParseTargetData(cmd.targets);
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    InqueueAction(cmd.phase, () =>
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            ActorController target = targets[j];
                            target.DiePresentation();
                            SetHPUI(target, cmd.hp);
                        }
                        actor.UpdateRage();
                    });
                }
                else if (cmd.type == CommandType.Relive)
                {
                    // A living actor is put through death first, so the relive presentation always
                    // starts from the dead state.
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    if (!actor.IsDead)
                    {
                        actor.DiePresentation();
                    }

                    // Fixed asset with no fallback, unlike Spell and Skill.
                    string url = "SkillPresentation/common_presentation/_relive";

                    GameObject prefab = ResourceMgr.Load<GameObject>(url);
                    GameObject go = GameObject.Instantiate(prefab) as GameObject;
                    SkillPresentation skillPre = go.GetComponent<SkillPresentation>();
                    // -1 is passed as the skill index for this fixed presentation, in place of a
                    // lookup on the actor.
                    skillPre._curSkillIndex = -1;
                    List<Character> hitCharacterList = new List<Character>();
                    hitCharacterList.Add(actor.character);
                    // The reviving actor is both caster and only target.
                    skillPre.Play(actor.character, actor.character, hitCharacterList, this);
                    // Always End, ignoring cmd.phase, so HP and the bar return only once the
                    // channel finishes.
                    InqueueAction(Phase.End, () =>
                    {
                        SetHPUI(actor, cmd.hp);
                        actor.RelivePresentation();
                        actor.ShowCharactorBar(true);
                        // The cast truncates toward zero, so hp 1250.7 shows 1250.
                        actor.ShowBuffNum(BuffConcreteType.Guard, BuffNumType.Hot, (int)cmd.hp);

                        actor.UpdateRage();
                    });
                }
                else if (cmd.type == CommandType.ImmunePhysical)
                {
                    List<ActorController> targets = ParseTargetData(cmd.targets);
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    InqueueAction(cmd.phase, () =>
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            ActorController target = targets[j];
                            target.ShowBuffText(BuffConcreteType.AntiPDmg, AttrType.PhyAtk);
                        }
                        actor.UpdateRage();
                    });
                }
                else if (cmd.type == CommandType.ImmuneMagical)
                {
                    List<ActorController> targets = ParseTargetData(cmd.targets);
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    InqueueAction(cmd.phase, () =>
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            ActorController target = targets[j];
                            // Shown with the AntiMDmg buff type and the same attribute argument as
                            // the physical case.
                            target.ShowBuffText(BuffConcreteType.AntiMDmg, AttrType.PhyAtk);
                        }
                        actor.UpdateRage();
                    });
                }
                else if (cmd.type == CommandType.Reflect)
                {
                    List<ActorController> targets = ParseTargetData(cmd.targets);
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    InqueueAction(cmd.phase, () =>
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            ActorController target = targets[j];
                            // The number is shown as the reflect buff's real-damage value, and hp
                            // becomes the target's new HP.
                            target.ShowBuffNum(BuffConcreteType.Reflect, BuffNumType.RealDmg, cmd.number);//cmd.number -> damage
                            SetHPUI(target, cmd.hp);
                            // _next is read when the closure runs, not when Play runs, so a
                            // channel bound after Play still counts; when both conditions hold, HP
                            // changes but no Attacked animation plays.
                            bool reflectHit = (actor == target) && (_next != null);//反弹时同时可能被自己反弹掉血
                            if (!reflectHit)
                                PlayHitAction(target);
                        }
                        actor.UpdateRage();
                    });
                }
                else if (cmd.type == CommandType.VJue)
                {
                    List<ActorController> targets = ParseTargetData(cmd.targets);
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    InqueueAction(cmd.phase, () =>
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            ActorController target = targets[j];
                            // Shown in the VJue style, with a hit animation and one camera shake
                            // per target.
                            target.ShowNumerialInfo(NumerialInfo.Type.VJue, cmd.number);
                            SetHPUI(target, cmd.hp);
                            PlayHitAction(target);
                            battle.CameraShake();
                        }
                        actor.UpdateRage();
                    });
                }
                else if (cmd.type == CommandType.ClearBuff)
                {
                    // Only floating text per target; HP is untouched.
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    List<ActorController> targets = ParseTargetData(cmd.targets);
                    InqueueAction(cmd.phase, () =>
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            ActorController target = targets[j];
                            target.ShowNumerialInfo(NumerialInfo.Type.ClearBuff, cmd.number);
                        }
                        actor.UpdateRage();
                    });
                }
                else if (cmd.type == CommandType.ImmAtk)
                {
                    // Like ClearBuff: only the ImmAtk text per target, then the caster's rage
                    // update.
                    List<ActorController> actors = cmd.teamID == (byte)TeamID.Player ? battle.PlayerTeam : battle.EnemyTeam;
                    ActorController actor = actors[(int)cmd.actorID];
                    List<ActorController> targets = ParseTargetData(cmd.targets);
                    InqueueAction(cmd.phase, () =>
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            ActorController target = targets[j];
                            target.ShowNumerialInfo(NumerialInfo.Type.ImmAtk, cmd.number);
                        }
                        actor.UpdateRage();
                    });
                }

            }
            // Every command, even a type with no branch, is recorded here, before any Hit or End
            // closure has run.
            for (int i = 0; i < _commandList.Count; i++)
            {
                battle.AddSkillActionRecord(_commandList[i]);
            }
            // After clearing, a second Play with no new AddCommand calls goes straight to
            // HandleEnd.
            _commandList.Clear();
        }
        /// <summary>
        /// Start actions run synchronously inside the caller, so effects can apply before the
        /// presentation even begins.
        /// </summary>
        private void InqueueAction(Phase phase, Action action)
        {
            if (phase == Phase.Start)
            {
                action();
            }
            else if (phase == Phase.Hit)
            {
                _hitActions.Add(action);
            }
            else if (phase == Phase.End)
            {
                _endActions.Add(action);
            }
        }
        private void PlayHitAction(ActorController actor)
        {

            // Plays the Attacked reaction on the actor's character.
            actor.character.PlayAction(Character.Action.Attacked);
        }
        /// <summary>
        /// Writes hp as an absolute value and refreshes the display; at 0 or below it also plays
        /// death and resets rage, so 0 dies while 0.5 stays alive.
        /// </summary>
        private void SetHPUI(ActorController actor, float hp)
        {
            actor.battleAtt.SetHP(hp);
            actor.UpdateHP();
            if (hp <= 0f)
            {
                actor.DiePresentation();
                actor.rageManager.Reset();
            }
        }


        private void TurnToAtkr(Transform t, Transform atkr)
        {
            // Rotates t so its forward axis points at the attacker's position.
            t.LookAt(atkr);
        }
    }
    /// <summary>
    /// Returns a new, empty, unlinked channel.
    /// </summary>
    public SkillPlayer.Channel CreateChannel()
    {
        SkillPlayer.Channel result = new SkillPlayer.Channel();
        return result;
    }

    /// <summary>
    /// Codes at or above TeamMemberMax select EnemyTeam, and the list index is the code modulo
    /// TeamMemberMax. If TeamMemberMax were 5, code 7 gives EnemyTeam[2], code 3 gives
    /// PlayerTeam[3], and 12 wraps to EnemyTeam[2].
    /// </summary>
    private static List<ActorController> ParseTargetData(List<int> targets)
    {
        List<ActorController> actors = new List<ActorController>();
        foreach (var target in targets)
        {
            List<ActorController> actorList = null;
            if (target >= BattleController.TeamMemberMax)
            {
                actorList = GameLayer.SkillSystem.CurBattle.EnemyTeam;
            }
            else
            {
                actorList = GameLayer.SkillSystem.CurBattle.PlayerTeam;
            }
            int num = target % BattleController.TeamMemberMax;
            // Indices past the team's current size are dropped silently, so the result can be
            // shorter than the input; duplicate codes are kept.
            if (num < actorList.Count)
            {
                actors.Add(actorList[num]);
            }
        }
        return actors;
    }
}
