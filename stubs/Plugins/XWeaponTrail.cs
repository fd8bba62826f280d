// Stand-in for the Xft XWeaponTrail plug-in: a trail that holds its material and draws nothing.
using UnityEngine;

namespace Xft
{
    public class XWeaponTrail : MonoBehaviour
    {
        public Material MyMaterial;
        public void Activate() { }
        public void Deactivate() { }
    }
}
