/*
 * Fixed set of seven command ids, built once in the static constructor. After a message-count
 * mismatch, NetCmdSystem.ClearCacheCmd keeps only the cached requests whose id is in this set.
 */
using System;
using System.Collections.Generic;

public class ResponseRequiredCmdCollection
{
    static HashSet<CProto.command> _cmdDict;

    static ResponseRequiredCmdCollection()
    {
        _cmdDict = new HashSet<CProto.command>();
        _cmdDict.Add(CProto.command.CMD_LEVEL_BATTLE_VERIFY);
        _cmdDict.Add(CProto.command.CMD_ARENA_BATTLE_VERIFY);
        _cmdDict.Add(CProto.command.CMD_PVEPERIOD_BATTLE_VERIFY);
        _cmdDict.Add(CProto.command.CMD_LADDER_BATTLE_FIGHT_VERIFY);
        _cmdDict.Add(CProto.command.CMD_ITUNE_CRYSTAL_BUY_VERIFY);
        _cmdDict.Add(CProto.command.CMD_FIGHT_PATROL);
        _cmdDict.Add(CProto.command.CMD_TRAVELLERBAR_BUY);
    }

    public static bool Contains(CProto.command cmd)
    {
        return _cmdDict.Contains(cmd);
    }
}
