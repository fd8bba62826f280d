//任务类型
public enum QuestType
{
    /// <summary>
    /// NONE is 0; real quest types start at 1.
    /// </summary>
    NONE = 0,
    DEFINITE = 1,//主线
    OPTIONAL = 2,//支线
    DAILY = 3,//日常
    SHOPBAR = 4,//vip
    BUILDING = 5,//成长 
    // 特殊任务（海盗）：任务表 type 5，QuestCell.SetQuestType 中没有按钮动作
    QUEST_TYPE_SPECIAL = 5,
}
