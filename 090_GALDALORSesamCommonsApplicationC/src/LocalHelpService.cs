namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.IO;

    /// <summary>
    /// A help service implementation. This uses locally installed help files for providing the service.
    /// </summary>
    public class LocalHelpService : IHelpService
    {
        /// <summary>
        /// The localization service.
        /// </summary>
        private readonly ILocalizationService localizationService;

        private readonly IProcessService processService;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalHelpService"/> class. 
        /// Initializes a new instance of the LocalHelpService class.
        /// </summary>
        /// <param name="localizationService">
        /// A localization service.
        /// </param>
        /// <param name="processService">
        /// A process service.
        /// </param>
        public LocalHelpService(ILocalizationService localizationService, IProcessService processService)
        {
            this.localizationService = localizationService;
            this.processService = processService;
        }

        /// <summary>
        /// Open a given help name topic.
        /// </summary>
        /// <param name="name">
        /// The name of the help topic.
        /// </param>
        public void OpenHelp(string name)
        {
            var helpFile = this.GetHelpFile(name);
            if (helpFile != null)
            {
                this.processService.OpenBrowser(helpFile);
            }
        }

        /// <summary>
        /// Gets the filename of the help file.
        /// </summary>
        /// <param name="name">
        /// The name of the help topic.
        /// </param>
        /// <returns>
        /// The filename of the help topic.
        /// </returns>
        public string GetHelpFile(string name)
        {
            // The topic name is resolved against the executable directory. A missing file returns
            // null, and OpenHelp then does nothing.
            var path = Path.Combine(ApplicationUtilities.GetExecutableDirectory(), name);
            if (!File.Exists(path))
            {
                return null;
            }

            return path;
        }
    }
}
