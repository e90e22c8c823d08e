/*
 * Keeps a reloadable list of icon adapters. Each reload puts a fixed default-folder entry first,
 * then adds every icon from the icon library, which is looked up in the service container at that
 * moment. Subscribers are notified after a reload.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Explorer.Properties;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.Services
{
    public class CustomizedImages : List<IconAdapter>
    {
        public void Reload()
        {
            // Make sure that the default folder image is always there.
            Clear();
            Add(new IconAdapter("Default folder", "DefaultFunction", Resources.Function_in_NPS));
            AddRange(IconLib.Icons.Select(x => new IconAdapter(x)));
        }

        private IIconLibrary IconLib => ServiceContainer.Current.GetObject<IIconLibrary>();

        public event IconChangedEventHandler IconChanged;

        public void RaiseIconChanged()
        {
            Reload();
            // Handlers run after the reload, so they see the refreshed list.
            IconChanged?.Invoke();
        }
    }
}
