/*
 * Runs the game-over screen. doGameOver waits, plays a sound picked by the ending id, then
 * showGameOver hides the ad buttons and banner, loads the ending image, opens the panel and shows
 * the game-over banner. The buttons then retry the stage or go to stage select. On every third
 * "other stage" tap with the network up, the select path runs through an ad coroutine instead of a
 * direct delayed scene load. InterAdCount is static, so that count carries across instances and
 * scene loads, while the tap guards reset with each new instance in Awake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GameOverManager : MonoBehaviour
{
    [SerializeField]
    private GameObject gameOverPanel;
    [SerializeField]
    private GameObject gameOverImage;

    private Text HeaderText = null;

    /// <summary>
    /// Counts taps of the three "other stage" handlers; the values 3, 6, 9 and so on trigger the ad
    /// path.
    /// </summary>
    private static int InterAdCount = 0;

    /// <summary>
    /// Cached after the first successful tag lookup in showGameOver.
    /// </summary>
    private GameObject btnNextGO = null;

    // ネイティブ広告用
    private ADManager admobManager;
    private NativeAdGOManager nativeGoManager;

    /// <summary>
    /// Set by the retry and other-stage handlers to ignore repeat taps; only Awake sets them back
    /// to false.
    /// </summary>
    private bool isRetryPushed = false;
    private bool isOtherPushed = false;

    void Awake()
    {
        gameOverPanel.SetActive(false);
        isRetryPushed = false;
        isOtherPushed = false;
    }

    /// <summary>
    /// Ids with no branch below, such as 16, play no sound but still show the game-over panel after
    /// the delay; sec defaults to 1 second.
    /// </summary>
    public IEnumerator doGameOver(int id, float sec = 1f)
    {
        yield return new WaitForSeconds(sec);
        if(id ==1 || id ==2 || id ==5 || id ==6 || id==8 || id==17 || id==11 || id ==13 || id==14 || id ==18){  //dogaze
            SoundControl.Instance.playSE("s_GO_a");
        }
        else if(id ==3){    //Microwave
            SoundControl.Instance.playSE("s_GO_b");
        }
        else if(id ==4){    //juice
            SoundControl.Instance.playSE("s_GO_c");
        }
        else if(id ==7){    //cut hair
            SoundControl.Instance.playSE("s_GO_e");
        }
        else if(id ==9){    //carrot
            SoundControl.Instance.playSE("s_GO_f");
        }
        else if(id ==12){    //f/cats
            SoundControl.Instance.playSE("s_GO_g");
        }
        else if(id ==10){    //jelly
            // Id 10 uses the "s_CL_j" sound rather than an "s_GO_" one.
            SoundControl.Instance.playSE("s_CL_j");  
        }
        else if(id ==15){    //stop watching
            SoundControl.Instance.playSE("s_GO_h");   
        }
        showGameOver(id);
    }

    public void showGameOver(int endId)
    {
        SingletonMonoBehaviour<ADManager>.Instance.ToggleButtonState(false);
        SingletonMonoBehaviour<ADManager>.Instance.hideBannerADs();
        // The sprite is set before the panel is activated.
        setEndImage(endId);
        gameOverPanel.SetActive(true);
        // The Chinese header is set to 1.5 times its height; a second call keeps it at 1.5.
        if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isChinese()){
            getHeaderText();
            if(HeaderText != null){
                Vector3 original = HeaderText.transform.localScale;
                HeaderText.transform.localScale = new Vector3(original.x, 1.5f, original.z);
            }
        }

        if(btnNextGO == null){
            // Tag lookup finds only active objects, so this runs after the panel is shown.
            btnNextGO = GameObject.FindGameObjectWithTag("nextFromGO");
        }
        if(btnNextGO != null){
            // The listener calls onFromGO, whose body is empty.
            btnNextGO.GetComponent<Button>().onClick.AddListener(() =>
            {
                onFromGO();
            });                    
        }

        // show banner
        SingletonMonoBehaviour<ADManager>.Instance.showBannerAdGo();
    }

    private void getHeaderText()
    {
        if (HeaderText == null)
        {
            //全シーンからサーチしてObjectを取得する（ヒエラルキーで存在しているアクティブ状態のオブジェクトを取得する）
            GameObject textObj = GameObject.FindGameObjectWithTag("GO/headertext");
            if(textObj != null){
                HeaderText = textObj.GetComponent<Text>();
            }
        
        }
    }

    private void setEndImage(int id)
    {
        // Loads the sprite by ending id, e.g. id 7 gives "ClearScene/GO7"; if no such resource
        // exists, Resources.Load returns null and the image gets no sprite.
        gameOverImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("ClearScene/GO" + id);
    }

    /// <summary>
    /// Sets the sprite directly, bypassing the id-based resource path.
    /// </summary>
    public void setGameOverImage(Sprite goImage)
    {
        gameOverImage.GetComponent<Image>().sprite = goImage;
    }

    public void onFromGO()
    {
    }       

    public void OnTapNext()
    {
        SoundControl.Instance.playSE("s_OK");
        gameOverPanel.SetActive(false);
    }

    private IEnumerator showInterAdMovie()
    {
        // If CanPlay is false, the coroutine ends without loading any scene.
        if(SingletonMonoBehaviour<UnityAdsManager>.Instance.CanPlay())
        {
            yield return StartCoroutine(SingletonMonoBehaviour<UnityAdsManager>.Instance.showInterAdMovie(UnityAdsManager.AD_MODE.RELOAD));
        }
    }

    private IEnumerator showInterAdMovieSelect()
    {
        if(SingletonMonoBehaviour<UnityAdsManager>.Instance.CanPlayReward())
        {
            // When an ad plays, no scene load is started here.
            yield return StartCoroutine(SingletonMonoBehaviour<UnityAdsManager>.Instance.showInterAdMovie(UnityAdsManager.AD_MODE.SELECT));
        }
        else
        {
            // No ad to play: go to stage select as the other taps do.
            LeanTween.delayedCall(0.5f, selectScene);
        }
    }

    /// <summary>
    /// Returns false only for NotReachable; any other reachability keeps the default true.
    /// </summary>
    private bool isNetworkOn()
    {
        bool ret = true;

        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                ret = false;
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                ret = true;
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                ret = true;
                break;
        }

        return ret;
    }

    public void OnTapRetryStageFromMenu()
    {

        // Shares the isRetryPushed flag with OnTapRetryStage, so only the first retry tap of
        // either kind takes effect.
        if (isRetryPushed)
        {
            return;
        }

        isRetryPushed = true;

        SingletonMonoBehaviour<ADManager>.Instance.hideBannerADs();
        SingletonMonoBehaviour<ADManager>.Instance.hideBannerGO();
        BgmManager.Instance.Play("BGM_take2_192bit");       
        SoundControl.Instance.playSE("s_OK");

        // Retries through StageManager with its current stage number instead of reloading the
        // active scene.
        SingletonMonoBehaviour<StageManager>.Instance.OnTapRetryStage(SingletonMonoBehaviour<StageManager>.Instance.StageNumber);
    }

    public void OnTapRetryStage()
    {

        if (isRetryPushed)
        {
            return;
        }

        isRetryPushed = true;

        SingletonMonoBehaviour<ADManager>.Instance.hideBannerADs();
        SingletonMonoBehaviour<ADManager>.Instance.hideBannerGO();
        BgmManager.Instance.Play("BGM_take2_192bit");       
        SoundControl.Instance.playSE("s_OK");

        // The scene reload runs 0.5 s later through LeanTween.
        LeanTween.delayedCall(0.5f,reload);
    }

    public void onTapDvdHint()
    {
        GameObject.Find("MenuButton").GetComponent<MenuManager>().onTapHint();
    }

    /// <summary>
    /// Keeps no tap guard, so each tap increments InterAdCount.
    /// </summary>
    public void OnTapOtherStageFromMenu()
    {

        SoundControl.Instance.playSE("s_OK");
        BgmManager.Instance.Play("BGM_take2_192bit");

        InterAdCount++;
        // Example: taps 1 and 2 load select after 0.5 s; tap 3 with the network up starts the ad
        // coroutine. If the network is down on tap 3, the count still reaches 3 but select loads
        // directly.
        if(InterAdCount % 3 == 0 && isNetworkOn())
        {
           // The scene change after the ad is left to the ad manager; without an ad,
           // showInterAdMovieSelect calls selectScene itself.
           StartCoroutine(showInterAdMovieSelect()); 
        }else
        {
           LeanTween.delayedCall(0.5f,selectScene);
        }
              
    }

    public void OnTapOtherStageSP()
    {
        SoundControl.Instance.playSE("s_OK");
        SingletonMonoBehaviour<ADManager>.Instance.hideBannerGO();

        // On stage 30 without the special-stage item, the player is sent into the special stage;
        // this path neither changes BGM nor counts toward ads.
        if(SingletonMonoBehaviour<StageManager>.Instance.StageNumber == 30 && isClearedSP() == false)
        {
            // Hides the panel before the 0.1 s wait in forceSPStage.
            gameOverPanel.SetActive(false);
            StartCoroutine(forceSPStage());
        }else
        {
            BgmManager.Instance.Play("BGM_take2_192bit");

            InterAdCount++;
            if(InterAdCount % 3 == 0 && isNetworkOn())
            {
                StartCoroutine(showInterAdMovieSelect()); 
            }else
            {
                LeanTween.delayedCall(0.5f,selectScene);
            }  
        }
    }

    public void OnTapOtherStage()
    {
        if (isOtherPushed)
        {
            return;
        }

        isOtherPushed = true;

        SoundControl.Instance.playSE("s_OK");

        SingletonMonoBehaviour<ADManager>.Instance.hideBannerGO();
        BgmManager.Instance.Play("BGM_take2_192bit");

        InterAdCount++;
        if(InterAdCount % 3 == 0 && isNetworkOn())
        {
           StartCoroutine(showInterAdMovieSelect()); 
        }else
        {
           LeanTween.delayedCall(0.5f,selectScene);
        }

    }

    private IEnumerator forceSPStage()
    {
        SingletonMonoBehaviour<ADManager>.Instance.hideBannerGO();
        SingletonMonoBehaviour<ADManager>.Instance.hideBannerADs();
        yield return new WaitForSeconds(0.1f);
        // The new stage number is set before StartFade is given the same value.
        SingletonMonoBehaviour<StageManager>.Instance.StageNumber = Const.STAGE_SP;

        BgmManager.Instance.StopImmediately();
        SoundControl.Instance.playSE("s_StageStart");
        
        SingletonMonoBehaviour<ScreenFader>.Instance.StartFade(Const.STAGE_SP);
    }

    private bool isClearedSP()
    {
        // The special stage counts as cleared once the ItemManager on the object named "Manager"
        // holds "m207_picture_pop".
        if(GameObject.Find("Manager").GetComponent<ItemManager>().hasItem("m207_picture_pop"))
        {
            return true;
        }
        return false;
    }
    public void reload()
    {
        SingletonMonoBehaviour<ADManager>.Instance.hideBannerADs();
         
        string stageName = SceneManager.GetActiveScene().name;

        // Any scene name containing "stage10" reloads "stage10" (e.g. "stage10_b" gives
        // "stage10"), and likewise for "stage20"; other names reload unchanged.
        if(stageName.Contains("stage10")){
            stageName = "stage10";
        }else if(stageName.Contains("stage20")){
            stageName = "stage20";
        }
        BgmManager.Instance.Play("BGM_take2_192bit");

        SceneManager.LoadScene(stageName);
    }

    public void selectScene()
    {                
       SingletonMonoBehaviour<ADManager>.Instance.hideBannerADs();
       BgmManager.Instance.Play("BGM_take2_192bit");
       // Loads the "select" scene, the target of every other-stage path apart from the forced
       // special stage.
       SceneManager.LoadScene("select");
    }
}
