// Stand-in for the rain asset (DigitalRuby.RainMaker): no particles, the intensity is kept.
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class RainScript : MonoBehaviour
    {
        /// <summary>
        /// 0 for no rain, 1 for the heaviest.
        /// </summary>
        public float RainIntensity;
    }
}
