/// <summary>
/// npc模式
/// </summary>
public enum NpcPattern
{
    /// <summary>
    /// Explicit values 0 and 1.
    /// </summary>
    WORKMER = 0,//工作模式
    NPC = 1,
};
