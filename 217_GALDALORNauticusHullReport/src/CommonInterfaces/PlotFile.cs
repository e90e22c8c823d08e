/*
 * Serializable record of a plot file's name and its position text, plus a metadata flag and
 * reference that start as false and an empty string. The flag and reference are exposed only as
 * read methods.
 */
using System;
using GALDALOR.Nauticus.Hull.Report.ObjectModel;
using GALDALOR.Nauticus.Hull.Report.CommonViewModels;

namespace GALDALOR.Nauticus.Hull.Report.CommonInterfaces
{
    [Serializable]
    public class PlotFile
    {
        private string _FileName;
        private string _Position;
        private bool _isMetaDataClass = false;
        private string _metaDataReference = "";


        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
            }

        }

        public string Position
        {
            get 
            {
                return _Position;
            }
            set 
            { 
                _Position = value; 
            }
        }

        /// <summary>
        /// Because these are methods rather than properties, property-based serializers and data
        /// binding do not see these two values.
        /// </summary>
        public bool IsMetaDataClass()
        {
            return _isMetaDataClass;
        }

        public string GetMetaDataReference()
        {
            return _metaDataReference;
        }
    }
}
