/*
 * Drives one battle unit's visuals. It sets Animator parameters for actions, moves the unit to its
 * target with ShiftToTarget and back to the spot recorded in Start, and plays sounds, hit or
 * healing effects, weapon trails and a selection marker. InitHost must supply the ActorController
 * and BattleController, and SetTarget must come before PlayCastSkill. Each frame, Update watches
 * Animator layer 0: entering a skill state runs the callbacks queued by WaitForSkillStart, and
 * entering the homing state starts the return trip, which ends by calling HandleEnd on the play
 * channel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Xft;

public class Character : MonoBehaviour
{
	/// <summary>
	/// PlayAction passes the names Skill1 to Skill5 to the Animator as trigger names, so renaming
	/// them changes which trigger fires.
	/// </summary>
	public enum Action
	{
		Skill1,
		Skill2,
		Skill3,
		Skill4,
		Skill5,
		TeamAttack,
		Die,
		Preparing,
		Attacked,
		Relive,
		Dodge,
		Win,
		None,
	}

    [SerializeField]
    private float _characterSpeed = 8f;
    [SerializeField]
    private float _animatorSpeed = 1f;

	/// <summary>
	/// Full-path hashes of base-layer states, compared with AnimatorStateInfo.nameHash; they must
	/// match the controller's state names.
	/// </summary>
	static int run = Animator.StringToHash("Base Layer.Run");
	
	static int skill1 = Animator.StringToHash("Base Layer.Skill1");
	static int skill2 = Animator.StringToHash("Base Layer.Skill2");
	static int skill3 = Animator.StringToHash("Base Layer.Skill3");
	static int skill4 = Animator.StringToHash("Base Layer.Skill4");
	
	static int hit = Animator.StringToHash("Base Layer.Hit");
	static public int ready = Animator.StringToHash("Base Layer.Ready");
	static int homing = Animator.StringToHash("Base Layer.Homing");
	static public int dead = Animator.StringToHash("Base Layer.Die");
	
	public Animator _animator;
    public Transform anchorHUD;
	public Transform anchorChest;
	public Transform anchorHead;
	public Transform anchorFoot;
	public Transform anchorAttack0;
	public Transform anchorAttack1;
	
	public MercenaryData merData;

	private GameObject _selectSign;

	private ActorController _host;

    private int _skillIdx;
	
	private BattleController _battle;
	
	private Vector3 _target;

    private SkillPlayer.Channel _curPlayChannel;

	/// 拖尾特效数组
	public XWeaponTrail[] _trails;
    public float defaultExtend = 1f;
    public float attackExtend = 1f;

    private float _moveExtend;
    private bool _homing;
	private Transform _cachedTran;
    private Vector3 _originPos;
    private Vector3 _originDir;
	private bool _goAndAttackWhenReady;
    private bool _reliveWaitForDead;
    private SkillPlayer.Channel _playChannel;
	
	private int _currentState;
	
	/// <summary>
	/// Hash of the last transition target seen, so Update reacts once per transition rather than on
	/// every frame of it.
	/// </summary>
	private int _curNextState;

    private float _homingDistance;
	public bool isPlayerTeam;
    public bool wontMove { get; set; }
    public bool shouldHoming { get; private set; }

    public Transform _backCameraTransform;
    /// <summary>
    /// Run once, then cleared, when the Animator next starts a transition into a skill1 to skill4
    /// state.
    /// </summary>
    private List<System.Action> _skillStartActions = new List<System.Action>();

    /// <summary>
    /// Update reads this to decide whether entering Ready snaps the unit home.
    /// </summary>
    private SkillPresentation.MovementStyle _moveStyle = SkillPresentation.MovementStyle.Stay;

	public ActorController host {
		get {
			return _host;
		}
	}

    public SkillPlayer.Channel curPlayChannel {
        set {
            _curPlayChannel = value;
        }
    }
	

	void Awake ()
	{
		_cachedTran = transform;
		// ShiftToTarget speeds are later derived from _animator.speed, so this value scales them
		// too.
		_animator.speed = _animatorSpeed;
        FindAnchors();
	}

    private void FindAnchors()
    {
        // Only the chest and HUD anchors are searched for, and only when left unassigned.
        if(anchorChest == null)
            anchorChest = Assets.Core.Helper.DRAVEVANHelper.GetChildRecursively(gameObject, "v_body");
        if(anchorHUD == null)
            anchorHUD = Assets.Core.Helper.DRAVEVANHelper.GetChildRecursively(gameObject, "v_hud");
    }

    void OnDestroy()
    {
        DeactiveWeaponTrail();
    }

	/// <summary>
	/// Parents the marker at the HUD anchor on this unit's layer and hides it; anchorHUD must exist
	/// by now.
	/// </summary>
	public void SetSelectSign(GameObject obj)
	{
		_selectSign = obj;
		_selectSign.transform.parent = gameObject.transform;
        _selectSign.transform.position = anchorHUD.transform.position;
		NGUITools.SetLayer(_selectSign, gameObject.layer);
        if (_selectSign.activeInHierarchy)
            _selectSign.SetActive(false);
	}

	public void SetMercenarySelect(bool selected)
	{
		if(_selectSign)
        {
            // While a dead host is in the dead state, the marker stays hidden whatever selected
            // says.
            if (_animator.GetCurrentAnimatorStateInfo(0).nameHash == dead)
            {
                if (host.IsDead)
                {
                    if (_selectSign.activeInHierarchy)
                        _selectSign.SetActive(false);
                }
                else
                    _selectSign.SetActive(selected);
            }
            else
                _selectSign.SetActive(selected);   
        }
			
	}

	public void InitHost(ActorController actor, BattleController battle)
    {			
		_host = actor;
		_battle = battle;
		
		BoxCollider bc = GetComponent<BoxCollider>();
		// Adds a 2 by 2 by 1 collider centred 1 unit up, so clicks can hit the unit and reach
		// OnClick.
		if(bc == null)
		{
	        bc = NGUITools.AddMissingComponent<BoxCollider>(gameObject);
	        bc.center = new Vector3(0f, 1f, 0f);
	        bc.size = new Vector3(2f, 2f, 1f);
		}
    }
	
	public void SetTarget(Vector3 target, float extend)
	{
		_target = target;
		_moveExtend = extend;
	}

	
	void Start ()
	{
		ResetTransform ();
        DeactiveWeaponTrail();
	}
	
    /// <summary>
    /// Start calls this; calling it again makes the current position and facing the new home for
    /// OnHoming and OnIdle.
    /// </summary>
    public void ResetTransform()
    {
        _originPos = transform.position;
        _originDir = transform.forward;
    }
	
	private void GoAndAttackWhenReady()
	{
		if(_animator.GetCurrentAnimatorStateInfo(0).nameHash != ready)
			_goAndAttackWhenReady = true;
		else
			_animator.SetBool("GoAndAttack", true);
	}
	
    /// <summary>
    /// If the dead state has not been reached yet, the relive is deferred until Update sees it, so
    /// Relive never fires before the death animation.
    /// </summary>
    private void ReliveWhenDead()
    {
        if(_animator.GetCurrentAnimatorStateInfo(0).nameHash != dead)
            _reliveWaitForDead = true;
        else
        {
            _animator.SetTrigger("Relive");
            _animator.SetBool("Dead", false);
        }
    }

    public void WaitForSkillStart(System.Action action)
    {
        _skillStartActions.Add(action);
    }
	
   	/// <summary>
   	/// Stay plays the action at once while sliding toward the target at animator speed. RunToTarget
   	/// runs at animator speed times _characterSpeed (8 by default), and on arrival plays the action
   	/// and queues the skill-start notice and Homing until the skill state begins. SlashToTarget
   	/// dashes at 20 times animator speed, with acceleration -100 and a minimum of 5, then plays the
   	/// action. Any other style faces the target and plays in place.
   	/// </summary>
   	public void PlayCastSkill(SkillPresentation presentation, SkillPlayer.Channel playChannel)
    {
        _playChannel = playChannel;

        _moveStyle = presentation.movementStyle;
		if(presentation.movementStyle == SkillPresentation.MovementStyle.Stay)
		{
            PlayAction(presentation.action);
            presentation.OnStartPlaySkillAnimation();
			
			// Only Stay and RunToTarget set shouldHoming, which lets Update start the return trip
			// when the homing state is reached.
			shouldHoming = true;
            ShiftToTarget sfta = ShiftToTarget.Begin(gameObject, _target, delegate
            {
				_animator.SetTrigger("Homing");
            }, _moveExtend, _animator.speed);

            if(presentation.flySpeedCurve != null)
            {
                sfta.speedCurve = presentation.flySpeedCurve;
            }
		}
		else if(presentation.movementStyle == SkillPresentation.MovementStyle.RunToTarget)
		{
			_animator.SetTrigger("Run");
            _animator.SetBool("Ready", false);

            shouldHoming = true;
            ShiftToTarget.Begin(gameObject, _target, delegate
            {
                _animator.SetTrigger("Ready");
                PlayAction(presentation.action);

                WaitForSkillStart(delegate
                {
                    presentation.OnStartPlaySkillAnimation();
                    _animator.SetTrigger("Homing");
                });
		    }, _moveExtend, _animator.speed * _characterSpeed);
		}
        else if(presentation.movementStyle == SkillPresentation.MovementStyle.SlashToTarget)
        {
            ShiftToTarget sfta = ShiftToTarget.Begin(gameObject, _target, 
                delegate
                {
                    PlayAction(presentation.action);
                    presentation.OnStartPlaySkillAnimation();
                },
                _moveExtend, 
                _animator.speed * 20);
            sfta.acceleration = -100.0f;
            sfta.minSpeed = 5;
        }
        else
        {
            _cachedTran.LookAt(_target);
            PlayAction(presentation.action);
            presentation.OnStartPlaySkillAnimation();
        }
    }

    /// <summary>
    /// Clears Hit and restarts the hit state from time 0. This happens one frame later through
    /// BootScript when its instance exists, otherwise immediately.
    /// </summary>
    public void PlayerContinuesHitAction() {
        _animator.SetBool("Hit", false);
        if (BootScript.Instance) {
            BootScript.Instance.DelayActionForFrames(() => _animator.Play(hit, 0, 0), 1);
        } else {
            _animator.Play(hit, 0, 0);
        }
    }

	public void PlayAction(Action action)
    {
        // Preparing and None set nothing. The default case triggers only names containing Skill,
        // so TeamAttack sets no trigger; the sound still plays afterwards.
        switch (action)
        {
            case Character.Action.Preparing:
                {

                    break;
                }
            case Character.Action.Attacked:
                {
                    PlayerContinuesHitAction();
                    break;
                }
            case Character.Action.Die:
                {
                    //如果未播放死亡动画，则播放
                    if (!_animator.GetBool("Dead"))
                        _animator.SetBool("Dead", true);
                    //如果脚下特效正在显示，则关闭显示
                    if (_selectSign != null && _selectSign.activeInHierarchy)
                        _selectSign.SetActive(false);
                    break;
                }
            case Character.Action.Relive:
                {
                    //播放复活动画
                    ReliveWhenDead();
                    break;
                }
            case Character.Action.Dodge:
                {
                    _animator.SetTrigger("Dodge");
                    break;
                }
            case Character.Action.Win:
                {
                    _animator.SetTrigger("Win");
                    break;
                }
            case Action.None:
                break;
            default:    //技能动作
                {
                    string skillName = action.ToString();
                    
                    if(skillName.Contains("Skill"))       //查找关键字: Skill
                        _animator.SetTrigger(skillName);
                    break;
                }
        }
        PlayActionSound(action);
    }

    /// <summary>
    /// For skills, the clip comes from the host's CurrentSkillIdx, not from the action value. Its
    /// skillTypeForSound picks the clip: 0 by weapon types 0 to 4, and 1 to 5 by fixed clips; any
    /// other value plays nothing. Die, Relive and Attacked play the name stored on the mercenary or
    /// monster data. Nothing plays before InitHost.
    /// </summary>
    private void PlayActionSound(Action action) {
        if (_host != null) {
            if (action.ToString().Contains("Skill")) {
                int skillId = _host.SkillList[_host.CurrentSkillIdx].id;
                var skillData = GameLayer.SkillSystem.GetSkillDataByID(skillId);
                if (skillData != null) {
                    AudioClip clip = null;
                    if (skillData.skillTypeForSound == 0) {
                        int weaponType = _host.isMercenary ? _host.merData.weapon : _host.monData.weapon;
                        if (weaponType == 0) {
                            clip = AudioGame.Instance.effectWeaponSharp;
                        } else if (weaponType == 1) {
                            clip = AudioGame.Instance.effectWeaponAxSward;
                        } else if (weaponType == 2) {
                            clip = AudioGame.Instance.effectWeaponBlunt;
                        } else if (weaponType == 3) {
                            clip = AudioGame.Instance.effectWeaponGun;
                        } else if (weaponType == 4) {
                            clip = AudioGame.Instance.effectWeaponBow;
                        }
                    } else if (skillData.skillTypeForSound == 1) {
                        clip = AudioGame.Instance.effectMagicFire;
                    } else if (skillData.skillTypeForSound == 2) {
                        clip = AudioGame.Instance.effectMagicFrost;
                    } else if (skillData.skillTypeForSound == 3) {
                        clip = AudioGame.Instance.effectMagicShadow;
                    } else if (skillData.skillTypeForSound == 4) {
                        clip = AudioGame.Instance.effectHealingNatural;
                    } else if (skillData.skillTypeForSound == 5) {
                        clip = AudioGame.Instance.effectHealingHolyLight;
                    }
                    if (clip) {
                        AudioManager.Instance.PlayEffect(clip);
                    }
                }
            } else {
                string soundName = null;
                if (action == Action.Die) {
                    soundName = _host.isMercenary ? _host.merData.dieSound : _host.monData.dieSound;
                } else if (action == Action.Relive) {
                    soundName = _host.isMercenary ? _host.merData.reliveSound : _host.monData.reliveSound;
                } else if (action == Action.Attacked) {
                    soundName = _host.isMercenary ? _host.merData.hitSound : _host.monData.hitSound;
                }
                if (!string.IsNullOrEmpty(soundName)) {
                    AudioManager.Instance.PlayEffect(soundName);
                }
            }
        }
    }

    /// <summary>
    /// Falls back to the unit's own transform when the chest anchor is missing. The instance is
    /// neither parented nor destroyed here.
    /// </summary>
    public void PlayBloodEffect()
    {
        Transform tran = anchorChest;
        
        if (!tran)
            tran = transform;

        var prefab = ResourceMgr.Load<GameObject>("Prefabs/Effect/BloodEffect");
        GameObject bloodInstance = Instantiate(prefab, tran.position, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(bloodInstance, gameObject.layer);
    }
    
    public void PlayHealingEffect() {
    
        Transform tran = anchorFoot;
        if(!tran)
            tran = transform;
        var prefab = ResourceMgr.Load<GameObject>("Prefabs/Effect/healing");
        GameObject bloodInstance = Instantiate(prefab, tran.position, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(bloodInstance,gameObject.layer);
    }
	
	void Update()
	{  
		if(_animator != null)
		{
			int id = 0;
			
			AnimatorStateInfo curSt = _animator.GetCurrentAnimatorStateInfo(id);
			AnimatorStateInfo nextSt = _animator.GetNextAnimatorStateInfo(id);
			
			// Despite the names, currentState is the transition target and curNextState the
			// current state.
			int currentState =  nextSt.nameHash;
			int curNextState = curSt.nameHash;

            if (curNextState == dead && host.IsDead && _selectSign != null && _selectSign.activeInHierarchy)
                _selectSign.SetActive(false);
            // Completes a relive that ReliveWhenDead deferred.
            if (_reliveWaitForDead && curNextState == dead)
            {
                _animator.SetTrigger("Relive");
                _animator.SetBool("Dead", false);
                _reliveWaitForDead = false;
            }

            if (shouldHoming && curNextState == homing)
            {
                OnHoming();
            }
            if (_animator.IsInTransition(id)) {
                if (currentState != _curNextState) {
                    // A move into Ready from any state but Run snaps the unit home only for styles
                    // other than RunToTarget and Stay.
                    if (currentState == ready && curNextState != run) {
                        // 播放预备动作时, 如果上次不是跑动，移动的不重置
                        if (_moveStyle != SkillPresentation.MovementStyle.RunToTarget && _moveStyle != SkillPresentation.MovementStyle.Stay) {
                            OnIdle();
                        }
                    }
                    else if (currentState == skill1 || currentState == skill2 || currentState == skill3 || currentState == skill4) {
                        if (_skillStartActions.Count > 0) {
                            foreach (var action in _skillStartActions) {
                                action();
                            }
                            _skillStartActions.Clear();
                        }
                    }
                }
                _curNextState = currentState;
            }
            if (_homing) {
                // The distance left divided by the distance at the start of the return trip. For
                // example, 3 left of 6 gives 0.5; a zero-length trip gives 0.
                float homingSpeed = _homingDistance == 0 ? 0 : Vector3.Distance(transform.position, _originPos) / _homingDistance;
                _animator.SetFloat("HomingSpeed", homingSpeed);
            }
 		}
	}

    /// <summary>
    /// Clears shouldHoming so the return starts only once. It moves at 12 times animator speed with
    /// acceleration -5 and without turning. On arrival it triggers Ready, snaps to the exact home
    /// pose and ends the skill on its play channel.
    /// </summary>
    private void OnHoming()
    {
        _homingDistance = Vector3.Distance(transform.position, _originPos);
        shouldHoming = false;
        _homing = true;
        ShiftToTarget sfta = ShiftToTarget.Begin(gameObject, _originPos, delegate
        {
            _homing = false;
			_animator.SetTrigger("Ready");
            OnIdle();
            if (_playChannel != null)
                _playChannel.HandleEnd();
        }, 
		0.0f, 
        _animator.speed * 12);
        sfta.speedCurve = null;
        sfta.acceleration = -5.0f;
        sfta.lookAtTarget = false;
    }

    private void OnIdle()
    {
        // With wontMove set, the unit keeps its current pose.
        if (!wontMove)
        {
            _cachedTran.forward = _originDir;
            _cachedTran.position = _originPos;
        }
    }

	public void ActivateWeaponTrail()
	{
		foreach( XWeaponTrail trail in _trails)
		{
		   if(trail != null)
			trail.Activate();	
		}
	}

	public void DeactiveWeaponTrail()
	{
		foreach( XWeaponTrail trail in _trails)
		{
		    if(trail != null)
			 trail.Deactivate();	
		}
	}
	
	void OnClick()
	{
		// Clicks before InitHost do nothing, and none count while the battle waits for the enemy.
		if(host != null && !_battle.waitingEnemy)
			_battle.OnSelectedTarget(host);
	}
}
