/*
 * Message describing a change to a cross-section part: the action, the mode, the part, and
 * optionally sender details or the added and removed items. Each constructor sets only its own
 * extras, so the others stay null, and the setters are private, so receivers cannot alter a
 * message once built.
 */
namespace GALDALOR.Commons.Plugin.Messages
{
    using System.Collections.Generic;

    using GALDALOR.Commons.Plugin.Interfaces;

    ///  The CrossSectionChanged class represents a change in a cross section part.
    public class CrossSectionChanged
    {
        public CrossSectionChanged(
            CrossSectionChangeAction action,
            CrossSectionChangeMode mode,
            ICrossSectionPart csPart)
        {
            this.CrossSectionPart = csPart;
            this.Action = action;
            this.Mode = mode;
        }

        /// <summary>
        /// Adds sender details; both item lists stay null.
        /// </summary>
        public CrossSectionChanged(
            CrossSectionChangeAction action,
            CrossSectionChangeMode mode,
            ICrossSectionPart csPart,
            object senderDetails)
        {
            this.CrossSectionPart = csPart;
            this.Action = action;
            this.Mode = mode;
            this.SenderDetails = senderDetails;
        }

        /// <summary>
        /// Carries the added and removed items, with SenderDetails left null; the sequences are
        /// stored as given, so a lazy one is evaluated only when a receiver enumerates it.
        /// </summary>
        public CrossSectionChanged(
            CrossSectionChangeAction action,
            CrossSectionChangeMode mode,
            ICrossSectionPart csPart,
            IEnumerable<object> itemsAdded,
            IEnumerable<object> itemsRemoved)
        {
            this.CrossSectionPart = csPart;
            this.Action = action;
            this.Mode = mode;
            this.ItemsAdded = itemsAdded;
            this.ItemsRemoved = itemsRemoved;
        }

        public object SenderDetails { get; private set; }

        public CrossSectionChangeAction Action { get; private set; }

        public CrossSectionChangeMode Mode { get; private set; }

        public ICrossSectionPart CrossSectionPart { get; private set; }

        public IEnumerable<object> ItemsAdded { get; private set; }

        public IEnumerable<object> ItemsRemoved { get; private set; }
    }
}
