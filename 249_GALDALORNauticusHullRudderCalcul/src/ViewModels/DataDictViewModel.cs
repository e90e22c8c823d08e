using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    /// <summary>
    /// Page view model for the data dictionary sections of the shared rudder data; its state lives
    /// in statics and is shared across instances.
    /// </summary>
    class DataDictViewModel : Observable, IPageViewModel
    {
        static RudderDataViewModel _RudderModel = new RudderDataViewModel();

        static IEnumerable<RudderDataModelDataDict> _DataDict;

        public string Name
        {
            get { return "DataDict"; }
        }

        public IEnumerable<RudderDataModelDataDict> DataDict
        {
            get
            {
                // ToList takes a snapshot on first read; Add clears it, so the next read takes a new
                // one with the added record.
                if (_DataDict == null)
                {
                    if (_RudderModel.RudderData == null)
                        return new List<RudderDataModelDataDict>();
                    _DataDict = (from item in _RudderModel.RudderData.Items where item.GetType() == typeof(RudderDataModelDataDict)
                                 select (RudderDataModelDataDict)item).ToList();
                }
                return _DataDict;
            }
            set
            {
                // Assigning the same reference raises no change notification.
                if (_DataDict == value)
                    return;

                _DataDict = value;

                RaisePropertyChanged("DataDict");
            }

        }

        /// <summary>
        /// This function adds a new record to the data dictionary.
        /// </summary>
        /// <param name="NewRecord">New entity.</param>
        public void Add(RudderDataModelDataDict NewRecord)
        {
            // Items is an array, so adding means building a new array with the record on the end
            // and assigning it back.
            var newArray = new object[]
            {
                NewRecord
            };

            _RudderModel.RudderData.Items = _RudderModel.RudderData.Items.Concat(newArray).ToArray();

            // The cached _DataDict is cleared here, so bindings that re-read DataDict get a
            // fresh snapshot.
            _DataDict = null;
            RaisePropertyChanged("DataDict");
        }

    }
}
