/// <summary>
/// Presents one actor's id, job, attack speed, team, action-sequence start and attack count, either
/// by forwarding to a live ActorController or from values stored at construction. _isRealActor is
/// fixed by the constructor used and picks the source in every property. The first two constructors
/// fill the stored fields, from arguments or from mercenary base and attribute data, while the
/// third keeps only the controller. isAssist, isTotem and IsDead are false for stored actors.
/// </summary>
public class ActorBase
{
    private int _start;
    private bool _isRealActor;
    private int _actorId;
    private int _job;
    private int _atkSpd;
    private ActorController.Team _team;
    private int _atkCount;

    public ActorBase(int baseId, int job, int atspd, int atkCnt, ActorController.Team team, int start = 0)
    {
        this._isRealActor = false;

        this._actorId = baseId;
        this._job = job;
        this._atkSpd = atspd;
        this._atkCount = atkCnt;
        this._team = team;
        this._start = start;
    }

    /// <summary>
    /// Leaves _start at 0. The attack count is set to 1 through the AtkCount setter, which writes
    /// _atkCount because _isRealActor is already false.
    /// </summary>
    public ActorBase(int baseId, bool playerTeam)
    {
        this._isRealActor = false;

        var baseData = GameLayer.MercenarySystem.GetBaseData(baseId);
        var attrData = GameLayer.MercenarySystem.GetAttrData(baseId, 0);

        // Tries levels 0, 1, 2 and onward, up to the leadership level that caps a mercenary's
        // level, until attribute data is found.
        var lv = 0;
        // For example, with a leadership of 3 the levels tried are 0, 1, 2 and 3, because lv is
        // incremented before each lookup.
        while (attrData == null && lv < GameLayer.RoleSystem.leaderShip)
        {
            attrData = GameLayer.MercenarySystem.GetAttrData(baseId, ++lv);
        }

        this._actorId = baseId;
        this._job = baseData.job;
        this._atkSpd = attrData.atkspd;
        this._team = playerTeam ? ActorController.Team.Player : ActorController.Team.Enemy;
        this.AtkCount = 1;
    }

    /// <summary>
    /// The stored fields stay at their defaults here, and every read goes through the controller.
    /// </summary>
    public ActorBase(ActorController actor)
    {
        this._isRealActor = true;
        this.actor = actor;
    }

    public int actorID
    {
        get
        {
            return this._isRealActor ? this.actor.actorID : this._actorId;
        }
    }

    public int Job
    {
        get
        {
            return this._isRealActor ? this.actor.Job : this._job;
        }
    }

    public int AtkSPD
    {
        get
        {
            return this._isRealActor ? this.actor.battleAtt.AtkSPD : this._atkSpd;
        }
    }

    public ActorController.Team actorTeam
    {
        get
        {
            return this._isRealActor ? this.actor.actorTeam : this._team;
        }
    }

    public ActorController actor { get; private set; }

    public int actionSequence
    {
        get { return this.actionSequenceStart + this.AtkCount*this.AtkSPD; }
    }

    public int actionSequenceStart
    {
        get
        {
            return this._isRealActor ? this.actor.actionSequenceStart : this._start;
        }
    }

    public int AtkCount
    {
        get
        {
            return this._isRealActor ? this.actor.AtkCount : this._atkCount;
        }
        // For a live actor the write reaches the controller, so anything else reading that
        // controller sees the change.
        set
        {
            if (this._isRealActor)
            {
                this.actor.AtkCount = value;
            }
            else
            {
                this._atkCount = value;
            }
        }
    }

    public bool isAssist
    {
        get { return this._isRealActor ? this.actor.isAssist : false; }
    }

    public bool isTotem
    {
        get { return this._isRealActor ? this.actor.isTotem : false; }
    }

    public bool IsDead
    {
        get { return this._isRealActor ? this.actor.IsDead : false; }
    }
}
