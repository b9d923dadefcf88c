/*
 * Plays the game's ending scene. On start it begins the ending music, grants an item without a
 * popup, and runs a timed coroutine. That coroutine swaps the boss and player portraits, steps
 * through three speech lines, and then reveals the share buttons and a next button. Tapping next
 * runs a second timed reveal of a news panel with icon links. From there the handlers lead to a
 * store review prompt and finally to the title scene. onTapNewInfoNextContinue offers the review
 * only while the END_REVIEWED PlayerPrefs flag is unset, while OnTapInfoNext always shows it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase.Analytics;

public class EndingManager : MonoBehaviour {

    //=====================
    //for Show Resources
    //=====================
    [SerializeField]
    private GameObject obj_player;
    [SerializeField]
    private GameObject obj_boss;
    [SerializeField]
    private GameObject obj_SerifuArea;
    [SerializeField]
    private GameObject obj_text1;
    [SerializeField]
    private GameObject obj_text2;
    [SerializeField]
    private GameObject obj_text3;
    [SerializeField]
    private GameObject btnLine;
    [SerializeField]
    private GameObject btnTwitter;
    [SerializeField]
    private GameObject btnNext;
    [SerializeField]
    private Sprite img_player1;
    [SerializeField]
    private Sprite img_player2;
    [SerializeField]
    private Sprite img_boss1;
    [SerializeField]
    private Sprite img_boss2;
    [SerializeField]
    private GameObject blackBG;
    [SerializeField]
    private GameObject panelNewInfo;
    [SerializeField]
    private GameObject infoMessage;
    [SerializeField]
    private GameObject infoIcons;
    [SerializeField]
    private GameObject infoTwitter;
    [SerializeField]
    private GameObject infoNextButton;
    [SerializeField]
    private GameObject panelReview;
    //=====================

    //===================
    // For Open App URL
    //===========================+
    [SerializeField]
    private string androidAppUrl = "https://play.google.com/store/apps/details?id=com.example.game";
    [SerializeField]
    private string iosAppUrl = "https://itunes.apple.com/jp/app/id0000000000";

    // Use this for initialization
    void Awake () {

            
    }

    void Start()
    {
        BgmManager.Instance.Play("s_end");
        StartCoroutine(startEnding());

        // The scene must contain an object tagged Manager that carries an ItemManager, because
        // FindGameObjectWithTag returns null when none exists.
        ItemManager im = GameObject.FindGameObjectWithTag("Manager").GetComponent<ItemManager>();
        im.getItemNonPop("m207_picture_pop");
    }

    

    IEnumerator startEnding()
    {
        // The portrait swaps take 3+3+3+3 seconds, the two line changes take 2+2 more, the bubble
        // hides 5 later, the share buttons appear 3 later and next appears 2 after that, about 26
        // seconds from Start.
        yield return new WaitForSeconds(3);

        //ボス写真2に替える
        obj_boss.GetComponent<Image>().sprite = img_boss2;
        yield return new WaitForSeconds(3);
        obj_boss.GetComponent<Image>().sprite = img_boss1;

        //ボス写真2→プレイヤー写真2
        obj_player.GetComponent<Image>().sprite = img_player2;
        yield return new WaitForSeconds(3);
        obj_player.GetComponent<Image>().sprite = img_player1;

        yield return new WaitForSeconds(3);
        //セリフ吹き出しを出す
        obj_SerifuArea.SetActive(true);

        //セリフ1と2を変えて
        yield return new WaitForSeconds(2);
        // This only toggles active flags, so the starting visibility of the three text objects and
        // the bubble comes from the scene setup.
        obj_text1.SetActive(false);
        obj_text2.SetActive(true);

        //セリフ2とセリフ3をかえて
        yield return new WaitForSeconds(2);
        obj_text1.SetActive(false);
        obj_text2.SetActive(false);
        obj_text3.SetActive(true);

        //セリフ吹き出しを消す
        yield return new WaitForSeconds(5);
        obj_SerifuArea.SetActive(false);

        yield return new WaitForSeconds(3);

        btnLine.SetActive(true);
        btnTwitter.SetActive(true);

        yield return new WaitForSeconds(2);
        btnNext.SetActive(true);
    }
    
    public void OnTapEndingNext()
    {
        // The news reveal spans 8 seconds: the panel opens at once, the message and icons appear
        // at 2 s, the Twitter info at 6 s and the next button at 8 s.
        StartCoroutine(endingStep2());
    }

    IEnumerator endingStep2()
    {

        blackBG.SetActive(true);
        panelNewInfo.SetActive(true);
        SoundControl.Instance.playSE("s_ban");

        yield return new WaitForSeconds(2);

        infoMessage.SetActive(true);
        infoIcons.SetActive(true);
        IconLinkManager.Instance.showIconLinksEnding();
        SoundControl.Instance.playSE("s_ban");

        yield return new WaitForSeconds(4);

        infoTwitter.SetActive(true);

        yield return new WaitForSeconds(2);

        infoNextButton.SetActive(true);
    }

    public void onTapTwitter()
    {

        // Shares as the SP stage, the same as the LINE share.
        SocialManager.Instance.shareTwitterAtClear(Const.STAGE_SP);
    }

    public void onTapLine()
    {

        SocialManager.Instance.shareLineAtClear(Const.STAGE_SP);
    }

    /// <summary>
    /// Shows the review panel every time and never reads or writes END_REVIEWED, unlike
    /// onTapNewInfoNextContinue.
    /// </summary>
    public void OnTapInfoNext()
    {
        panelNewInfo.SetActive(false);
        panelReview.SetActive(true);
        SoundControl.Instance.playSE("s_boss");
    }

    //新情報から先に進む処理
    public void onTapNewInfoNextContinue()
    {

        // GetInt returns the default 0 when the key was never saved, so the first pass shows the
        // review and later passes go straight to the title.
        int reviewed = PlayerPrefs.GetInt("END_REVIEWED", 0);

        if (reviewed == 0)
        {
            //レビューも案内されてないから、レビューを表示する
            PlayerPrefs.SetInt("END_REVIEWED", 1);

            panelNewInfo.SetActive(false);
            SoundControl.Instance.playSE("s_boss");
            panelReview.SetActive(true);
        }
        else
        {
            //タイトルを表示にリセット
            StartCoroutine(totitle());
        }
    }

    public void onTapTwitterAcc()
    {

        Application.OpenURL("https://twitter.com/example_account");
    }

    /// <summary>
    /// The target depends on the platform check in getAppUrl, so editor and desktop builds also
    /// open the Android store URL.
    /// </summary>
    public void openReview()
    {

        Application.OpenURL(getAppUrl());
    }

    /// <summary>
    /// Returns the App Store URL on iOS and the Android store URL elsewhere.
    /// </summary>
    string getAppUrl()
    {

        string appUrl = androidAppUrl;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            appUrl = iosAppUrl;
        return appUrl;
    }

    public void onTapReviewOK()
    {

        // The event is logged before the store page opens, and the scene change to title still
        // follows after the short delay.
        FirebaseAnalytics.LogEvent("PushEndReviewYes");
        SoundControl.Instance.playSE("s_OK");
        openReview();
        StartCoroutine(totitle());
    }

    public void onTapReviewNG()
    {

        FirebaseAnalytics.LogEvent("PushEndReviewNo");
        SoundControl.Instance.playSE("s_OK");
        StartCoroutine(totitle());

    }

    IEnumerator totitle()
    {

        // The 0.2 second wait gives the OK sound time to play before the music stops and the title
        // scene loads.
        yield return new WaitForSeconds(0.2f);

        BgmManager.Instance.StopImmediately();
        // Loading a single scene unloads this one, which destroys this object and stops any of its
        // coroutines still running.
        SceneManager.LoadScene("title");
    }
    
}
