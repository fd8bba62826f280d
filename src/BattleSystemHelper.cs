/*
 * Static helpers for the battle code. They convert item-drop packets to and from a nested
 * battle-index, monster-index lookup, encode actors as uint ids with a team bit, fill the upcoming
 * action list from living actors, and build a replay share message. The action-list fillers rely
 * on ActionSequenceCompare to settle ties. EncodeActionList and CheckActionListActor produce
 * matching ids only when both are given the same selfTeamCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CProto;

public static class BattleSystemHelper {

    /// <summary>
    /// Groups each drop by m_bBattleIdx and then m_bMonsterIdx, adding to whatever the dictionary
    /// already holds. If the same battle and monster pair appears again, in this packet or an
    /// earlier one, Dictionary.Add throws.
    /// </summary>
    public static void SplitItemDrops(ItemDropPkg itemDropPkg, Dictionary<int, Dictionary<int, DropItems>> itemMonsterDroped) {
        for (int j = 0, len = itemDropPkg.m_szItemDrop_arraylen; j < len; j++) {
            Dictionary<int,DropItems> dic = null;
            if (itemMonsterDroped.TryGetValue(itemDropPkg.m_szItemDrop[j].m_bBattleIdx, out dic)) {
                dic.Add(itemDropPkg.m_szItemDrop[j].m_bMonsterIdx, new DropItems(itemDropPkg.m_szItemDrop[j].m_szItems));
            } else {
                itemMonsterDroped.Add(
                    itemDropPkg.m_szItemDrop[j].m_bBattleIdx,
                    new Dictionary<int, DropItems>() {
                        { itemDropPkg.m_szItemDrop[j].m_bMonsterIdx, new DropItems(itemDropPkg.m_szItemDrop[j].m_szItems) }
                    }
                );
            }
        }
    }

    /// <summary>
    /// Reverses SplitItemDrops by replacing the packet's array with one entry per monster. For
    /// example, battle 0 with two monsters and battle 1 with one gives a length of 3. Entries
    /// follow the dictionaries' enumeration order, and keys are narrowed to byte.
    /// </summary>
    public static void MergeItemDrops(Dictionary<int, Dictionary<int, DropItems>> itemMonsterDroped, ItemDropPkg itemDropPkg) {
        itemDropPkg.m_szItemDrop_arraylen = (short)itemMonsterDroped.Sum(b => b.Value.Count);
        itemDropPkg.m_szItemDrop = new ItemDrop[itemDropPkg.m_szItemDrop_arraylen];
        int i = 0;
        foreach (var pair in itemMonsterDroped) {
            foreach (var childPair in pair.Value) {
                itemDropPkg.m_szItemDrop[i++] = new ItemDrop() {
                    m_bBattleIdx = (byte)pair.Key,
                    m_bMonsterIdx = (byte)childPair.Key,
                    m_szItems_arraylen = (short)childPair.Value.Count,
                    m_szItems = childPair.Value.ToArray()
                };
            }
        }
    }

    /// <summary>
    /// Encodes actorBase the same way as EncodeActionList, so it matches only when both the id and
    /// the team bit agree.
    /// </summary>
    public static bool CheckActionListActor(ActorBase actorBase, uint encodedActorId, uint selfTeamCode) {
        uint selfTeam = selfTeamCode;
        // Only the lowest bit of selfTeamCode survives the shift to bit 31, and its complement
        // supplies the opposite bit. With selfTeamCode 1, players get 0x80000000 and enemies 0;
        // with 0 it is the reverse.
        uint enemyTeam = ~selfTeam;
        selfTeam = selfTeam << 31;
        enemyTeam = enemyTeam << 31;
        uint curActorId = (uint)actorBase.actorID;
        curActorId |= (actorBase.actorTeam == ActorController.Team.Player ? selfTeam : enemyTeam);
        return curActorId == encodedActorId;
    }

    /// <summary>
    /// Encodes actors in list order; for example, player id 5 with selfTeamCode 1 becomes
    /// 0x80000005, while enemy id 5 stays 5. Ids are expected to fit in the low 31 bits, because
    /// the team bit is ORed in.
    /// </summary>
    public static uint[] EncodeActionList(IEnumerable<ActionBarActor> actionList, uint selfTeamCode) {
        uint[] encodedActionList = new uint[actionList.Count()];
        uint selfTeam = selfTeamCode;
        uint enemyTeam = ~selfTeam;
        selfTeam = selfTeam << 31;
        enemyTeam = enemyTeam << 31;
        int i = 0;
        foreach (var actor in actionList) {
            uint item = (uint)actor.actorBase.actorID;
            item |= (actor.actorBase.actorTeam == ActorController.Team.Player ? selfTeam : enemyTeam);
            encodedActionList[i++] = item;
        }
        return encodedActionList;
    }
    /// <summary>
    /// Tops actionList up to actionListLimit from living, non-totem actors, each time picking the
    /// smallest AtkSPD * AtkCount and then raising that AtkCount. For example, with speeds 2 and 3
    /// and both counts at 1, the first actor is picked (2 &lt; 3), and its product becomes 4. The
    /// strict comparison leaves ties to ActionSequenceCompare order. At least one eligible actor is
    /// required, or tempList[0] throws.
    /// </summary>
    [Obsolete]
    public static void FillActionList(IEnumerable<ActorBase> playerTeam, IEnumerable<ActorBase> enemyTeam, List<ActorBase> actionList, int actionListLimit, bool enemyFirst) {
        if (actionList.Count >= actionListLimit) {
            return;
        }
        List<ActorBase> tempList = new List<ActorBase>();
        Action<ActorBase> killRobot = (actor) => {
            if (!actor.IsDead && !actor.isTotem) {
                tempList.Add(actor);
            }
        };
        foreach (var actor in playerTeam) {
            killRobot(actor);
        }
        foreach (var actor in enemyTeam) {
            killRobot(actor);
        }
        tempList.Sort((x, y) =>  ActionSequenceCompare(x, y, enemyFirst));
        for (int count = actionListLimit - actionList.Count, i = 0; i < count; i++) {
            ActorBase min = tempList[0];
            foreach (var item in tempList) {
                if (min.AtkSPD * min.AtkCount > item.AtkSPD * item.AtkCount) {
                    min = item;
                }
            }
            min.AtkCount++;
            actionList.Add(min);
        }
    }

    /// <summary>
    /// Same selection as FillActionList, except it picks by the smallest actionSequence. It wraps
    /// the chosen actor in a new ActionBarActor and only then increments its AtkCount.
    /// </summary>
    public static void FillActionList2(IEnumerable<ActorBase> playerTeam, IEnumerable<ActorBase> enemyTeam, List<ActionBarActor> actionList, int actionListLimit, bool enemyFirst) {
        if (actionList.Count >= actionListLimit) {
            return;
        }
        List<ActorBase> tempList = new List<ActorBase>();
        Action<ActorBase> killRobot = (actor) => {
            if (!actor.IsDead && !actor.isTotem) {
                tempList.Add(actor);
            }
        };
        foreach (var actor in playerTeam) {
            killRobot(actor);
        }
        foreach (var actor in enemyTeam) {
            killRobot(actor);
        }
        tempList.Sort((x, y) =>  ActionSequenceCompare(x, y, enemyFirst));
        for (int count = actionListLimit - actionList.Count, i = 0; i < count; i++) {
            ActorBase min = tempList[0];
            foreach (var item in tempList) {
                if (min.actionSequence > item.actionSequence) {
                    min = item;
                }
            }
            var actorons = new ActionBarActor(min);
            actionList.Add(actorons);
            min.AtkCount++;
        }

    }

    /// <summary>
    /// A negative result puts x first. Checks run in this order: higher AtkSPD; then a differing
    /// Job, decided solely by SortSpdByJob; then team, with enemies first when enemyFirst and
    /// players first otherwise; then, among players, assists before non-assists; and finally
    /// ascending actorID.
    /// </summary>
    public static int ActionSequenceCompare(ActorBase x, ActorBase y, bool enemyFirst) {
        if (x.AtkSPD < y.AtkSPD) {
            return 1;
        } else if (x.AtkSPD > y.AtkSPD) {
            return -1;
        } else if (x.Job != y.Job) {
            return SortSpdByJob(x.Job, y.Job);
        }
        if (x.actorTeam != y.actorTeam) {
            return (enemyFirst && x.actorTeam == ActorController.Team.Enemy) || (!enemyFirst && x.actorTeam != ActorController.Team.Enemy) ? -1 : 1;
        }
        if (x.actorTeam == y.actorTeam && x.actorTeam == ActorController.Team.Player) {
            if (x.isAssist && y.isAssist) {
                if (x.actorID > y.actorID) {
                    return 1;
                } else if (x.actorID < y.actorID) {
                    return -1;
                }
            } else if (x.isAssist || y.isAssist) {
                return x.isAssist ? -1 : 1;
            }
        }
        if (x.actorID > y.actorID) {
            return 1;
        } else if (x.actorID < y.actorID) {
            return -1;
        } else {
            return 0;
        }
    }
    /// <summary>
    /// Indexed by Job - 1; the lower weight sorts earlier.
    /// </summary>
    private static int[] actionJobWeight = new int[] { 3, 7, 4, 8, 1, 5, 6, 2, 9, 10 };

    /// <summary>
    /// For example, jobs 5 and 1 have weights 1 and 3, so -1 puts job 5 first. A job above 10 gives
    /// 0, and because the caller returns that value directly, the two actors count as equal.
    /// </summary>
    private static int SortSpdByJob(int jobX, int jobY) {
        if (jobX == jobY ||  jobY > 10 || jobX > 10) {
            return 0;
        }
        return actionJobWeight[jobX - 1] > actionJobWeight[jobY - 1] ? 1 : -1;
    }

    /// <summary>
    /// For an unknown battle type, this logs an error but still builds the message, with an empty
    /// label. The last field is share_chat_string formatted with the role name and that label.
    /// </summary>
    public static string GenerateReplayMsgToShare(byte battleType, string roleName, uint guid, uint replayContextId) {
        string battletypeStr = string.Empty;
        if (battleType == (byte)BattleType.CorpsBattle) {
            battletypeStr = Localization.Get("share_battletype_guild");
        } else if (battleType == (byte)BattleType.Invade) {
            battletypeStr = Localization.Get("share_battletype_invade");
        } else if (battleType == (byte)BattleType.LadderBattle) {
            battletypeStr = Localization.Get("share_battletype_ladder");
        } else if (battleType == (byte)BattleType.RealtimePVP) {
            battletypeStr = Localization.Get("share_battletype_pvp");
        } else {
            Debug.LogError("wrong battletype:" + battleType);
        }
        // 战斗类型|战斗实例ID|查看战斗录像对象的角色ID|查看战斗录像对象的角色名
        string msg = battleType + "|" + replayContextId + "|" + guid + "|" + roleName + "|" + Localization.Format("share_chat_string", new object[] { roleName, battletypeStr });
        return msg;
    }

}

/// <summary>
/// Holds one monster's rewards, copied from the source sequence. droped starts false and is not
/// changed here.
/// </summary>
public class DropItems : List<RewardItem> {
    public bool droped;

    public DropItems(IEnumerable<RewardItem> that) : base(that) {
        droped = false;
    }
}
