/// <summary>
/// Holds a fixed copy of an ActorBase's actor, action-sequence start, attack count and attack speed
/// taken at construction, and derives an action-sequence value from them. Only ToString reads the
/// ActorBase again, for its team and id.
/// </summary>
public class ActionBarActor
{
    public ActionBarActor(ActorBase actorBase, ActorController actor, int actionSequenceStart, int atkCount, int atkSpd)
    {
        this.actorBase = actorBase;
        this.actor = actor;
        this.actionSequenceStart = actionSequenceStart;
        this.AtkCount = atkCount;
        this.AtkSPD = atkSpd;
    }

    public ActionBarActor(ActorBase actorBase) : this(actorBase, actorBase.actor, actorBase.actionSequenceStart, actorBase.AtkCount, actorBase.AtkSPD)
    {
    }


    public ActorController actor { get; private set; }

    public ActorBase actorBase { get; private set; }

    public int actionSequenceStart { get; private set; }

    /// <summary>
    /// 计算获得的行动计数
    /// </summary>
    public int actionSequence
    {
        // Example: start 10, AtkCount 2 and AtkSPD 30 give 10 + 2*30 = 70. The value changes only
        // through the captured fields, whose setters are private.
        get { return this.actionSequenceStart + this.AtkCount*this.AtkSPD; }
    }

    /// <summary>
    /// 攻击计数
    /// </summary>
    public int AtkCount { get; private set; }

    public int AtkSPD { get; private set; }

    public override string ToString()
    {
        return (this.actorBase.actorTeam == ActorController.Team.Player ? "p" : "e") + 
            " id-" + this.actorBase.actorID +
            " spd-" + this.AtkSPD +
            " atkCnt-" + this.AtkCount +
            " sqSt-" + this.actionSequenceStart +
            " sq-" + this.actionSequence;
    }
}
