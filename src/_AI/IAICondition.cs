/*
 * Contract for judging an AI condition for an actor, using a target kind, a comparison and two
 * integers.
 */
using UnityEngine;
namespace _AI
{
    public interface IAICondition
    {
        bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1,int param2, System.Collections.Generic.List<ActorController> listTarget);
    }
}
