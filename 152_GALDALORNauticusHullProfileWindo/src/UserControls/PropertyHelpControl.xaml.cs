/*
 * Help panel that builds a fixed, read-only text of the cross-section properties and their
 * formulas and places it in PropertyText once, in the constructor. The text is built in five
 * appended blocks: shear areas, then stiffness, inertia and section moduli, then shear centre and
 * principal axes, then neutral axis, then other properties with a footnote. Labels are padded with
 * spaces so the formula column lines up, which holds only in a fixed-width font. Blank separator
 * lines are runs of spaces.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.UserControls
{
    /// <summary>
    /// Interaction logic for PropertyHelpControl.xaml
    /// </summary>
    public partial class PropertyHelpControl : UserControl
    {
        public PropertyHelpControl()
        {
            // PropertyText exists only after InitializeComponent, so the text can be assigned only
            // after this call.
            this.InitializeComponent();

            // Literal "\r\n" and Environment.NewLine are mixed, and both give the same line break
            // on Windows.
            String strProperties = "Cross section area:                           Ax = sum(dA)\r\n" +
                "Shear Area in Y-direction:                    Ay = t·Iz/Sz\r\n" +
                "Shear Area in Z-direction:                    Az = t·Iy/Sy\r\n" +
                "(Shear force / Shear Area gives largest shear-stress in Profile)\r\n";
            // For a symmetric profile with Iyz = 0, the Wy formula reduces to (Iy·Iz)/(z·Iz) =
            // Iy/z, which matches the note in the text.
            strProperties += "                                                        " + System.Environment.NewLine +
                "Torsional stiffness (For open profiles):      Ix = sum(ß·b·t³/3)\r\n" +
                "Moment of inertia about Y-axis:               Iy = sum(z²·dA)\r\n" +
                "Moment of inertia about Z-axis:               Iz = sum(y²·dA)\r\n" +
                "Centrifugal Moment of inertia about COG:      Iyz = sum(y·z·dA)\r\n" +
                "                                                        " + System.Environment.NewLine +
                "Section modulus about Y-axis:                 Wy = (Iy·Iz-Iyz²)/(z·Iz-y·Iyz)\r\n" +
                "Section modulus about Z-axis:                 Wz = (Iy·Iz-Iyz²)/(y·Iy-z·Iyz)\r\n" +
                "(Moment/Section modulus gives largest bending stress)\r\n" +
                "(Iyz=0 for symetric profiles and then are:    Wy = Iy/z and Wz = Iz/y)\r\n" +
                "Wyt, Wyb: at top and bottom of profile, Wz+, Wz-: on positive and negative y-side\r\n";

            // For example, with Iy = 5, Iz = 3 and Iyz = 0, the principal formulas give I1 = 4 + 1
            // = 5 and I2 = 4 − 1 = 3, so the principal axes coincide with y and z.
            strProperties += System.Environment.NewLine +
                "                                                        " + System.Environment.NewLine +
                "Shear center eccentricity from COG: ey = Calculation is depending of profile type" + System.Environment.NewLine +
                "Shear center eccentricity from COG: ez = Calculation is depending of profile type" + System.Environment.NewLine +
                "                                                        " + System.Environment.NewLine +
                "Moment of inertia about Primary strong axis:  I1 = (Iy+Iz)/2+sqrt(((Iy-Iz)/2)²+Iyz²)" + System.Environment.NewLine +
                "Moment of inertia about Primary weak axis:    I2 = (Iy+Iz)/2-sqrt(((Iy-Iz)/2)²+Iyz²)" + System.Environment.NewLine +
                "Angle between y-axis and primary strong axis: ø = arctan(Iyz/(Iz-Iy))" + System.Environment.NewLine;

            strProperties += System.Environment.NewLine +
                "                                                        " + System.Environment.NewLine +
                "Distance to neutral axis: = location of COG. (Center Of Gravity) " + System.Environment.NewLine +
                "About y-axis: (from center of Web or tube)    yNA = sum(z·dA)/Ax  " + System.Environment.NewLine +
                "About z-axis: (from bottom of profile)        zNA = sum(y·dA)/Ax" + System.Environment.NewLine;

            // The asterisk after WyPl points to the footnote at the end of this block.
            strProperties += System.Environment.NewLine +
                "                                                        " + System.Environment.NewLine +
                "Other cross sectional dependent properties " + System.Environment.NewLine +
                "Extreme coordinates, measured from COG:  yMin, yMax, zMin, zMax " + System.Environment.NewLine +
                "Warping coefficient:                          Cw " + System.Environment.NewLine +
                "Plastic section modulus about y-axis:         WyPl * " + System.Environment.NewLine +
                "Plastic section modulus about z-axis:         WzPl  " + System.Environment.NewLine +
                System.Environment.NewLine +
                "*) Note: For Flat, L, T and bulb stiffeners where" + System.Environment.NewLine +
                "         plate area is larger than stiffener area," + System.Environment.NewLine +
                "         WyPl is calculated according to: MELVENIX-RU-SHIP-Pt.3 Ch.3 Sec.7 [1.4.5] " + System.Environment.NewLine;

            // The text is set only here and nothing in this file changes it later.
            this.PropertyText.Text = strProperties;
        }
    }
}
