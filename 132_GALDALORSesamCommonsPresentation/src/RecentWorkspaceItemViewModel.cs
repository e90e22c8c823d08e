/*
 * Wraps a RecentWorkspaceItem for display, copying its path, folder, name and last-opened time
 * once at construction. Only the pin flag can change afterwards, and changing it raises change
 * notification.
 */
using System;
using System.Linq.Expressions;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public class RecentWorkspaceItemViewModel : ObservableObject
    {
        private bool isPinned;

        public RecentWorkspaceItemViewModel(RecentWorkspaceItem item)
        {
            FullPath = item.FullPath;
            Folder = item.GetFolder();
            Name = item.GetName();
            isPinned = item.IsPinned;
            LastOpenedTime = item.LastOpenedTime;
        }

        public string Folder { get; private set; }
        public string FullPath { get; private set; }

        public bool IsPinned
        {
            get { return isPinned; }
            // SetValue updates the field and notifies bindings of IsPinned; the wrapped
            // RecentWorkspaceItem is not touched.
            set { SetValue(ref isPinned, value, () => IsPinned); }
        }

        public DateTime LastOpenedTime { get; private set; }
        public string Name { get; private set; }
    }
}
