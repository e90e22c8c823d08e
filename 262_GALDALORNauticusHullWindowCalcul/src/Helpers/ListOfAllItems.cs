/*
 * Holds framework elements so that disposing the list detaches each element's view model, when it
 * is a GenericBaseViewModelHelper, from its rules-data property changes, and, if requested at
 * construction, also empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using GALDALOR.Commons.GenericDataControl;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers
{
    public class ListOfAllItems: List<FrameworkElement>, IDisposable
    {
        private bool _cleanOnDispose = default;

        public ListOfAllItems(bool cleanOnDispose)
        {
            _cleanOnDispose = cleanOnDispose;
        }

        public void Dispose()
        {
            for (int i = 0; i < this.Count; i++)
            {
                GenericBaseViewModelHelper genericBaseViewModelHelper = this[i].DataContext as GenericBaseViewModelHelper;

                if (genericBaseViewModelHelper != null)
                {
                    genericBaseViewModelHelper.UnsubscribeRulesDataProperyChange();
                }

                // Nulling by index keeps the count and positions unchanged while the loop is still
                // walking the list.
                if (_cleanOnDispose)
                {
                    this[i] = null;
                }
            }

            if (_cleanOnDispose)
            {
                // Every entry is in the list, so this removes them all and leaves Count at zero.
                this.RemoveAll(entry => this.Contains(entry));
            }
        }

        ~ListOfAllItems()
        {
        }
    }
}
