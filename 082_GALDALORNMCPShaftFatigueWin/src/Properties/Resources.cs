/*
 * Supplies the notch and tooltip drawings by loading PNGs embedded in the assembly. Each property
 * passes its own name to Load, which builds the full resource name and creates a new Bitmap on
 * every access. A name with no matching embedded resource returns null, so callers that show these
 * images must be able to handle a missing picture.
 */
using System.Drawing;

namespace GALDALOR.NMCP.ShaftFatigue.Win.Properties
{
    /// <summary>
    /// The notch and tooltip drawings, read from PNGs embedded beside this file (Properties/Images/NAME.png);
    /// a drawing that is not embedded reads as no image.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Each getter loads the image again on every read. A caller that shows the same picture
        /// repeatedly can keep the Bitmap it got.
        /// </summary>
        internal static Bitmap BladeFailureLoadSection
        {
            get { return Load("BladeFailureLoadSection"); }
        }

        internal static Bitmap FexSuperToolTip
        {
            get { return Load("FexSuperToolTip"); }
        }

        internal static Bitmap NotchFillet
        {
            get { return Load("NotchFillet"); }
        }

        internal static Bitmap NotchGroove
        {
            get { return Load("NotchGroove"); }
        }

        internal static Bitmap NotchKeywaySemicircular
        {
            get { return Load("NotchKeywaySemicircular"); }
        }

        internal static Bitmap NotchKeywaySledrunner
        {
            get { return Load("NotchKeywaySledrunner"); }
        }

        internal static Bitmap NotchRadialHoleCentralBore
        {
            get { return Load("NotchRadialHoleCentralBore"); }
        }

        /// <summary>
        /// The name is used letter for letter in the resource path, so it must match the embedded
        /// file name exactly, spelling included.
        /// </summary>
        internal static Bitmap NotchRadialHoleEccenctricBore
        {
            get { return Load("NotchRadialHoleEccenctricBore"); }
        }

        internal static Bitmap NotchShrinkFitKeyless
        {
            get { return Load("NotchShrinkFitKeyless"); }
        }

        internal static Bitmap NotchShrinkFitKeyway
        {
            get { return Load("NotchShrinkFitKeyway"); }
        }

        internal static Bitmap NotchShrinkFitWithRelief
        {
            get { return Load("NotchShrinkFitWithRelief"); }
        }

        internal static Bitmap NotchSlot
        {
            get { return Load("NotchSlot"); }
        }

        internal static Bitmap NotchSplineInvolute
        {
            get { return Load("NotchSplineInvolute"); }
        }

        internal static Bitmap NotchSplineParallell
        {
            get { return Load("NotchSplineParallell"); }
        }

        internal static Bitmap NotchSplineTrapezodial
        {
            get { return Load("NotchSplineTrapezodial"); }
        }

        internal static Bitmap NotchSquareGroove
        {
            get { return Load("NotchSquareGroove"); }
        }

        internal static Bitmap NotchStepWithUndercut
        {
            get { return Load("NotchStepWithUndercut"); }
        }

        internal static Bitmap Load(string name)
        {
            // The resource name is the namespace prefix, the given name and ".png". For example,
            // "NotchSlot" resolves to
            // GALDALOR.NMCP.ShaftFatigue.Win.Properties.Images.NotchSlot.png.
            var stream = typeof(Resources).Assembly.GetManifestResourceStream("GALDALOR.NMCP.ShaftFatigue.Win.Properties.Images." + name + ".png");
            return stream == null ? null : new Bitmap(stream);
        }
    }
}
