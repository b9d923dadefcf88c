using UnityEngine;
using UnityEngine.Events;

public enum Direction
{
    None
}

/// <summary>
/// Horizontal scroll view that snaps to whole pages: hIndex is the page shown, and the content
/// moves toward it at the given smoothness.
/// </summary>
public class SnapScrollRect : MonoBehaviour
{
    public int hIndex;
    public float smoothness = 10f;
    public UnityEvent onPageChanged = new UnityEvent();

    [SerializeField]
    private RectTransform content;
    [SerializeField]
    private float pageWidth = 1080f;

    public void ScrollTo(int page, Direction direction)
    {
        hIndex = page;
        onPageChanged.Invoke();
    }

    void Update()
    {
        if (content == null)
        {
            return;
        }
        Vector2 pos = content.anchoredPosition;
        pos.x = Mathf.Lerp(pos.x, -hIndex * pageWidth, smoothness * Time.deltaTime);
        content.anchoredPosition = pos;
    }
}
