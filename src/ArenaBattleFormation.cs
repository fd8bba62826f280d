/*
 * Builds the arena lineup from the role's arena-chosen mercenaries, keeping those whose base ids
 * appear in the id list saved under the formation key; the base constructor call enables local
 * saving.
 */
using System.Collections.Generic;

public class ArenaBattleFormation : BattleFormation
{
    public ArenaBattleFormation()
        : base(true, "arenaformation")
    {
    }

    public override void LoadOnstageList()
    {
        onstageList.Clear();

        var roleArena = GameLayer.ArenaSystem.roleArena;
        if (roleArena == null) return;

        var choseMers = roleArena.chooseMers;
        if (choseMers == null) return;

        List<int> merList = LoadMerIdList(key);
        if (merList == null) return;

        // The result follows the order of chooseMers, not the saved id order, and any chosen
        // mercenary missing from the saved ids is left out.
        foreach (var mer in choseMers)
        {
            if (merList.Contains(mer.BaseId))
                onstageList.Add(new BattleSelectionData() {actorID = mer.BaseId, isMercenary = true, data = mer});
        }
    }
}
