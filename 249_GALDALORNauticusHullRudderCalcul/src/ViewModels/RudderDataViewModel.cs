/*
 * Holds the rudder data that all calculation pages share, read from and written to active.xml in
 * the temp directory. The static _RudderData is loaded lazily by the constructor or by the getter.
 * SaveCommand writes it back. The other page view models reach the data through their own
 * instances of this class.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Commons.ModelCore;
using System.Windows.Input;

using Microsoft.VisualBasic;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    public class RudderDataViewModel : Observable, IPageViewModel
    {
        /// <summary>
        /// Static, so every instance and every page sees the same loaded model.
        /// </summary>
        static RudderDataModel _RudderData;

        private ICommand _saveCommand;


        #region Properties
        public string Name
        {
            get { return "RudderData"; }
        }

        public RudderDataModel RudderData
        {
            get
            {
                // While the temp file is missing, _RudderData stays null, and each read tries to
                // load it again.
                if (_RudderData == null)
                {
                    LoadData();
                }
                return _RudderData;
            }

            set
            {
                _RudderData = value;

                RaisePropertyChanged("RudderData");
            }

        }
        #endregion

        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new RelayCommand(
                        p => SaveData(),
                        p => RudderData != null
                        );
                }
                return _saveCommand;
            }
        }


        public RudderDataViewModel()
        {
            if (_RudderData == null)
                LoadData();
        }

        /// <summary>
        /// This function loads data from the temporary file. Temp data is used by calculations.
        /// </summary>
        public void LoadData()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RudderDataModel), "");
            // A missing file leaves any earlier data unchanged and raises no notification.
            if (!File.Exists(sTempFile()))
            {
                return;
            }
            StreamReader reader = new StreamReader(sTempFile());

            _RudderData = (RudderDataModel)serializer.Deserialize(reader);

            reader.Close();
            reader.Dispose();

            RaisePropertyChanged("RudderData");
        }

        public void SaveData()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RudderDataModel), "");
            // Saving only overwrites an existing temp file; if the file is missing, nothing is
            // written.
            if (File.Exists(sTempFile()))
            {
                StreamWriter myWriter = new StreamWriter(sTempFile());
                serializer.Serialize(myWriter, _RudderData);
                myWriter.Close();
                myWriter.Dispose();
            }
        }

        private string sTempFile()
        {
            string source = "";
            try
            {
                source = this.sTempDir() + "active.xml";
            }
            catch
            {
            }
            return source;
        }

        private string sTempDir()
        {
            var strTempDir = "";

            try
            {
                // When the variable is empty, the user is asked for a directory; if they enter
                // nothing, the path becomes just "active.xml".
                strTempDir = Environment.GetEnvironmentVariable("temp");
                if (strTempDir == "")
                    strTempDir = Interaction.InputBox("Please, specify a directory for temporary files!");
            }
            catch
            {
                strTempDir = "C:";
            }

            // A trailing backslash is added when missing: "D:\Tmp" becomes "D:\Tmp\" and gives
            // "D:\Tmp\active.xml". The fallback "C:" gives "C:\active.xml".
            if (strTempDir != "" && strTempDir.Substring(strTempDir.Length - 1) != "\\")
                strTempDir = strTempDir + "\\";

            return strTempDir;
        }
    }
}
