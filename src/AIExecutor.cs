/*
 * Runs an actor's action, possibly after a wait and possibly replaced by a hero swap, based on the
 * flags in its AIData. Execute either calls InternalExecute at once or schedules it on the battle
 * controller through a coroutine. InternalExecute then either substitutes the alternate hero or
 * invokes the action, never both.
 */
using UnityEngine;
using System.Collections;
using System;

public class AIExecutor
{
    public static void Execute(ActorController actor, Action action)
    {
        ActorAIData data = actor.AIData;

        if (data.delayAction)
        {
            BattleController controller = actor.battleController;
            // The coroutine runs on the battle controller, so its lifetime follows that controller
            // and the actor is read again once the wait ends.
            controller.StartCoroutine(DelayAction(data.delayTime, () =>
            {
                InternalExecute(actor, action);
            }));
        }
        else
        {
            InternalExecute(actor, action);
        }
    }

    private static void InternalExecute(ActorController actor, Action action)
    {
        ActorAIData data = actor.AIData;
        if (data.shouldSwitchHero)
        {
            BattleController controller = actor.battleController;
            controller.SubstituteActorAsAction(actor.actorTeam, actor.index, data.alternateIndex);
        }
        else if (action != null)
        {
            action();
        }
    }

    private static IEnumerator DelayAction(float delayTime, Action delayAction)
    {
        yield return new WaitForSeconds(delayTime);
        if (delayAction != null)
        {
            delayAction();
        }
    }
}
