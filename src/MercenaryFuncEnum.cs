/// <summary>
/// Passed to IUIMercenaryController.OnSetMercenaryFunc; Info is 0, Rune is 3.
/// </summary>
public enum MercenaryFuncEnum {
	Info,
	Skill,
	Item,
	Rune,
}
