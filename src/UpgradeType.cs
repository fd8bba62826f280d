/// <summary>
/// First argument of IMercenarySystem.MerUpgradePerformanceEvent; LevelUp is 0.
/// </summary>
public enum UpgradeType {
    LevelUp,
    RuneUp,
    QualityUp
}
