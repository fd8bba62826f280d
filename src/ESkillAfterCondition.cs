/// <summary>
/// Numbering starts at 1, so SAC_SELFSTATUS is 5 and 0 matches no member.
/// </summary>
public enum ESkillAfterCondition
{
	SAC_TARGETBUFF = 1,
	SAC_SELFBUFF,
	SAC_TARGETHP,
	SAC_SELFHP,
	SAC_SELFSTATUS
}
