using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.IO;
using System.Globalization;
using System.Reflection;
using System.Windows.Media;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>Dialog that provide information about application</summary>
    public class AboutViewModel : DialogViewModel
    {
        #region Constructors

        /// <summary>Initializes an instance of the <see cref="AboutViewModel" /> class.</summary>
        /// <param name="localizationService">The localization service.</param>
        /// <param name="presentationPreferences">The presentation preferences.</param>
        public AboutViewModel (ILocalizationService localizationService, IPresentationPreferences presentationPreferences)
            : base (localizationService, presentationPreferences, false)
        {
            // GetEntryAssembly returns null when the process was not started from a managed
            // executable, so fall back to this library's assembly to keep the attribute lookups
            // below from failing on null.
            Assembly entryAssembly = Assembly.GetEntryAssembly () ?? Assembly.GetExecutingAssembly ();

            // dialog size and content
            Width = 550.0;
            // Sizes are in device-independent units before scaling; DialogWindow multiplies them
            // by WindowScale, so 550 at a scale of 1.25 gives a 687.5-wide window.
            Height = 340.0;
            // The image is looked up by name in the entry assembly, so each application provides
            // its own AboutImage resource.
            ProductImage = IconProvider.GetIcon (entryAssembly, "AboutImage");

            // copyright information
            Copyright = entryAssembly.GetLegalCopyright ();
            // Must be set before Title is formatted further down, which reads ProductName.
            ProductName = entryAssembly.GetProductName ();
            ProductFamily = entryAssembly.GetProductFamily ();

            // version information
            Version = this.FormatLocalizedString (AboutViewModel.LocalizationKeys.VersionFormatString, entryAssembly.GetSesamVersionString (), entryAssembly.GetName ().Version.Revision);

            // product information
            ProductDescription = entryAssembly.GetDescription ();
            // The date pattern uses the invariant culture, so month names stay in English whatever
            // the UI language; only the surrounding format string is localized.
            ReleaseDate = this.FormatLocalizedString (AboutViewModel.LocalizationKeys.ReleaseDateFormatString, entryAssembly.GetBuildDateTime ().ToString ("dd MMMM yyyy", CultureInfo.InvariantCulture));
            HomePage = entryAssembly.GetProductHomePage ();

            // dialog title
            Title = this.FormatLocalizedString (AboutViewModel.LocalizationKeys.TitleFormatString, ProductName);
        }

        #endregion Constructors

        #region Properties

        /// <summary>End-user copyright label</summary>
        public string Copyright { get; private set; }

        /// <summary>Home page URL</summary>
        public string HomePage { get; private set; }

        /// <summary>Product description</summary>
        public string ProductDescription { get; private set; }

        /// <summary>Product family e.g. SESAM, BRIX</summary>
        public string ProductFamily { get; private set; }

        /// <summary>Product name</summary>
        public string ProductName { get; private set; }

        /// <summary>Product image</summary>
        public ImageSource ProductImage { get; private set; }

        /// <summary>Product release date</summary>
        public string ReleaseDate { get; private set; }

        /// <summary>Version of the application assembly in SESAM format</summary>
        public string Version { get; private set; }

        #endregion Properties

        #region Method

        /// <summary>Defines localized string resource keys.</summary>
        private enum LocalizationKeys
        {
            ReleaseDateFormatString,
            TitleFormatString,
            VersionFormatString,
        }

        #endregion Method
    }
}
