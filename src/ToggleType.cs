/// <summary>
/// Two values: RECENT is 0, RECOMMAND is 1.
/// </summary>
public enum ToggleType { RECENT , RECOMMAND};
