/*
 * Data-only component holding a fog id and two Transform references, with no behavior of its own.
 */
using UnityEngine;

    //对应的迷雾块的显示驱动
    public class FogPoint : MonoBehaviour
    {
        public int fogID;

        public Transform from;
        public Transform to;
    }
