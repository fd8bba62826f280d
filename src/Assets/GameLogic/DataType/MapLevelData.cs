namespace Assets.GameLogic.DataType
{
    public class MapLevelData
    {
        /// <summary>
        /// MapLevelData.subtype (CProto.CONSTANT.LEVEL_TYPE_COIN and LEVEL_TYPE_TACTIC).
        /// </summary>
        public enum EMapLevelType
        {
            EMLT_RESOURCE = 7,
            EMLT_TACTIC = 12,
        }
    }
}
