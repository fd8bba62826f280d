/// <summary>
/// Eight skill types numbered 0 to 7, with ST_NONE as the zero default.
/// </summary>
public enum ESkillType
{
	ST_NONE,
	ST_PHYSIC,
	ST_MAGIC,
	ST_TRUEDMG,
	ST_CURE,
	ST_FANJI,
	ST_BUFF,
	ST_MOTHERSKILL
}
