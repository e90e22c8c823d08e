/*
 * Builds the read-only data shown in an about dialog from assembly metadata, all gathered once in
 * the constructor. Text fields come from assembly attributes through extension methods, while
 * version, release date and title are inserted into localized format strings looked up by the
 * private keys. The properties have private setters and are not changed after construction here.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Media;
    using ApplicationCore;

    public class AboutViewModel : DialogViewModel
    {
        #region Private Enums

        private enum LocalizationKeys
        {
            ReleaseDateFormatString,
            TitleFormatString,
            VersionFormatString
        }

        #endregion Private Enums

        #region Public Constructors

        public AboutViewModel(ILocalizationService localizationService, IPresentationPreferences presentationPreferences) :
            base(localizationService, presentationPreferences, false)
        {
            // GetEntryAssembly can return null, for example when no managed executable started the
            // process, so the executing assembly is used instead.
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();

            Width = 550;
            Height = 340;

            ProductImage = IconProvider.GetIcon(assembly, "AboutImage");
            Copyright = assembly.GetLegalCopyright();
            ProductName = assembly.GetProductName();
            Version = this.FormatLocalizedString(LocalizationKeys.VersionFormatString, 
                assembly.GetSesamVersionString(), assembly.GetName().Version.Revision);
            ProductDescription = assembly.GetDescription();
            // The build date uses invariant-culture month names before it is placed into the
            // localized format, so the month is spelled in English whatever the UI culture.
            ReleaseDate = this.FormatLocalizedString(LocalizationKeys.ReleaseDateFormatString,
                assembly.GetBuildDateTime().ToString("dd MMMM yyyy", CultureInfo.InvariantCulture));
            // Must run after ProductName is assigned above, since the title is built from it.
            Title = this.FormatLocalizedString(LocalizationKeys.TitleFormatString, ProductName);
        }

        #endregion Public Constructors

        #region Public Properties

        public string Copyright { get; private set; }

        public string HomePage { get; private set; }

        public string ProductDescription { get; private set; }

        public string ProductFamily { get; private set; }

        public bool IsProductFamilySpecified { get { return ProductFamily != null; } }

        public ImageSource ProductImage { get; private set; }

        public string ProductName { get; private set; }

        public string ReleaseDate { get; private set; }

        public string Version { get; private set; }

        #endregion Public Properties
    }
}
