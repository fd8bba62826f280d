public enum QuestStatus   //status精简容错问题
{
    /// <summary>
    /// Values 0 to 2 match the integer GetQuestStat returns.
    /// </summary>
    GOING = 0,//新的
    NOTAVAILABLE = 1,//不可接（如高于玩家等级暂时不可接某个任务）
    FINISH = 2//已完成，不可查看
};
