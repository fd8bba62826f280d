/*
 * Fills one row of the invasion enemy team with up to three hero cells, taking its slice of the
 * full mercenary array by row index.
 */
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using CProto;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIInvasionEnemyTeamBehaviour : MonoBehaviour
{
    public const int CellCount = 3;

    public UILabel _indexLabel;
    public CellTable _heroTable;

    private List<InvasionMerInfo> _invasionMerInfos = new List<InvasionMerInfo>();

    public void Reset(int index, InvasionMerInfo[] invasionMerInfos)
    {
        // The row label is 1-based.
        this._indexLabel.text = (index + 1).ToString();

        var startIndex = index * CellCount;
        // Row 2 of 7 mercenaries starts at index 6 and takes min(7 - 6, 3) = 1 entry.
        int restLength = Mathf.Min(invasionMerInfos.Length - startIndex, CellCount);
        _invasionMerInfos.Clear();
        for (int i = 0; i < restLength; i++)
        {
            var invasionMerInfo = invasionMerInfos[startIndex + i];
            var mercenaryBaseData = GameLayer.MercenarySystem.GetBaseData((int)invasionMerInfo.m_nMerId);
            // Mercenaries without base data are left out, so a row can show fewer cells than its
            // slice.
            if (mercenaryBaseData != null)
            {
                _invasionMerInfos.Add(invasionMerInfo);
            }
        }

        this._heroTable.SetCellCount(_invasionMerInfos.Count);
        for (int i = 0; i < this._heroTable.CellCount; i++)
        {
            var trans = this._heroTable.GetCell(i);
            // Cells are drawn at 0.9 scale.
            trans.localScale = new Vector3(0.9f, 0.9f);
            var invasionMerInfo = _invasionMerInfos[i];
            var mercenaryBaseData = GameLayer.MercenarySystem.GetBaseData((int)invasionMerInfo.m_nMerId);
            var heroCell = trans.GetComponent<HeroCell>();
            heroCell.Reset(
                mercenaryBaseData.headIcon,
                (int)invasionMerInfo.m_nMerLevel,
                mercenaryBaseData.job,
                mercenaryBaseData.race,
                (int)invasionMerInfo.m_nHonor,
                (int)invasionMerInfo.m_nQuality);
        }
    }
}
