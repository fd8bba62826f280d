namespace _GameFuncPreview
{
    /// <summary>
    /// FuncPromptData.funcID of the prompts whose open state the system can check.
    /// </summary>
    public enum PreviewFuncType
    {
        Arena = 1,
        CampExp,
        CampSkill,
        BattleField,
        ExchangeCrystal,
        RealtimePVP,
        PVEPeriod,
    }
}
