/*
 * Collects framework elements so they can be released together. Dispose detaches each element's
 * GenericBaseViewModelHelper data context from rule data change notifications. When the
 * constructor flag is set, it also clears every slot and empties the list.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.GenericDataControl;
using System.Windows;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class ListOfAllItems : List<FrameworkElement>, IDisposable
    {
        #region Variables
        private bool _cleanOnDispose;
        #endregion

        #region Init
        public ListOfAllItems(bool cleanOnDispose)
        {
            _cleanOnDispose = cleanOnDispose;
        }

        ~ListOfAllItems()
        {
        }
        #endregion

        #region Functions

        #region Public

        public void Dispose()
        {
            for (int i = 0; i < Count; i++)
            {
                var viewModel = this[i].DataContext as GenericBaseViewModelHelper;
                if (viewModel != null)
                    viewModel.UnsubscribeRulesDataProperyChange(); 

                if (_cleanOnDispose)
                    this[i] = null;
            }

            // Every slot is null by now and Contains(null) is true for each, so this removes all
            // entries and leaves Count at zero.
            if (_cleanOnDispose)
                RemoveAll(entry => Contains(entry));
        }

        #endregion

        #endregion
    }
}
