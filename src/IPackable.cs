/// <summary>
/// Two-way contract: write into or read from a PACKTYPE object.
/// </summary>
public interface IPackable<T, PACKTYPE> {
    void Pack(PACKTYPE pack);
    void Unpack(PACKTYPE pack);
}
