public class MercenaryDefine
{
    /// <summary>
    /// Mercenary job; the jobs themselves are CProto.CONSTANT.JOB_* (1 to 8).
    /// </summary>
    public enum MercenaryJobEnum
    {
        None = 0,
    }
}
