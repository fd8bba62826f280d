/// <summary>
/// Turns raw mercenary numbers into categories and localized text. Each Get...Desc method runs the
/// matching Detect method and looks up a fixed localization key for the resulting enum value.
/// </summary>
public static class MercenaryCharacteristic
{
	public enum Speed{
		Slow,
		Common,
		Quick
	}
	
	public enum JobType
	{
		Physical,
		Magical,
		Boss,
        Beast
	}
	
	/// <summary>
	/// Lower values are quicker: 3 or less is Quick, 4 to 5 is Common, and 6 or more is Slow. For
	/// example, 5 gives Common, and zero or negatives give Quick.
	/// </summary>
	public static Speed DetectSpeed(int speedVal)
	{
		if (speedVal <= 3)
			return Speed.Quick;
		else if (speedVal <= 5)
			return Speed.Common;
		else 
			return Speed.Slow;
	}
	
	public static string GetSpeedDesc(int speedVal)
	{
		var speed = DetectSpeed(speedVal);
		if (speed == Speed.Slow)
			return Localization.Get("desc_speed_slow");
		else if (speed == Speed.Common)
			return Localization.Get("desc_speed_common");
		else if (speed == Speed.Quick)
			return Localization.Get("desc_speed_quick");
		else 
			return string.Empty;
	}
	
	/// <summary>
	/// Job ids 1, 4, 5 and 7 are Physical, 9 is Beast and 10 is Boss. Every other value, including
	/// 0 and negatives, falls through to Magical.
	/// </summary>
	public static JobType DetectJobType(int job)
	{
        if (job == 1 || job == 4 || job == 5 || job == 7)
			return JobType.Physical;
        else if (job == 9)
			return JobType.Beast;
        else if (job == 10)
			return JobType.Boss;
		else
			return JobType.Magical;
	}
	
	public static string GetJobTypeDesc(int job)
	{
		var type = DetectJobType(job);
		if (type == JobType.Physical)
			return Localization.Get("desc_jobtype_physical");
		else if (type == JobType.Magical)
			return Localization.Get("desc_jobtype_magical");
		else if (type == JobType.Boss)
			return Localization.Get("desc_jobtype_boss");
		else if (type == JobType.Beast)
			return Localization.Get("desc_jobtype_beast");
		else 
			return string.Empty;
	}
}
