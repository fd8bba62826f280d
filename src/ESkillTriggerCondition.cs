/// <summary>
/// Three trigger condition kinds, where STC_NONE is 0, unlike ESkillTargetCon's STC_NONE, which is
/// 4.
/// </summary>
public enum ESkillTriggerCondition
{
	STC_NONE,
	STC_ENEMYSTATUS,
	STC_ENEMYHP
}
