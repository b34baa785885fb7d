using System.Globalization;

namespace BrameVel
{
    /// <summary>
    /// A language a text can be read in, by its ISO 639-1 code, named in that language.
    /// </summary>
    public class LanguageItem
    {
        public LanguageItem()
        {
        }

        public LanguageItem(string twoLetterIsoLanguageName)
        {
            TwoLetterISOLanguageName = twoLetterIsoLanguageName;
        }

        public string TwoLetterISOLanguageName { get; protected set; }

        public virtual string NativeName
        {
            get
            {
                string name = CultureInfo.GetCultureInfo(TwoLetterISOLanguageName).NativeName;
                return name.Length > 0 ? char.ToUpper(name[0], CultureInfo.InvariantCulture) + name.Substring(1) : name;
            }
        }
    }
}
