/// <summary>
/// True only for the action type codes 1, 2 and 3.
/// </summary>
public static class RealtimePvpHelper
{

    public static bool IsFightActionType(uint type)
    {
        return type == 2 || type == 1 || type == 3;
    }
}
