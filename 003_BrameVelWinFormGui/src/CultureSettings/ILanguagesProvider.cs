/*
 * Provides a language list, the current language, a resource-exists check and a native-name
 * lookup, all keyed by a language string.
 */
namespace BrameVel.WinFormGui.CultureSettings
{
    public interface ILanguagesProvider
    {
        string[] GetLanguages();
        string GetCurrentLanguage();
        bool LanguageResourceExists(string language);
        string GetNativeLanguageName(string language);
    }
}
