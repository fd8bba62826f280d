/// <summary>
/// A buff queued by BuffManager.AddBuffAfter, added once the current attack has resolved.
/// </summary>
public class BuffCache
{
    public int BuffID;
    public ActorController caster;
    public int Level;
    public float Value;
}
