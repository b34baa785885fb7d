/*
 * Implemented by UI parts that can refresh their texts for the current language.
 */
namespace BrameVel.WinFormGui.Helpers
{
    public interface IUpdateLanguage
    {
        void UpdateLanguage();
    }
}
