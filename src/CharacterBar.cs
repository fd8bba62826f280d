/*
 * Drives an actor's overhead bar in battle: an animated HP bar, a job icon tinted by job type, and
 * a row of status icons. Init must run before anything else, because it stores the actor and
 * battle, sets the job icon, colours the HP bar by team, rebuilds the buff-type-to-sprite map and
 * hides every slot marker and icon. ShowBuffIcon turns one icon on or off and keeps an ordered
 * list of the visible ones. RepositionBuffSprites then lays that list out symmetrically around the
 * centre, using either the odd-count or the even-count slot positions.
 */
using UnityEngine;
using Assets.Core.Helper;
using System.Collections.Generic;
using System.Linq;

public class CharacterBar : MonoBehaviour
{
    public UIProgressBar HPBar; 
    public UISprite jobSprite;
    public RageBar rageBar;

    public Color physicalColor, magicalColor, beastColor;
    private Color bossColor = Color.white;

    public UISprite _attrIncreaseSprite;
    public UISprite _attrDecreaseSprite;
    public UISprite _poisoningSprite;
    public UISprite _bleedingSprite;
    public UISprite _burningSprite;
    public UISprite _hotSprite;

    /// <summary>
    /// In _oddPoses, element 0 is the centre slot and element i is the left-hand slot i steps out.
    /// In _evenPoses, element 0 is the slot nearest the centre. Right-hand slots are not stored;
    /// they are made by negating x.
    /// </summary>
    public Transform[] _oddPoses = new Transform[] { };
    public Transform[] _evenPoses = new Transform[] { };

    private Dictionary<BuffConcreteType, UISprite> _buffTypeSpriteDict = new Dictionary<BuffConcreteType, UISprite>();
    private List<UISprite> _showingBuffSprites = new List<UISprite>();

    public float MaxHP { get; set; }

    /// <summary>
    /// The getter derives HP from the bar fraction, so MaxHP must be nonzero and set before the
    /// first write. The first write creates the effect and animates from 0 to the target fraction.
    /// Later writes animate from the current fraction, for example from 0.5 to 0.3 when MaxHP is
    /// 100 and HP drops from 50 to 30.
    /// </summary>
    public float CurHP 
    {
        get { return HPBar.value * MaxHP; }
        set 
        {
            if (!_inited)
            {
                _effect = NGUITools.AddMissingComponent<ProgressEffect>(HPBar.gameObject);
                _effect.SetProgressData(0, value / MaxHP);
                _inited = true;

                _effect.onFinished = () =>
                {
                    // CurHP is read from HPBar.value at the moment an animation finishes, so the
                    // bar deactivates only when that value is zero or less.
                    if (CurHP <= 0f)
                        gameObject.SetActive(false);
                };
            }
            else
            {
                _effect.SetProgressData(CurHP / MaxHP, value / MaxHP);
            }
        }
    }

    private BattleController _battle;
    private ActorController _actor;

    private bool _inited = false;

    private ProgressEffect _effect;

    /// <summary>
    /// The setter has no getter. Any job type other than Physical, Boss or Beast gets magicalColor,
    /// and Boss always uses the fixed white.
    /// </summary>
    public int job
    {
        set 
        {
            string jobIcon = DRAVEVANHelper.GetJobIconName(value);
            jobSprite.spriteName = jobIcon;
            MercenaryCharacteristic.JobType jobType = MercenaryCharacteristic.DetectJobType(value);
            if (jobType == MercenaryCharacteristic.JobType.Physical)
                jobSprite.color = physicalColor;
            else if (jobType==MercenaryCharacteristic.JobType.Boss)
            {
                jobSprite.color = bossColor;
            }
            else if (jobType == MercenaryCharacteristic.JobType.Beast)
            {
                jobSprite.color = beastColor;
            }
            else 
                jobSprite.color = magicalColor;
        }
    }

