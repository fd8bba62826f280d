using CProto;
using Assets.Core.DataManager;

/// <summary>
/// 被重置的佣兵系统相关数据
/// </summary>
public interface IMercenaryDataRefresher {
    /// <summary>
    /// Called when the mercenary-related data this object holds has been reset.
    /// </summary>
    void Refresh();
}
