/*
 * Raises collection change notifications so that each subscriber whose target is a WPF
 * DispatcherObject runs on that object's dispatcher thread, which lets a worker thread change the
 * collection while bound controls update. Every other subscriber runs directly on the thread that
 * changed the collection.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Windows.Threading;

    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            using (this.BlockReentrancy())
            {
                NotifyCollectionChangedEventHandler eventHandler = this.CollectionChanged;
                if (eventHandler == null)
                {
                    return;
                }

                foreach (NotifyCollectionChangedEventHandler handler in eventHandler.GetInvocationList())
                {
                    // Dispatcher.Invoke is synchronous, so the changing thread waits until the
                    // handler has run on the dispatcher thread. Handlers with no target, such as
                    // static methods, and handlers whose target is not a DispatcherObject take the
                    // direct path.
                    DispatcherObject dispatcherObject = handler.Target as DispatcherObject;
                    if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                    {
                        // Invoke handler in the target dispatcher's thread
                        dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, handler, this, new object[] { e });
                    }
                    else
                    {
                        // Execute handler as is
                        handler(this, e);
                    }
                }
            }
        }
    }
}
