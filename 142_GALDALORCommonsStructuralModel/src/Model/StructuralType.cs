/*
 * Kinds of structure. Most members carry a Description attribute for display text and a Category
 * attribute that groups them.
 */
using System.ComponentModel;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Values follow declaration order from CrossSection at 0. Members are appended at the end,
    /// which leaves the numbers of earlier members unchanged.
    /// </summary>
    public enum StructuralType
    {
        [Description("Cross Section")]
        [Category("Cross Section")]
        CrossSection,

        [Description("Transverse Bulkhead")]
        [Category("Transverse")]
        TransverseBulkhead,

        [Description("Web Frame")]
        [Category("Transverse")]
        WebFrame,

        [Description("Longitudinal Bulkhead")]
        [Category("Longitudinal")]
        LongitudinalBulkhead,

        [Description("Deck")]
        [Category("Longitudinal")]
        Deck,

        [Description("Stringer Deck")]
        [Category("Longitudinal")]
        StringerDeck,

        [Description("Girder")]
        [Category("Longitudinal")]
        Girder,

        [Description("Outer Shell")]
        [Category("OuterShell")]
        OuterShell,

        [Description("Global model")]
        [Category("GlobalModel")]
        GlobalModel,
        // names the cross-section plugin (269) uses
        Design,
        /// <summary>
        /// Design, Unknown, Longitudinal, Transverse and Plate have no Description or Category
        /// attribute.
        /// </summary>
        Unknown,
        // the kinds of structure the scantlings plugin's add-structure dialog (189) offers
        Longitudinal,
        /// <summary>
        /// This member is distinct from the "Transverse" category string used on TransverseBulkhead
        /// and WebFrame.
        /// </summary>
        Transverse,
        Plate,
        // the rule service (245)
        [Description("Single Bottom Longitudinal Bulkhead")]
        [Category("Longitudinal")]
        SingleBottomLongitudinalBulkhead,
    }
}
