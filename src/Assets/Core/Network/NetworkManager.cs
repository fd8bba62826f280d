/*
 * Declares an empty NetworkManager class with no members or behavior.
 */
namespace Assets.Core.Network
{
    public class NetworkManager
    {
    }
}
