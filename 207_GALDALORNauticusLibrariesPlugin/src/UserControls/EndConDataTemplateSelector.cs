#region Using

using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

#endregion Using

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// Maps each EndConTypes value to its diagram template; the numbers 01 to 32 pair a normal and
    /// a flipped template for the same connection shape.
    /// </summary>
    public class EndConDataTemplateSelector : DataTemplateSelector
    {
        #region Fields and Properties

        /// <summary>
        /// Each property is set from XAML; one left unset makes SelectTemplate return null for its
        /// type, so that connection shows no diagram.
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
        /// The flipped set mirrors the normal set one to one: ecNNflip is the mirrored form of
        /// ecNNnorm.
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
        /// Chooses the diagram for an EndConnection from its EndConType; the shapes come in groups
        /// of four edge variants: plain, sniped 1, sniped 2 and soft.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Anything that is not an EndConnection, including null, falls through to the empty
            // template at the end.
            if (item is EndConnection)
            {
                switch ((item as EndConnection).EndConType)
                {
                    // Toe cutout shapes take slots 01 to 04.
                    case EndConTypes.ToeCutoutPlainNormal:
                        return ec01norm;

                    case EndConTypes.ToeCutoutSniped1Normal:
                        return ec02norm;

                    case EndConTypes.ToeCutoutSniped2Normal:
                        return ec03norm;

                    case EndConTypes.ToeCutoutSoftNormal:
                        return ec04norm;

                    // Tripping on one side takes slots 05 to 08.
                    case EndConTypes.TripPing1SidePlainNormal:
                        return ec05norm;

                    case EndConTypes.TripPing1SideSniped1Normal:
                        return ec06norm;

                    case EndConTypes.TripPing1SideSniped2Normal:
                        return ec07norm;

                    case EndConTypes.TripPing1SideSoftNormal:
                        return ec08norm;

                    // Tripping on two sides takes slots 09 to 12.
                    case EndConTypes.TripPing2SidesPlainNormal:
                        return ec09norm;

                    case EndConTypes.TripPing2SidesSniped1Normal:
                        return ec10norm;

                    case EndConTypes.TripPing2SidesSniped2Normal:
                        return ec11norm;

                    case EndConTypes.TripPing2SidesSoftNormal:
                        return ec12norm;

                    // One sided shapes take slots 13 to 16.
                    case EndConTypes.OneSidedPlainNormal:
                        return ec13norm;

                    case EndConTypes.OneSidedSniped1Normal:
                        return ec14norm;

                    case EndConTypes.OneSidedSniped2Normal:
                        return ec15norm;

                    case EndConTypes.OneSidedSoftNormal:
                        return ec16norm;

                    // Two sided shapes take slots 17 to 20.
                    case EndConTypes.TwoSidedPlainNormal:
                        return ec17norm;

                    case EndConTypes.TwoSidedSniped1Normal:
                        return ec18norm;

                    case EndConTypes.TwoSidedSniped2Normal:
                        return ec19norm;

                    case EndConTypes.TwoSidedSoftNormal:
                        return ec20norm;

                    // Mixed shapes take slots 21 to 24.
                    case EndConTypes.MixedPlainNormal:
                        return ec21norm;

                    case EndConTypes.MixedSniped1Normal:
                        return ec22norm;

                    case EndConTypes.MixedSniped2Normal:
                        return ec23norm;

                    case EndConTypes.MixedSoftNormal:
                        return ec24norm;

                    // Double bottom triangular shapes take slots 25 to 28.
                    case EndConTypes.DbTriangularPlainNormal:
                        return ec25norm;

                    case EndConTypes.DbTriangularSniped1Normal:
                        return ec26norm;

                    case EndConTypes.DbTriangularSniped2Normal:
                        return ec27norm;

                    case EndConTypes.DbTriangularSoftNormal:
                        return ec28norm;

                    // Double bottom vertical shapes take slots 29 to 32.
                    case EndConTypes.DbVerticalPlainNormal:
                        return ec29norm;

                    case EndConTypes.DbVerticalSniped1Normal:
                        return ec30norm;

                    case EndConTypes.DbVerticalSniped2Normal:
                        return ec31norm;

                    case EndConTypes.DbVerticalSoftNormal:
                        return ec32norm;

                    // Flipped cases repeat the same slot order as the normal cases, so a new shape
                    // needs a matching case in both halves.
                    case EndConTypes.ToeCutoutPlainFlipped:
                        return ec01flip;

                    case EndConTypes.ToeCutoutSniped1Flipped:
                        return ec02flip;

                    case EndConTypes.ToeCutoutSniped2Flipped:
                        return ec03flip;

                    case EndConTypes.ToeCutoutSoftFlipped:
                        return ec04flip;

                    case EndConTypes.TripPing1SidePlainFlipped:
                        return ec05flip;

                    case EndConTypes.TripPing1SideSniped1Flipped:
                        return ec06flip;

                    case EndConTypes.TripPing1SideSniped2Flipped:
                        return ec07flip;

                    case EndConTypes.TripPing1SideSoftFlipped:
                        return ec08flip;

                    case EndConTypes.TripPing2SidesPlainFlipped:
                        return ec09flip;

                    case EndConTypes.TripPing2SidesSniped1Flipped:
                        return ec10flip;

                    case EndConTypes.TripPing2SidesSniped2Flipped:
                        return ec11flip;

                    case EndConTypes.TripPing2SidesSoftFlipped:
                        return ec12flip;

                    case EndConTypes.OneSidedPlainFlipped:
                        return ec13flip;

                    case EndConTypes.OneSidedSniped1Flipped:
                        return ec14flip;

                    case EndConTypes.OneSidedSniped2Flipped:
                        return ec15flip;

                    case EndConTypes.OneSidedSoftFlipped:
                        return ec16flip;

                    case EndConTypes.TwoSidedPlainFlipped:
                        return ec17flip;

                    case EndConTypes.TwoSidedSniped1Flipped:
                        return ec18flip;

                    case EndConTypes.TwoSidedSniped2Flipped:
                        return ec19flip;

                    case EndConTypes.TwoSidedSoftFlipped:
                        return ec20flip;

                    case EndConTypes.MixedPlainFlipped:
                        return ec21flip;

                    case EndConTypes.MixedSniped1Flipped:
                        return ec22flip;

                    case EndConTypes.MixedSniped2Flipped:
                        return ec23flip;

                    case EndConTypes.MixedSoftFlipped:
                        return ec24flip;

                    case EndConTypes.DbTriangularPlainFlipped:
                        return ec25flip;

                    case EndConTypes.DbTriangularSniped1Flipped:
                        return ec26flip;

                    case EndConTypes.DbTriangularSniped2Flipped:
                        return ec27flip;

                    case EndConTypes.DbTriangularSoftFlipped:
                        return ec28flip;

                    case EndConTypes.DbVerticalPlainFlipped:
                        return ec29flip;

                    case EndConTypes.DbVerticalSniped1Flipped:
                        return ec30flip;

                    case EndConTypes.DbVerticalSniped2Flipped:
                        return ec31flip;

                    case EndConTypes.DbVerticalSoftFlipped:
                        return ec32flip;
                }
            }
            // A type with no case here, or a non EndConnection item, gets an empty template rather
            // than null, so the presenter shows nothing instead of the default template.
            return new DataTemplate();
        }
    }
}
