/*
 * A MonoBehaviour that plays a casterless spell with one hit. At fixed delays it spawns cast and
 * hit effects on the targets, reports one hit to a SkillPlayer.Channel after hitTime, and reports
 * the end and destroys itself 0.1 s after Interval. Play checks the timing, stores the target and
 * channel, may reset the camera, and then starts OnStartPlaySpellAnimation. Preview skips the
 * channel and camera and only plays the effects and hit reactions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;



public class SpellPresentation : MonoBehaviour {		
    public bool isCausingHitAction = true;

    public enum SkillCamera {
        ZoomIn,
        ShowAll,
        None,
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
    
    public GameObject HitEffect;
    public GameObject CastEffect;
    public float castDelay;		//the delay time of a skill.

    public float Interval = 2;//技能动作时间
    public float hitTime;		// the actual hit time. ie Used to calculate Damage
    public float hitEffectTime;	// hit time of the hit effect. Used for SFX and VFX
    
    public EffectAnchor HitAnchor;
    public EffectAnchor CastAnchor;
    public bool isHitInWorld;
    public bool isHitToAll;
    
    public float movementDelay;

    public SkillCamera skillCamera = SkillCamera.ShowAll;
    [UnityEngine.SerializeField]
    private AnimationCurve _flySpeedCurve;

    public MoveTarget overrideProjectileTarget = MoveTarget.DefaultTarget;

    public bool bCausingCameraShake;

    public AnimationCurve flySpeedCurve { get { return this._flySpeedCurve; } }    
    private Character _target;
    private BattleCameraController _cameraController;
    private SkillPlayer.Channel _playChannel;
    private List<Character> _allHitTargets;

    private bool _isPreview;

    public bool _isHitByProjectile = false;

    /// <summary>
    /// Stores no channel, so HitProcess plays only the continued-hit actions and sends no report.
    /// </summary>
    public void Preview(List<Character> targets, Character target) {
        _target = target;
        _isPreview = true;

        _allHitTargets = targets;
        OnStartPlaySpellAnimation();
    }

    /// <summary>
    /// The timing rule is castDelay ≤ Interval and both hit times below Interval. Otherwise it
    /// returns before storing anything, so nothing plays.
    /// </summary>
    public void Play(Character target, List<Character> allHitTargets, SkillPlayer.Channel channel) {	
        if (Interval < castDelay)
        {
            return;
        }
        bool hitAfterEnd = hitTime >= Interval;
        
        if(hitAfterEnd)
        {
            return;
        }
        
        hitAfterEnd = hitEffectTime >= Interval;
        if (hitAfterEnd)
        {
            return;
        }
        _target = target;
        _isPreview = false;
        _playChannel = channel;

        _allHitTargets = allHitTargets;

        System.Action playSkillProcess = () => {
            var battle = GameLayer.SkillSystem.CurBattle;
            if (!battle.autoBattle) {
                if (skillCamera == SkillCamera.ZoomIn) {

                } else if (skillCamera == SkillCamera.ShowAll && !_isPreview) {
                    battle.battleCameraController.RecoverToTop();
                }
            }
            OnStartPlaySpellAnimation();
        };

        playSkillProcess();
    }

    
#region Spell Shooting
    // Used to delay this caster 
    System.Collections.IEnumerator DelayActionCoroutine(System.Action action, float delayTime, bool realTime) {
        // realTime mode polls realtimeSinceStartup each frame and ignores time scale; the other
        // mode waits in scaled time.
        if (realTime) {
            float startTime = Time.realtimeSinceStartup;
            float curTime = Time.realtimeSinceStartup;
            while (startTime + delayTime >= curTime) {
                yield return null;
                curTime = Time.realtimeSinceStartup;
            }
        } else {
            yield return new WaitForSeconds(delayTime);
        }

        // A delegate bound to a destroyed MonoBehaviour tests false, so its action is skipped.
        bool isBehaviour = action.Target is MonoBehaviour;
        var behaviour = action.Target as MonoBehaviour;
        if (action != null) {
            if (!isBehaviour || (isBehaviour && behaviour)) {
                action();
            }
        }
    }

    System.Collections.IEnumerator DelayAction (System.Action action, float delayTime, bool realTime = false) {
        var enum_ = DelayActionCoroutine(action, delayTime, realTime);
        StartCoroutine(enum_);

        return enum_;
    }


    /// <summary>
    /// The cast effect also goes through OnEffect, so it is placed on the targets at CastAnchor,
    /// not on a caster, and follows the isHitInWorld and isHitToAll settings.
    /// </summary>
    public void OnStartPlaySpellAnimation() {		
        DelayAction(() => { OnEffect(CastEffect, CastAnchor); }, castDelay);

        StartCoroutine(HitProcess());
        DelayAction(() => { OnEffect(HitEffect, HitAnchor); }, hitEffectTime);

        float presentationTime = Interval;
        Invoke("OnPresentationEnd", presentationTime + 0.1f);		
    }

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
    /// In preview, targets play the continued-hit action; in play, the channel gets exactly one
    /// HandleHit.
    /// </summary>
    IEnumerator HitProcess() {		
        yield return new WaitForSeconds(hitTime);
        if (_isPreview) {
            foreach (Character h in _allHitTargets) {
                h.PlayerContinuesHitAction();
            }
        }
        if (_playChannel != null) {
            _playChannel.HandleHit();

            if (bCausingCameraShake) {
                var skillSystem = GameLayer.SkillSystem;
                skillSystem.CurBattle.CameraShake();
            }
        }
    }

    /// <summary>
    /// The context is built without a presentation and carries only the main target's anchor.
    /// Effects take the main target's layer and, after projectile init, its anchor rotation.
    /// </summary>
    void OnEffect(GameObject effect, EffectAnchor anchor) {		
        if (effect != null) {
            List<Transform> transforms = new List<Transform>();
            foreach (Character h in _allHitTargets) {
                transforms.Add(GetAnchorTransform(h, anchor));
            }
            System.Action<Transform> oneHit = (trans) => {
                GameObject effgo = null;
                effgo = Instantiate(effect) as GameObject;

		        //关联
                SkillEffectContext config = new SkillEffectContext(null);
                config.indicatedTargetTransform = GetAnchorTransform(_target, anchor);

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
                oneHit(GetAnchorTransform(_target, anchor));
            }
        }
    }


    void OnPresentationEnd() {

        // Unlike the skill version, HandleEnd is sent whenever a channel exists.
        if (_playChannel != null) {
            _playChannel.HandleEnd();
        }

        gameObject.SetActive(false);
        Destroy(gameObject);
    }
#endregion
    
}
