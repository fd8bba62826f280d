/// <summary>
/// Seven trigger action kinds numbered 0 to 6, with STA_NONE as the zero default.
/// </summary>
public enum ESkillTriggerAct
{
	STA_NONE,
	STA_KILL,
	STA_BEKILL,
	STA_CRITICAL,
	STA_BECRITICAL,
	STA_MISS,
	STA_DODGE
}
