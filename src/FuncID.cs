/// <summary>
/// Ids start at 1, so PVE is 7 and a zero value matches no member.
/// </summary>
public enum FuncID
{
	BarExp = 1,
	BarSkillUp,
	Corps,
	Ladder,
	Arena,
	BattleZone,
	PVE
}