    public void Init(ActorController actor,BattleController battle)
    {
        _battle = battle;
        _actor = actor;
        job = actor.Job;

        HPBar.foregroundWidget.color = _actor.IsPlayerTeam ? new Color32(126, 255, 0, 255) : new Color32(255, 24, 0, 255);

        // Clearing both collections first lets Init run again without Add throwing on duplicate
        // keys.
        _showingBuffSprites.Clear();
        _buffTypeSpriteDict.Clear();
        _buffTypeSpriteDict.Add(BuffConcreteType.Poisoning, _poisoningSprite);
        _buffTypeSpriteDict.Add(BuffConcreteType.Bleeding, _bleedingSprite);
        _buffTypeSpriteDict.Add(BuffConcreteType.Burning, _burningSprite);
        _buffTypeSpriteDict.Add(BuffConcreteType.HOT, _hotSprite);
        _buffTypeSpriteDict.Add(BuffConcreteType.AttrIncreased, _attrIncreaseSprite);
        _buffTypeSpriteDict.Add(BuffConcreteType.AttrDecreased, _attrDecreaseSprite);

        foreach (var _pos in _oddPoses.Concat(_evenPoses))
        {
            _pos.gameObject.SetActive(false);
        }

        foreach (var sprite in _buffTypeSpriteDict.Values)
        {
            sprite.enabled = false;
        }
    }

    public void ShowBuffIcon(BuffConcreteType buffType, bool show)
    {
        // Showing is capped at _evenPoses.Length icons, but hiding is always allowed. Buff types
        // missing from the map are ignored.
        if (show && _showingBuffSprites.Count >= _evenPoses.Length)
            return;

        if (_buffTypeSpriteDict.ContainsKey(buffType))
        {
            UISprite buffSprite = _buffTypeSpriteDict[buffType];
            // Acting only on a real change keeps repeated calls from adding duplicates to the list
            // or moving icons again.
            if (buffSprite.enabled != show)
            {
				buffSprite.enabled = show;
     
				// The list keeps the order in which icons appeared. A hidden icon is removed from
				// it, and a newly shown one is appended at the end.
				int _index = _showingBuffSprites.IndexOf(buffSprite);
                if ( _index >= 0)
                {
                    _showingBuffSprites.RemoveAt(_index);
                }
                else
                {
                    _showingBuffSprites.Add(buffSprite);
                }

                RepositionBuffSprites();
            }
        }
    }

    private void RepositionBuffSprites()
    {
        // With 3 icons, middle is 1: icon 1 sits at _oddPoses[0], icon 0 at _oddPoses[1], and icon
        // 2 at that slot with x mirrored. An odd count n therefore needs n/2+1 odd slots. With
        // zero icons, nothing moves.
        int middle = _showingBuffSprites.Count / 2;

        // odd
        if((_showingBuffSprites.Count & 1) == 1)
        {
			_showingBuffSprites[middle].cachedTransform.localPosition = _oddPoses[0].localPosition;

            for (int _i = 1; _i <= middle; _i++)
            {
				UISprite _prev = _showingBuffSprites[middle - _i];
                Vector3 _pos = _oddPoses[_i].localPosition;
                _prev.cachedTransform.localPosition = _pos;

				UISprite _next = _showingBuffSprites[middle + _i];
                // Vector3 is a struct, so flipping x changes only this local copy and not the
                // slot's transform.
                _pos.x *= -1f;
                _next.cachedTransform.localPosition = _pos;
            }                

        }
        // even
        else
        {
            // With 4 icons, middle is 2. At i=0, icons 0 and 3 take _evenPoses[1] and its mirror;
            // at i=1, icons 1 and 2 take _evenPoses[0] and its mirror. The outermost icons get the
            // highest slot index.
            for (int _i = 0; _i < middle; _i++)
            {
				UISprite _prev = _showingBuffSprites[_i];
                Vector3 _pos = _evenPoses[middle - _i - 1].localPosition;
                _prev.cachedTransform.localPosition = _pos;

				UISprite _next = _showingBuffSprites[_showingBuffSprites.Count - _i - 1];
                _pos.x *= -1f;
                _next.cachedTransform.localPosition = _pos;
            }

        }

    }

}
