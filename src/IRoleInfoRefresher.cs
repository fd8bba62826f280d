using CProto;
using Assets.Core.DataManager;

/// <summary>
/// 被重置的玩家数据
/// </summary>
public interface IRoleInfoRefresher {
    /// <summary>
    /// Called when the player data this object holds has been reset.
    /// </summary>
    void Refresh();
}
