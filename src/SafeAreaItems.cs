/*
 * Moves this UI element down by 72 plus the inspector offset, scaled to canvas units, when the
 * screen's long side exceeds 2.15 times its short side in either orientation.
 */
using UnityEngine;

public class SafeAreaItems : MonoBehaviour
{
    [SerializeField] UnityEngine.UI.CanvasScaler parentCanvas;
    [SerializeField] private float offset;

    void Awake()
    {
        // The float cast avoids integer division of the int results. Example: 2436/1125 ≈ 2.165 >
        // 2.15, so with offset 0 and a reference height of 1920 the shift is 72 × 1920 / 2436 ≈
        // 56.7.
        float aspectRatio = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
        if (aspectRatio > 2.15f) {
            float disp_offset = 72.0f + offset;
            disp_offset *= parentCanvas.referenceResolution.y / Screen.height;

            Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
            pos.y -= disp_offset;
            GetComponent<RectTransform>().anchoredPosition = pos;
        }
    }
}
