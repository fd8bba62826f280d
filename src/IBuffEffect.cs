using Assets.GameLogic.Data;
using System.Collections.Generic;

public interface IBuffEffect
{
	float CalcBuffValue(ActorController caster, ActorController target, BuffData data, int level);

	void OnStart(ActorController caster, ActorController target, Buff buff);

	void OnTick(ActorController caster, ActorController target, Buff buff);

	void OnEnd(ActorController caster, ActorController target, Buff buff);

	/// <summary>
	/// desc is an out parameter, so every implementation must assign it before returning.
	/// </summary>
	bool GetDesc(BuffData buffData, int level, out List<string> desc);
}
