/*
 * Chooses fonts and font sizes for each UI area by language, and reads or sets the I2 Localization
 * current language. Japanese, Korean and English are detected from LocalizationManager's current
 * language, but Chinese in either script is detected from the device's system language, so the two
 * sources can disagree. Each font getter checks Chinese first, then Korean, then English, and
 * falls back to the Japanese font when none match. Awake keeps the instance alive across scene
 * loads, so the inspector-assigned fonts stay available.
 */
using UnityEngine;
using I2.Loc;

public class LocalizeUtil : SingletonMonoBehaviour<LocalizeUtil> {

    /// <summary>
    /// These names are compared with and assigned to LocalizationManager.CurrentLanguage, so they
    /// must match the language names set up in I2 Localization exactly, or HasLanguage and the
    /// equality checks fail.
    /// </summary>
    public const string LANG_ZN = "Chinese";
    public const string LANG_ZH_TW = "Chinese (Traditional)";
    public const string LANG_ZH_CH = "Chinese (Simplified)";
    public const string LANG_JP = "Japanese";
    public const string LANG_KO = "Korean";
    public const string LANG_EN = "English";

    /// <summary>
    /// Each group of four fonts serves one UI area, and its _ZN slot is used for both Traditional
    /// and Simplified Chinese.
    /// </summary>
    [SerializeField] Font hintFont_JP;
    [SerializeField] Font hintFont_ZN;
    [SerializeField] Font hintFont_KO;
    [SerializeField] Font hintFont_EN;

    [SerializeField] Font SceneStartFont_JP;
    [SerializeField] Font SceneStartFont_ZN;
    [SerializeField] Font SceneStartFont_KO;
    [SerializeField] Font SceneStartFont_EN;

    [SerializeField] Font StageNumberFont_JP;
    [SerializeField] Font StageNumberFont_ZN;
    [SerializeField] Font StageNumberFont_KO;
    [SerializeField] Font StageNumberFont_EN;

    [SerializeField] Font ItemTitleFont_JP;
    [SerializeField] Font ItemTitleFont_ZN;
    [SerializeField] Font ItemTitleFont_KO;
    [SerializeField] Font ItemTitleFont_EN;

    [SerializeField] Font ItemTextFont_JP;
    [SerializeField] Font ItemTextFont_ZN;
    [SerializeField] Font ItemTextFont_KO;
    [SerializeField] Font ItemTextFont_EN;

    [SerializeField] Font howTofont_JP;
    [SerializeField] Font howTofont_ZN;
    [SerializeField] Font howTofont_KO;
    [SerializeField] Font howTofont_EN;

