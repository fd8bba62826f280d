using System.Collections.Generic;

public interface IAISystem
{
	void OnBirth(ActorController actor);

	void BeforeAttack(ActorController actor);

	void AfterAttack(ActorController actor);

	/// <summary>
	/// conType, tar and comp are separate enums. param1 and param2 are raw integers with no unit
	/// fixed by this signature.
	/// </summary>
	bool CheckCondition(_AI.EAIConditionType conType, ActorController actor, _AI.EAIConditionTarget tar, _AI.ECompareType comp, int param1, int param2, List<ActorController> listTarget);

	/// <summary>
	/// Each selector pairs with the param that follows it. Omitting selector2 or selector3 passes
	/// NONE with a param of 0.
	/// </summary>
	ActorController SelectTarget(List<ActorController> listSelect, _AI.ESelectTarget selector1, int param1, _AI.ESelectTarget selector2 = _AI.ESelectTarget.NONE, int param2 = 0, _AI.ESelectTarget selector3 = _AI.ESelectTarget.NONE, int param3 = 0);

	ActorController GetDefaultTarget(ActorController actor);

	void ClearAIData(ActorController actor, int priority);
}
