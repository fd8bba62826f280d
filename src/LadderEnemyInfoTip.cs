/*
 * Pop-up tip listing an enemy's mercenaries beside the clicked enemy cell. ShowEnemyInfo asks the
 * ladder system for that enemy's lists and fills a grid with hero cells, each opening a mercenary
 * info box on click. It then moves the arrow to the cell's icon and shows the tip. The grid is
 * repositioned in LocatePosition and emptied when the tip is disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using CProto;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class LadderEnemyInfoTip : UITipBase
{
    public HeroCell cell;
    public UIGrid playTable;
    public Transform arror;

    void Start()
    {
        // The tip hides itself three seconds after losing focus, matching the hide type set in
        // ShowEnemyInfo.
        hideTimeOut = 3f;
    }

    public void ShowEnemyInfo(LadderEnemyCell enemyCell)
    {
        hideType = HideType.LoseFocusTimeOut;

        List<MercenaryData> mercenaryList = new List<MercenaryData>();
        List<MercenaryData> brideList = new List<MercenaryData>();

        bool getEnemySucceed = GameLayer.LadderBattleSystem.GetEnemyList(ref mercenaryList, ref brideList, enemyCell.Guid);
        playTable.gameObject.SetActive(getEnemySucceed);

        // On failure the grid is hidden, and the tip is neither moved nor shown.
        if (!getEnemySucceed)
            return;

        int index = 0;

        mercenaryList.ForEach(delegate(MercenaryData data)
        {
            // Existing grid children are reused by index, and new ones are added only for the
            // surplus. Every cell gets the info-box click handler.
            if (playTable.transform.childCount > index)
            {
                HeroCell curCell = playTable.GetChild(index).GetComponent<HeroCell>();
                curCell.Reset(data);
                curCell.onCellClickEvent = delegate(IconCell heroCell)
                {
                    UIManager.ShowFrontMsgBox<MerInfoBox>("UIPrefabs/FrontUI/MerInfoBox", (merInfoBox) =>
                    {
                        merInfoBox.Show((heroCell as HeroCell).Data); 
                    });
                };
            }
            else
            {
                GameObject go = NGUITools.AddChild(playTable.gameObject, cell.gameObject);
                HeroCell msgbg = go.GetComponent<HeroCell>();
                msgbg.Reset(data);
                msgbg.onCellClickEvent = delegate(IconCell heroCell)
                {
                    UIManager.ShowFrontMsgBox<MerInfoBox>("UIPrefabs/FrontUI/MerInfoBox", (merInfoBox) =>
                    {
                        merInfoBox.Show((heroCell as HeroCell).Data);
                    });
                };
            }
            index++;
        });

        arror.position = enemyCell.IconSprite.transform.position;

        Show(true);
    }

    /// <summary>
    /// Any touch drag closes the tip.
    /// </summary>
    protected override void OnTouchMove(ref InputEx.TouchEx touch)
    {
        Show(false);
    }
    protected override void LocatePosition()
    {
        playTable.Reposition();
    }

    void OnDisable()
    {
        // Children are removed from the grid here, so the reuse branch in ShowEnemyInfo only
        // applies to cells left from an earlier call while the tip stayed enabled.
        DRAVEVANHelper.ClearAllChildren(playTable.transform, false);
        playTable.transform.DetachChildren();
        Show(false);
    }

}
