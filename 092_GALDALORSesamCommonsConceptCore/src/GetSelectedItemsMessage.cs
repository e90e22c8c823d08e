using System.Collections.Generic;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Asks the active view for its selection; the view answering sets SelectedItems, which stays null when none answers.
    /// </summary>
    public class GetSelectedItemsMessage
    {
        public GetSelectedItemsMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }

        public IEnumerable<SelectedItem> SelectedItems { get; set; }
    }
}
