using System;

using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent
{
    /// <summary>
    /// Static helpers for cross-section properties; lengths come in mm and results are scaled by
    /// powers of ten inside each formula, so callers must keep the same units.
    /// </summary>
    public class HgCalculations
    {
        private const int NOBREADTH = 1; // algorithm changing switch used when calculating section modulus        
        
        //-------------------------------------------------------------------
        ///  <summary>
        ///  Cirdat determines the secondary (relating to the centroid) data of a circular arc profile
        /// </summary>
        ///           ^ Z
        ///           |    o(P2)
        ///           |
        ///---------------------------->Y
        ///           |P1)o  
        ///  the R vector can be expressed as a function of the height t of the beam as:
        ///  R = sqrt( Y*Y + Z*Z )  where       
        ///  Phi = angle from Y positive axis to  R when Y >= 0
        /// -Bpl/(2*R) <= Phi <= Bpl/(2*R)
        ///  Y = (R * sin(RotDir * Phi)) - Yr;   Yr = (R*sin(RotDir * Bpl/(2*R)))
        ///  Z = (R * cos(Phi)) - Zr; Zr = R*cos(Bpl / (2*R))
        ///  cirdat determines the secondary (relating to the centroid) data of a circular arc profile
        ///  returns true if proper circle is found
        /// 
        public static bool cirdat(ref MPoint P1, ref MPoint P2, ref MPoint Pc, double R, MEnumRotationDirection rotDir, double Tpl, ref double Bpl, ref double Area, ref MPoint Pcg, ref double Smx, ref double Smy, ref double Aix, ref double Aiy, ref double Aixy)
        {
            // Y is the horizontal and Z the vertical coordinate throughout.
            double C1 = P1.Y, D1 = P1.Z;
            double C2 = P2.Y, D2 = P2.Z;
            double Yc = Pc.Y, Zc = Pc.Z;

            //  reset return values
            Bpl = 0;
            // Outputs are zeroed first so a false return leaves no stale values from the caller.
            Area = 0;
            Smx = Smy = Aix = Aiy = Aixy = 0;
            Pcg.SetCoordinates(0, 0);

            // Coincident end points give no arc, so the zeroed outputs are returned.
            if (P1.Distance(P2) < MConst.TOLERANCE)
                return false;       // valid circle required

            double Alfa, Fi = 0, Aiksi = 0, Aieta = 0;

            // Radii below 0.1 are treated as a straight plate between P1 and P2; the centre point
            // is not used on this path.
            if (R < 0.1) // plate analog of a circle, should be modified if R = 0
            {                           //  calculate root profile
                MPoint P3;
                // Any point on the horizontal line through P1 serves; the offset only fixes the
                // reference direction for the plate angle.
                P3 = new MPoint(C1 + 1000.0, D1);
                Alfa = P1.VectorAng(P3, P2);
                Pcg.SetCoordinates(0.5 * (C1 + C2), 0.5 * (D1 + D2));

                Bpl = System.Math.Sqrt((C2 - C1) * (C2 - C1) + (D2 - D1) * (D2 - D1));
                // Local inertia of a flat strip, b*t^3/12 and t*b^3/12, with the extra 10^4 factor
                // converting mm^4 to cm^4.
                Aix = Bpl * Tpl * Tpl * Tpl / 120000;
                Aiy = Tpl * Bpl * Bpl * Bpl / 120000;
            }
            else
            {       //  calculate root profile
                MPoint P3;                          // aux. point for Alfa
                // Phi is the full subtended angle here and is halved below to the half-angle used
                // in the arc formulas.
                double Phi = Pc.VectorAng(P1, P2);  // get subtended angle
                if ((int)rotDir < 0)
                {
                    // For the opposite rotation direction the arc runs the other way round the
                    // circle, so the complement is taken; a full turn collapses to zero and is
                    // rejected.
                    Phi = MUtil.uniqueAngle(MEnumAngMode.RADIANS, 2 * MConst.PI - Phi);
                    if (Phi > 2 * MConst.PI - MConst.TOLERANCE)
                        Phi = 0;
                }
                Phi /= 2;

                if (Phi < MConst.TOLERANCE)
                    return false;   // subtended angle too small 

                // Example: R = 1000, half-angle 0.5 gives Bpl = 1000 and a centroid distance of
                // 1000 * sin(0.5) / 0.5, about 959 from the centre.
                double Sphi = System.Math.Sin(Phi), Cphi = System.Math.Cos(Phi);

                P3 = new MPoint(C2 + 100, D2);
                // Alfa is the chord direction from P2 towards P1; the centroid lies on the normal
                // to the chord, hence the added quarter turn below.
                Alfa = P2.VectorAng(P3, P1);
                if ((int)rotDir < 0)
                    Alfa = MUtil.uniqueAngle(MEnumAngMode.RADIANS, Alfa - MConst.PI);

                Bpl = R * 2 * Phi;
                double CGR = R * Sphi / Phi;
                Pcg.SetCoordinates(Yc + CGR * System.Math.Cos(Alfa + MConst.PI / 2), Zc + CGR * System.Math.Sin(Alfa + MConst.PI / 2));

                // Arc inertia about the centroid in local chord axes, again divided by 10^4 for
                // cm^4.
                Aix = R * R * R * Tpl * (Phi + Sphi * Cphi - 2 * Sphi * Sphi / Phi) / 10000;
                Aiy = R * R * R * Tpl * (Phi - Sphi * Cphi) / 10000;
            }

            // Bpl*Tpl in mm^2 divided by 100 gives cm^2; the static moments are in cm^3.
            Area = Bpl * Tpl / 100;
            Smx = Area * Pcg.Z / 10;
            Smy = Area * Pcg.Y / 10;
            Aixy = 0;
            // The local product of inertia is zero by symmetry, so only Alfa turns the local
            // values onto the global axes.
            return HgCalculations.igenax(Aix, Aiy, Aixy, Alfa, ref Fi, ref Aiksi, ref Aieta, ref Aix, ref Aiy, ref Aixy);  // rotate moments of inertia

        }

        //-------------------------------------------------------------------
        /// <summary>
        ///Igenax calculates the secondary properties of a profile from the secondary properties
        ///refering to an axis with a given orientation.
        ///
        ///the secondary properites are refered to the (y,z) axis system 
        ///  ^z
        ///  |    ***                              ---> * y
        ///  |  ***                             *** |
        ///  | * ksi                           *    |
        ///  * ---------------->             *      |
        ///       *     |                     *     |
        ///         ****| eta                         |
        ///              V 
        /// </summary>
        public static bool igenax(double Aix, double Aiy, double Aixy, double Alfa, ref double Fi, ref double Aiksi, ref double Aieta, ref double Aixm, ref double Aiym, ref double Aixym)
        {
            // Equal moments make the principal angle undefined, so 45 degrees is taken as the
            // default.
            Fi = MConst.PI / 4;
            if (System.Math.Abs(Aix - Aiy) > MConst.TOLERANCE)
            {
                // Fi is the principal axis angle of the input system; Aiksi and Aieta are the
                // principal moments.
                Fi = 0.5 * System.Math.Atan(-2 * Aixy / (Aix - Aiy));
            }
            double CosFi = System.Math.Cos(Fi);
            double SinFi = System.Math.Sin(Fi);
            CosFi *= CosFi;
            SinFi *= SinFi;
            double alfaFiRad = Alfa - Fi;
            double CosAlfaFi = System.Math.Cos(alfaFiRad);
            double SinAlfaFi = System.Math.Sin(alfaFiRad);
            CosAlfaFi *= CosAlfaFi;
            SinAlfaFi *= SinAlfaFi;
            double CC = CosFi * CosAlfaFi + SinFi * SinAlfaFi;
            double SC = SinFi * CosAlfaFi + CosFi * SinAlfaFi;
            double AXY = Aixy * System.Math.Sin(2 * Fi) * System.Math.Cos(2 * alfaFiRad);

            Aiksi = Aix * CosFi + Aiy * SinFi - Aixy * System.Math.Sin(2 * Fi);
            Aieta = Aix * SinFi + Aiy * CosFi + Aixy * System.Math.Sin(2 * Fi);

            // The principal moments are turned by Alfa - Fi onto the target axes; the product term
            // uses the principal difference.
            Aixm = Aix * CC + Aiy * SC - AXY;
            Aiym = Aix * SC + Aiy * CC + AXY;
            Aixym = 0.5 * (Aiksi - Aieta) * System.Math.Sin(2 * alfaFiRad);
            
            return true;
        }

        //---------------------------------------------------------------------
        /// <summary>
        ///Seca1 calculates the overall properties using additional area and properties
        ///parameters:  
        /// Nsid     -(1) shift of neutral axis; (0) no shift  
        /// Afac     - factor to be multipled to additional area  
        /// A        - added area   
        /// Cn       - centre of gravitu  
        /// Iv       - Moment of inertia about V axis  
        /// Ih       - Moment of intertia about H axis  
        /// Iyz      - Product inertia about YZ axis  
        /// A1       - additional area  
        /// Cn1      -   "                   COG  
        /// Iv1      -    "                  I about V axis  
        /// Ih1      -      "                I about H axis  
        /// Iyz1     -     "                 I YZ axis  
        /// </summary>
        public static MEnumError seca1(double Nsid, double Afac, ref double A, ref MPoint Cn, ref double Iv, ref double Ih, ref double Iyz, double A1, MPoint Cn1, double Iv1, double Ih1, double Iyz1)
        {
            if (Cn is null)
                Cn = new MPoint();

            // Afac scales the added area and its own inertia, so -1 removes a part that was added
            // earlier.
            double Add = A1 * Afac;       //  adjust added area
            double Atot = A + Add;       //  calculate new area value

            //---             calculate COG value with respect to current one
            int Nsh = Nsid == 1 ? 1 : 0;
            MPoint P = new MPoint();
            // With zero total area the centroid falls back to the origin, and the shift terms then
            // measure from there.
            if (Atot != 0)
            {
                // Only Nsid equal to 1 lets the added part move the horizontal centroid; otherwise
                // Y stays based on the existing area alone.
                P.Y = (A * Cn.Y + Add * Cn1.Y * Nsh) / Atot;
                P.Z = (A * Cn.Z + Add * Cn1.Z) / Atot;
            }
            double Dy = P.Y - Cn.Y;
            double Dy1 = P.Y - Cn1.Y;
            double Dz = P.Z - Cn.Z;
            double Dz1 = P.Z - Cn1.Z;

            //---                 calculate moments with respect to new COG
            Iv = Iv + (Iv1 * Afac + (A * Dz * Dz + Add * Dz1 * Dz1) / 100);
            Ih = Ih + (Ih1 * Afac + (A * Dy * Dy + Add * Dy1 * Dy1) / 100);
            // The product of inertia of the added part counts only when the horizontal shift is
            // enabled.
            Iyz = Iyz + (Iyz1 * Afac * Nsh + (A * Dy * Dz + Add * Dy1 * Dz1 * Nsh) / 100);

            //---                 set new area and COG values
            A = Atot;
            Cn.SetCoordinates(P);

            return MEnumError.MSuccess;
        }

    }
}
