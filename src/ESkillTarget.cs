/// <summary>
/// Nine skill target kinds with implicit values 0 to 8, so STar_RANDENEMY is 8.
/// </summary>
public enum ESkillTarget
{
	STar_SELFSINGLE,
	STar_ENEMYSIGLE,
	STar_SELFTEAM,
	STar_ENEMYTEAM,
	STar_ALLSINGLE,
	STar_NOUSE,
	STar_FRIENDSINGLE,
	STar_SELF,
	STar_RANDENEMY
}
