/*
 * Picks a graphics quality level at startup from a stored choice or, failing that, from device
 * memory in megabytes, and flags low-memory devices.
 */
using UnityEngine;
using Assets.Core.Helper;

public class Quality : MonoBehaviour
{
    public int videoRank { get; set; }
    void Start()
    {
        // -1 means no stored choice. For example, 2048 MB with nothing stored gives rank 1, while
        // under 1000 MB gives rank 0 and sets masterTextureLimit to halve texture resolution.
        videoRank = PlayerPrefs.GetInt("quality_video_rank", -1);

        DRAVEVANHelper.LowMemDevice = false;
        if (SystemInfo.systemMemorySize < 1000)
        {
            DRAVEVANHelper.LowMemDevice = true;
            if (videoRank == -1) videoRank = 0;
        }
        else if (SystemInfo.systemMemorySize < 3000)
        {
            if (videoRank == -1) videoRank = 1;
        }
        else // mem size >= 3000
        {
            if (videoRank == -1) videoRank = 2;
        }

        if (videoRank == -1)
        {
            videoRank = 1;
        }

        QualitySettings.SetQualityLevel(videoRank);
        if (DRAVEVANHelper.LowMemDevice)
        {
            QualitySettings.masterTextureLimit = 1;
        }
    }
}
