/*
 * Plays a three-second game-over sequence: it shows the overlay and drink panel, swaps the panel
 * sprite each second, stops and then plays a sound, hides the panel and hands off to the game-over
 * screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 水飲みの抵触通知のマネジメント
/// </summary>
public class DrinkManager : MonoBehaviour
{

    [SerializeField]
    GameObject gameOverlap = null;

    [SerializeField]
    private GameObject drinkPanel = null;

    [SerializeField]
    private GameObject gameOverManager = null;

    [SerializeField]
    private Sprite imageDrink2;
    [SerializeField]
    private Sprite imageDrink3;

    public void OnGetDrink()
    {
        // This runs as a coroutine so the one-second waits don't block frames; a second call
        // starts another sequence alongside the first.
        StartCoroutine(doGameOverDrink());
    }

    IEnumerator doGameOverDrink()
    {
        gameOverlap.SetActive(true);
        // Panel visibility uses CanvasGroup alpha, not SetActive, so the object stays active.
        drinkPanel.GetComponent<CanvasGroup>().alpha = 1;
        yield return new WaitForSeconds(1f);
        SoundControl.Instance.StopSE();
        drinkPanel.GetComponent<Image>().sprite = imageDrink2;
        yield return new WaitForSeconds(1f);
        drinkPanel.GetComponent<Image>().sprite = imageDrink3;
        yield return new WaitForSeconds(1f);
        SoundControl.Instance.playSE("s_GO_d", false);
        drinkPanel.GetComponent<CanvasGroup>().alpha = 0;
        gameOverManager.GetComponent<GameOverManager>().showGameOver(16);
    }

    public void HidePanel()
    {
        this.drinkPanel.GetComponent<CanvasGroup>().alpha = 0f;
    }


}
