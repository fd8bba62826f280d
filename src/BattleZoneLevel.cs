/*
 * Drives one cell of the battlefield map. ResetLevelData stores the point data, looks up its match
 * data, then sets the static look and, only in play mode, the state-dependent widgets. Points
 * accepted by BattleFieldHelper.IsFightPoint are fight levels; the rest are reward cells showing a
 * box or buff award. Most properties read _pointData and _matchData, so ResetLevelData must run
 * before FireLevelChange or OnClick. Clicks are filtered by state and forwarded through
 * OnClickEvent.
 */
using CProto;
using UnityEngine;

public class BattleZoneLevel : MonoBehaviour
{
    public UILabel _levelNameLabel;

    public UISprite _levelAwardSprite;
    public GameObject _levelAwardParticle;
    public UIWidget _levelGainedWidget;
    public UIWidget _levelEmptyWidget;
    public UIWidget _levelOvercomeWidget;

    public UIWidget _enemyPlayerWidget;
    public UIWidget _enemyMonsterWidget;


    Assets.GameLogic.Data.BattlefieldMatchData _matchData;
    public Assets.GameLogic.Data.BattlefieldMatchData matchData {
        get { return _matchData; }
    }

    BattleFieldPointData _pointData;
    public BattleFieldPointData pointData
    {
        get { return _pointData; }
    }

    public GameObject _animRoot;
    public UISprite _firstAnimSprite;
    public UISprite _secAnimSprite;

    public System.Action<BattleZoneLevel> OnClickEvent;

    /// <summary>
    /// Empty means the match data has neither a buff box nor a drop box id.
    /// </summary>
    public bool _empty { get { return matchData.buffBoxID == 0 && matchData.DropBoxId == 0; } }

    public bool _available
    {
        get
        {
            if (_fightPointData == null) { return false; }
            // A flag of 1 makes the point available; 2 is read elsewhere as overcome.
            return _fightPointData.m_nFlag == 1;
        }
    }

    public bool _isBox { get { return matchData.DropBoxId != 0; } }

    /// <summary>
    /// 加载金光特效
    /// </summary>
    void LoadGainParticle()
    {
        // Any earlier particle is hidden first, so a cell that is now a level or empty shows none;
        // reward cells then get the box prefab when DropBoxId is nonzero and the buff prefab
        // otherwise.
        if (_levelAwardParticle != null)
        {
            _levelAwardParticle.SetActive(false);
        }
        if (isLevel || _empty)
        {
            return;
        }
        if (_isBox)
        {
            _levelAwardParticle = NGUITools.AddChild(
                gameObject,
                ResourceMgr.Load<GameObject>("Prefabs/UI/BattleZone/ui-zhanchangjianglixiangzi"));
        }
        else
        {
            _levelAwardParticle = NGUITools.AddChild(
                gameObject,
                ResourceMgr.Load<GameObject>("Prefabs/UI/BattleZone/ui-zhanchangjianglibuff"));
        }
    }

    private bool _shouldReward
    {
        // A reward is still owed when the point is overcome (flag 2) and its reward flag is 0.
        get { return _fightPointData != null && _fightPointData.m_nFlag == 2 && _fightPointData.m_nRewardFlag == 0; }
    }

    private bool _showOvercome
    {
        get { return _fightPointData != null && _fightPointData.m_nFlag == 2; }
    }
    private bool _showGainWidget
    {
        // A reward flag of 1 on a non-empty award marks it as already gained.
        get { return _fightPointData != null && !_empty && _fightPointData.m_nRewardFlag == 1; }
    }

    public bool isLevel
    {
        get { return BattleFieldHelper.IsFightPoint(_fightPointData.m_nId); }
    }

    CProto.BattleFieldFightPointData _fightPointData
    {
        get { return _pointData.data; }
    }

    public void ResetLevelData(BattleFieldPointData pointData) {
        _pointData = pointData;
        _matchData = GameLayer.BattleFieldSystem.GetFieldMathData(_pointData.data.m_nId);
        LoadGainParticle();
        ResetBaseData();
        // In the editor only the base look is applied.
        if (Application.isPlaying)
        {
            ResetDynamicData();
        }
    }

