/*
 * Turns horizontal swipes into one-page steps of a snap scroll view across indices 0 to 2,
 * ignoring swipes once a stage is selected.
 */
using UnityEngine;
using Lean.Touch;

public class SelectStageSwipe : MonoBehaviour
{
    private SnapScrollRect scrollRect;

    protected virtual void OnEnable()
    {
        LeanTouch.OnFingerSwipe += OnFingerSwipe; //OnFingerSwipeにOnFingerSwipe関数を代入
    }

    protected virtual void OnDisable()
    {
        LeanTouch.OnFingerSwipe -= OnFingerSwipe; //OnFingerSwipeからOnFingerSwipe関数を削除
    }
    public void OnFingerSwipe(LeanFinger finger)
    {
        if(StageManager.Instance.isSelected){
            return;
        }
        // The scroll view is looked up by name on the first swipe and then cached.
        if (scrollRect == null)
        {
            scrollRect = GameObject.Find("Scroll View").GetComponent<SnapScrollRect>();
        }

        Vector2 swipeDelta = finger.SwipeScreenDelta;

        int nowSnap = scrollRect.hIndex;
        // A left swipe counts only when its horizontal part dominates: a delta of (-80, 30)
        // advances, while (-20, 50) does nothing; the index check caps it at 2.
        if (swipeDelta.x < -Mathf.Abs(swipeDelta.y) && nowSnap < 2)
        {
            // To Left
            scrollRect.ScrollTo(nowSnap + 1, Direction.None);
        }
        if (swipeDelta.x > Mathf.Abs(swipeDelta.y) && nowSnap > 0)
        {
            // To Right
            scrollRect.ScrollTo(nowSnap - 1, Direction.None);
        }
    }
}
