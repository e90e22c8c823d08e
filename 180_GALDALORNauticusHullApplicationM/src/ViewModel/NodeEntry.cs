using System;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel
{
    /// <summary>
    /// Help class for the NodeEntryDialog
    /// </summary>
    public class NodeEntry
    {
        /// <summary>
        /// A descriptive name of the Node entry
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// The value of the Node entry
        /// </summary>
        public String Value { get; set; }
    }
}
