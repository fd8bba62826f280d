/// <summary>
/// Three values where UNKNOW is 0, so an unset field reads as UNKNOW.
/// </summary>
public enum Gender
{
	UNKNOW,
	MALE,
	FEMALE
}
