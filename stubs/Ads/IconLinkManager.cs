// Stand-in for the game's cross-promotion icon links, an ad service that isn't rebuilt: it shows
// no icons.
public class IconLinkManager : SingletonMonoBehaviour<IconLinkManager>
{
    public void showIconLinksEnding() { }
}
