// Stand-in for the Lean Touch input library, which can't be had here: the host raises a swipe and
// the listeners of LeanTouch.OnFingerSwipe get a finger with its screen movement.
using System;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 SwipeScreenDelta { get; internal set; }
    }

    public static class LeanTouch
    {
        public static event Action<LeanFinger> OnFingerSwipe;

        /// <summary>Called by the host for a finger that swiped by the given screen distance.</summary>
        public static void Swipe(Vector2 delta) => OnFingerSwipe?.Invoke(new LeanFinger { SwipeScreenDelta = delta });
    }
}
