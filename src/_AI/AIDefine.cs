/*
 * Declares the enums that AI rules use for comparison operators, condition targets, condition
 * kinds and target-selection methods.
 */
namespace _AI
{
	/// <summary>
	/// NONE is 0, so an unset ECompareType field reads as NONE.
	/// </summary>
	public enum ECompareType
	{
		NONE,
		EQUAL,
		BIGGER,
		SMALLER,
		MOD
	}

	public enum EAIConditionTarget
	{
		ENEMY,
		FRIEND,
		SELF
	}

	public enum EAIConditionType
	{
		JOB,
		RACE,
		TOTAL_DIE_COUNT,
		TOTAL_DIE_NUM,
		SINGLE_DIE_COUNT,
		SINGLE_DIE,
		RAGE,
		BUFF_STATUS,
		TOTAL_ATK_COUNT,
		SINGLE_ATK_COUNT,
		DMG,
		SKILL_COUNT,
		HPRATE,
		SKILL_ID_COUNT
	}

	public enum ESelectTarget
	{
		NONE,
		ID,
		JOB,
		RACE,
		ATTR_HIGHEST,
		ATTR_LOWEST,
		HPRATE_HI_THAN,
		HPRATE_LO_THAN,
		RAGE_HIGHEST,
		RAGE_LOWEST,
		RAGE_HI_THAN,
		RAGE_LO_THAN,
		BUFF_STATUS,
		SKILL_USED
	}
}
