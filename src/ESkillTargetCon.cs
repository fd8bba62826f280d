/// <summary>
/// Five target condition kinds, where STC_NONE is the last value, 4, not the zero default.
/// </summary>
public enum ESkillTargetCon
{
	STC_ALIVE,
	STC_BUFF,
	STC_HP,
	STC_DEAD,
	STC_NONE
}
