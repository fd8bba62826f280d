/*
 * Shows the current invasion opponent from the battle system: portrait, name, leadership, ladder
 * score, trophies, costs, and enemy teams in rows of three. Show fills everything, then stretches
 * an anchor widget and two side widgets by how much the whole team table exceeds its first row.
 * While the box is open, costs are recolored whenever role info changes. The attack button checks
 * coin, action points and building resources before starting the battle, except while guide 35 is
 * not finished.
 */
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using CProto;
using UnityEngine;

public class UIInvasionEnemyInfo : UIBoxBase
{
    public UISprite _headIcon;
    public UILabel _nameLabel;
    public UILabel _leadershipLabel;
    public UILabel _ladderScoreLabel;
    public UILabel _costCoinLabel;
    public UILabel _costActionpointLabel;
    public UILabel _costBuildingResLabel;
    public GameObject _costCoinRoot;
    public GameObject _costAPRoot;
    public GameObject _costBuildingResRoot;
    public UITable _costsTable;
    public GameObject _trophyGoldGo;
    public GameObject _trophyResGo;
    public UILabel _trophyGoldLabel;
    public UILabel _trophyResLabel;
    public CellTable _enemyTeamTable;
    public CellTable _lineTable;

    public UIWidget _leftWidget;
    public UIWidget _rightWidget;
    public UIWidget _anchorWidget;

    public GameObject _trophySection;
    public GameObject _enemyTeamTitle;
    public GameObject _atkButton;

    /// <summary>
    /// Original anchor and side-widget sizes, captured once so that each Show resizes from the
    /// prefab values instead of adding up.
    /// </summary>
    private bool _anchorInited;
    private Vector3 _anchorOriginPosition;
    private Vector2 _anchorOriginDimension;
    private int _leftWidgetOriginWidth;
    private int _rightWidgetOriginWidth;

    private DynamicInvasionMapLevelData _dynLevelData;

