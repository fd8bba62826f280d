/// <summary>
/// Three skill use types numbered 0 to 2, so a zero-initialized field reads as STT_ACTIVE.
/// </summary>
public enum ESkillUseType
{
	STT_ACTIVE,
	STT_TRIGGER,
	STT_BIRTH
}
