// Stand-in for the I2 Localization library, which can't be had here: the game's five languages,
// with the current one starting from the device language (Japanese when it is none of them).
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static readonly string[] languages = { "Japanese", "English", "Korean", "Chinese (Simplified)", "Chinese (Traditional)" };
        private static string chosen;

        public static string CurrentLanguage
        {
            get => chosen ?? FromDevice();
            set => chosen = value;
        }

        public static bool HasLanguage(string language) => System.Array.IndexOf(languages, language) >= 0;

        private static string FromDevice()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English: return languages[1];
                case SystemLanguage.Korean: return languages[2];
                case SystemLanguage.ChineseSimplified: return languages[3];
                case SystemLanguage.ChineseTraditional: return languages[4];
                default: return languages[0];
            }
        }
    }
}
