/*
 * Renders this camera without fog and with bcolor as the ambient colour. It saves the global
 * RenderSettings before rendering and restores them afterwards, so other cameras are unaffected.
 */
using UnityEngine;

public class MenuNavigationCamera : MonoBehaviour
{
    private bool revertFogState;
    private Color revertAmbientLight;
    public Color bcolor;
    void OnPreRender()
    {
        revertFogState = RenderSettings.fog;
        revertAmbientLight = RenderSettings.ambientLight;
        RenderSettings.fog = false;

        RenderSettings.ambientLight = bcolor;
        RenderSettings.ambientSkyColor = bcolor;
    }

    void OnPostRender()
    {
        RenderSettings.fog = revertFogState;
        RenderSettings.ambientLight = revertAmbientLight;
        // The ambient sky colour is restored from the saved ambient light, not from its own
        // earlier value.
        RenderSettings.ambientSkyColor = revertAmbientLight;
    }
}
