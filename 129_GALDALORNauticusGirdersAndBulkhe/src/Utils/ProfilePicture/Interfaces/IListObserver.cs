/*
 * Contract for watching a list of property-notifying elements. It raises separate events for
 * element changes and list changes, offers Refresh and a BeginSuspend/EndSuspend pair, and is
 * disposable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces
{
    public interface IListObserver<T> : IDisposable where T : INotifyPropertyChanged
    {
        IList<T> ElementList { get; }
        event PropertyChangedEventHandler ElementChanged;

        event EventHandler ElementListChanged;

        void Refresh();
        void BeginSuspend();
        void EndSuspend();
    }
}
