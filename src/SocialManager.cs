/*
 * Keeps one persistent share helper that builds localized clear messages and passes them to native
 * sharing plugins. Each share entry point starts a coroutine that picks wording through
 * LocalizeUtil's locale checks and inserts StageManager.Instance.StageNumber between a prefix and
 * a suffix. The coroutine switches to special-stage wording when the passed id reaches
 * Const.STAGE_SP and appends the store link from getAppUrl. The image path copies a localized
 * picture from StreamingAssets into persistentDataPath before calling SocialConnector.Share. The
 * text-only path posts through SWorker.SocialWorker.PostLine.
 */
using UnityEngine;
using SocialConnector;
using System.Collections;
using System.IO;
using UnityEngine.UI;

public class SocialManager : SingletonMonoBehaviour<SocialManager>
{

    /// <summary>
    /// Store links per platform and locale, chosen by getAppUrl; since these are serialized, values
    /// set in the Inspector override these initializers.
    /// </summary>
    [SerializeField]
    private string androidAppUrl = "https://play.google.com/store/apps/details?id=" + "YOUR_ANDROID_APP_ID";
    [SerializeField]
    private string iosAppUrl = "https://itunes.apple.com/jp/app/idYOUR_IOS_APP_ID";

    [SerializeField]
    private string androidAppUrl_CN = "https://play.google.com/store/apps/details?id=" + "YOUR_ANDROID_APP_ID";
    [SerializeField]
    private string iosAppUrl_CN = "https://itunes.apple.com/cn/app/idYOUR_IOS_APP_ID";
    [SerializeField]
    private string androidAppUrl_TW = "https://play.google.com/store/apps/details?id=" + "YOUR_ANDROID_APP_ID";
    [SerializeField]
    private string iosAppUrl_TW = "https://itunes.apple.com/tw/app/idYOUR_IOS_APP_ID";
    [SerializeField]
    private string androidAppUrl_KO = "https://play.google.com/store/apps/details?id=" + "YOUR_ANDROID_APP_ID";
    [SerializeField]
    private string iosAppUrl_KO = "https://itunes.apple.com/kr/app/idYOUR_IOS_APP_ID";
    [SerializeField]
    private string androidAppUrl_EN = "https://play.google.com/store/apps/details?id=" + "YOUR_ANDROID_APP_ID";
    [SerializeField]
    private string iosAppUrl_EN = "https://itunes.apple.com/us/app/idYOUR_IOS_APP_ID";

    
    /// <summary>
    /// Normal share text is prefix + stage number + suffix + separator + URL, and the suffix begins
    /// with a space so the number stands apart.
    /// </summary>
    private string shareText1 = "アプリ『会社バックれる！2』\nステージ";
    private string shareText2 = @" バックれ成功";

    private string shareText1_CN = "应用『逃离公司 2』\n关卡";
    private string shareText2_CN = @" 逃跑成功！";
    private string shareText1_TW = "應用『逃離公司2』\n關卡";
    private string shareText2_TW = @" 蹺班成功！";
    private string shareText1_KO = "앱『회사 탈출 2』\n스테이지";
    private string shareText2_KO = @" 탈출 성공!";
    private string shareText1_EN = "App『Ditching Work 2』\nStage";
    private string shareText2_EN = @" Ditch successful!";


    /// <summary>
    /// Separator between the success line and the store URL, opening a new line; shareText3iOS
    /// differs only by lacking the trailing space.
    /// </summary>
    private string shareText3 = "\nDL→ ";
    private string shareText3iOS = "\nDL→";

    //SPステージクリア時、シェアメッセージに挿入するメッセージ
    private string shareTextSpPre_JP = @"アプリ『会社バックれる！2』" 
        + "\n";
    private string shareTextSpPre_CN = @"应用『逃离公司 2』"
        + "\n";
    private string shareTextSpPre_TW = @"應用『逃離公司2』"
        + "\n";
    private string shareTextSpPre_KO = @"앱『회사 탈출 2』"
        + "\n";
    private string shareTextSpPre_EN = @"App『Ditching Work 2』"
        + "\n";

