/*
 * Shows the splash canvas once per run, because the static flag survives scene reloads and later
 * instances hide the canvas in Awake. FadeIn chains two tweens, 0 to 1 over 1.5s and then down to
 * 0.3 over 1.2s. A coroutine then sets the flag and hides the canvas 0.2s later, and hide() can
 * also dismiss it directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Splash表示クラス
/// </summary>
public class SplashManager : SingletonMonoBehaviour<SplashManager>
{
    public GameObject canvasSplash;
    public GameObject panelSplash;
    public static bool isShowedSplash = false;

    /// <summary>
    /// クラス宣言時の処理
    /// </summary>
	public void Awake ()
	{
        if(panelSplash == null)
        {
            panelSplash = GameObject.Find("SplashPanel");
        }
        if (canvasSplash == null)
        {
            canvasSplash = GameObject.Find("CanvasSplash");
        }
        // This runs before the singleton check, so even a duplicate instance hides the splash.
        if (isShowedSplash)
        {
            canvasSplash.SetActive(false);
        }
        if (this != SplashManager.Instance)
        {
            return;
        }
        // Only the instance that equals SplashManager.Instance survives scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    public void hide()
    {
        if (canvasSplash == null)
        {
            canvasSplash = GameObject.Find("CanvasSplash");
        }
        if (canvasSplash != null){
            canvasSplash.SetActive(false);
        }
    }

    public void FadeIn()
    {
        LeanTween.value(0, 1, 1.5f).setOnUpdate((float val) =>
        {
            panelSplash.GetComponent<CanvasGroup>().alpha = val;
        }).setOnComplete(() =>
        {
            LeanTween.value(1, 0.3f, 1.2f).setOnUpdate((float val) =>
            {
                panelSplash.GetComponent<CanvasGroup>().alpha = val;
            }).setOnComplete(() =>
            {
                StartCoroutine(endFade());
            });
        });
    }

    IEnumerator endFade()
    {
        isShowedSplash = true;
        yield return new WaitForSeconds(0.2f);
        canvasSplash.SetActive(false);
    }


}
