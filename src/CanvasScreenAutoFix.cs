/*
 * Chooses CanvasScaler width or height matching once at startup from the screen aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScreenAutoFix : MonoBehaviour
{
    private void Awake()
    {
        // 1f forces float division; screens narrower than 9:16 match width.
        if (1f * Screen.width / Screen.height < 9f / 16f)
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
        }
        else
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
        }
    }
}
