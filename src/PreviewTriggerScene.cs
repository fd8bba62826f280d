/// <summary>
/// Implicitly numbered 0 to 3 in declaration order.
/// </summary>
public enum PreviewTriggerScene {
    Camp,
    Map,
    BarMerListUI,
    BarMerActionUI,
}
