/*
 * Converts between the stiffener orientation enum and the angle data of a stiffener model or
 * profile. The enum value encodes a web angle in degrees plus offsets: raw values above 1500 count
 * as flange to the right, adding or subtracting 2000 flips the flange, and AngWeb strips the
 * offsets back to degrees. FromMStiffener reads an orientation from a stiffener's web, flange and
 * plate angles. ToMStiffener and ToStiffenerProfile write an orientation back as absolute angles
 * through AngAbsWebRad. The static SetFlangeForeward and SetFlangeAftward helpers choose the
 * flange side for the picker editor.
 */
using GALDALOR.Nauticus.Hull.CrossSection;
using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace GALDALOR.Nauticus.HullGeometry
{
    public class StiffenerOrientationHelper
    {
        public StiffenerOrientationType Orientation { get; set; }

        public StiffenerOrientationHelper(StiffenerOrientationType orientation)
        {
            Orientation = orientation;
        }

        public StiffenerOrientationHelper(MStiffener stiffener)
        {
            Orientation = FromMStiffener(stiffener);
        }

        /// <summary>
        /// Classifies the stiffener first by its web angle relative to the plate, then by its
        /// absolute web angle, and finally flips the flange if the flange angle's sine is positive.
        /// For example, a plate at 0 with AngleWeb of π/2 gives a relative sine of 1 and so LeftLF,
        /// while AngleWeb of -π/2 gives RightLF.
        /// </summary>
        public static StiffenerOrientationType FromMStiffener(MStiffener stiffener)
        {
            StiffenerOrientationType t = StiffenerOrientationType.LeftLF;

            double angPlateOrg = GetMStiffenerAngPlateRadSafer(stiffener);
            // Web angle measured from the plate, in radians; a sine near ±1 means the web stands
            // perpendicular to the plate.
            double angWebMod = (stiffener.Properties.AngleWeb - angPlateOrg);
            // Ang_flange is in degrees, so it is converted to radians before the sine is taken.
            double angFlange = (stiffener.Ang_flange / 180d) * Math.PI;
            double angWeb = stiffener.Ang_web;
            double angPlateRel = stiffener.Ang_plate;

            double sinAngWebMod = Math.Sin(angWebMod);
            double sinAngFlange = Math.Sin(angFlange);

            if (sinAngWebMod < -0.9999)
            {
                t = StiffenerOrientationType.RightLF;
            }
            else if (sinAngWebMod > 0.9999)
            {
                t = StiffenerOrientationType.LeftLF;
            }
            else
            {
                // The web is not perpendicular to the plate, so the absolute web angle is tested
                // for vertical or horizontal, and the stiffener's side picks the left or right
                // variant.
                double sinAngWeb = Math.Sin(stiffener.Properties.AngleWeb);
                double cosAngWeb = Math.Cos(stiffener.Properties.AngleWeb);
                if (sinAngWeb < -0.999 || sinAngWeb > 0.999)
                {
                    t = stiffener.Side == MEnumSegmentSide.MLeft ? StiffenerOrientationType.VerticalLeftLF : StiffenerOrientationType.VerticalRightLF;
                }
                else if (cosAngWeb < -0.999 || cosAngWeb > 0.999)
                {
                    t = stiffener.Side == MEnumSegmentSide.MLeft ? StiffenerOrientationType.HorizontalLeftLF : StiffenerOrientationType.HorizontalRightLF;
                }
                else
                {
                    // Neither vertical nor horizontal: the web angle itself is cast to the enum,
                    // relying on the enum's numeric encoding of the angle.
                    t = (StiffenerOrientationType)stiffener.Ang_web;
                }
            }

            // This test applies after every branch above, so a positive flange sine moves the
            // flange to the other side whatever type was chosen.
            if (sinAngFlange > 0d)
            {
                t = FlangeFlip(t);
            }

            return t;
        }

        /// <summary>
        /// Writes absolute angles: the web angle comes from AngAbsWebRad using the plate angle at
        /// the stiffener's position, and the flange angle is stored absolute by adding the 90° or
        /// 270° flange offset to that web angle.
        /// </summary>
        public static void ToMStiffener(MStiffener mStiffener, StiffenerOrientationType _orientation)
        {
            StiffenerOrientationHelper soh = new StiffenerOrientationHelper(_orientation);
            double angPlateOrg = GetMStiffenerAngPlateRadSafer(mStiffener);
            mStiffener.Properties.AngleWeb = soh.AngAbsWebRad(angPlateOrg);
            mStiffener.Properties.AngleFlange = soh.FlangeAngRelWebInRad + mStiffener.Properties.AngleWeb;
        }

        /// <summary>
        /// Unlike ToMStiffener, this stores the flange angle relative to the web, while the web
        /// slope is made absolute from the given plate angle.
        /// </summary>
        public static void ToStiffenerProfile(StiffenerProfile profile, StiffenerOrientationType _orientation, double plateAngle)
        {
            StiffenerOrientationHelper soh = new StiffenerOrientationHelper(_orientation);
            profile.WebSlopeAngleInRadians = soh.AngAbsWebRad(plateAngle);
            profile.FlangeToWebAngleInRadians = soh.FlangeAngRelWebInRad;
        }

        /// <summary>
        /// Returns 0 when there is no stiffener or no panel, or when reading the panel angle
        /// throws, so callers always get a number.
        /// </summary>
        public static double GetMStiffenerAngPlateRadSafer(MStiffener stiffener)
        {
            if (stiffener == null || stiffener.Panel == null)
            {
                return 0d;
            }

            try
            {
                double ang = MUtil.uniqueAngle(MEnumAngMode.DEGREES, MUtil.rad2deg(stiffener.Panel.curAngle(stiffener.Position)));

                // Folds angles above 180° into the negative range; for example, 270° becomes -90°,
                // which is -π/2 after conversion.
                if (ang > 180)
                {
                    ang -= 360;
                }

                return ang * Math.PI/180d;
            }
            catch
            {

                return 0d;
            }
        }

        public bool IsFlangeToRight
        {
            get
            {
                // The flange side is the 1500 threshold on the raw enum value; the static
                // IsFlangeRight applies the same test.
                return (int)Orientation > 1500;
            }
        }

        public static bool IsFlangeRight(StiffenerOrientationType Orientation)
        {
            return (int)Orientation > 1500;
        }

        public double FlangeAngRelWebInDegree
        {
            get
            {
                // The flange stands at a right angle to the web: 90° for a left flange and 270°
                // for a right one.
                return IsFlangeToRight ? 270d : 90d;
            }
        }

        public double FlangeAngRelWebInRad
        {
            get
            {
                return (FlangeAngRelWebInDegree / 180d) * Math.PI;
            }
        }

        /// <summary>
        /// Shifting the value by 2000 moves it across the 1500 threshold, so two flips restore the
        /// original value.
        /// </summary>
        public void FlangeFlip()
        {
            if (IsFlangeToRight)
            {
                Orientation = Orientation - 2000;
            }
            else
            {
                Orientation = Orientation + 2000;
            }
        }

        public static StiffenerOrientationType FlangeFlip(StiffenerOrientationType orientation)
        {
            if (IsFlangeRight(orientation))
            {
                orientation = orientation - 2000;
            }
            else
            {
                orientation = orientation + 2000;
            }

            return orientation;
        }

        public void SetFlangeRight()
        {
            if (!IsFlangeToRight)
            {
                FlangeFlip();
            }
        }

        public void SetFlangeLeft()
        {
            if (IsFlangeToRight)
            {
                FlangeFlip();
            }
        }

        /// <summary>
        /// Named members are mapped by table: left types get an RF flange, right types get an LF
        /// flange, and members already in that state are returned unchanged. Angle-coded values
        /// fall through to the sine test below.
        /// </summary>
        public static StiffenerOrientationType SetFlangeForeward(StiffenerOrientationType orient)
        {
            switch (orient)
            {
                case StiffenerOrientationType.LeftRF:
                case StiffenerOrientationType.VerticalLeftRF:
                case StiffenerOrientationType.HorizontalLeftRF:
                case StiffenerOrientationType.RightLF:
                case StiffenerOrientationType.VerticalRightLF:
                case StiffenerOrientationType.HorizontalRightLF:
                    return orient;
                case StiffenerOrientationType.LeftLF: return StiffenerOrientationType.LeftRF;
                case StiffenerOrientationType.HorizontalLeftLF: return StiffenerOrientationType.HorizontalLeftRF;
                case StiffenerOrientationType.VerticalLeftLF: return StiffenerOrientationType.VerticalLeftRF;
                case StiffenerOrientationType.RightRF: return StiffenerOrientationType.RightLF;
                case StiffenerOrientationType.HorizontalRightRF: return StiffenerOrientationType.HorizontalRightLF;
                case StiffenerOrientationType.VerticalRightRF: return StiffenerOrientationType.VerticalRightLF;
            }

            StiffenerOrientationHelper soh = new StiffenerOrientationHelper(orient);
            // A negative web sine needs a left flange and a positive one a right flange; a sine of
            // exactly 0 leaves the value unchanged.
            double sinWeb = Math.Sin(soh.AngWebRad);

            if (sinWeb < 0 && soh.IsFlangeToRight)
            {
                soh.FlangeFlip();
            }
            else if (sinWeb > 0 && !soh.IsFlangeToRight)
            {
                soh.FlangeFlip();
            }

            return soh.Orientation;
        }

        /// <summary>
        /// Mirror of SetFlangeForeward: left types get LF and right types get RF. For angle-coded
        /// values, a negative web sine needs a right flange and a positive one a left flange.
        /// </summary>
        public static StiffenerOrientationType SetFlangeAftward(StiffenerOrientationType orient)
        {
            switch (orient)
            {
                case StiffenerOrientationType.LeftRF: return StiffenerOrientationType.LeftLF;
                case StiffenerOrientationType.HorizontalLeftRF: return StiffenerOrientationType.HorizontalLeftLF;
                case StiffenerOrientationType.VerticalLeftRF: return StiffenerOrientationType.VerticalLeftLF;
                case StiffenerOrientationType.RightRF:
                case StiffenerOrientationType.VerticalRightRF:
                case StiffenerOrientationType.HorizontalRightRF:
                case StiffenerOrientationType.LeftLF:
                case StiffenerOrientationType.VerticalLeftLF:
                case StiffenerOrientationType.HorizontalLeftLF:
                    return orient;
                case StiffenerOrientationType.RightLF: return StiffenerOrientationType.RightRF;
                case StiffenerOrientationType.HorizontalRightLF: return StiffenerOrientationType.HorizontalRightRF;
                case StiffenerOrientationType.VerticalRightLF: return StiffenerOrientationType.VerticalRightRF;
            }

            StiffenerOrientationHelper soh = new StiffenerOrientationHelper(orient);
            double sinWeb = Math.Sin(soh.AngWebRad);

            if (sinWeb < 0 && !soh.IsFlangeToRight)
            {
                soh.FlangeFlip();
            }
            else if (sinWeb > 0 && soh.IsFlangeToRight)
            {
                soh.FlangeFlip();
            }

            return soh.Orientation;


        }

        /// <summary>
        /// Only the four plain Left/Right members are measured from the plate; every other value
        /// gives a web angle that does not depend on the plate.
        /// </summary>
        public bool IsRelativeToPlate
        {
            get
            {
                return Orientation == StiffenerOrientationType.LeftLF || Orientation == StiffenerOrientationType.RightLF ||
                    Orientation == StiffenerOrientationType.LeftRF || Orientation == StiffenerOrientationType.RightRF;
            }
        }

        public bool IsIndependentOfPlate
        {
            get
            {
                return !IsRelativeToPlate;
            }
        }

        public double AngWeb
        {
            get
            {
                // Strips the 2000 flange offset and then a 1000 offset, leaving the web angle in
                // degrees; for example, 3045 gives 1045 and then 45.
                int adeg= (int)Orientation;

                if (adeg > 1900)
                {
                    adeg -= 2000;
                }
                if (adeg > 900)
                {
                    adeg -= 1000;
                }

                return adeg;
            }
            set
            {
            }
        }

        public double AngWebRad
        {
            get
            {
                return (AngWeb / 180d) * Math.PI; 
            }
        }

        /// <summary>
        /// Plate-relative types add the plate angle. Horizontal types turn the web half a turn when
        /// the plate's sine is negative, and vertical types do so when its cosine is negative. Any
        /// other value is used as it stands.
        /// </summary>
        public double AngAbsWebRad(double plateAngRad)
        {
            double ang;
            if (IsRelativeToPlate)
            {
                ang= AngWebRad+plateAngRad;
            }
            else if (Orientation == StiffenerOrientationType.HorizontalLeftLF || Orientation == StiffenerOrientationType.HorizontalLeftRF
                || Orientation == StiffenerOrientationType.HorizontalRightLF || Orientation == StiffenerOrientationType.HorizontalRightRF)
            {
                if (Math.Sin(plateAngRad) < 0)
                {
                    ang=AngWebRad-Math.PI;
                }
                else
                {
                    ang=AngWebRad;
                }
            }
            else if (Orientation == StiffenerOrientationType.VerticalLeftLF || Orientation == StiffenerOrientationType.VerticalLeftRF
                || Orientation == StiffenerOrientationType.VerticalRightLF || Orientation == StiffenerOrientationType.VerticalRightRF)
            {
                if (Math.Cos(plateAngRad) < 0)
                {
                    ang=AngWebRad+Math.PI;
                }
                else
                {
                    ang=AngWebRad;
                }
            }
            else
            {
                ang=AngWebRad;
            }

            return ang;
        }
    }
}
