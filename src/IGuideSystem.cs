/*
 * Defines the disposable guide contract: guide data by id and step, condition checks for runes,
 * skills, alchemy formulas and mercenaries, and the showing, dismissing and finishing of guide
 * steps. A guide can be shown with ShowGuide or added with AddGuideParam, and each takes either a
 * GuideParamInfo or its separate fields.
 */
using Assets.GameLogic.Data;
using CProto;
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IGuideSystem : IDisposable
{
	bool isGuideUIShowing
	{
		get;
	}

	bool willShowGuide
	{
		get;
	}

	void InitSystem(RoleSyncData roleSyncData);

	GuideBaseData GetGuideBaseData(int guideID);

	GuideData GetGuideData(int guideId, int guideStep);

	IEnumerable<GuideData> guideDataCollection
	{
		get;
	}

	bool ShouldShowGuideForChaining(int guideId);

	void SetChainingGuide(int guideId, bool shouldShow);

	bool IsGuideFinishedCompletely(int guideID);

	bool IsCurrentGuideStep(int guideID, int step);

	/// <summary>
	/// merData defaults to null.
	/// </summary>
	bool ConditionSatisfied(int guideID, MercenaryData merData = null);

	bool CheckRuneEquipCondition(EquippingRune rune, GuideBaseData guideBaseData);

	bool CheckSkillCondition(SimpleSkillData skillData, MercenaryData mer);

	bool CheckAlchemyFormulaCondition(int alchemyFormulaId);

	void DismissGuideStep(int guideID, int step);

	/// <summary>
	/// guideId defaults to 0 when omitted.
	/// </summary>
	void CancelGuideUI(int guideId = 0);

	void ShowGuide(GuideParamInfo param);

	void ShowGuide(int guideID, int step, GameObject targetGo, Action onShowFinished = null, GameObject directingGo = null);

	void AddGuideParam(GuideParamInfo param);

	void AddGuideParam(int guideID, int step, GameObject targetGo, Action onShowFinished = null, GameObject directingGo = null);

	GuideParamInfo GetGuideParamShouldShow();

	void ShowGuideInParams();

	void UpdateGuideFlag(int guideID);

	void ResetGuideStepsForCurrentBattleLevel();

	/// <summary>
	/// finishRelated defaults to true, and the handler defaults to null.
	/// </summary>
	void FinishGuiding(int guideID, bool finishRelated = true, OnCmdComplete handler = null);
}
