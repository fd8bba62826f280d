/*
 * Fills a battle info panel for an enemy level point and starts a battle when the battle button is
 * clicked. Show stores the level point that OnBattleBtnClick later passes to the battle system, so
 * Show must run first.
 */
using UnityEngine;

public class BattleInfoUI : UIBoxBase {

    /// <summary>
    /// 头像
    /// </summary>
    public UISprite headIcon;
    /// <summary>
    /// 名称
    /// </summary>
    public UILabel nameLabel;
    /// <summary>
    /// 统帅
    /// </summary>
    public UILabel leadershipLabel;
    /// <summary>
    /// 匹配战力
    /// </summary>
    public UILabel compatPowerLabel;
    /// <summary>
    /// 阵形表
    /// </summary>
    public CellTable onstageTable;

    /// <summary>
    /// Set by Show and read by OnBattleBtnClick; it stays null until Show runs.
    /// </summary>
    private DynamicResMapLevelData _levelPoint;

    public void Show(DynamicResMapLevelData levelPoint, CProto.EnemyData enemyData)
    {
        _levelPoint = levelPoint;
        //获取头像
        nameLabel.text = GameLayer.MapSystem.QueryEnemyName(_levelPoint.m_enemyGuid);
        headIcon.spriteName = Assets.Core.Helper.DRAVEVANHelper.GetRoleIconName((int)levelPoint.m_enemyBaseid);
        leadershipLabel.text = levelPoint.m_nLeadership.ToString();
        compatPowerLabel.text = levelPoint.m_nLadderScore.ToString();
        System.Action<CellTable, CProto.MercenarySyncData[]> refreshFunc = (table, syncDatas) =>
            {
                // Sizes the table to the enemy's mercenary count, so three entries give three
                // cells; the loop is bounded by CellCount, not the array length.
                table.SetCellCount(syncDatas.Length);
                for (int i = 0; i < table.CellCount; i++)
                {
                    HeroCell cell = table.GetCell(i).GetComponent<HeroCell>();
                    cell.Reset(new MercenaryData(syncDatas[i]));
                }
            };
        refreshFunc(onstageTable, enemyData.m_listMers);
    }
    /// <summary>
    /// 战斗按钮点击
    /// </summary>
    public void OnBattleBtnClick()
    {
        // The level point and difficulty are assigned before BattleStart is called.
        GameLayer.BattleSystem.currentLevelPoint = _levelPoint;
        GameLayer.BattleSystem.difficulty = 0;//普通
        GameLayer.BattleSystem.BattleStart();
    }
}
