/*
 * Picks the WPF DataTemplate used to display an EndConnection, based on its EndConType value. The
 * selector carries 64 settable template properties, one for each enum member it handles: 32 "norm"
 * properties for ID1 to ID32 and 32 "flip" properties for ID1F to ID32F. WPF calls SelectTemplate
 * with the item being displayed, and the method returns the property that matches the item's
 * EndConType. Anything it cannot match gets a new, empty DataTemplate. The properties start out
 * null, so each template has to be assigned before the selector meets that type.
 */
#region Using

using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

#endregion Using

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// Subclasses the framework's DataTemplateSelector so controls can use it through their
    /// template selector properties. It keeps no state beyond the 64 template references.
    /// </summary>
    public class EndConDataTemplateSelector : DataTemplateSelector
    {
        #region Fields and Properties

        /// <summary>
        /// Templates for the unsuffixed enum members. The two-digit number in each name matches the
        /// number in the enum member, so ec01norm serves ID1 and ec32norm serves ID32.
        /// </summary>
        public DataTemplate ec01norm { get; set; }
        public DataTemplate ec02norm { get; set; }
        public DataTemplate ec03norm { get; set; }
        public DataTemplate ec04norm { get; set; }
        public DataTemplate ec05norm { get; set; }
        public DataTemplate ec06norm { get; set; }
        public DataTemplate ec07norm { get; set; }
        public DataTemplate ec08norm { get; set; }
        public DataTemplate ec09norm { get; set; }
        public DataTemplate ec10norm { get; set; }
        public DataTemplate ec11norm { get; set; }
        public DataTemplate ec12norm { get; set; }
        public DataTemplate ec13norm { get; set; }
        public DataTemplate ec14norm { get; set; }
        public DataTemplate ec15norm { get; set; }
        public DataTemplate ec16norm { get; set; }
        public DataTemplate ec17norm { get; set; }
        public DataTemplate ec18norm { get; set; }
        public DataTemplate ec19norm { get; set; }
        public DataTemplate ec20norm { get; set; }
        public DataTemplate ec21norm { get; set; }
        public DataTemplate ec22norm { get; set; }
        public DataTemplate ec23norm { get; set; }
        public DataTemplate ec24norm { get; set; }
        public DataTemplate ec25norm { get; set; }
        public DataTemplate ec26norm { get; set; }
        public DataTemplate ec27norm { get; set; }
        public DataTemplate ec28norm { get; set; }
        public DataTemplate ec29norm { get; set; }
        public DataTemplate ec30norm { get; set; }
        public DataTemplate ec31norm { get; set; }
        public DataTemplate ec32norm { get; set; }

        /// <summary>
        /// Templates for the F-suffixed enum members, numbered the same way: ec01flip serves ID1F
        /// and ec32flip serves ID32F. The norm and flip properties with the same number are
        /// separate, so assigning one does not fill the other.
        /// </summary>
        public DataTemplate ec01flip { get; set; }
        public DataTemplate ec02flip { get; set; }
        public DataTemplate ec03flip { get; set; }
        public DataTemplate ec04flip { get; set; }
        public DataTemplate ec05flip { get; set; }
        public DataTemplate ec06flip { get; set; }
        public DataTemplate ec07flip { get; set; }
        public DataTemplate ec08flip { get; set; }
        public DataTemplate ec09flip { get; set; }
        public DataTemplate ec10flip { get; set; }
        public DataTemplate ec11flip { get; set; }
        public DataTemplate ec12flip { get; set; }
        public DataTemplate ec13flip { get; set; }
        public DataTemplate ec14flip { get; set; }
        public DataTemplate ec15flip { get; set; }
        public DataTemplate ec16flip { get; set; }
        public DataTemplate ec17flip { get; set; }
        public DataTemplate ec18flip { get; set; }
        public DataTemplate ec19flip { get; set; }
        public DataTemplate ec20flip { get; set; }
        public DataTemplate ec21flip { get; set; }
        public DataTemplate ec22flip { get; set; }
        public DataTemplate ec23flip { get; set; }
        public DataTemplate ec24flip { get; set; }
        public DataTemplate ec25flip { get; set; }
        public DataTemplate ec26flip { get; set; }
        public DataTemplate ec27flip { get; set; }
        public DataTemplate ec28flip { get; set; }
        public DataTemplate ec29flip { get; set; }
        public DataTemplate ec30flip { get; set; }
        public DataTemplate ec31flip { get; set; }
        public DataTemplate ec32flip { get; set; }

        #endregion Fields and Properties

        /// <summary>
        /// The choice depends only on the item's EndConType; the container argument is not used. A
        /// matched case returns whatever its property holds, so an unassigned property yields null
        /// for that type, while unmatched items never get null.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item, or any object that is not an EndConnection, fails this test and goes
            // straight to the empty-template fallback.
            if (item is EndConnection)
            {
                // Every case returns at once, so none falls through. Any EndConType value not
                // listed among the 64 cases leaves the switch and reaches the fallback below.
                switch ((item as EndConnection).EndConType)
                {
                    // Unpadded enum numbers map to zero-padded property names: ID1 here returns
                    // ec01norm, and ID9 further down returns ec09norm.
                    case EndConTypes.ID1:
                        return ec01norm;

                    case EndConTypes.ID2:
                        return ec02norm;

                    case EndConTypes.ID3:
                        return ec03norm;

                    case EndConTypes.ID4:
                        return ec04norm;

                    case EndConTypes.ID5:
                        return ec05norm;

                    case EndConTypes.ID6:
                        return ec06norm;

                    case EndConTypes.ID7:
                        return ec07norm;

                    case EndConTypes.ID8:
                        return ec08norm;

                    case EndConTypes.ID9:
                        return ec09norm;

                    // From ID10 onward the enum number already has two digits, so ID10 maps to
                    // ec10norm with no padding added.
                    case EndConTypes.ID10:
                        return ec10norm;

                    case EndConTypes.ID11:
                        return ec11norm;

                    case EndConTypes.ID12:
                        return ec12norm;

                    case EndConTypes.ID13:
                        return ec13norm;

                    case EndConTypes.ID14:
                        return ec14norm;

                    case EndConTypes.ID15:
                        return ec15norm;

                    case EndConTypes.ID16:
                        return ec16norm;

                    case EndConTypes.ID17:
                        return ec17norm;

                    case EndConTypes.ID18:
                        return ec18norm;

                    case EndConTypes.ID19:
                        return ec19norm;

                    case EndConTypes.ID20:
                        return ec20norm;

                    case EndConTypes.ID21:
                        return ec21norm;

                    case EndConTypes.ID22:
                        return ec22norm;

                    case EndConTypes.ID23:
                        return ec23norm;

                    case EndConTypes.ID24:
                        return ec24norm;

                    case EndConTypes.ID25:
                        return ec25norm;

                    case EndConTypes.ID26:
                        return ec26norm;

                    case EndConTypes.ID27:
                        return ec27norm;

                    case EndConTypes.ID28:
                        return ec28norm;

                    case EndConTypes.ID29:
                        return ec29norm;

                    case EndConTypes.ID30:
                        return ec30norm;

                    case EndConTypes.ID31:
                        return ec31norm;

                    // ID32 is the last unsuffixed case. The cases after it cover the F-suffixed
                    // members in the same order.
                    case EndConTypes.ID32:
                        return ec32norm;

                    // ID1F maps to ec01flip, just as ID1 maps to ec01norm. An item whose
                    // EndConType is ID23F, for example, lands on the ec23flip case below.
                    case EndConTypes.ID1F:
                        return ec01flip;

                    case EndConTypes.ID2F:
                        return ec02flip;

                    case EndConTypes.ID3F:
                        return ec03flip;

                    case EndConTypes.ID4F:
                        return ec04flip;

                    case EndConTypes.ID5F:
                        return ec05flip;

                    case EndConTypes.ID6F:
                        return ec06flip;

                    case EndConTypes.ID7F:
                        return ec07flip;

                    case EndConTypes.ID8F:
                        return ec08flip;

                    case EndConTypes.ID9F:
                        return ec09flip;

                    // As with the unsuffixed cases, the padding stops here: ID10F returns
                    // ec10flip.
                    case EndConTypes.ID10F:
                        return ec10flip;

                    case EndConTypes.ID11F:
                        return ec11flip;

                    case EndConTypes.ID12F:
                        return ec12flip;

                    case EndConTypes.ID13F:
                        return ec13flip;

                    case EndConTypes.ID14F:
                        return ec14flip;

                    case EndConTypes.ID15F:
                        return ec15flip;

                    case EndConTypes.ID16F:
                        return ec16flip;

                    case EndConTypes.ID17F:
                        return ec17flip;

                    case EndConTypes.ID18F:
                        return ec18flip;

                    case EndConTypes.ID19F:
                        return ec19flip;

                    case EndConTypes.ID20F:
                        return ec20flip;

                    case EndConTypes.ID21F:
                        return ec21flip;

                    case EndConTypes.ID22F:
                        return ec22flip;

                    case EndConTypes.ID23F:
                        return ec23flip;

                    case EndConTypes.ID24F:
                        return ec24flip;

                    case EndConTypes.ID25F:
                        return ec25flip;

                    case EndConTypes.ID26F:
                        return ec26flip;

                    case EndConTypes.ID27F:
                        return ec27flip;

                    case EndConTypes.ID28F:
                        return ec28flip;

                    case EndConTypes.ID29F:
                        return ec29flip;

                    case EndConTypes.ID30F:
                        return ec30flip;

                    case EndConTypes.ID31F:
                        return ec31flip;

                    case EndConTypes.ID32F:
                        // This is the last handled member. A new enum member needs both a new
                        // property and a new case here, or it falls through to the empty template.
                        return ec32flip;
                }
            }
            // Fallback for non-EndConnection items and unlisted types. A new empty DataTemplate is
            // created on every call, so these callers get a non-null template that defines no
            // visual content.
            return new DataTemplate();
        }
    }
}
