/// <summary>
/// Enumerates five effect target kinds, with implicit values 0 through 4.
/// </summary>
public enum EEffectTarget
{
	EET_CURTARGET,
	EET_ENEMYTEAM,
	EET_SELFTEAM,
	EET_SELF,
	EET_FRIEND
}
