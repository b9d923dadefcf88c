/*
 * Drives the in-game menu. Start wires each serialized button to a handler that opens or closes
 * the menu, hint and how-to panels, toggles sound, opens the info URL, or hands retry and stage
 * selection to the GameOverManager on the object named Manager. Sound state is read from and
 * written to SoundControl, and the sound button's sprite is brought into line with it when the
 * menu opens and on each toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    [SerializeField]
    private Sprite soundOn;
    [SerializeField]
    private Sprite soundOff;
    [SerializeField]
    private string infoURL;

    [SerializeField]
    private GameObject menuPanel;
    [SerializeField]
    private GameObject howtoPanel;
    [SerializeField]
    private GameObject hintPanel;
    [SerializeField]
    private GameObject btnHint;
    [SerializeField]
    private GameObject btnRetry;
    [SerializeField]
    private GameObject btnOther;
    [SerializeField]
    private GameObject btnSound;
    [SerializeField]
    private GameObject btnHowto;
    [SerializeField]
    private GameObject btnInfo;
    [SerializeField]
    private GameObject btnMenu;
    [SerializeField]
    private GameObject btnClose;

    private Vector2 originHintPanelPos;

    // Start is called before the first frame update
    void Start()
    {
        // Each serialized button must be assigned and carry a Button component, or Start throws
        // before the remaining listeners are added.
        btnHint.GetComponent<Button>().onClick.AddListener(onTapHint);
        btnRetry.GetComponent<Button>().onClick.AddListener(onTapRetry);
        btnOther.GetComponent<Button>().onClick.AddListener(onTapOther);
        btnSound.GetComponent<Button>().onClick.AddListener(onTapSoundConfig);
        btnHowto.GetComponent<Button>().onClick.AddListener(onTapHowTo);
        btnInfo.GetComponent<Button>().onClick.AddListener(onTapInfo);
        btnMenu.GetComponent<Button>().onClick.AddListener(onOpenMenu);
        btnClose.GetComponent<Button>().onClick.AddListener(onCloseMenu);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Counterpart to onTapHint, which only activates the panel.
    /// </summary>
    public void onCloseHint() {
        onTapButtonSE();
        hintPanel.SetActive(false);
    }

    public void onTapHint() {
        onTapButtonSE();
        hintPanel.SetActive(true);
    }

    public void onTapHowTo() {
        onTapButtonSE();
        howtoPanel.SetActive(true);
    }

    public void onOpenMenu() {
        onTapButtonSE();
        // サウンドのオンオフ対応
        if (SoundControl.Instance.isSoundEnabled()) {
            btnSound.GetComponent<Image>().sprite = soundOn;
        }
        else{
            btnSound.GetComponent<Image>().sprite = soundOff;
        }
        menuPanel.SetActive(true);
    }

    public void onCloseMenu() {
        onTapButtonSE();
        menuPanel.SetActive(false);
    }

    public void onTapRetry() {
        menuPanel.SetActive(false);
        // The manager is found by object name here rather than by tag. The menu panel is closed
        // before the retry is handed over.
        GameObject.Find("Manager").GetComponent<GameOverManager>().OnTapRetryStageFromMenu();
    }

    public void onTapOther() {
        // Clears the selection flag on the StageManager singleton before control passes to
        // GameOverManager.
        SingletonMonoBehaviour<StageManager>.Instance.isSelected = false;
        GameObject.Find("Manager").GetComponent<GameOverManager>().OnTapOtherStageFromMenu();
    }

    public void onTapButtonSE() {
        // Called at the start of most panel handlers. The retry, other-stage and sound-toggle
        // handlers do not call it.
        SoundControl.Instance.playSE("s_OK", false);
    }

    public void onTapSoundConfig() {
        // The sprite shows the state after the tap: enabled sound switches to the off sprite and
        // is disabled, and disabled sound switches to the on sprite and is enabled.
        if(SoundControl.Instance.isSoundEnabled()){
			btnSound.GetComponent<Image>().sprite = soundOff;
            SoundControl.Instance.disableSoundConfig();
		}
		else{
			btnSound.GetComponent<Image>().sprite = soundOn;
            SoundControl.Instance.enableSoundConfig();
		}
    }

    public void onTapInfo() {
        onTapButtonSE();
        // Opens whatever address is set in the infoURL inspector field.
        Application.OpenURL(infoURL);
    }
}
