/// <summary>
/// Explicit values 0 to 3; NONE is 0, the default value.
/// </summary>
public enum PointType {
    NONE = 0,
    COMMON = 1,
    DIFFICULT = 2,
    RESOURCE = 3
}
