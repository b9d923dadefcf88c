/*
 * Fades the fade target's Image to and from black with LeanTween value tweens, and can load a
 * scene once the screen is black. setFadeTarget must be called before any fade method, because
 * fadetarget is set only there and must carry an Image component. Tween completion callbacks chain
 * the steps, and FadeOutWithText adds a coroutine on this component for holding and fading out the
 * text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneFader : SingletonMonoBehaviour<SceneFader>
{
    private GameObject fadetarget;

    void Awake()
    {
        if (this != SingletonMonoBehaviour<SceneFader>.Instance)
        {
            // Destroy(this) removes only this duplicate component, not its GameObject.
            Destroy(this);
            return;
        }
    }

    public void setFadeTarget(GameObject obj) {
        this.fadetarget = obj;
    }

    public void FadeOutToScene(string scene, float time = 1.0f)
    {

        this.fadetarget.SetActive(true);

        LeanTween.value(0.0f, 1.0f, time).setOnUpdate((float val) => {
            fadetarget.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, val);
        }).setOnComplete(() => {
            SceneManager.LoadScene(scene);
        });
    }

    public void FadeOutWithText(GameObject objText, string scene, float time = 1.0f)
    {

        this.fadetarget.SetActive(true);

        // The black fade is fixed at 2 seconds. Timeline: black at 2 s, text fully shown at 2.2 s,
        // text fade-out from 5 s, scene load at 5.3 s.
        LeanTween.value(0.0f, 1.0f, 2).setOnUpdate((float val) => {
            fadetarget.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, val);
        }).setOnComplete(() => {

            LeanTween.value(0.0f, 1.0f, 0.2f).setOnUpdate((float val) => {
                objText.GetComponent<Text>().color = new Color(1, 1, 1, val);
            });
            StartCoroutine(subFadeOutWithText(objText, scene));
        });
    }

    IEnumerator subFadeOutWithText(GameObject objText, string scene) {
        // The 3-second wait starts together with the 0.2-second text fade-in, so the text stays
        // fully visible for about 2.8 seconds.
        yield return new WaitForSeconds(3.0f);
        LeanTween.value(1.0f, 0.0f, 0.3f).setOnUpdate((float val) => {
            objText.GetComponent<Text>().color = new Color(1, 1, 1, val);
        }).setOnComplete(() => {
            SceneManager.LoadScene(scene);
        });
    }


    public void FadeOutIn () {
        // Fades to black over 1 s, then back to transparent over 1 s. The target stays active
        // afterwards and no scene is loaded.
        this.fadetarget.SetActive(true);

        LeanTween.value(0.0f, 1.0f, 1.0f).setOnUpdate((float val) => {
            fadetarget.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, val);
        }).setOnComplete(() => {
            LeanTween.value(1.0f, 0.0f, 1.0f).setOnUpdate((float val) => {
                fadetarget.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, val);
            });
        });
    }
}
