// Stand-in for the game's Unity Ads manager, an ad service that isn't rebuilt: no ad is shown, and
// then it does the scene change its callers leave to it.
using System.Collections;
using UnityEngine.SceneManagement;

public class UnityAdsManager : SingletonMonoBehaviour<UnityAdsManager>
{
    public enum AD_MODE { RELOAD, SELECT }

    public bool CanPlay() => true;

    public bool CanPlayReward() => true;

    public IEnumerator showInterAdMovie(AD_MODE mode)
    {
        yield return null;
        SceneManager.LoadScene(mode == AD_MODE.SELECT ? "select" : SceneManager.GetActiveScene().name);
    }
}
