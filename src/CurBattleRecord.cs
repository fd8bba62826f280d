/*
 * Shows one shared tooltip describing a corps battle record: the challenger's level, name and head
 * icon, the score against that point, and the mercenary lineup. The tooltip is anchored to a given
 * transform. ShowCurBattleRecord creates the instance on first use, fills it, and points
 * followTarget at the transform. It then forces followTarget to update at once, so
 * CalculateUILocation measures the bounds at the new position. If the bounds spill off screen
 * vertically, the body is flipped below the target. OnDestroy clears the static so the next call
 * creates a fresh instance.
 */
using CProto;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using UnityEngine;

public class CurBattleRecord : UITipBase
{
    /// <summary>
    /// Single instance shared by every call.
    /// </summary>
    static CurBattleRecord _curBattleRecord;
    public UILabel levelLabel;
    public UILabel scoreLabel;
    public GameObject heroPrefab;
    public UILabel roleNameLabel;
    public Transform onStageTrans;
    public UISprite headSprite;
    public UIFollowTarget followTarget;
    public UIWidget arror;
    public Transform top;

    public static void ShowCurBattleRecord(Transform t, CorpsBattleHisData hisData)
    {
        if (_curBattleRecord == null)
        {
            _curBattleRecord = NGUITools.AddChild(UIManager.Inst.frontUIRoot, 
                ResourceMgr.Load<GameObject>("Prefabs/UI/CurBattleRecordUI")).GetComponent<CurBattleRecord>();
        }
        _curBattleRecord.hideType = HideType.LoseFocus;
        _curBattleRecord.RefreshLastFightRecord(hisData);
        _curBattleRecord.Show(true);
        _curBattleRecord.followTarget.target = t;
        
        _curBattleRecord.followTarget.ResetCamera();
        // Without this immediate update, the bounds check below would measure the tooltip at its
        // previous position.
        _curBattleRecord.followTarget.Update();

        _curBattleRecord.CalculateUILocation();
    }

    private void CalculateUILocation()
    {
        // Resets to the unflipped layout first, so a flip from an earlier show does not carry
        // over.
        top.localPosition = Vector3.zero;
        arror.transform.localRotation = Quaternion.identity;

        UIRoot root = transform.GetComponentInParent<UIRoot>();
        Vector2 fullScreenSize = root.GetFullScreenSize();
        Rect screenRect = new Rect(0f, 0f, fullScreenSize.x, fullScreenSize.y);
        // Centers the screen rectangle on the origin, matching the coordinates the bounds are
        // measured in.
        screenRect.center = Vector2.zero;

        Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);

        Transform widgetTransform = cam.transform;
        Bounds myBounds = NGUIMath.CalculateRelativeWidgetBounds(widgetTransform, transform);
        // ConstrainRect returns the offset needed to keep the bounds inside the screen. A non-zero
        // y moves the body below by its height plus the arrow height minus 2 and turns the arrow
        // 180 degrees.
        Vector3 pushConstraint = NGUIMath.ConstrainRect(myBounds.min, myBounds.max, screenRect.min, screenRect.max);

        if (pushConstraint.y != 0f)
        {
            top.localPosition = Vector3.down * (myBounds.size.y + arror.height - 2f);
            arror.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
        }
        if (pushConstraint.x != 0f)
        {
            top.gameObject.AddMissingComponent<UIConstrain>();
        }
        // With no horizontal push, any UIConstrain added by an earlier show is removed.
        if (pushConstraint.x == 0f && pushConstraint.x == 0f)
        {
            UIConstrain constainScript = top.GetComponent<UIConstrain>();
            if (constainScript)
            {
                Destroy(constainScript);
            }
        }
    }


    void RefreshLastFightRecord(CorpsBattleHisData hisData)
    {
        levelLabel.text = hisData.m_szChallenger.m_nRoleLV.ToString();
        // Shown as earned score over the corps score of the battle point with the same id.
        scoreLabel.text = hisData.m_nGetScore + "/" + GameLayer.CorpsSystem.currentCorps.corpsBattlePointList.Find(
            point =>
        {
            return point.m_nPointId == hisData.m_nPointId;
        }).m_nCorpsScore;

        // Resizes the children of onStageTrans to the mercenary count, so GetChild(i) exists for
        // each loop pass.
        DRAVEVANHelper.ResetListCount(onStageTrans, heroPrefab, 100, hisData.m_szChallenger.m_listMers_arraylen,
                                       DRAVEVANHelper.ListDirection.RIGHT, true);
        headSprite.spriteName = DRAVEVANHelper.GetRoleIconName(hisData.m_szChallenger.m_nRoleBaseId);
        roleNameLabel.text = hisData.m_szChallenger.m_szRoleName.ConvertToString();
        for (int i = 0; i < hisData.m_szChallenger.m_listMers_arraylen; i++)
        {
            HeroCell hCell = onStageTrans.GetChild(i).GetComponent<HeroCell>();

            MercenarySurfaceData mercData = hisData.m_szChallenger.m_listMers[i];
            // Built only to read the mercenary's Job for the job icon.
            MercenaryData merData = new MercenaryData(mercData.m_nBaseID, false);
            MercenaryBaseData mBaseData = GameLayer.MercenarySystem.GetBaseData(mercData.m_nBaseID);

            hCell.IconSprite.spriteName = mBaseData.headIcon;
            hCell.QualitySprite.spriteName = DRAVEVANHelper.GetHonorIconName(mercData.m_nHonour);
            hCell.MerQualitySprite.spriteName = DRAVEVANHelper.GetMercenaryQualityIconName(mercData.m_nQuality);
            hCell.selected = false;
            hCell.CountLabel.text = mercData.m_nLevel.ToString();
            hCell.JobSprite.spriteName = DRAVEVANHelper.GetJobIconName(merData.Job);
            if (hCell.BGSprite != null)
            {
                hCell.BGSprite.enabled = false;
            }
            hCell.HLightSprite.enabled = false;
            hCell.transform.localScale = Vector3.one * 0.8f;

            hCell.MonsterIconSprite.enabled = false;
        }
        DRAVEVANHelper.RecenterWidget(onStageTrans, true);
    }


    void OnDestroy()
    {
        // Clears the static so the next ShowCurBattleRecord creates a new instance.
        _curBattleRecord = null;
        followTarget.enabled = false;
    }
}
