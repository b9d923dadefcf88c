/*
 * Sets up the stage-select screen on wake. It starts the BGM and calls clearStage(0), then resets
 * the StageManager selection flag. It shows each panel whose preceding stage is cleared, along
 * with that panel's clear mark, and scrolls to the page holding the highest unlocked panel.
 * onTapHome hides banner ads, plays the OK sound and loads the title scene after a short delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] stageWindows;  // simpleなステージパネル

    private int MaxStage;  // 攻略済みステージ数

    [SerializeField]
    private SnapScrollRect snapscroll = null;  // ページスクロール

    private ADManager admobManager;

    public void onTapHome()
    {
        SingletonMonoBehaviour<ADManager>.Instance.hideBannerADs();
        // 効果音(決定)
        SoundControl.Instance.playSE("s_OK", false);
        StartCoroutine(LoadScene("title"));
    }
    void Awake()
    {
        // BGMはIntroSceneから引き継ぐ
        BgmManager.Instance.Play("BGM_take2_192bit");

        snapscroll.smoothness = 100f;
        // Panel i is shown only when isCleared(i) holds, so this call on stage 0 runs before the
        // loop that checks panel 0.
        SingletonMonoBehaviour<StageManager>.Instance.clearStage(0);
        // Back on select no stage is being entered, so swipes and stage choice work again.
        SingletonMonoBehaviour<StageManager>.Instance.isSelected = false;


        for(int i=0;i<stageWindows.Length;i++)
        {
            if (stageWindows[i] != null) {
                if( checkStageUnlock(i) == true) {
                    stageWindows[i].SetActive(true);
                    setSuccessImage(i + 1);
                    // Ends as the highest unlocked panel index, or stays 0 when no panel unlocks.
                    MaxStage = i;
                   } else {
                    stageWindows[i].SetActive(false);
                  }
            }
        }
        StartCoroutine(setPagePosition());
    }

    IEnumerator setPagePosition()
    {
        // MaxStage 0–9 stays on page 0, 10–19 scrolls to page 1, and 20 or more to page 2; for
        // example, MaxStage 14 scrolls to page 1.
        if (MaxStage < 10) { }
        else if (10 <= MaxStage && MaxStage < 20)
        {
            snapscroll.ScrollTo(1, Direction.None);
        }
        else if (MaxStage >= 20)
        {
            snapscroll.ScrollTo(2, Direction.None);
        }

        yield return new WaitForEndOfFrame();
        // The jump above runs at the smoothness of 100 set in Awake, and only after the frame ends
        // is it lowered to 10.
        snapscroll.smoothness = 10f;
    }

    //ステージクリアの印となる画像の表示を行う
    void setSuccessImage(int stage)
    {
        if (!SingletonMonoBehaviour<StageManager>.Instance.isCleared(stage))
        {
          stageWindows[stage-1].transform.Find("Image").gameObject.SetActive(false);
        }
        else
        {
          stageWindows[stage - 1].transform.Find("Image").gameObject.SetActive(true);
        }
      
    }

    //ステージが解放されているかチェック
    bool checkStageUnlock(int stage)
    {
        if (SingletonMonoBehaviour<StageManager>.Instance.isCleared(stage))
      {
        return true;
      }
      return false;
    }

    public IEnumerator LoadScene(string sceneName)
    {
        yield return new WaitForSeconds(0.1f);

        SceneManager.LoadScene(sceneName);
    }

    void Start()
    {

    }

    void Update()
    {

    }


}
