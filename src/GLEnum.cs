namespace GLEnum
{
    /// <summary>
    /// Guide ids (CProto.CONSTANT.Guide_ExpItem and Guide_UpgradeSkill), passed to IGuideSystem as int.
    /// </summary>
    public static class EntryPointEnum
    {
        public const int ENTRY_2_Mercenary = 24;
        public const int ENTRY_3_MercenarySkill = 25;
    }
}
