/*
 * Scrolls a water material's waves. Every frame, in the editor too, it reads wave speed and scale
 * from the renderer's shared material and writes back a wrapped offset.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {
        private void Update()
        {
            Renderer renderer = GetComponent<Renderer>();
            if (!renderer)
            {
                return;
            }
            Material mat = renderer.sharedMaterial;
            if (!mat)
            { 
                return;
            }

            Vector4 waveSpeed = mat.GetVector("WaveSpeed");
            float waveScale = mat.GetFloat("_WaveScale");

            float t = (Time.time/20.0f);
            Vector4 offset4 = waveSpeed * (t * waveScale);
            // Each component wraps into the range 0 to 1. For example, a speed of 3 and a scale of
            // 0.5 at 20 seconds give t 1, so 1.5, which wraps to 0.5.
            Vector4 offsetClamped = new Vector4(Mathf.Repeat(offset4.x, 1.0f), Mathf.Repeat(offset4.y, 1.0f), Mathf.Repeat(offset4.z, 1.0f), Mathf.Repeat(offset4.w, 1.0f));
            mat.SetVector("_WaveOffset", offsetClamped);
        }
    }
}
