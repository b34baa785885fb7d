using System.Globalization;
using BrameVel.WinFormGui.CultureSettings;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.CultureSettings
{
    /// <summary>
    /// The languages the language menu offers: those it has a flag for. Only English, the
    /// language of the program's own texts, and the languages whose translated texts are
    /// installed can be chosen.
    /// </summary>
    public class DummyLanguagesProvider : ILanguagesProvider
    {
        public string[] GetLanguages()
        {
            return new[] { "en", "de", "es", "fr", "it", "pl", "ru" };
        }

        public string GetCurrentLanguage()
        {
            return TheApp.Instance.CurrentLanguage.Name;
        }

        public bool LanguageResourceExists(string language)
        {
            var culture = new CultureInfo(language);
            return culture.TwoLetterISOLanguageName == "en" || Strings.ResourceManager.GetResourceSet(culture, true, false) != null;
        }

        public string GetNativeLanguageName(string language)
        {
            return new CultureInfo(language).NativeName;
        }
    }
}
