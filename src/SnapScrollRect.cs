using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public enum Direction
{
    None
}

/// <summary>
/// Horizontal scroll view that snaps to whole pages: hIndex is the page shown, a finished drag turns
/// one page its way, and the content moves toward the page at the given smoothness.
/// </summary>
public class SnapScrollRect : MonoBehaviour, IEndDragHandler
{
    public int hIndex;
    public float smoothness = 10f;
    public bool horizontal = true;
    public UnityEvent onPageChanged = new UnityEvent();

    [SerializeField]
    private RectTransform content;
    [SerializeField]
    private float pageWidth = 1080f;
    [SerializeField]
    private int pageCount = 3;

    public void ScrollTo(int page, Direction direction)
    {
        hIndex = page;
        onPageChanged.Invoke();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        int page = hIndex + (eventData.delta.x < 0 ? 1 : -1);
        if (horizontal && 0 <= page && page < pageCount)
        {
            ScrollTo(page, Direction.None);
        }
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
