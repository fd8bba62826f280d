/*
 * Event payload types: an empty GameEvent base and subclasses that carry values fixed when they
 * are built. Properties have private setters, so outside code can read a payload but not change
 * it. Several subclasses carry no data and signal only by their type. RealtimePvpFightSyncEvent
 * copies four numeric fields out of a network packet, so handlers never touch the packet itself.
 * The event classes hold data only and do not dispatch themselves.
 */
using UnityEngine;

/// <summary>
/// The empty base lets one parameter or collection type accept any of the events below.
/// </summary>
public class GameEvent
{
}

public class RealtimePvpFightSyncEvent : GameEvent
{
    /// <summary>
    /// The fields are integer values copied at construction, so later changes to the packet do not
    /// reach the event. A null packet throws here.
    /// </summary>
    public RealtimePvpFightSyncEvent(CProto.CMD_PVP_FIGHT_SYNCSC pack)
    {
        status = pack.m_uStatus;
        flag = pack.m_uFlag;
        actType = pack.m_uActType;
        chatItemIndex = pack.m_nChatItemIndex;
    }

    public uint status { get; private set; }
    public uint flag { get; private set; }
    public uint actType { get; private set; }
    public int chatItemIndex { get; private set; }
}

public class BattleSubstitutionEvent : GameEvent
{
    /// <summary>
    /// Holds the actor reference itself, not a copy, so handlers see the actor's current state.
    /// </summary>
    public BattleSubstitutionEvent(ActorController actor)
    {
        this.actor = actor;
    }

    public ActorController actor { get; private set; }
}

public class RealtimePvpRoundWaitingStartEvent : GameEvent
{
    public RealtimePvpRoundWaitingStartEvent(bool playerTeam)
    {
        this.playerTeam = playerTeam;
    }

    public bool playerTeam { get; private set; }
}

public class RealtimePvpRoundWaitingStopEvent : GameEvent
{
    /// <summary>
    /// Carries no data; the event type alone is the signal.
    /// </summary>
    public RealtimePvpRoundWaitingStopEvent()
    {
    }
}

public class RealtimePvpRoundWaitingFinishEvent : GameEvent
{
    public RealtimePvpRoundWaitingFinishEvent(bool playerTeam)
    {
        this.playerTeam = playerTeam;
    }

    public bool playerTeam { get; private set; }
}

public class GamePostCloseEvent : GameEvent
{
    public GamePostCloseEvent()
    {
    }
}

public class RealtimePvpFormationUpdateEvent : GameEvent
{
    public RealtimePvpFormationUpdateEvent(int formationIndex)
    {
        this.formationIndex = formationIndex;
    }

    public int formationIndex { get; private set; }
}

public class RealtimePvpMatchingFinishEvent : GameEvent
{
    public RealtimePvpMatchingFinishEvent()
    {
    }
}

public class RealtimePvpScoreDataChangeEvent : GameEvent
{
    public RealtimePvpScoreDataChangeEvent()
    {
    }
}

public class RealtimePvpDailyRewardGotEvent : GameEvent
{
    public RealtimePvpDailyRewardGotEvent(CProto.RewardItem[] rewards)
    {
        this.rewards = rewards;
    }

    /// <summary>
    /// The array is stored by reference, so changes made to it after construction show up in the
    /// event.
    /// </summary>
    public CProto.RewardItem[] rewards { get; private set; }
}

public class RealtimePvpQuickFightEnterEvent : GameEvent
{
    public RealtimePvpQuickFightEnterEvent()
    {
    }
}

public class BattleFinishEvent : GameEvent
{
    public BattleFinishEvent()
    {
    }
}

public class RealtimePvpChatEvent : GameEvent
{
    /// <summary>
    /// playerSaid tells handlers which side sent the chat item at chatItemIndex.
    /// </summary>
    public RealtimePvpChatEvent(int chatItemIndex, bool playerSaid)
    {
        this.chatItemIndex = chatItemIndex;
        this.playerSaid = playerSaid;
    }

    public int chatItemIndex { get; private set; }
    public bool playerSaid { get; private set; }
}

public class RealtimePvpBattleHistoryUpdateEvent : GameEvent
{
    public RealtimePvpBattleHistoryUpdateEvent()
    {
    }
}

public class BattleTurnChangeEvent : GameEvent
{
    public BattleTurnChangeEvent(bool playerTurn)
    {
        this.playerTurn = playerTurn;
    }

    public bool playerTurn { get; private set; }
}

public class BattleFieldPointUpdateEvent : GameEvent
{
    /// <summary>
    /// Only the point index is carried; handlers look up the point's data themselves.
    /// </summary>
    public BattleFieldPointUpdateEvent( int pointIdx)
    {
        this.pointIdx = pointIdx;
    }

    public int pointIdx { get; private set; }
}
