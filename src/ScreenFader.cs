/*
 * Fades a full-screen CanvasGroup to opaque, loads the stage's scene once the fade completes, then
 * fades it back to clear. It records the stage in StageManager first, and Awake starts it clear.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades the screen out, loads a stage's scene and fades back in.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class ScreenFader : SingletonMonoBehaviour<ScreenFader>
{
    [SerializeField]
    private float fadeTime = 0.5f;

    void Awake()
    {
        GetComponent<CanvasGroup>().alpha = 0f;
    }

    public void StartFade(int stage)
    {
        SingletonMonoBehaviour<StageManager>.Instance.StageNumber = stage;
        CanvasGroup fade = GetComponent<CanvasGroup>();
        LeanTween.value(0f, 1f, fadeTime).setOnUpdate((float val) => fade.alpha = val).setOnComplete(() =>
        {
            // The load waits for the first tween's completion, so the scene changes behind an
            // opaque screen.
            SceneManager.LoadScene(StageManager.getSceneName(stage));
            LeanTween.value(1f, 0f, fadeTime).setOnUpdate((float val) => fade.alpha = val);
        });
    }
}
