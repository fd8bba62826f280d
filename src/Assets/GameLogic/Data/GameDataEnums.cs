namespace Assets.GameLogic.Data
{
    /// <summary>
    /// Camp building ids (CProto.CONSTANT.BUILDING_*); Mine, Mill and Well are the three resource halls.
    /// </summary>
    public enum EBuildingID
    {
        EBuildingID_Forge = 1,
        EBuildingID_Shop = 2,
        EBuildingID_Tavern = 4,
        EBuildingID_Mailbox = 5,
        EBuildingID_PVE = 6,
        EBuildingID_PVP = 7,
        EBuildingID_Mine = 8,
        EBuildingID_Mill = 9,
        EBuildingID_Well = 10,
        EBuildingID_Invasion = 11,
        EBuildingID_Alchemy = 12,
    }

    /// <summary>
    /// RechargeInfoData.RechargeType of a month card.
    /// </summary>
    public enum RechargeType
    {
        RechargeTypeMonthCard = 3,
    }
}