    public void FireLevelChange() {
        ResetDynamicData();
    }

    void ResetDynamicData() {
        // Level cells show the overcome mark at flag 2; reward cells use the particle and gained
        // widget instead.
        _levelOvercomeWidget.enabled = isLevel && _showOvercome;

        if (_levelAwardParticle != null) {
            _levelAwardParticle.SetActive(!isLevel && _shouldReward);
        }
        _levelGainedWidget.enabled = !isLevel && _showGainWidget;

        _enemyPlayerWidget.enabled = false;
        _enemyMonsterWidget.enabled = false;
        // Stays empty for reward cells and for enemy types other than 1 and 2, and is passed to
        // the animation sprites as is.
        string enemySprite = string.Empty;
        if (isLevel)
        {
            if (_pointData.data.m_nEnemyType == 1)
            {
                _enemyMonsterWidget.enabled = true;
                enemySprite = _enemyMonsterWidget.GetComponent<UISprite>().spriteName;
            }
            if (_pointData.data.m_nEnemyType == 2)
            {
                _enemyPlayerWidget.enabled = true;
                enemySprite = _enemyPlayerWidget.GetComponent<UISprite>().spriteName;
            }
        }

        ResetAnimation(enemySprite);
    }

    [ContextMenu("ResetAnim")]
    void ResetAnimation(string spriteName)
    {
        // Only an available fight level animates; other cells hide the animation root and keep the
        // enemy widget colors.
        bool enable = isLevel && _available;

        _animRoot.SetActive(enable);

        if (!enable)
        {
            return;
        }

        // enable is true here, so both enemy widgets take the second animation sprite's color.
        Color animColor = enable ? _secAnimSprite.color : Color.white;
        _enemyPlayerWidget.color = animColor;
        _enemyMonsterWidget.color = animColor;

        _firstAnimSprite.spriteName = spriteName;
        _secAnimSprite.spriteName = spriteName;
    }

    void ResetBaseData()
    {
        _levelEmptyWidget.enabled = isLevel;
        _levelAwardSprite.enabled = !isLevel;
        if (isLevel)
        {
            _levelNameLabel.text = Localization.Get(matchData.name);
        }
        else {
            _levelNameLabel.text = Localization.Get(matchData.awardTitle);
            if (!_isBox)
            {
                _levelAwardSprite.spriteName = "icon_buffaward";
            }
            else {
                _levelAwardSprite.spriteName = "icon_boxaward";
            }
        }
    }

    private void OnClick()
    {
        // Fight levels forward the click only while available.
        if (isLevel)
        {
            if (_available && OnClickEvent != null)
            {
                OnClickEvent(this);
            }
        }
        else
        {
            if (!_empty)
            {
                // A gained buff reward ignores clicks, while box rewards stay clickable after
                // gaining.
                if (!_isBox && _showGainWidget)
                {
                    return;
                }
                if (OnClickEvent != null)
                {
                    OnClickEvent(this);
                }
            }
            else if (_available)
            {
                // An empty reward cell forwards the click only while available.
                if (OnClickEvent != null)
                {
                    OnClickEvent(this);
                }
            }
        }
    }

    UIPanel _mPanel;

    /// <summary>
    /// With no parent panel the cell counts as visible; otherwise the panel's test on the world
    /// position decides.
    /// </summary>
    bool CalculateTransPosition()
    {
        if (_mPanel == null)
        {
            return true;
        }
        else
        {
            return _mPanel.IsVisible(transform.position);
        }
    }

    void Update()
    {
        // Each frame, a particle for an owed reward shows only while the cell is inside its
        // panel's visible area.
        if (_levelAwardParticle != null && !isLevel && _shouldReward)
        {
            _levelAwardParticle.SetActive(CalculateTransPosition());
        }
    }

    void Awake()
    {
        _mPanel = GetComponentInParent<UIPanel>();
    }


}
