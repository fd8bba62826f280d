/*
 * Contract for the mercenary system, seeded from RoleSyncData through InitSystem. It exposes owned
 * mercenaries in MercenaryDict keyed by int and looks up table rows by base ID, often paired with
 * a level. Server requests report back through OnCmdComplete handlers, or through Action<bool> for
 * the tactic calls. Settable Action properties let UI listen for info sync, exchanges and upgrade
 * performances. It extends IDisposable, so callers release it through Dispose.
 */
using System;
using Assets.GameLogic.Data;
using CProto;
using Assets.Core.DataManager;
using System.Collections.Generic;

public interface IMercenarySystem : IDisposable {

    Action infoSyncEvent { get; set; }
    Action merExchangedEvent { get; set; }

    List<uint> likeList { get; }
    List<HeroGuideData> heroGuideDataList { get; }

    //prefInt
    int inspectingMercenary { get; set; }
    int unlockedAssistCount { get; }

    //npc记忆提升佣兵等级的事件
    Action<UpgradeType, List<string>, int, MercenaryData> MerUpgradePerformanceEvent { get; set; }

    //公共数据
    Dictionary<int, MercenaryData> MercenaryDict { get; }

    List<int> GetMercenaryKeyList();

    MercenaryData GetMercenary(int baseId);

    List<MercenaryData> GetAssistMercenaryDataById(int levelId);

    MercenaryAssistData GetAssistDataById(int baseId);

    MercenaryBaseData GetBaseDataByMedal(int itemID);

    MercenaryBaseData GetBaseData(int id);

    /// <summary>
    /// Attribute, honor and quality rows take a mercenary ID paired with a level, unlike
    /// GetBaseData, which takes the ID alone.
    /// </summary>
    MercenaryAttributeData GetAttrData(int merID, int merLevel);

    MercenaryHonorData GetHonorData(int merID, int honorLv);

    MercenaryQualityData GetQualityData(int merID, int qualityLv);

    RoleLvlExpData GetRoleLvlExpData(int level);

    ConstraintData GetConstraintData(int id);

    MercenaryImproveSketchData GetMercenaryImproveSketchData(int id);

    List<NotOwnerMerData> GetNotOwnerMerList();

    void InitSystem(RoleSyncData data);

    bool ConstraintSatisfied(int merBaseID, int constraintID);

    void ChangeMercenaryAttr(int baseId, PROPERTY[] attrs);

    void AddMercenaryDirectly(MercenaryData mercenary);

    void RequestUpgradeHonor(int baseID, OnCmdComplete handler);

    void RequestUpgradeQuality(int baseID, OnCmdComplete handler);

    void EquipRune(int merID, int itemID, OnCmdComplete handler);

    void RequestUpgradeSkill(int merID, int nSkillId, OnCmdComplete handler);

    void ReqMerExchange(int merID, OnCmdComplete handler);

    /// <summary>
    /// id defaults to -1, so callers may omit it.
    /// </summary>
    bool MercenaryNotification(int id = -1);

    bool HasEquipOrMerge(int merID);

    bool HasHornorUp(int merID);

    bool HasQualityUp(int merID);

    MercenaryData GetOrCreateLocalMercenary(int baseID);

    void RequestMercenaryTactic(int mercenaryId, int sortType, int page,OnCmdComplete handler);

    /// <summary>
    /// Posting and liking tactics report through Action&lt;bool&gt; instead of OnCmdComplete, so
    /// the callback receives a success flag.
    /// </summary>
    void AddMercenaryTactic(int mercenaryId, string content,Action<bool > suc);

    void LikeMercenaryTactic(int merceanryId,uint likeId,Action<bool> suc);

    void MercenaryTacticRelease();

}
