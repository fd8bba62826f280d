/// <summary>
/// Three ExceedDeal options numbered 0 to 2, so a zero-initialized value reads as OpenNewGrid.
/// </summary>
public enum ExceedDeal
{
	OpenNewGrid,
	DecomposeCurrent,
	DecomposeOther
}
