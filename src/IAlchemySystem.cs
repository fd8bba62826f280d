/*
 * Defines the alchemy contract across formula grids, alchemy levels and battle spells. InitSystem
 * takes RoleSyncData, and most operations answer through a per-call Action handler, while three
 * settable Action properties serve as change notifications. Spell use pairs a caster with a
 * target: CanUseSpell and CanSelectTarget are bool checks beside UseSpellAction, and
 * currentUseSpell and target are settable state next to the read-only spell lists.
 */
using Assets.GameLogic.Data;
using CProto;
using System;
using System.Collections.Generic;

public interface IAlchemySystem
{
	Action OnFormulaInvestigateResult
	{
		get;
		set;
	}

	Action<bool> OnFormulaGridChangeEvent
	{
		get;
		set;
	}

	Action OnAlchemyUpdradeEvent
	{
		get;
		set;
	}

	List<FormulaDevelopData> curFormulaDevelopList
	{
		get;
	}

	List<AlchemyLevelData> alchemyLevelList
	{
		get;
	}

	int gridNum
	{
		get;
	}

	/// <summary>
	/// Unlike gridNum, the maximum also has a setter.
	/// </summary>
	int gridNumMax
	{
		get;
		set;
	}

	int alchemyLv
	{
		get;
	}

	int[] formula
	{
		get;
	}

	int tmpFormula
	{
		get;
	}

	AlchemyFormulaData GetAlchemyFormulaDataById(int id);

	AlchemyGridAddData GetAlchemyGridDataById(int id);

	AlchemyLevelData GetAlchemyLevelDataByLv(int level);

	void InitSystem(RoleSyncData data);

	void UpgradeAlchemy(Action<bool> handler);

	void InvestigateAlchemyFormula(int investigateNum, Action<bool> handler);

	/// <summary>
	/// fireEvent defaults to true, and the handler receives a bool and two ints.
	/// </summary>
	void DecomposeAlchemyFormula(int formulaId, Action<bool, int, int> handler, bool fireEvent = true);

	void InvestigateAlchemySpell(int formulaId, int investigateNum, Action<CMD_ALCHEMY_SCROLL_DEVELOPSC> handler);

	void UpgradeAlchemyGrid(Action<bool> handler);

	void FireFormulaGridChangeEvent(bool showOneGrid = false);

	void BattleStart();

	bool ObtainAllFormulaByCurrentLevel();

	List<AlchemyFormulaData> GetAllFormulaDataByQuality(int quality);

	List<SpellData> usedSpellList
	{
		get;
	}

	List<SpellData> spellDataList
	{
		get;
	}

	List<SpellData> lastFightingSpellDataList
	{
		get;
	}

	SpellData currentUseSpell
	{
		get;
		set;
	}

	ActorController target
	{
		get;
		set;
	}

	void UseSpellAction(ActorController caster, ActorController target);

	/// <summary>
	/// listTarget defaults to null when omitted.
	/// </summary>
	bool CanUseSpell(ActorController caster, int spellId, List<ActorController> listTarget = null);

	bool CanSelectTarget(ActorController caster, ActorController target);

	SpellData GetSpellDataById(int id);

	void SaveSpellData();
}
