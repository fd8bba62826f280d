/*
 * A MonoBehaviour on a spawned skill object that stages one caster's skill. It moves the caster,
 * spawns cast, hit and extra effects at configured anchors, reports hits and the end to a
 * SkillPlayer.Channel, and then destroys itself. Play, or Preview without a channel, stores the
 * caster, the target and the hit list. OnStartPlaySkillAnimation reads those fields and starts
 * timers measured in seconds from its own call: OnCast after castDelay, the hit coroutine at each
 * hitTime, OnHitEffect at each hitEffectTime, and OnPresentationEnd 0.1 s after Interval.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SkillPresentation : MonoBehaviour {	
    public bool isCausingHitAction = true;

    public enum SkillCamera {
        ZoomIn,
        ShowAll,
        None,
    }

    public enum MovementStyle {
        FlyToTarget,
        SlashToTarget,
        RunToTarget,
        Stay,
    }

    public enum WeaponTrailStyle {
        FullTime,
        OnSkill,
        NoTrail,
    }

    public enum EffectAnchor {
        Chest,
        Foot,
        Head,
        HUD,
        Attack0,
        Attack1,
        Forward,
    }

    public enum MoveTarget
    {
        DefaultTarget,
        Center,
        EnemTeamCenter,
    }

#region Default Skill
    public EffectInfo[] additionalEffects;
    public WeaponTrailStyle weaponTrailStyle = WeaponTrailStyle.NoTrail;
    public GameObject CastEffect;
    public GameObject HitEffect;
    public float castDelay;		//the delay time of a skill.

    public float Interval = 2;//技能动作时间
    public float[] hitTime;		// the actual hit time. ie Used to calculate Damage
    public float[] hitEffectTime;	// hit time of the hit effect. Used for SFX and VFX
    public Character.Action action;

    public EffectAnchor CastAnchor;
    public bool isCastInWorld;//Effect(info).isInWorld for short
    public EffectAnchor HitAnchor;
    public bool isHitInWorld;
    public bool isHitToAll;
    
    public MovementStyle movementStyle;
    public float movementDelay;

    public MoveTarget moveTarget;
    
    public SkillCamera skillCamera = SkillCamera.ShowAll;

    [UnityEngine.SerializeField]
    private AnimationCurve _flySpeedCurve;

    public MoveTarget overrideProjectileTarget = MoveTarget.DefaultTarget;

    public bool bCausingCameraShake;

    public AnimationCurve flySpeedCurve { get { return this._flySpeedCurve; } }    

    private Character _caster;
    private Character _target;
    private BattleCameraController _cameraController;
    private SkillPlayer.Channel _playChannel;
    private List<Character> _allHitTargets;

    private bool _isPreview, _casterHoming;

    [System.Serializable]
    public struct EffectInfo {
        public GameObject Effect;
        public EffectAnchor Anchor;
        public bool isInWorld;
        public float Delay;
    }

    public int _curSkillIndex = -1;
#endregion

    /// <summary>
    /// The coroutines compute waits as differences between consecutive entries, so hit times and
    /// effect delays must be in ascending order.
    /// </summary>
    void Awake() {
        Array.Sort(hitTime);
        Array.Sort(hitEffectTime);
        Array.Sort(additionalEffects, (eff0, eff1) => eff0.Delay.CompareTo(eff1.Delay));
    }

    /// <summary>
    /// Preview stores no channel, so no HandleHit or HandleEnd is ever sent. It runs
    /// PreviewHitProcess instead of HitProcess, and it always uses the player-side z offset.
    /// </summary>
    public void Preview(Character caster, List<Character> targets, Character target) {
        _caster = caster;
        _target = target;
        _isPreview = true;

        if (weaponTrailStyle == WeaponTrailStyle.FullTime) {
            _caster.ActivateWeaponTrail();
        }
        StartCoroutine("PlayAdditionalEffects");

        switch (moveTarget)
        {
            case MoveTarget.DefaultTarget:
                _caster.SetTarget(_target.transform.position, caster.attackExtend + _target.defaultExtend);
                break;
            case MoveTarget.Center:
                Vector3 center2 = _caster.transform.position;
                center2.z = 0f;
                center2.x = 0f;
                _caster.SetTarget(center2, 0.1f);
                break;
            case MoveTarget.EnemTeamCenter:
                Vector3 center = _caster.transform.position;
                // Example: attackExtend 0.5 and defaultExtend 0.3 give z = 2.8 - 0.8 = 2.0.
                center.z = 2.8f - (caster.attackExtend + _target.defaultExtend);
                center.x = 0f;
                _caster.SetTarget(center, 0.1f);
                break;
        }

        _allHitTargets = targets;

        _caster.PlayCastSkill(this, null);
    }

#region SkillAction
    /// <summary>
    /// Rejects a timing setup in which castDelay exceeds Interval or any hit time or hit-effect
    /// time is at or after Interval. In that case it returns before storing any state, so nothing
    /// plays and the object is not destroyed.
    /// </summary>
    public void Play(Character caster, Character target, List<Character> allHitTargets, SkillPlayer.Channel channel) {
        _isPreview = false;
        if (Interval < castDelay)
        {
            return;
        }
        
        bool hitAfterEnd = false;
        for (int i = 0; i < hitTime.Length; i++)
        {
            if (hitTime[i] >= Interval)
            {
                hitAfterEnd = true;
                break;
            }
        }
        
        if (hitAfterEnd)
        {
            return;
        }
        for (int i = 0; i < hitEffectTime.Length; i++)
        {
            if (hitEffectTime[i] >= Interval)
            {
                hitAfterEnd = true;
                break;
            }
        }

        if (hitAfterEnd)
        {
            return;
        }
        
        _caster = caster;
        _target = target;
        _isPreview = false;
        _playChannel = channel;
        _allHitTargets = allHitTargets;

        StartCoroutine("PlayAdditionalEffects");

        if (weaponTrailStyle == WeaponTrailStyle.FullTime) {
            _caster.ActivateWeaponTrail();
        }
        

        switch (moveTarget) {
            case MoveTarget.DefaultTarget:
                _caster.SetTarget(_target.transform.position, caster.attackExtend + target.defaultExtend);
                break;
            case MoveTarget.Center:
                Vector3 center2 = _caster.transform.position;
                center2.z = 0f;
                center2.x = 0f;
                _caster.SetTarget(center2, 0.1f);
                break;
            case MoveTarget.EnemTeamCenter:
                Vector3 center = _caster.transform.position;
                // The enemy team mirrors the player offset. With a combined extent of 0.8, the
                // player gets z 2.0 and the enemy gets z -2.0.
                center.z = caster.host.IsPlayerTeam ? 2.8f - (caster.attackExtend + target.defaultExtend) : -2.8f + (caster.attackExtend + target.defaultExtend);
                center.x = 0f;
                _caster.SetTarget(center, 0.1f);
                break;
            default:
                break;
        }

        
        // Starts the cast and caches shouldHoming, which later decides whether OnPresentationEnd
        // sends HandleEnd. Camera moves happen only outside auto battle. ZoomIn applies only when
        // a player caster hits an enemy target.
        System.Action playSkillProcess = () => {
            _caster.PlayCastSkill(this, _playChannel);
            _casterHoming = _caster.shouldHoming;

            var battle = GameLayer.SkillSystem.CurBattle;
            if (!battle.autoBattle) {
                if (skillCamera == SkillCamera.ZoomIn) {
                    if (!_isPreview && _caster.host.IsPlayerTeam && !_target.host.IsPlayerTeam) {
                        //which camera should we start from?
                        battle.battleCameraController.FromTopToCharacterBack(_caster._backCameraTransform);
                    }
                } else if (skillCamera == SkillCamera.ShowAll && !_isPreview) {
                    if (_caster.host.IsPlayerTeam) {
                        battle.battleCameraController.RecoverToTop();
                    }
                }
            }
        };

	    // Casting waits until layer 0 of the caster's animator is in the ready or dead state.
	    // WaitForReady polls this once per frame.
	    if (_caster._animator.GetCurrentAnimatorStateInfo(0).nameHash != Character.ready && _caster._animator.GetCurrentAnimatorStateInfo(0).nameHash != Character.dead) {
            StartCoroutine(WaitForReady(playSkillProcess));
        }
        else {
            playSkillProcess();
        }
    }

    private IEnumerator WaitForReady(System.Action action) {
        while (_caster._animator.GetCurrentAnimatorStateInfo(0).nameHash != Character.ready && _caster._animator.GetCurrentAnimatorStateInfo(0).nameHash != Character.dead) {
            yield return null;
        }
        action();
    }

    /// <summary>
    /// timeline holds the delay already waited, so each wait covers only the gap to the next
    /// effect. For example, delays 0.2 and 0.5 wait 0.2 s and then 0.3 s. In-world effects copy the
    /// anchor pose once, while attached effects are parented to the anchor so they follow it.
    /// </summary>
    IEnumerator PlayAdditionalEffects() {
        float timeline = 0f;
        if (additionalEffects!=null) {
            foreach (EffectInfo eff in additionalEffects) {
                yield return new WaitForSeconds(eff.Delay - timeline);
                timeline = eff.Delay;

                //play
                if (eff.Effect != null) {
                    var effgo = Instantiate(eff.Effect) as GameObject;
                    var anchor = GetAnchorTransform(_caster, eff.Anchor);
                    if (eff.isInWorld) {
                        effgo.transform.position = anchor.position;
                        effgo.transform.rotation = anchor.rotation;
                    } else {
                        effgo.transform.parent = anchor;
                        effgo.transform.localPosition = Vector3.zero;
                        effgo.transform.localRotation = Quaternion.identity;
                    }
                    NGUITools.SetLayer(effgo, _caster.gameObject.layer);
                }
            }
        } else {
            yield return null;
        }
    }
#endregion
    
#region SkillPresentation BL
    /// <summary>
    /// OnHitEffect is invoked once per hitEffectTime entry, and an empty hitTime starts no hit
    /// coroutine.
    /// </summary>
    public void OnStartPlaySkillAnimation() {		
        if (weaponTrailStyle == WeaponTrailStyle.OnSkill) {
            _caster.ActivateWeaponTrail();
        }
        
        Invoke("OnCast", castDelay);
	    if (hitTime.Length > 0) {
            if (_isPreview) {
                StartCoroutine(PreviewHitProcess());
            } else {
                StartCoroutine(HitProcess());
            }
        }
        foreach (float t in hitEffectTime) {
            Invoke("OnHitEffect", t);
        }

        float presentationTime = Interval;
        Invoke("OnPresentationEnd", presentationTime + 0.1f);		
    }

    /// <summary>
    /// Forward resolves to the team indicator of the preview or of the battle controller. An unset
    /// anchor, or Forward with forward false, falls back to the chest anchor and then to the
    /// character root.
    /// </summary>
    Transform GetAnchorTransform(Character character, EffectAnchor anchor, bool forward=true) {
        Transform result = null;
        if (anchor == EffectAnchor.Attack0) {
            result = character.anchorAttack0;
        } else if (anchor == EffectAnchor.Attack1) {
            result = character.anchorAttack1;
        } else if (anchor == EffectAnchor.Chest) {
            result = character.anchorChest;
        } else if (anchor == EffectAnchor.Head) {
            result = character.anchorHead;
        } else if (anchor == EffectAnchor.Foot) {
            result = character.anchorFoot;
        } else if (anchor == EffectAnchor.HUD) {
            result = character.anchorHUD;
        } else if (anchor == EffectAnchor.Forward && forward) {
            bool isPlayer = _isPreview ? character.isPlayerTeam : character.host.IsPlayerTeam;
            var plyIndicator = _isPreview ? SkillPreview._Ins.playerIndicator : BattleController.Instance.playerIndicator;
            var emyIndicator = _isPreview ? SkillPreview._Ins.enemyIndicator : BattleController.Instance.enemyIndicator;
            result = isPlayer ? plyIndicator : emyIndicator;
        }

        if (result == null) {
            if (character.anchorChest != null) {
                result = character.anchorChest;
            } else {
                result = character.transform;
            }
        }

        return result;
    }

    /// <summary>
    /// The context carries anchors for every hit target, the caster and the main target. Every
    /// Projectile in the spawned effect, including inactive children, is initialised with it.
    /// </summary>
    void OnCast() {
        if (CastEffect != null) {
            GameObject effgo = null;
            if (effgo == null) {
            	effgo = Instantiate(CastEffect) as GameObject;
            }

            //关联
            SkillEffectContext config = new SkillEffectContext(this);

            List<Transform> transforms = new List<Transform>();
            foreach (Character h in _allHitTargets) {
                transforms.Add(GetAnchorTransform(h, HitAnchor));
            }
            config.targetsTransforms = transforms;
            config.casterTransform = GetAnchorTransform(_caster, CastAnchor);
            config.indicatedTargetTransform = GetAnchorTransform(_target, HitAnchor);

            //auto init & play
            if (isCastInWorld) {
                effgo.transform.position = config.casterTransform.position;
                effgo.transform.rotation = _caster.transform.rotation;
            } else {
                effgo.transform.parent = config.casterTransform;
                effgo.transform.localPosition = Vector3.zero;
                effgo.transform.localRotation = Quaternion.identity;                    
            }
            NGUITools.SetLayer(effgo, _caster.gameObject.layer);

            List<Projectile> components = new List<Projectile>();
            effgo.GetComponentsInChildren<Projectile>(true, components);
            foreach (Projectile comp in components) {
                comp.Init(config);
            }
        }
    }
    
    /// <summary>
    /// Each hit plays the continued-hit action on all targets and may shake the main camera. No
    /// damage is reported here.
    /// </summary>
    IEnumerator PreviewHitProcess() {
        var curTime = 0.0f;
        for (int hitIndex = 0; hitIndex < hitTime.Length; ) {
            var nextTime = hitTime[hitIndex] - curTime;
            curTime = hitTime[hitIndex];
            yield return new WaitForSeconds(nextTime);
            if (bCausingCameraShake) {
                Camera mc = Camera.main;
                PerlinShake shake = mc.GetComponent<PerlinShake>();
                shake.PlayShake();
            }

            PlayContinuesHit();
            hitIndex++;
        }
    }


    void PlayContinuesHit()
    {
        foreach (Character h in _allHitTargets)
        {
            h.PlayerContinuesHitAction();
        }
    }

    /// <summary>
    /// A single hit reports HandleHit at hitTime[0]. With several hits, every hit except the last
    /// only plays the continued-hit action, and the last one reports HandleHit. Example {0.2, 0.5,
    /// 0.9}: waits 0.2, then 0.3, then 0.4 before HandleHit.
    /// </summary>
    IEnumerator HitProcess() {		
        if (hitTime.Length == 1) {
            yield return new WaitForSeconds(hitTime[0]);
            if (_playChannel != null) {
                _playChannel.HandleHit();

                if (bCausingCameraShake) {
                    GameLayer.SkillSystem.CurBattle.CameraShake();
                }
            }
        } else {		// Multiple hits
            for (int hitIndex=0; hitIndex<hitTime.Length; ) {
                var lastHitTime = hitIndex == 0 ? 0 : hitTime[hitIndex - 1];
                var interval = hitTime[hitIndex] - lastHitTime;

                yield return new WaitForSeconds(interval);
                if (hitIndex == hitTime.Length - 1) {
                    if (_playChannel != null) {
                        _playChannel.HandleHit();

                        if (bCausingCameraShake) {
                            GameLayer.SkillSystem.CurBattle.CameraShake();
                        }
                    }
                }
                else {
                    PlayContinuesHit();
                }

                hitIndex++;
            }
        }
    }

    /// <summary>
    /// With isHitToAll, one effect is spawned per hit target; otherwise only on the main target.
    /// Each effect takes the main target's layer and, after projectile init, the rotation of its
    /// anchor.
    /// </summary>
    void OnHitEffect() {
        if (HitEffect!=null) {

            List<Transform> transforms = new List<Transform>();
            foreach (Character h in _allHitTargets) {
                transforms.Add(GetAnchorTransform(h, HitAnchor));
            }
            System.Action<Transform> oneHit = (trans) => {
                GameObject effgo = null;
                if (effgo == null) {
                    effgo = Instantiate(HitEffect) as GameObject;
                }

                //关联
                SkillEffectContext config = new SkillEffectContext(this);
                config.casterTransform = GetAnchorTransform(_caster, CastAnchor);
                config.indicatedTargetTransform = GetAnchorTransform(_target, HitAnchor);

                //auto init & play
                if (isHitInWorld) {
                    effgo.transform.position = trans.position;
                } else {
                    effgo.transform.parent = trans;
                    effgo.transform.localPosition = Vector3.zero;
                    effgo.transform.localRotation = Quaternion.identity;
                }
                NGUITools.SetLayer(effgo, _target.gameObject.layer);

                List<Projectile> components = new List<Projectile>();
                effgo.GetComponentsInChildren<Projectile>(true, components);
                foreach (Projectile comp in components) {
                    comp.Init(config);
                }

                effgo.transform.rotation = config.indicatedTargetTransform.transform.rotation;

            };
            if (isHitToAll) {
                foreach (var trans in transforms) {
                    oneHit(trans);
                }
            } else {
                oneHit(GetAnchorTransform(_target, HitAnchor));
            }
        }
    }

    /// <summary>
    /// A skill with no hit times still sends one HandleHit here. HandleEnd is skipped when the
    /// caster was homing at cast time.
    /// </summary>
    void OnPresentationEnd() {
        if (hitTime.Length == 0 && _playChannel != null) {
            _playChannel.HandleHit();
        }

        if (!_casterHoming && _playChannel != null)
        {
            _playChannel.HandleEnd();
        }

        //deactive weapon trail
        DeactiveTrail();

        gameObject.SetActive(false);
        Destroy(gameObject);
    }
    
    private void DeactiveTrail() {
        _caster.DeactiveWeaponTrail();
    }
#endregion
}
