/// <summary>
/// Eight skill condition kinds numbered 0 to 7, with SC_NONE as the zero default.
/// </summary>
public enum ESkillCondition
{
	SC_NONE,
	SC_ENEMYBUFF,
	SC_FRIENDBUFF,
	SC_ENEMYHP,
	SC_FRIENDHP,
	SC_SELFACT,
	SC_SELFHP,
	SC_SELFBUFF
}
