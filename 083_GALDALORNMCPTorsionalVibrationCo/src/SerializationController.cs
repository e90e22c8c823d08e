/*
 * Loads and saves a torsional vibration calculation as XML, either through a storage service
 * stream or through a file on disk. Every load goes through OpenCalculation, which deserializes
 * the data, rejects files older than the application unless told to skip that check, rebuilds the
 * print-result selection dictionaries from their "key#value" string lists, and only then replaces
 * and refreshes the model. IsSuccessful reports the outcome of the last load, and
 * TvcDataModelHelper.IsSerializing is raised for the duration of each load.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Controller
{
    #region " Using "

    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.Common.Core.Interface;
    using GALDALOR.NMCP.TorsionalVibration.Model;
    using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
    using GALDALOR.NMCP.TorsionalVibration.Model.Result;

    #endregion

    /// <summary>
    /// TVC serialization Controller class
    /// </summary>
    public class SerializationController : BaseController
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SerializationController" /> class.
        /// </summary>
        /// <param name="tvcDataModel">Tvc data model</param>
        /// <param name="view">TVC view interface</param>
        /// <param name="undoRedoService">Undo Redo service</param>
        /// <param name="exceptionHandler">Exception Handler</param>
        public SerializationController(ITvcModel tvcDataModel, ITvcView view, IUndoRedoService undoRedoService, Model.Exception.INmcpExceptionHandler exceptionHandler)
            : base(tvcDataModel, view, undoRedoService, exceptionHandler)
        {
        }

        #region " Public Properties "

        /// <summary>
        /// Gets a value indicating whether this instance is Successful
        /// </summary>
        public bool IsSuccessful
        {
            // Starts as false and is written only by OpenCalculation, so it keeps its previous
            // value when a load is skipped because of a null stream or an empty file name.
            get;
            internal set;
        }

        #endregion

        #region " Public Methods "

        /// <summary>
        /// Load the calculation
        /// </summary>
        /// <param name="brumService">The brumService</param>
        public void Load(IStorageService brumService)
        {
            // The stream is disposed when the load ends; a null stream means nothing is loaded.
            using (System.IO.Stream xmlDataStream = brumService.LoadFromStorage())
            {
                if (xmlDataStream != null)
                {
                    // Loads from storage always pass true, so the version check is skipped for
                    // them.
                    OpenCalculation(xmlDataStream, true);
                }
            }
        }

        /// <summary>
        /// Load the calculation from a file
        /// </summary>
        /// <param name="fileName">.NTV file name</param>
        /// <param name="toSkipVersionCheck">true to skip calculation file version check</param>
        public void LoadFromFile(string fileName, bool toSkipVersionCheck = false)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                // File.OpenRead runs outside OpenCalculation's try block, so a missing or
                // unreadable file throws to the caller instead of going through HandlerException.
                using (System.IO.FileStream xmlDataStream = System.IO.File.OpenRead(fileName))
                {
                    OpenCalculation(xmlDataStream, toSkipVersionCheck);
                }
            }
        }

        /// <summary>
        /// Save the calculation
        /// </summary>
        /// <param name="brumService">The brumService</param>
        public void Save(IStorageService brumService)
        {
            // The target follows where the calculation came from: storage if it was loaded from
            // storage, otherwise the file path.
            if (brumService.IsLoadedFromStorage())
            {
                SaveCalculationToDatabase(brumService);
            }
            else
            {
                SaveCalculationToFile(string.Empty);
            }
        }

        /// <summary>
        /// Save the calculation to a file
        /// </summary>
        /// <param name="fileName">.NTV file name</param>
        public void SaveCalculationToFile(string fileName)
        {
            // Nothing is written when the name is null or empty.
            if (!string.IsNullOrEmpty(fileName))
            {
                ObjectXMLSerializer<TvcDataModelData>.Save(Model.Data, fileName);
            }
        }

        #endregion

        #region " Private Methods "

        /// <summary>
        /// Opens the calculation.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="toSkipVersionCheck">true to skip calculation file version check</param>
        private void OpenCalculation(System.IO.Stream stream, bool toSkipVersionCheck = false)
        {
            try
            {
                // Set before deserialization and cleared in the finally block, so it is reset even
                // when loading fails.
                TvcDataModelHelper.IsSerializing = true;
                TvcDataModelData loadedData = ObjectXMLSerializer<TvcDataModelData>.Load(stream);
                int fileVersion = VersionService.GetMainVersion(loadedData.Version);
                int fileMinorVersion = VersionService.GetMinorVersion(loadedData.Version);
                int appVersion = VersionService.GetMainVersion();
                int appMinorVersion = VersionService.GetMinorVersion();

                // Main version is compared first, then minor: file 3.2 against application 3.4 is
                // older and is rejected, while file 4.0 against 3.4 passes, so newer files are
                // accepted.
                if (fileVersion < appVersion || (fileVersion == appVersion && fileMinorVersion < appMinorVersion))
                {
                    if (!toSkipVersionCheck)
                    {
                        // This exception is caught by the catch below and replaced by the
                        // user-facing message, so a version mismatch and a parse error look the
                        // same to the user.
                        throw new NmcpException(string.Empty);
                    }
                }

                // Each PrintResult carries its selections as string lists; the loop rebuilds the
                // matching dictionaries from them.
                foreach (PrintResult result in loadedData.ResultSelection)
                {
                    AddValue(result.SelectedShafts, result.SelectedShaftsData);
                    AddValue(result.SelectedMasses, result.SelectedMassesData);
                    AddValue(result.SelectedEngines, result.SelectedEnginesData);
                    AddValue(result.SelectedGenerators, result.SelectedGeneratorsData);
                    AddValue(result.SelectedMotors, result.SelectedMotorsData);
                    AddValue(result.SelectedGasTurbines, result.SelectedGasTurbinesData);
                    AddValue(result.SelectedSteamTurbines, result.SelectedSteamTurbinesData);
                    AddValue(result.SelectedCylinders, result.SelectedCylindersData);
                    AddValue(result.SelectedLoadCases, result.SelectedLoadCasesData);

                    // Clearing first keeps Add from throwing on keys already present; a duplicate
                    // key inside the data still throws and ends in the catch.
                    result.SelectedSpeed.Clear();
                    foreach (string speed in result.SelectedSpeedData)
                    {
                        string[] speedItem = speed.Split('#');
                        int key = Convert.ToInt32(speedItem[0]);
                        double value = Convert.ToDouble(new Localization().FormatDecimalSeparator(speedItem[1], null));
                        result.SelectedSpeed.Add(key, value);
                    }

                    result.SelectedOrders.Clear();
                    foreach (string order in result.SelectedOrdersData)
                    {
                        string[] orderItem = order.Split('#');
                        int key = Convert.ToInt32(orderItem[0]);
                        // Only the text between the first and second '#' is kept, so "2#1.5" gives
                        // key 2 and value "1.5".
                        string value = Convert.ToString(orderItem[1]);
                        result.SelectedOrders.Add(key, value);
                    }
                }

                // The model is replaced only after every entry parsed, so a failed load leaves the
                // current model untouched.
                Model.Data = loadedData;
                Model.Refresh();
                IsSuccessful = true;
            }
            catch (Exception)
            {
                // The message includes the application's version info from VersionService.
                HandlerException(new NmcpException(string.Format("The file does not contain a valid format for Nauticus Torsional Vibration. Please update the file to version {0} by following steps:" + Environment.NewLine + "- Import the file into 'Calculation list' in 'Projects and Calculations'." + Environment.NewLine + "- Click 'Open' to update it.", VersionService.GetVersionInfo())));
                IsSuccessful = false;
            }
            finally
            {
                TvcDataModelHelper.IsSerializing = false;
            }
        }

        /// <summary>
        /// Add data in stored dictionaries.
        /// </summary>
        /// <param name="selectedItems">The selected items</param>
        /// <param name="selectedItemsData">The selected items data</param>
        private static void AddValue(Dictionary<int, int> selectedItems, List<string> selectedItemsData)
        {
            // Same "key#value" scheme with both parts as integers: "5#12" gives key 5 and value
            // 12; a non-numeric part makes Convert.ToInt32 throw.
            selectedItems.Clear();
            foreach (string value in selectedItemsData)
            {
                string[] shaftItem = value.Split('#');
                int key = Convert.ToInt32(shaftItem[0]);
                int value1 = Convert.ToInt32(shaftItem[1]);
                selectedItems.Add(key, value1);
            }
        }

        /// <summary>
        /// Save the calculation to database.
        /// </summary>
        /// <param name="brumService">The brum service.</param>
        private void SaveCalculationToDatabase(IStorageService brumService)
        {
            // The model is serialized to an in-memory stream and handed to the storage service
            // only when serialization returns a stream.
            using (System.IO.Stream xmlDataStream = ObjectXMLSerializer<TvcDataModelData>.Save(Model.Data))
            {
                if (xmlDataStream != null)
                {
                    brumService.SaveToStorage(xmlDataStream);
                }
            }
        }

        #endregion
    }
}
