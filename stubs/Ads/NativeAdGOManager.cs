// Stand-in for the game's native-ad manager, an ad service that isn't rebuilt: the type only, for
// the field that names it.
public class NativeAdGOManager : UnityEngine.MonoBehaviour { }
