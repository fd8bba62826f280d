/*
 * Fills the corps info panel with the name, ticket count, member count out of 50, join type, join
 * condition, score, icon and notice. RefreshBaseInfo takes the static CorpsManageUI.corpsData into
 * the data field and redraws. While enabled, the panel also redraws on base and member change
 * events from that same field. RefreshBaseInfo must therefore have run before any such event
 * arrives, or BaseInfo reads a null data.
 */
using System.Collections.Generic;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using CProto;
using UnityEngine;

public class CorpsBaseUI : MonoBehaviour
{
    public UISprite _corpsSprite;
    public UILabel _corpsNameLabel;
    public UILabel _corpsTicketNumLabel;
    public UILabel _corpsMemberLabel;
    public UILabel _corpsTypeLabel;
    public UILabel _corpsConLabel;
    public UILabel _corpsScoreLabel;
    public UILabel _noticeLabel;
    public GameObject corpsManage;
    public CorpsMemberUI memberUI;
    CorpsData data;
    public void RefreshBaseInfo()
    {
        data = CorpsManageUI.corpsData;

        BaseInfo();
    }

    void OnEnable()
    {
        ICorpsSystem corpsSystem0 = GameLayer.CorpsSystem;
        corpsSystem0.corpsBaseChangeEvent += BaseInfo;

        ICorpsSystem corpsSystem1 = GameLayer.CorpsSystem;
        corpsSystem1.corpsMemberChangeEvent += BaseInfo;
    }
    void OnDisable()
    {
        ICorpsSystem corpsSystem0 = GameLayer.CorpsSystem;
        corpsSystem0.corpsBaseChangeEvent -= BaseInfo;

        ICorpsSystem corpsSystem1 = GameLayer.CorpsSystem;
        corpsSystem1.corpsMemberChangeEvent -= BaseInfo;
    }
    private void BaseInfo()
    {
        IDictionary<CONSTANT,string> jobDic = CorpsManageUI._corpsTypeDic;
        List<CorpsJoinCondData> joinConList = GameLayer.CorpsSystem.GetCorpsJoinCons();
        _corpsNameLabel.text = DRAVEVANHelper.ConvertToString(data.corpsBaseData.m_szCorpsName);
        _corpsTicketNumLabel.text = data.corpsTickers.ToString();
        // The member cap shown is fixed at 50 here.
        _corpsMemberLabel.text = data.memCnt + "/" + 50;
        // The join condition value is cast to CONSTANT to pick its text, so every possible
        // m_nJoinCond needs an entry in _corpsTypeDic.
        _corpsTypeLabel.text = jobDic[(CONSTANT)data.corpsBaseData.m_nJoinCond];
        // Condition 1 is a score limit. Its text shows the limit from the first join condition
        // entry, indexed by m_nJoinLimit; for example, m_nJoinLimit 2 shows limitNum[2]. Other
        // conditions reuse the type text.
        bool score = data.corpsBaseData.m_nJoinCond == 1;
        if(score)
        {
            _corpsConLabel.text = Localization.Format("corps_joinlimitscore_desc",joinConList[0].limitNum[data.corpsBaseData.m_nJoinLimit]);
        }else{
        _corpsConLabel.text = jobDic[(CONSTANT)data.corpsBaseData.m_nJoinCond];
        }

        _corpsScoreLabel.text = data.corpsScore.ToString();
        _corpsSprite.spriteName = data.corpsBaseData.m_uCorpsIconID.ToString();
        _corpsSprite.MakePixelPerfect();
        // NGUI color tags tint the notice header and switch back to white for the notice text.
        _noticeLabel.text = "[B3FE00]" + Localization.Format("corps_notice_desc") + " [FFFFFF]" + DRAVEVANHelper.ConvertToString(data.corpsBaseData.m_szCorpsDes);
    }

}
