// Stand-in for the game's Unity Ads manager, an ad service that isn't rebuilt: no ad is shown, and
// then it does the scene change its callers leave to it.
using System.Collections;
using UnityEngine.SceneManagement;

public class UnityAdsManager : SingletonMonoBehaviour<UnityAdsManager>
{
    public enum AD_MODE { RELOAD, SELECT }

    public bool CanPlay() => true;

    /// <summary>Settable for tests, as an ad that isn't loaded.</summary>
    public static bool rewardReady = true;

    public bool CanPlayReward() => rewardReady;

    public IEnumerator showInterAdMovie(AD_MODE mode)
    {
        yield return null;
        SceneManager.LoadScene(mode == AD_MODE.SELECT ? "select" : SceneManager.GetActiveScene().name);
    }
}
