namespace BrameVel
{
    /// <summary>
    /// Any other language than those listed: code "xx".
    /// </summary>
    public class OtherLanguageItem : LanguageItem
    {
        public OtherLanguageItem()
        {
            TwoLetterISOLanguageName = "xx";
        }

        public override string NativeName
        {
            get { return "Other"; }
        }
    }
}
