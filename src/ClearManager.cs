/*
 * Shows the stage-clear panel and handles its buttons. A caller starts the public doClear
 * coroutine, which plays a clear sound chosen by id and waits 0.1 seconds. It then calls the
 * private doClear overload to rebind the share buttons to that id, switch banner ads, load the
 * matching image and show the panel, and finally records the stage with StageManager. OnTapNext
 * hides the panel and either forces the special stage after stage 30 or passes control to the
 * GameOverManager found by tag in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class ClearManager : MonoBehaviour
{
    [SerializeField]
    private GameObject clearPanel;
    [SerializeField]
    private string androidAppUrl = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_PACKAGE_ID";
    [SerializeField]
    private string iosAppUrl = "https://itunes.apple.com/jp/app/idYOUR_IOS_APP_ID";
    [SerializeField]
    private GameObject clearImage;

    [SerializeField]
    private Button btnClShareTwitter;
    [SerializeField]
    private Button btnClShareLine;

    /// <summary>
    /// Found by tag in getHeaderText and cached; if no object has the tag it stays null and the
    /// header scaling is skipped.
    /// </summary>
    private Text HeaderText;

    private ADManager admobManager;

    /// <summary>
    /// Found by the Manager tag in Awake; OnTapNext reads its GameOverManager component, so that
    /// object must exist before the next button is tapped.
    /// </summary>
    private GameObject gameOverManager;
    private GameObject btnNextCL;

    void Awake(){ 
        // The panel starts hidden and is shown only when the private doClear activates it.
        clearPanel.SetActive(false);

        if (btnClShareTwitter != null) {
            btnClShareTwitter.onClick.RemoveAllListeners();
            // These default share handlers pass id 1; the private doClear replaces them with
            // handlers that carry the actual end id.
            btnClShareTwitter.onClick.AddListener(() =>
                {
                    SocialManager.Instance.shareTwitterAtClear(1);
                    return;
                }
            );
        }
        if (btnClShareLine != null) {
            btnClShareLine.onClick.RemoveAllListeners();
            btnClShareLine.onClick.AddListener(() =>
                {
                    SocialManager.Instance.shareLineAtClear(1);
                    return;
                }
            );
        }
        if (gameOverManager == null)
        {
            gameOverManager = GameObject.FindGameObjectWithTag("Manager");
        }
    }

    /// <summary>
    /// This is a coroutine, so it must be run with StartCoroutine. id picks the sound and image,
    /// and stage is the stage number to record. An id with no branch, such as 0 or 19, plays no
    /// sound but still shows the panel.
    /// </summary>
    public IEnumerator doClear(int id,int stage) {
        if (id == 1 || id == 2 || id == 9 || id == 13)
        {
            SoundControl.Instance.playSE("s_CL_a");
        }
        else if (id == 3)
        {
            SoundControl.Instance.playSE("s_CL_b");
        }
        else if (id == 4)
        {
            SoundControl.Instance.playSE("s_CL_c");
        }
        else if (id == 5 || id == 18)
        {
            SoundControl.Instance.playSE("s_CL_d");
        }
        else if (id == 6)
        {
            SoundControl.Instance.playSE("s_CL_e");
        }
        else if (id == 7)
        {
            SoundControl.Instance.playSE("s_CL_f");
        }
        else if (id == 8)
        {
            SoundControl.Instance.playSE("s_CL_g");
        }
        else if (id == 10)
        {
            SoundControl.Instance.playSE("s_CL_h");
        }
        else if (id == 11)
        {
            SoundControl.Instance.playSE("s_CL_i");
        }
        else if (id == 12)
        {
            SoundControl.Instance.playSE("s_CL_j");
        }
        else if (id == 15)
        {
            SoundControl.Instance.playSE("s_CL_k");
        }
        else if (id == 14)
        {
            SoundControl.Instance.playSE("s_CL_l");
        }
        else if (id == 16)
        {
            SoundControl.Instance.playSE("s_GO_a");
        }
        else if (id == 17)
        {
            SoundControl.Instance.playSE("s_CL_m");
        }

        // The panel appears 0.1 seconds after the sound call, on a later frame.
        yield return new WaitForSeconds(0.1f);
        // Calls the private overload, so the panel is filled in before the stage is recorded as
        // cleared.
        doClear(id);
        SingletonMonoBehaviour<StageManager>.Instance.clearStage(stage);
        // Firebase 測定 クリア

        if (stage == 10 || stage == 20 || stage == 30)
        {
            // Only stages 10, 20 and 30 are logged; for stage 20 the event name is ST_20_Clear.
            string message = "ST_" + stage + "_Clear";
            FirebaseAnalytics.LogEvent(message);
            Debug.Log("Firebase Analytics>" + message);
        }

    }

    public void onFromCL() {

    }

    private void doClear(int endId){
        // The ad buttons are switched off and the banner is hidden first; showBannerAdGo runs only
        // after the panel has been filled in.
        SingletonMonoBehaviour<ADManager>.Instance.ToggleButtonState(false);
        // Removing before adding leaves one runtime share handler per button, now bound to endId,
        // even after repeated clears.
        btnClShareTwitter.onClick.RemoveAllListeners();
        btnClShareLine.onClick.RemoveAllListeners();
        btnClShareTwitter.onClick.AddListener(() =>
            {
                SocialManager.Instance.shareTwitterAtClear(endId);
                return;
            }
        );
        btnClShareLine.onClick.AddListener(() =>
            {
                SocialManager.Instance.shareLineAtClear(endId);
                return;
            }
        );
        SingletonMonoBehaviour<ADManager>.Instance.hideBannerADs();
        playSE(endId);
        setEndImage(endId);
        clearPanel.SetActive(true);

        // For Chinese the share buttons are not activated here and the header is stretched
        // vertically; for other languages both share buttons are shown.
        if(SingletonMonoBehaviour<LocalizeUtil>.Instance.isChinese())
        {
            getHeaderText();
            if (HeaderText != null)
            {
                // Sets the height to 1.5 rather than multiplying it, so a second clear keeps it.
                Vector3 currentScale = HeaderText.transform.localScale;
                HeaderText.transform.localScale = new Vector3(currentScale.x, 1.5f, currentScale.z);
            }
        }
        else
        {
            btnClShareTwitter.gameObject.SetActive(true);
            btnClShareLine.gameObject.SetActive(true);
        }

        // The next button is found by tag once and cached; if no object has that tag, no handler
        // is attached.
        if (btnNextCL == null)
        {
            btnNextCL = GameObject.FindGameObjectWithTag("nextFromCL");
        }

        if (btnNextCL != null)
        {
            btnNextCL.GetComponent<Button>().onClick.AddListener(() =>
            {
                onFromCL();
                return;
            }
            );
        }

        SingletonMonoBehaviour<ADManager>.Instance.showBannerAdGo();

    }

    private void getHeaderText() {
        if(HeaderText == null) {
            GameObject textObj = GameObject.FindGameObjectWithTag ("CL/headertext");
            if(textObj != null) {
                HeaderText = textObj.GetComponent<Text> ();
            }
        }
    }

    private void setEndImage(int id){
		// Loads the sprite at ClearScene/CL followed by id from Resources, so id 7 loads
		// ClearScene/CL7.
		clearImage.GetComponent<Image>().sprite=(Sprite)Resources.Load("ClearScene/CL"+id,typeof(Sprite));
    }

    public void onTapReview(){
        Application.OpenURL(getAppUrl());
    }

    private string getAppUrl(){
        string url = androidAppUrl;

        // Only iPhone uses the iOS address; every other platform, the editor included, gets the
        // Android one.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            url = iosAppUrl;
        return url;
    }

    public void OnTapNext()
    {
        SoundControl.Instance.playSE("s_OK");
        clearPanel.SetActive(false);
        // After stage 30, while isClearedSP returns false, the player goes to the special stage
        // instead of the stage selection that GameOverManager handles.
        if (SingletonMonoBehaviour<StageManager>.Instance.StageNumber == 30 && !isClearedSP())
        {
            clearPanel.SetActive(false);
            StartCoroutine(forceSPStage());
        }
        else
        {
            gameOverManager.GetComponent<GameOverManager>().OnTapOtherStage();
        }
    }

    private IEnumerator forceSPStage()
    {
        // Both banners are hidden before the 0.1 second wait. StageNumber is then set to
        // Const.STAGE_SP before the fade is started with that same value.
        SingletonMonoBehaviour<ADManager>.Instance.hideBannerADs();
        SingletonMonoBehaviour<ADManager>.Instance.hideBannerGO();
        yield return new WaitForSeconds(0.1f);
        SingletonMonoBehaviour<StageManager>.Instance.StageNumber = Const.STAGE_SP;
        BgmManager.Instance.StopImmediately();
        SoundControl.Instance.playSE("s_StageStart");
        SingletonMonoBehaviour<ScreenFader>.Instance.StartFade(Const.STAGE_SP);
    }

    private bool isClearedSP()
    {
        return false;
    }


    private void playSE(int id){

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
