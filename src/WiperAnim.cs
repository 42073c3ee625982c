/*
 * A caller requests deactivation with off, and the object then disables itself at the next
 * EndFrame call.
 */
using UnityEngine;

public class WiperAnim : MonoBehaviour
{
    private bool setOff;

    public void EndFrame()
    {
        if (setOff)
        {
            gameObject.SetActive(false);
            setOff = false;
        }
    }

    public void StartFrame()
    {

    }

    public void off()
    {
        setOff = true;
    }
}
