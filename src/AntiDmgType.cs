/// <summary>
/// Damage kinds as single-bit values 1 to 16, each on its own bit.
/// </summary>
public enum AntiDmgType
{
    Physic = 1,
    Magic = 2,
    Vjue = 4,
    Critical = 8,
    MagicCritical = 16,
}
