// Stand-in for the device benchmark (eageramoeba.DeviceRating): a device is not rebuilt, so the
// score is worked out from this machine's processor count and memory.
using System;
using UnityEngine;

namespace eageramoeba.DeviceRating
{
    public class DeviceRating : MonoBehaviour
    {
        /// <summary>
        /// Set by DetectScore: one point per processor and one per whole gigabyte of memory, each
        /// counted up to 8, so 16 is the most. For example 8 processors and 6 GB give 14.
        /// </summary>
        public float totalScore;

        public void DetectScore()
        {
            long gigabytes = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024L * 1024L * 1024L);
            totalScore = Math.Min(Environment.ProcessorCount, 8) + Math.Min(gigabytes, 8);
        }
    }
}
