/*
 * Holds a role's quest values by ID; Reset looks up the quest data for the current questID.
 */
using Assets.GameLogic.Data;
using Assets.Core;

public class RoleQuest
{
	public int questID;

    public QuestData questData {
        get; 
        private set;
    }

    public int questAttr;
    public int questStat;
    public int questRecord;

	public virtual void Reset()
    {
        questData = GameLayer.QuestSystem.GetQuestData(questID);
    }
}
