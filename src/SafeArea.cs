/*
 * Moves this UI element down on portrait screens narrower than 9:19, converting a fixed screen
 * offset into canvas units once in Awake.
 */
using UnityEngine;

public class SafeArea : MonoBehaviour
{
    [SerializeField] UnityEngine.UI.CanvasScaler parentCanvas;

    void Awake()
    {
        // Multiplying by 1.0f makes the division floating point, because integer division would
        // give 0.
        float ratio_x = Screen.width * 1.0f / Screen.height;

        if (ratio_x < 9.0f / 19.0f)
        {
            float offset = 157.0f;
            // Example: 1125x2436 gives 0.462, which is below 0.474; with a reference height of
            // 1920, the shift is 157 × 1920 / 2436 ≈ 123.7.
            offset *= parentCanvas.referenceResolution.y / Screen.height;

            Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
            pos.y -= offset;
            GetComponent<RectTransform>().anchoredPosition = pos;
        }
    }
}
