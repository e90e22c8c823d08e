namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.Collections.Generic;

    /// <summary>
    /// Sent when the selection changes; Sender is the view or service that changed it.
    /// </summary>
    public class SelectionChangedMessage
    {
        public SelectionChangedMessage(object sender, IEnumerable<SelectedItem> selectedItems)
        {
            Sender = sender;
            SelectedItems = selectedItems;
        }

        public object Sender { get; private set; }

        public IEnumerable<SelectedItem> SelectedItems { get; private set; }
    }
}
