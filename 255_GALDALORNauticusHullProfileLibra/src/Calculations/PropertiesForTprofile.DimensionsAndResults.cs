/*
 * Works out the corrosion-reduced geometry of T-type stiffener profiles and turns it into section
 * properties. GetTprofileDimensions first reads the nominal input dimensions into a common set of
 * values: web heights and thicknesses, flange overhangs, radii, nose heights and angles. The
 * rolled T-bar, T-head-on-slab and Fundia types each get their own geometry branch. It then takes
 * the corrosion additions off, converts any shortfall into a smaller overhang and clamps every
 * value to a valid range. GetTprofileResults takes that same set of values and passes it to
 * TprofileSectProp, TbulbEquivSimplifiedDim and TprofilePaintArea, storing the results on the
 * profile's properties object.
 */
using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    internal static partial class PropertiesForTprofile
    {
        /// <summary>
        /// Every out value gets a default first, so each type branch only overrides what differs.
        /// cDim1/cDim2 are the flange overhangs on each side of the web, Nose1/Nose2 the straight
        /// nose heights. Web 1 and web 2 are the upper and lower web segments. The fillet radii are
        /// stored negative for Fundia types and positive for all others.
        /// </summary>
        private static void GetTprofileDimensions(StiffenerProfile oProf, DimensionsForTprofile mInpDim, out PfLengthValue Hweb1,
            out PfLengthValue TWeb1, out PfLengthValue Hweb2, out PfLengthValue TWeb2, out PfLengthValue cDim1,
            out PfLengthValue cDim2, out PfLengthValue TopRadi1, out PfLengthValue TopRadi2, out PfLengthValue NoseRadi1,
            out PfLengthValue NoseRadi2, out PfLengthValue FillRadi1, out PfLengthValue FillRadi2, out PfLengthValue WTop,
            out PfLengthValue TTop, out PfLengthValue WBot, out PfLengthValue TBot, out PfAngleValue BulbAngle1, out PfAngleValue BulbAngle2,
            out PfLengthValue Nose1, out PfLengthValue Nose2, out PfLengthValue NeutrAxis, out PfLengthValue WebEccentr,
            out bool bulbUpwards, out PfAngleValue WebToPlateAngle)
        {
            ProfileType ProfType = oProf.ProfileType;
            WTop = 0.0;
            TTop = 0.0;
            WBot = oProf.PlateTotalWidthLengthValue;
            TBot = oProf.PlateNettoThicknessLengthValue;
            // Overhang is half of flange width minus web thickness; a 100 wide flange on a 10
            // thick web gives 45 per side.
            cDim1 = (mInpDim.FlangeWidthLengthValue - mInpDim.WebThicknessLengthValue) / 2.0;
            cDim2 = cDim1;
            Nose1 = mInpDim.FlangeThicknessLengthValue - mInpDim.FlangeRadiusLengthValue;
            Nose2 = Nose1;
            TopRadi1 = 0.0;
            TopRadi2 = TopRadi1;
            NoseRadi1 = mInpDim.FlangeRadiusLengthValue;
            NoseRadi2 = NoseRadi1;
            FillRadi1 = mInpDim.WebToFlangeRadiusLengthValue;
            FillRadi2 = FillRadi1;
            BulbAngle1 = mInpDim.FlangeNeckAngleValue;
            BulbAngle2 = BulbAngle1;
            // The web angle is measured relative to the plate, so a sloped plate under an equally
            // sloped web gives zero.
            WebToPlateAngle = oProf.WebSlopeAngleValue - oProf.PlateSlopeAngleValue;
            WebEccentr = 0.0;
            NeutrAxis = 0.0;
            bulbUpwards = true;

            // A rolled T-bar has a single web of full height, and web 2 starts at zero. Further
            // down, web 2 takes web 1's thickness once it is clamped and the plate is at least
            // that wide.
            if (ProfType == ProfileType.RolledTbar)
            {
                TWeb2 = 0.0;
                TWeb1 = mInpDim.WebThicknessLengthValue;
                Hweb2 = 0.0;
                Hweb1 = mInpDim.ProfileHeightLengthValue;
                cDim1 = (mInpDim.FlangeWidthLengthValue - mInpDim.WebThicknessLengthValue) / 2.0;
                cDim2 = cDim1;
                // The nose height left under the sloped flange neck is the flange thickness minus
                // the neck rise over a quarter of the flange width and minus the rounded corner.
                // With a zero neck angle, hilf9 and hilf10 both equal the radius and hilf11 is 0,
                // so Nose1 = flange thickness - radius, the same as the default.
                PfLengthValue hilf8 = mInpDim.FlangeWidthLengthValue / 4.0;
                PfLengthValue hilf9 = mInpDim.FlangeRadiusLengthValue * (1.0 - Math.Cos(Math.PI / 2.0 - mInpDim.FlangeNeckAngleValue));
                PfLengthValue hilf10 = mInpDim.FlangeRadiusLengthValue * Math.Sin(Math.PI / 2.0 - mInpDim.FlangeNeckAngleValue);
                PfLengthValue hilf11 = (hilf8 - hilf9) * Math.Sin(mInpDim.FlangeNeckAngleValue);
                Nose1 = mInpDim.FlangeThicknessLengthValue - hilf11 - hilf10;
                // A steep neck or large radius can drive the nose negative, so it is floored at
                // zero.
                if (Nose1 < 0) Nose1 = 0.0;
                Nose2 = Nose1;
            }
            else if (ProfType == ProfileType.TheadOnSlab)
            {
                // Here web 1 is the head web up to the head height above the slab and web 2 is the
                // slab part below it. The overhang is therefore measured from the head web's
                // thickness.
                TWeb2 = mInpDim.WebThicknessLengthValue;
                TWeb1 = mInpDim.HeadWebThicknessLengthValue;
                Hweb2 = mInpDim.ProfileHeightLengthValue - mInpDim.HeadHeightAboveSlabLengthValue;
                Hweb1 = mInpDim.HeadHeightAboveSlabLengthValue;
                cDim1 = (mInpDim.FlangeWidthLengthValue - mInpDim.HeadWebThicknessLengthValue) / 2.0;
                cDim2 = cDim1;
                PfLengthValue hilf8 = mInpDim.FlangeWidthLengthValue / 4.0;
                PfLengthValue hilf9 = mInpDim.FlangeRadiusLengthValue * (1.0 - Math.Cos(Math.PI / 2.0 - mInpDim.FlangeNeckAngleValue));
                PfLengthValue hilf10 = mInpDim.FlangeRadiusLengthValue * Math.Sin(Math.PI / 2.0 - mInpDim.FlangeNeckAngleValue);
                PfLengthValue hilf11 = (hilf8 - hilf9) * Math.Sin(mInpDim.FlangeNeckAngleValue);
                Nose1 = mInpDim.FlangeThicknessLengthValue - hilf11 - hilf10;
                if (Nose1 < 0) Nose1 = 0.0;
                Nose2 = Nose1;
            }
            else if ((ProfType == ProfileType.FundiaAtb125X40) || (ProfType == ProfileType.FundiaAtb125X45) ||
                (ProfType == ProfileType.FundiaTb160X40) || (ProfType == ProfileType.FundiaTb160X45) ||
                (ProfType == ProfileType.FundiaTb200X45) || (ProfType == ProfileType.FundiaTb200X50))
            {
                // For Fundia types, web 1 is the head block of flange thickness and web 2 the
                // plain web below it. Web 1's thickness is found last, as flange width minus both
                // overhangs.
                Hweb1 = mInpDim.FlangeThicknessLengthValue;
                Hweb2 = mInpDim.ProfileHeightLengthValue - Hweb1;
                TWeb2 = mInpDim.WebThicknessLengthValue;
                TopRadi1 = mInpDim.FlangeRadiusLengthValue;
                TopRadi2 = TopRadi1;
                NoseRadi1 = TopRadi1;
                NoseRadi2 = TopRadi1;
                FillRadi1 = -mInpDim.WebToFlangeRadiusLengthValue;
                FillRadi2 = FillRadi1;
                Nose1 = mInpDim.LeftStraightNoseHeightLengthValue;
                Nose2 = mInpDim.RightStraightNoseHeightLengthValue;
                BulbAngle1 = mInpDim.FlangeNeckAngleValue;
                BulbAngle2 = BulbAngle1;
                // hilf1 and hilf2 are the vertical and horizontal extents of the nose radius at
                // the neck angle. hilf3 and hilf4 are the horizontal and vertical extents of the
                // fillet, using the formula that matches the fillet's sign.
                PfLengthValue hilf1 = NoseRadi1 * Math.Cos(BulbAngle1);
                PfLengthValue hilf2 = NoseRadi1 * (1.0 - Math.Sin(BulbAngle1));
                PfLengthValue hilf3;
                PfLengthValue hilf4;
                
                if (FillRadi1 < 0.0)
                {
                    hilf4 = -FillRadi1 * (1.0 - Math.Cos(BulbAngle1));
                    hilf3 = -FillRadi1 * Math.Sin(BulbAngle1);
                }
                else
                {
                    hilf4 = FillRadi1 * Math.Cos(BulbAngle1);
                    hilf3 = FillRadi1 * (1.0 - Math.Sin(BulbAngle1));
                }
                PfLengthValue hilf5;
                PfLengthValue hilf6;
                // hilf7 and hilf8 are the height left for the sloped flank on each side. Dividing
                // by the tangent gives its horizontal run. Side 2 reuses side 1's hilf1 and hilf4.
                PfLengthValue hilf7 = Hweb1 - Nose1 - TopRadi1 - hilf1 - hilf4;
                PfLengthValue hilf8 = Hweb1 - Nose2 - TopRadi2 - hilf1 - hilf4;

                // With a neck angle of zero or less the flank run is set to zero rather than
                // dividing by tan of the angle.
                if (BulbAngle1 > 0.0)
                {
                    hilf5 = hilf7 / Math.Tan(BulbAngle1);
                    hilf6 = hilf8 / Math.Tan(BulbAngle2);
                }
                else
                {
                    hilf5 = 0.0;
                    hilf6 = 0.0;
                }
                cDim1 = hilf2 + hilf5 + hilf3;
                cDim2 = hilf2 + hilf6 + hilf3;
                TWeb1 = mInpDim.FlangeWidthLengthValue - cDim1 - cDim2;
            }
            else
            {
                TWeb1 = mInpDim.WebThicknessLengthValue;
                TWeb2 = TWeb1;
                Hweb1 = mInpDim.ProfileHeightLengthValue;
                Hweb2 = 0.0;
            }
            // ubgrenz is the 1e-6 tolerance used below to treat near-zero values as zero.
            PfLengthValue ubgrenz = 0.000001;
            //correction of lengths
            if (NoseRadi1 >= oProf.CorrosionAdditionFlangeLengthValue * 0.5)
                NoseRadi1 -= oProf.CorrosionAdditionFlangeLengthValue * 0.5;
            else
                Nose1 -= oProf.CorrosionAdditionFlangeLengthValue * 0.5;

            if (TopRadi1 >= oProf.CorrosionAdditionFlangeLengthValue * 0.5)
                TopRadi1 -= oProf.CorrosionAdditionFlangeLengthValue * 0.5;
            else
                Nose1 -= oProf.CorrosionAdditionFlangeLengthValue * 0.5;

            if (NoseRadi2 >= oProf.CorrosionAdditionFlangeLengthValue * 0.5)
                NoseRadi2 -= oProf.CorrosionAdditionFlangeLengthValue * 0.5;
            else
                Nose2 -= oProf.CorrosionAdditionFlangeLengthValue * 0.5;

            if (TopRadi2 >= oProf.CorrosionAdditionFlangeLengthValue * 0.5)
                TopRadi2 -= oProf.CorrosionAdditionFlangeLengthValue * 0.5;
            else
                Nose2 -= oProf.CorrosionAdditionFlangeLengthValue * 0.5;

            // The full web corrosion addition comes off both web segments, which may go negative
            // here and is handled below.
            TWeb1 -= oProf.CorrosionAdditionWebLengthValue;
            TWeb2 -= oProf.CorrosionAdditionWebLengthValue;

            PfLengthValue zero = 0.0;

            // A nose pushed below zero by corrosion is converted into a shorter overhang along the
            // flank slope (Nose / tan angle). This is skipped when the tangent is at or below the
            // tolerance.
            if (Nose1 < -ubgrenz)
            {
                PfLengthValue hilfswert = Math.Tan(BulbAngle1);
                if (hilfswert > ubgrenz) cDim1 += Nose1 / hilfswert;
            }

            if (Nose2 < -ubgrenz)
            {
                PfLengthValue hilfswert = Math.Tan(BulbAngle2);
                if (hilfswert > ubgrenz) cDim2 += Nose2 / hilfswert;
            }

            // A negative web thickness shrinks both overhangs by half of it each, keeping the
            // total flange width consistent before the web is clamped.
            if (TWeb1 < zero)
            {
                cDim1 += TWeb1 * 0.5;
                cDim2 += TWeb1 * 0.5;
            }

            if ((ProfType == ProfileType.FundiaAtb125X40) || (ProfType == ProfileType.FundiaAtb125X45) || (ProfType == ProfileType.FundiaTb160X40) ||
                (ProfType == ProfileType.FundiaTb160X45) || (ProfType == ProfileType.FundiaTb200X45) || (ProfType == ProfileType.FundiaTb200X50))
            {
                // Fundia fillets are negative, so adding moves them toward zero. The half web
                // addition applies only when the fillet, web 1 and the nose all exist. Otherwise
                // the mean of the half web and half flange additions is used; web 1 and flange 2
                // give (0.5+1)*0.5 = 0.75.
                if ((-FillRadi1 > ubgrenz) && (TWeb1 > ubgrenz) && (NoseRadi1 + Nose1 + TopRadi1 > ubgrenz))
                    FillRadi1 += oProf.CorrosionAdditionWebLengthValue * 0.5;
                else
                    FillRadi1 += (oProf.CorrosionAdditionWebLengthValue * 0.5 + oProf.CorrosionAdditionFlangeLengthValue * 0.5) * 0.5;

                if ((-FillRadi2 > ubgrenz) && (TWeb1 > ubgrenz) && (NoseRadi2 + Nose2 + TopRadi2 > ubgrenz))
                    FillRadi2 += oProf.CorrosionAdditionWebLengthValue * 0.5;
                else
                    FillRadi2 += (oProf.CorrosionAdditionWebLengthValue * 0.5 + oProf.CorrosionAdditionFlangeLengthValue * 0.5) * 0.5;

                // The Fundia head loses the full flange addition while the web below gains half of
                // it, which keeps the total height unchanged by this step.
                Hweb2 += oProf.CorrosionAdditionFlangeLengthValue * 0.5;
                Hweb1 -= oProf.CorrosionAdditionFlangeLengthValue;
            }
            else
            {
                // Positive fillets grow by half the web addition when fillet, web and flange are
                // all present, otherwise they shrink by the mixed amount.
                if ((FillRadi1 > ubgrenz) && (TWeb1 > ubgrenz) && (NoseRadi1 + Nose1 + TopRadi1 > ubgrenz))
                    FillRadi1 += oProf.CorrosionAdditionWebLengthValue * 0.5;
                else
                    FillRadi1 -= (oProf.CorrosionAdditionWebLengthValue * 0.5 + oProf.CorrosionAdditionFlangeLengthValue * 0.5) * 0.5;

                if ((FillRadi2 > ubgrenz) && (TWeb1 > ubgrenz) && (NoseRadi2 + Nose2 + TopRadi2 > ubgrenz))
                    FillRadi2 += oProf.CorrosionAdditionWebLengthValue * 0.5;
                else
                    FillRadi2 -= (oProf.CorrosionAdditionWebLengthValue * 0.5 + oProf.CorrosionAdditionFlangeLengthValue * 0.5) * 0.5;

                Hweb1 -= oProf.CorrosionAdditionFlangeLengthValue * 0.5;
            }

            // Clamping keeps radii non-negative and each fillet on its own sign. The result stays
            // zero or negative for Fundia and zero or positive for the rest.
            if (NoseRadi1 < zero) NoseRadi1 = zero;
            if (NoseRadi2 < zero) NoseRadi2 = zero;
            if (TopRadi1 < zero) TopRadi1 = zero;
            if (TopRadi2 < zero) TopRadi2 = zero;
            if ((ProfType == ProfileType.FundiaAtb125X40) || (ProfType == ProfileType.FundiaAtb125X45) ||
                (ProfType == ProfileType.FundiaTb160X40) || (ProfType == ProfileType.FundiaTb160X45) ||
                (ProfType == ProfileType.FundiaTb200X45) || (ProfType == ProfileType.FundiaTb200X50))
            {
                if (FillRadi1 > zero) FillRadi1 = zero;
                if (FillRadi2 > zero) FillRadi2 = zero;
            }
            else
            {
                if (FillRadi1 < zero) FillRadi1 = zero;
                if (FillRadi2 < zero) FillRadi2 = zero;
            }
            if (TWeb1 < zero) TWeb1 = zero;
            if (TWeb2 < zero) TWeb2 = zero;
            // An overhang may not fall below minus half of web 1's thickness, so the flange edge
            // never passes the web centre line. The value is written through ValueInMeter.
            if (cDim1 < -TWeb1 * 0.5) cDim1.ValueInMeter = -TWeb1.ValueInMeter * 0.5;
            if (cDim2 < -TWeb1 * 0.5) cDim2.ValueInMeter = -TWeb1.ValueInMeter * 0.5;
            if (Nose1 < zero) Nose1 = zero;
            if (Nose2 < zero) Nose2 = zero;
            if (TBot < zero) TBot = zero;
            // A web 2 that is zero or less takes web 1's thickness when the plate is at least as
            // wide as web 1.
            if ((TWeb2 <= zero) && (WBot >= TWeb1)) TWeb2 = TWeb1;
            // Double-skin types add half the web addition back to each overhang, after all
            // clamping.
            if ((ProfType == ProfileType.DoubleSkin) || (oProf.ProfileType == ProfileType.DoubleEffSkin))
            {
                cDim1 += oProf.CorrosionAdditionWebLengthValue * 0.5;
                cDim2 += oProf.CorrosionAdditionWebLengthValue * 0.5;
            }
        }



        /// <summary>
        /// The length and angle arguments line up with GetTprofileDimensions' outputs, plus the
        /// bulb-side angle. The plate corrosion addition goes only to TprofileSectProp.
        /// </summary>
        internal static PropertiesForInternalUse GetTprofileResults(StiffenerProfile oProf, PfLengthValue Hweb1, PfLengthValue TWeb1,
            PfLengthValue Hweb2, PfLengthValue TWeb2, PfLengthValue cDim1, PfLengthValue cDim2, PfLengthValue TopRadi1,
            PfLengthValue TopRadi2, PfLengthValue NoseRadi1, PfLengthValue NoseRadi2, PfLengthValue FillRadi1, PfLengthValue FillRadi2,
            PfLengthValue WTop, PfLengthValue TTop, PfLengthValue WBot, PfLengthValue TBot, PfAngleValue BulbAngle1,
            PfAngleValue BulbAngle2, PfLengthValue Nose1, PfLengthValue Nose2, PfLengthValue NeutrAxis, PfLengthValue WebEccentr,
            bool bulbUpwards, PfAngleValue angleWebToPlate, PfAngleValue angleBulbSide)
        {
            PfAreaValue FlaecheGes, SchubMgY, SchubMgZ;
            PfLengthValue SchwLageY, SchwLageZ;
            PfSecModValue FlaechMoment, FlaechMoment_1, WxDD;
            PfInertiaValue IxxDD, IyyDD, IzzDD, IyzDD;
            PfLengthValue MschwX, MschwZ;

            TprofileSectProp(Hweb1, TWeb1, Hweb2, TWeb2, cDim1, cDim2, TopRadi1, TopRadi2, NoseRadi1, NoseRadi2, FillRadi1,
                FillRadi2, WTop, TTop, WBot, TBot, BulbAngle1, BulbAngle2, Nose1, Nose2, NeutrAxis, WebEccentr, bulbUpwards,
                angleWebToPlate, angleBulbSide, oProf.CorrosionAdditionPlateLengthValue, out FlaecheGes, out SchwLageY, out SchwLageZ, out IzzDD, out IyyDD, out IxxDD, out IyzDD, out FlaechMoment, out FlaechMoment_1, out SchubMgZ, out SchubMgY, out MschwX, out MschwZ, out WxDD);

            PropertiesForInternalUse oCalcProperties;
            // An existing CalcProp object on the profile is reused and overwritten, so earlier
            // holders of it see the new values. A new one is created only when none is attached.
            if (oProf.CalcProp != null)
            {
                oCalcProperties = oProf.CalcProp;
            }
            else
            {
                oCalcProperties = new PropertiesForInternalUse(oProf);
            }

            oCalcProperties.CrossSectionArea = FlaecheGes;

            // The section routine's values are stored crosswise. IzzDD goes to Ixx and IxxDD to
            // Izz, SchubMgY to ShearAreaZ and SchubMgZ to ShearAreaY, and MschwX to ShearCentreY.
            oCalcProperties.Ixx = IzzDD;
            oCalcProperties.Iyy = IyyDD;
            oCalcProperties.Izz = IxxDD;
            oCalcProperties.Iyz = IyzDD;
            
            oCalcProperties.ShearAreaZ = SchubMgY;
            oCalcProperties.ShearAreaY = SchubMgZ;
            oCalcProperties.ShearCentreY = MschwX;
            oCalcProperties.ShearCentreZ = MschwZ;
            oCalcProperties.StaticMomentAtNeutralAxisY = FlaechMoment;
            oCalcProperties.StaticMomentAtNeutralAxisZ = FlaechMoment_1;
            oCalcProperties.GravityCentreY = SchwLageY;
            oCalcProperties.GravityCentreZ = SchwLageZ;

            PfLengthValue wTee, tTee;
            // The equivalent flange width and thickness are computed from the same corrected
            // dimensions by the bulb routine's simplified equivalent-T method.
            PropertiesForBulb.TbulbEquivSimplifiedDim(TWeb1, TWeb2, Hweb1, cDim1, cDim2, TopRadi1, TopRadi2, NoseRadi1, NoseRadi2,
                FillRadi1, FillRadi2, BulbAngle1, BulbAngle2, Nose1, Nose2, out wTee, out tTee);

            oCalcProperties.EquivFlangeWidth = wTee;
            oCalcProperties.EquivFlangeThick = tTee;

            oCalcProperties.Wx = WxDD;

            // Paint area per meter uses the same corrected geometry but not the plate thickness or
            // the bulb orientation.
            oCalcProperties.PaintAreaPerMeter = TprofilePaintArea(Hweb1, TWeb1, Hweb2, TWeb2, cDim1, cDim2, TopRadi1, TopRadi2,
                            NoseRadi1, NoseRadi2, FillRadi1, FillRadi2, WTop, TTop, WBot, BulbAngle1, BulbAngle2);
            return oCalcProperties;
        }
    }
}
