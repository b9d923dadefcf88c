// Stand-in for the SocialConnector plug-in (the device's share sheet), which can't be had here:
// it reports what would be shared.
using UnityEngine;

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url, string textureUrl) =>
            EngineHost.Say("share \"" + text + "\"" + (string.IsNullOrEmpty(url) ? "" : " " + url) + (string.IsNullOrEmpty(textureUrl) ? "" : " picture " + textureUrl));
    }
}
