/*
 * Holds UI elements so their view models can be detached in one Dispose call. Each element whose
 * DataContext is a GenericBaseViewModelHelper is told to unsubscribe its rules data change
 * handlers. When the list was built with cleanOnDispose, its slots are also nulled and removed.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers
{
    public class ListOfAllItems : List<System.Windows.FrameworkElement>, IDisposable
    {
        private bool _cleanOnDispose = false;

        public ListOfAllItems(bool cleanOnDispose)
        {
            _cleanOnDispose = cleanOnDispose;
        }
        public void Dispose()
        {
            for (int i = 0; i < Count; i++)
            {
                var item = this[i];

                var model = item.DataContext as GALDALOR.Commons.GenericDataControl.GenericBaseViewModelHelper;
                model?.UnsubscribeRulesDataProperyChange();

                if (_cleanOnDispose)
                {
                    this[i] = null;
                }
            }
            if (_cleanOnDispose)
            {
                RemoveAll((entry) => { return Contains(entry); });
            }
        }

        ~ListOfAllItems()
        {
        }

    }
}
