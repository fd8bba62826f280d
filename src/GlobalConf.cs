/*
 * Loads the global constant table once, in the static constructor, and returns integer values by
 * constant key.
 */
using Assets.Core.DataManager;
using Assets.GameLogic.Data;

public class GlobalConf
{
    static DataManager<GlobalConfData> _globalConfData;

    static GlobalConf()
    {
        _globalConfData = new DataManager<GlobalConfData>();
        _globalConfData.Load("Data/GlobalConfData");
    }

    public static int GetValue(CProto.CONSTANT key)
    {
        var data = _globalConfData.GetData((int)key) as GlobalConfData;
        // A key with no entry yields 0.
        return data == null ? 0 : data.value;
    }
}
