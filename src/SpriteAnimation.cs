using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteAnimation : MonoBehaviour
{
    private bool isInited = false;
    public Sprite[] clip;
    public float[] intervals;
    public float interval;
    public bool isLoop;
    public bool destroyOnFinished;

    public delegate void OnFinished();
    public OnFinished onFinished;

    [SerializeField]
    private Image animTargetImage;
    void Awake()
    {
        // The self-destroy handler is subscribed only here, so destroyOnFinished must be set
        // before Awake runs; handlers added later run after it in the same call.
        if (destroyOnFinished)
            onFinished += () => Destroy(gameObject);
    }

    void Start()
    {
    }
    int currentClip;

    /// <summary>
    /// Run this through StartCoroutine; each run restarts at frame 0, so starting it again while a
    /// run is active leaves two runs writing to the same Image.
    /// </summary>
    public IEnumerator StartAnimation()
    {
        if (!isInited)
        {
            isInited = true;
        }
        currentClip = 0;

        while(true)
        {
            // Each frame stays for its own interval before the next one, the last one included, so
            // intervals needs at least clip.Length entries; frame 0 shows at once.
            if (currentClip > 0)
                yield return new WaitForSeconds(intervals[currentClip - 1]);

            // With isLoop set this never exits, so onFinished never fires; an empty clip without
            // loop finishes at once.
            if(currentClip >= clip.Length)
            {
                if(isLoop)
                {
                    currentClip = 0;
                }
                else
                {
                    break;
                }
            }

            animTargetImage.sprite = clip[currentClip];
            // Resizes the Image to each sprite's own pixel size.
            animTargetImage.SetNativeSize();
            currentClip++;
        }

        // 마지막 프레임이 되면 onFinished 실행
        if (onFinished != null)
            onFinished();
    }

    public IEnumerator resetMain(float f_time)
    {
        yield return new WaitForSeconds(f_time);

        yield return null;
    }
}
