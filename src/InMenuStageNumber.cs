/*
 * Each time the object is enabled, fills a UI text with the current stage's label in the active
 * language and applies the localized stage-number font; both the stage number and the language
 * come from shared singletons.
 */
using UnityEngine;
using UnityEngine.UI;

public class InMenuStageNumber : MonoBehaviour {

	[SerializeField] Text stageText;

	void OnEnable () {
		// Stage numbers up to 30 get a language prefix and the number with no space, e.g. stage 5
		// in English gives "Stage5"; anything above 30 shows "SP".
		if (SingletonMonoBehaviour<StageManager>.Instance.StageNumber <= 30) {
			if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseCH ()) {
				stageText.text = "关卡" + SingletonMonoBehaviour<StageManager>.Instance.StageNumber;
			} else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseTW ()) {
				stageText.text = "關卡" + SingletonMonoBehaviour<StageManager>.Instance.StageNumber;
			} else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isKorea ()) {
				stageText.text = "스테이지" + SingletonMonoBehaviour<StageManager>.Instance.StageNumber;
			} else if (SingletonMonoBehaviour<LocalizeUtil>.Instance.isEnglish()){
				stageText.text = "Stage" + SingletonMonoBehaviour<StageManager>.Instance.StageNumber;
			} else {
				// Any language not matched by the four checks above falls back to this label.
				stageText.text = "ステージ" + SingletonMonoBehaviour<StageManager>.Instance.StageNumber;
			}
		} else {
			stageText.text = "SP";
		}

		// The font is applied in both branches, including "SP".
		stageText.font = SingletonMonoBehaviour<LocalizeUtil>.Instance.getStageNumberFont ();
	}
}
