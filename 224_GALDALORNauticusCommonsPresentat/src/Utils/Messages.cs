/*
 * Declares small message classes with no behaviour: some are empty, so only their type tells them
 * apart, and the rest each carry one value set through the constructor.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils {
    #region Common Services
    public class CSReportPlotDone { }
    #endregion
    #region Sea fastening
    public class CSReportEditorViewPrepareForImage
    { }
    #endregion
    #region Report view
    public class CSReportPlotFilesCreate { }
    #endregion
    #region View model
    #region Launcher
    public class CSReportPlotFilesCreated {
        public Dictionary<string, object> PlotFiles { get; set; }
        /// <summary>
        /// PlotFiles keeps the dictionary reference passed in rather than a copy, and its public
        /// setter lets it be replaced after construction.
        /// </summary>
        public CSReportPlotFilesCreated(Dictionary<string, object> plotFiles) {
            PlotFiles = plotFiles;
        }
    }
    #endregion

    #region Sea fastening
    /// <summary>
    /// Holds one VerificationColorCase; CSReportShowOverviewPlot and CSReportWaitForPlot have the
    /// same shape and carry the same single value.
    /// </summary>
    public class CSReportFinishOverviewPlot {
        public VerificationColorCase VerificationColorCase { get; set; }
        public CSReportFinishOverviewPlot(VerificationColorCase verificationColorCase) {
            VerificationColorCase = verificationColorCase;
        }
    }
    public class CSReportRestoreCurrentPlot { }
    public class CSReportPlotZoomToFit { }
    public class CSReportShowOverviewPlot {
        public VerificationColorCase VerificationColorCase { get; set; }
        public CSReportShowOverviewPlot(VerificationColorCase verificationColorCase) {
            VerificationColorCase = verificationColorCase;
        }
    }
    public class CSReportWaitForPlot {
        public VerificationColorCase VerificationColorCase { get; set; }
        public CSReportWaitForPlot(VerificationColorCase verificationColorCase) {
            VerificationColorCase = verificationColorCase;
        }
    }
    #endregion
    #endregion

}
