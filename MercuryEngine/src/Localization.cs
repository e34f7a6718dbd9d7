/*
 * Gets and sets the active language through the engine. The CurrentLanguage setter and SetLanguage
 * make the same native call.
 */
using System.Runtime.CompilerServices;

namespace MercuryEngine
{
    public static class Localization
    {
        public static string CurrentLanguage
        {
            get => InternalCalls.Localization_GetLanguage();
            set => InternalCalls.Localization_SetLanguage(value);
        }

        public static void SetLanguage(string language) => InternalCalls.Localization_SetLanguage(language);
    }
}