    /// <summary>
    /// Subscribing on open and removing on close ties cost refreshes to the box being visible.
    /// RefreshCosts reads the level data set by Show.
    /// </summary>
    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            GameLayer.RoleSystem.roleInfoChangeEvent += this.RefreshCosts;
        }
        else
        {
            GameLayer.RoleSystem.roleInfoChangeEvent -= this.RefreshCosts;
        }
    }

    public void Show(DynamicInvasionMapLevelData levelPoint)
    {
        _dynLevelData = levelPoint;
        // Enemy details come from the battle system; the parameter only supplies costs and the
        // level to attack.
        var info = GameLayer.BattleSystem.currentInvasionEnemyInfo;

        _headIcon.spriteName = DRAVEVANHelper.GetRoleIconName((int)info.m_nBaseid);
        _nameLabel.text = DRAVEVANHelper.ConvertToString(info.m_szName);
        _leadershipLabel.text = info.m_nLeadership.ToString();
        _ladderScoreLabel.text = info.m_nLadderScore.ToString();

        this.RefreshCosts();

        // Each trophy line appears only for a positive amount.
        if (info.m_uGold > 0)
        {
            _trophyGoldGo.SetActive(true);
            _trophyGoldLabel.text = info.m_uGold.ToString();
        }
        else
        {
            _trophyGoldGo.SetActive(false);
        }

        if (info.m_uMaterial > 0)
        {
            _trophyResGo.SetActive(true);
            _trophyResLabel.text = info.m_uMaterial.ToString();
        }
        else
        {
            _trophyResGo.SetActive(false);
        }

        var mers = info.m_stMers;
        int cellCountPerRow = UIInvasionEnemyTeamBehaviour.CellCount;
        // Ceiling division: 7 mercenaries at 3 per row give (7 + 2) / 3 = 3 rows, and none give 0
        // rows.
        int rowCount = (mers.Length + cellCountPerRow - 1) / cellCountPerRow;
        _enemyTeamTable.SetCellCount(rowCount);
        for (int i = 0; i < _enemyTeamTable.CellCount; i++)
        {
            var team = _enemyTeamTable.GetCell(i).GetComponent<UIInvasionEnemyTeamBehaviour>();
            team.Reset(i, info.m_stMers);
        }

        // Adjust scroll view
        int dividerCount = rowCount - 1;
        // One divider goes between each pair of neighbouring rows, so a single row hides the
        // divider table.
        if (dividerCount < 1)
        {
            this._lineTable.gameObject.SetActive(false);
        }
        else
        {
            this._lineTable.gameObject.SetActive(true);
            this._lineTable.SetCellCount(dividerCount);
        }
        if (!this._anchorInited)
        {
            this._anchorInited = true;
            this._anchorOriginPosition = this._anchorWidget.cachedTransform.localPosition;
            var width = this._anchorWidget.width;
            var height = this._anchorWidget.height;
            this._anchorOriginDimension = new Vector2(width, height);
            this._leftWidgetOriginWidth = this._leftWidget.width;
            this._rightWidgetOriginWidth = this._rightWidget.width;
        }
        // The size difference between the first row and the whole table drives the resize. If one
        // row is 100 high and three rows are 320, diffSize.y is 220, so the anchor grows by 220
        // and both side widgets widen by 220.
        var teamBound = NGUIMath.CalculateRelativeWidgetBounds(this._enemyTeamTable.transform, this._enemyTeamTable.GetCell(0));
        var boundInScrollView = NGUIMath.CalculateRelativeWidgetBounds(this._enemyTeamTable.transform);
        // The anchor is also shifted by how far the table's center lies from the first row's
        // center.
        Vector3 diff = boundInScrollView.center - teamBound.center;
        Vector3 diffSize = boundInScrollView.size - teamBound.size;
        var anchorPos = this._anchorOriginPosition;
        anchorPos.x += diff.x;
        anchorPos.y += diff.y;
        this._anchorWidget.cachedTransform.localPosition = anchorPos;
        Vector2 anchorSize = this._anchorOriginDimension;
        anchorSize.x += diffSize.x;
        anchorSize.y += diffSize.y;
        this._anchorWidget.width = Mathf.RoundToInt(anchorSize.x);
        this._anchorWidget.height = Mathf.RoundToInt(anchorSize.y);

        this._leftWidget.width = this._leftWidgetOriginWidth + Mathf.RoundToInt(diffSize.y);
        this._rightWidget.width = this._rightWidgetOriginWidth + Mathf.RoundToInt(diffSize.y);

        // Children re-anchor to the resized widget; DontRequireReceiver avoids errors on children
        // without these methods.
        this.gameObject.BroadcastMessage("AnchorToRoot", SendMessageOptions.DontRequireReceiver);
        this.gameObject.BroadcastMessage("ResetAndUpdateAnchors", SendMessageOptions.DontRequireReceiver);

        // Guide
        GameLayer.GuideSystem.ShowGuide(35, 2, this._trophySection, () =>
            GameLayer.GuideSystem.ShowGuide(35, 3, this._enemyTeamTitle, () =>
            GameLayer.GuideSystem.ShowGuide(35, 4, this._atkButton)));
    }

    private void RefreshCosts()
    {
        // Each cost line is shown only for a positive cost.
        this._costCoinRoot.SetActive(_dynLevelData.data.coinCost > 0);
        this._costAPRoot.SetActive(_dynLevelData.data.actionpoint > 0);
        this._costBuildingResRoot.SetActive(_dynLevelData.data.buildingResCost > 0);

        if (_dynLevelData.data.coinCost > 0)
        {
            this._costCoinLabel.text = _dynLevelData.data.coinCost.ToString();
            // The red style marks a cost the player cannot cover.
            this._costCoinLabel.GetComponent<UILabelStyle>().style = GameLayer.RoleSystem.coin >= _dynLevelData.data.coinCost ? "NumberGoldLight" : "NumberRedLight";
        }

        if (_dynLevelData.data.actionpoint > 0)
        {
            this._costActionpointLabel.text = _dynLevelData.data.actionpoint.ToString();
            this._costActionpointLabel.GetComponent<UILabelStyle>().style = GameLayer.RoleSystem.actionPoint >= _dynLevelData.data.actionpoint ? "NumberWhiteLight" : "NumberRedLight";
        }

        if (_dynLevelData.data.buildingResCost > 0)
        {
            this._costBuildingResLabel.text = _dynLevelData.data.buildingResCost.ToString();
            this._costBuildingResLabel.GetComponent<UILabelStyle>().style = GameLayer.RoleSystem.buildingResCnt >= _dynLevelData.data.buildingResCost ? "NumberCrystalLight" : "NumberRedLight";
        }

        this._costsTable.Reposition();
    }

    public void OnBattleBtnClick()
    {
        // Until guide 35 is finished completely, the battle starts without any resource check.
        if (GameLayer.GuideSystem.IsGuideFinishedCompletely(35))
        {
            // Checks run in the order coin, action points, building resources; the first shortfall
            // opens its lack box and stops.
            if (GameLayer.RoleSystem.coin < _dynLevelData.data.coinCost)
            {
                UIManager.ShowLackCoinBox(null);
                return;
            }

            if (GameLayer.RoleSystem.actionPoint < _dynLevelData.data.actionpoint)
            {
                UIManager.ShowLackActionPointBox(null);
                return;
            }

            if (GameLayer.RoleSystem.buildingResCnt < _dynLevelData.data.buildingResCost)
            {
                UIManager.ShowLackBuildingResBox(null);
                return;
            }
        }

        // The battle system starts from the level stored here.
        GameLayer.BattleSystem.currentLevelPoint = _dynLevelData;
        GameLayer.BattleSystem.BattleStart();
    }
}