    public void Awake()
    {
        // Any copy that is not the singleton instance returns here, so only that instance is kept
        // across scene loads.
        if (this != SingletonMonoBehaviour<SocialManager>.Instance)
        {
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    private string getAppUrl()
    {
        // The locale checks run in order and the first match wins; a locale matching none of them
        // keeps this default link.
        string ret = androidAppUrl;
        if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseCH())
        {
            ret = androidAppUrl_CN;
        }
        else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseTW())
        {
            ret = androidAppUrl_TW;
        }
        else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isKorea())
        {
            ret = androidAppUrl_KO;
        }
        else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isEnglish())
        {
            ret = androidAppUrl_EN;
        }
       
        // On iOS the second lookup replaces the first with the same locale's App Store link.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Any platform other than IPhonePlayer, the editor included, keeps the Android link
            // chosen above. For example, English on iPhone gets androidAppUrl_EN first and then
            // iosAppUrl_EN.
            ret = iosAppUrl;

            if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseCH())
            {
                ret = iosAppUrl_CN;
            }
            else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseTW())
            {
                ret = iosAppUrl_TW;
            }
            else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isKorea())
            {
                ret = iosAppUrl_KO;
            }
            else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isEnglish())
            {
                ret = iosAppUrl_EN;
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns at once, while the text and image are built and shared later by the coroutine.
    /// </summary>
    public void shareTwitterAtClear(int id)
    {
        StartCoroutine(doTwitterShareClear(id));
    }

    public void shareLineAtClear(int id)
    {
        StartCoroutine(doLineShareClear(id));
    }

    /// <summary>
    /// Only logs the result; any value other than these three passes through the switch with no
    /// output.
    /// </summary>
    public void OnResult(SWorker.SocialWorkerResult res)
    {
        switch (res)
        {
            case SWorker.SocialWorkerResult.Success:
                Debug.Log("Result : Success");
                break;
            case SWorker.SocialWorkerResult.NotAvailable:
                Debug.Log("Result : NotAvailable");
                break;
            case SWorker.SocialWorkerResult.Error:
                Debug.Log("Result : Error");
                break;
        }
    }

    /// <summary>
    /// The stage number comes from StageManager, not from id, which only decides whether the
    /// special-stage wording is used.
    /// </summary>
    private IEnumerator doTwitterShareClear(int id)
    {

        //シェアテキスト
        string shareText = shareText1 + StageManager.Instance.StageNumber.ToString() + shareText2 + shareText3 + getAppUrl();
        //画像URL
        string img_url = Application.streamingAssetsPath + "/share/sns_safe_jp.png";
        // The checks here run in the order CH, KO, EN, TW, and a locale matching none of them
        // keeps the Japanese text and image.
        if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseCH())
        {
            shareText = shareText1_CN + StageManager.Instance.StageNumber.ToString() + shareText2_CN + shareText3 + getAppUrl();
            img_url = Application.streamingAssetsPath + "/share/sns_safe_cn.png";
        }
        else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isKorea())
        {
            shareText = shareText1_KO + StageManager.Instance.StageNumber.ToString() + shareText2_KO + shareText3 + getAppUrl();
            img_url = Application.streamingAssetsPath + "/share/sns_safe_kr.png";
        }
        else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isEnglish())
        {
            shareText = shareText1_EN + StageManager.Instance.StageNumber.ToString() + shareText2_EN + shareText3 + getAppUrl();
            img_url = Application.streamingAssetsPath + "/share/sns_safe_us.png";
        }
        else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseTW())
        {
            shareText = shareText1_TW + StageManager.Instance.StageNumber.ToString() + shareText2_TW + shareText3 + getAppUrl();
            img_url = Application.streamingAssetsPath + "/share/sns_safe_tw.png";
        }

        //SPステージだった場合、シェアメッセージを別バージョンにする
        //デフォルトは31
        if (id >= Const.STAGE_SP)
        {
            // Special stages keep the image chosen above and replace only the text. For example,
            // Korean with id at or above Const.STAGE_SP gets the Korean prefix, the label, the
            // Korean suffix, the separator and the URL.
            shareText = shareTextSpPre_JP + "SPステージ" + shareText2 + shareText3 + getAppUrl();
            if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseCH())
            {
                shareText = shareTextSpPre_CN + "SP关卡" + shareText2_CN + shareText3 + getAppUrl();
            }
            else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseTW())
            {
                shareText = shareTextSpPre_TW + "SP關卡" + shareText2_TW + shareText3 + getAppUrl();
            }
            else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isKorea())
            {
                shareText = shareTextSpPre_KO + "SP스테이지" + shareText2_KO + shareText3 + getAppUrl();
            }
            else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isEnglish())
            {
                shareText = shareTextSpPre_EN + "SP-Stage" + shareText2_EN + shareText3 + getAppUrl();
            }
        }

        Debug.Log(shareText);

        //画像はStreamingAssetsから引っ張ってくる
        WWW img = new WWW(img_url);
        // Yielding the WWW suspends the coroutine until the download finishes, so img.bytes is
        // read only afterwards.
        yield return img;

        //指定のパスに画像を書き込み(persistentDataPathだと引っ張ってこれない)
        string path = Application.persistentDataPath + "/CL.png";

        // CL.png is overwritten on each share, so the path handed to Share holds the image for the
        // current locale.
        System.IO.File.WriteAllBytes(path, img.bytes);

        // Waits one second of scaled time after writing the file before calling Share.
        yield return new WaitForSeconds(1);

        
        // Passes the text, an empty second argument and the written file path; the store link is
        // already inside the text.
        SocialConnector.SocialConnector.Share(shareText, string.Empty, path);
        
        yield return null;
    }

    /// <summary>
    /// Returns shareText3, so the text-only path uses the same separator as the image path.
    /// </summary>
    private string getLineShareText3()
    {
        return shareText3;
    }

    private IEnumerator doLineShareClear(int id)
    {
        //シェアテキスト
        string shareText = shareText1 + StageManager.Instance.StageNumber.ToString() + shareText2 + getLineShareText3() + getAppUrl();
        // Unlike the image path, an explicit else below rebuilds the Japanese text, which matches
        // this initial value.
        if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseCH())
        {
            shareText = shareText1_CN + StageManager.Instance.StageNumber.ToString() + shareText2_CN + getLineShareText3() + getAppUrl();
        }
        else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseTW())
        {
            shareText = shareText1_TW + StageManager.Instance.StageNumber.ToString() + shareText2_TW + getLineShareText3() + getAppUrl();
        }
        else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isKorea())
        {
            shareText = shareText1_KO + StageManager.Instance.StageNumber.ToString() + shareText2_KO + getLineShareText3() + getAppUrl();
        }
        else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isEnglish())
        {
            shareText = shareText1_EN + StageManager.Instance.StageNumber.ToString() + shareText2_EN + getLineShareText3() + getAppUrl();
        }
        else
        {
            shareText = shareText1 + StageManager.Instance.StageNumber.ToString() + shareText2 + getLineShareText3() + getAppUrl();
        }

        //SPステージだった場合、シェアメッセージを別バージョンにする
        //デフォルトは31
        if (id >= Const.STAGE_SP)
        {
            // These labels end with a space, and a locale matching none of the checks keeps the
            // Japanese wording.
            shareText = shareTextSpPre_JP + "SPステージ " + shareText2 + getLineShareText3() + getAppUrl();
            if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseCH())
            {
                shareText = shareTextSpPre_CN + "SP关卡 " + shareText2_CN + getLineShareText3() + getAppUrl();
            }
            else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseTW())
            {
                shareText = shareTextSpPre_TW + "SP關卡 " + shareText2_TW + getLineShareText3() + getAppUrl();
            }
            else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isKorea())
            {
                shareText = shareTextSpPre_KO + "SP스테이지 " + shareText2_KO + getLineShareText3() + getAppUrl();
            }
            else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isEnglish())
            {
                shareText = shareTextSpPre_EN + "SP-Stage " + shareText2_EN + getLineShareText3() + getAppUrl();
            }
        }

        // Posts text only, with empty and null extra arguments, so this path prepares no image.
        SWorker.SocialWorker.PostLine(shareText,
             string.Empty, null);

        yield return null;
    }

    /// <summary>
    /// Logs SystemInfo.operatingSystem and returns -1 on every call without parsing that string.
    /// </summary>
    public float GetiOSVersion()
    {
        Debug.Log(SystemInfo.operatingSystem);
        return -1.0f;
    }
}
