// Stand-in for the game's AdMob banner manager, an ad service that isn't rebuilt: it keeps the
// banner state its callers set and shows no ad.
public class ADManager : SingletonMonoBehaviour<ADManager>
{
    public bool buttonsOn = true;
    public bool bannerShown;
    public bool gameOverBannerShown;

    public void ToggleButtonState(bool on) => buttonsOn = on;

    public void hideBannerADs() => bannerShown = false;

    public void hideBannerGO() => gameOverBannerShown = false;

    public void showBannerAdGo() => gameOverBannerShown = true;
}
