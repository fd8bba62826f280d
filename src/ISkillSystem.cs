/*
 * Contracts for skills in battle. ISkillEffect handles one effect kind, returning a float from
 * Process and description lines from GetDesc. ISkillSystem keeps effects keyed by int and
 * registers the current BattleController. It checks and uses skills, fires birth and dead skills,
 * computes physical, magic and cure amounts, and builds skill descriptions. The SkillData alias
 * binds that name to Assets.GameLogic.Data for this file.
 */
using Assets.GameLogic.Data;
using System.Collections.Generic;
using Assets.Core.DataManager;
using CProto;
using SkillData = Assets.GameLogic.Data.SkillData;

public interface ISkillEffect {
    /// <summary>
    /// skill effect processor func
    /// </summary>
    /// <param name="context">skill context</param>
    /// <param name="effectData">effect data</param>
    /// <param name="target">target</param>
    /// <returns>return fever</returns>
    float Process(SkillContext context, SkillEffectData effectData, ActorController target);

    /// <summary>
    /// Because desc is an out parameter, it must be assigned before any normal return, including
    /// when the result is false.
    /// </summary>
    bool GetDesc(SkillEffectData effectData, int level, out List<string> desc);
}

public interface ISkillSystem {
    Dictionary<int, ISkillEffect> dicSkillEffects { get; }

    DataManager<SkillEffectData> skillEffDataMgr { get; }

    int curSkilldescId { get; }

    void RegCurrentBattle(BattleController battle);

    /// <summary>
    /// listTarget defaults to null, so callers may check a skill without a target list.
    /// </summary>
    bool CanUseSkill(ActorController caster, int skillIdx, List<ActorController> listTarget = null);

    bool CanSelectTarget(ActorController caster, int skillIdx, ActorController target);

    bool UseSkill(ActorController caster, ActorController target, int skillIdx, SkillPlayer.Channel playChannel);

    void TriggerBirthSkill(ActorController actor);

    void AddSkillCache(ActorController caster, ActorController target, SkillData skill, int skillLvl, bool checkTrigger);

    bool TriggerDeadSkill(ActorController actor, bool handInvoke = false);

    void TriggerSkill(ActorController actor, int skillIdx, SkillContext context,
                             _Skill.SkillTriggerInfo triggerInfo);

    uint GetSkillIDByName(string name);

    string GetSkillSpriteNameByID(int id);

    string GetSkillNameByID(int id);

    string GetBuffDesc(int stateId);

    SkillData GetSkillDataByID(int id);

    SkillEffectData GetSkillEffectData(int id);

    SkillUpgradeData GetSkillUpgradeData(int level);

    BuffData GetBuffData(int id);

    BuffAttrPresentationData GetBuffAttrPresentationData(int id);

    BuffConcreteTypeData GetBuffConcreteTypeData(BuffConcreteType type);

    IBuffEffect GetBuffEffect(int effectType);


    //计算物理伤害
    float CalcPhyDmg(ActorController caster, ActorController target, float factor, float addend, bool isCriticalHit);

    //计算魔法伤害
    float CalcMagicDmg(ActorController caster, ActorController target, float factor, float addend, bool isCriticalHit);

    //治疗
    float CalcCure(ActorController caster, float factor, float addend);
    void AcquireSkill(int id);

    BattleController CurBattle { get; }

    /// <summary>
    /// factor and val are passed by ref, so the caller's variables receive the adjusted values from
    /// the level, add type and add value.
    /// </summary>
    void AddEffectLevelVal(int level, int levelAddType, int levelAddVal, ref float factor, ref float val);

    /// <summary>
    /// showNextLevel defaults to false for both description methods.
    /// </summary>
    string GetSkillDesc(int id, int level, bool showNextLevel = false);
    List<string> GetSkillDescParams(int id, int level, bool showNextLevel = false);

    string GetSkillTriggerrCon(int id);  

	string GetSoulmateDesc(int merBaseID);

	string GetAssistDesc(int merBaseID);
}
