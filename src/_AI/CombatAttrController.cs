namespace _AI
{
	public class CombatAttrController
	{
		/// <summary>
		/// The AttrType indices passed to the ATTR_HIGHEST and ATTR_LOWEST selectors.
		/// </summary>
		public enum EFightAttr
		{
			PHY_ATTACK = AttrType.PhyAtk,
			MAG_ATTACK = AttrType.MagicAtk,
		}
	}
}
