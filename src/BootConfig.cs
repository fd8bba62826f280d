/*
 * Unity component storing a server port and a four-byte address.
 */
using UnityEngine;

public class BootConfig : MonoBehaviour {
    public int serverPort;
    public byte[] serverIP = new byte[4];
}