    public void Awake() {
        // Only the object that equals the singleton instance is made persistent; any other copy
        // returns here and is not carried across scene loads.
        if (this != SingletonMonoBehaviour<LocalizeUtil>.Instance) {
            return;
        }
        
        // 不要破壊
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 現在設定されている言語を返します
    /// </summary>
    /// <returns></returns>
    public SystemLanguage getSystemLang() {
        // This is the operating-system language, which can differ from the I2 current language
        // returned by getLang.
        return Application.systemLanguage;
    }

    /// <summary>
    /// 現在設定されている言語を返します
    /// </summary>
    /// <returns></returns>
    public string getLang() {
        return LocalizationManager.CurrentLanguage;
    }

    /// <summary>
    /// 日本語の場合にTrueを返す
    /// </summary>
    /// <returns>日本ならTrue</returns>
    public bool isJapanese() {
        // Both conditions must hold: the language must exist in LocalizationManager and also be
        // current. isEnglish and isKorea follow the same rule.
        if (LocalizationManager.HasLanguage(LANG_JP) == true 
            && LocalizationManager.CurrentLanguage == LANG_JP ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 中国語繁体字の場合にTrueを返す
    /// </summary>
    /// <returns>中国繁体字ならTrue</returns>
    public bool isChineseTW() {
        // Unlike the Japanese, English and Korean checks, this reads the device language, so
        // calling setChiniseTW does not change its result.
        if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 中国語簡体字の場合にTrueを返す
    /// </summary>
    /// <returns>中国簡体字ならTrue</returns>
    public bool isChineseCH() {
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 中国語繁体字に設定します
    /// </summary>
    public void setChiniseTW() {
        // This changes only the I2 language; the font getters still decide Chinese from the system
        // language.
        LocalizationManager.CurrentLanguage = LANG_ZH_TW;
    }

    /// <summary>
    /// 中国語簡体字に設定します
    /// </summary>
    public void setChiniseCH() {
        LocalizationManager.CurrentLanguage = LANG_ZH_CH;
    }

    /// <summary>
    /// 中国語か判定
    /// </summary>
    /// <returns>中国語ならTrue</returns>
    public bool isChinese() {
        // True whenever the device uses either Chinese script, whatever the I2 current language
        // is.
        if (isChineseCH() || isChineseTW()) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 英語の場合にTrueを返す
    /// </summary>
    /// <returns>英語ならTrue</returns>
    public bool isEnglish() {
        if (LocalizationManager.HasLanguage(LANG_EN) == true
            && LocalizationManager.CurrentLanguage == LANG_EN) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 韓国語の場合にTrueを返す
    /// </summary>
    /// <returns>韓国ならTrue</returns>
    public bool isKorea() {
        if (LocalizationManager.HasLanguage(LANG_KO) == true
            && LocalizationManager.CurrentLanguage == LANG_KO) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// アイテムタイトル用のフォント
    /// </summary>
    /// <returns></returns>
    public Font getItemTitleFont() {
        // Chinese takes priority over the I2 setting: on a Simplified Chinese device with
        // CurrentLanguage English, this returns ItemTitleFont_ZN, not the English font. A device
        // and setting that match none of the checks get the Japanese font.
        if (isChineseTW() || isChineseCH()) {
            return ItemTitleFont_ZN;
        }
        if (isKorea()) {
            return ItemTitleFont_KO;
        }
        if (isEnglish()) {
            return ItemTitleFont_EN;
        }
        return ItemTitleFont_JP;
    }

    /// <summary>
    /// アイテム本文用のフォント
    /// </summary>
    /// <returns></returns>
    public Font getItemTextFont() {
        if (isChineseCH() || isChineseTW()) {
            return ItemTextFont_ZN;
        }
        if (isKorea()) {
            return ItemTextFont_KO;
        }
        if (isEnglish()) {
            return ItemTextFont_EN;
        }
        return ItemTextFont_JP;
    }

    /// <summary>
    /// アイテム本文のフォントサイズを返す
    /// </summary>
    /// <returns></returns>
    public int getItemDetailFontSize() {
        // Both branches return 26, so every language gets the same size.
        if (isEnglish()) {
            return 26;
        }
        return 26;
    }

    /// <summary>
    /// シーン開始時に表示されるステージ名のフォント
    /// </summary>
    /// <returns></returns>
    public Font getSceneStartFont() {
        // Uses the same check order as getItemTitleFont, and so do the stage number, hint and
        // how-to font getters below.
        if (isChineseTW() || isChineseCH()) {
            return SceneStartFont_ZN;
        }
        if (isKorea()) {
            return SceneStartFont_KO;
        }
        if (isEnglish()) {
            return SceneStartFont_EN;
        }
        return SceneStartFont_JP;
    }

    /// <summary>
    /// ステージ表示用のフォント
    /// ゲームオーバー等に使われる
    /// </summary>
    /// <returns></returns>
    public Font getStageNumberFont() {
        if (isChineseTW() || isChineseCH()) {
            return StageNumberFont_ZN;
        }
        if (isKorea()) {
            return StageNumberFont_KO;
        }
        if (isEnglish()) {
            return StageNumberFont_EN;
        }
        return StageNumberFont_JP;
    }

    /// <summary>
    /// ヒント表示用のフォント
    /// </summary>
    /// <returns></returns>
    public Font getHintFont() {
        if (isChineseTW() || isChineseCH()) {
            return hintFont_ZN;
        }
        if (isKorea()) {
            return hintFont_KO;
        }
        if (isEnglish()) {
            return hintFont_EN;
        }
        return hintFont_JP;
    }

    /// <summary>
    /// ヒント表示用のフォントサイズ
    /// </summary>
    /// <returns></returns>
    public int getHintFontSize() {
        // English hint text uses 20, and every other language, including Chinese and Korean, uses
        // 24.
        if (isEnglish()) {
            return 20;
        }
        return 24;
    }

    /// <summary>
    /// 遊び方用、情報欄用のフォント
    /// </summary>
    /// <returns></returns>
    public Font getHowToFont() {
        if (isChineseTW() || isChineseCH()) {
            return howTofont_ZN;
        }
        if (isKorea()) {
            return howTofont_KO;
        }
        if (isEnglish()) {
            return howTofont_EN;
        }
        return howTofont_JP;
    }

    /// <summary>
    /// 戦うコマンドのフォントサイズ
    /// </summary>
    /// <returns></returns>
    public int getBattleCommandFontSize() {
        // Korean battle command text is drawn at 40, and all other languages use 48.
        if (isKorea()) {
            return 40;
        }
        return 48;
    }
}
