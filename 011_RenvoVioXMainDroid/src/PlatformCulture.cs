namespace RenvoVio.X.Main.Droid
{
    /// <summary>
    /// A platform culture name split into its parts; Localize falls back to the language part
    /// ("de" of "de-CH", also written "de_CH") when .NET does not know the whole name.
    /// </summary>
    public class PlatformCulture
    {
        public PlatformCulture(string platformCultureString)
        {
            var name = platformCultureString.Replace("_", "-");
            var dash = name.IndexOf('-');
            LanguageCode = dash > 0 ? name.Substring(0, dash) : name;
        }

        public string LanguageCode { get; }
    }
}
