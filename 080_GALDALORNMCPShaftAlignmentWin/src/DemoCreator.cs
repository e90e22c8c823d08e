/*
 * Fills a DataModel with one of three fixed example shaft lines, chosen by which IDemoCreator
 * implementation is called. Each Creat method first adds shaft segments and flanges in sequence
 * through DemoCreatorUtilities, then adds named bearings and sets their clearances. The
 * direct-coupled and geared variants then build a propeller on a shaft they kept a reference to.
 * Every shaft goes in before any bearing or propeller is built, because the bearing helper is
 * handed the model itself and the propeller reads the saved shaft's PositionFwd. Numbers pass
 * through the InMilliMeter helpers, while values written straight to Amount or DiamOuter skip
 * them.
 */
#region

using GALDALOR.Brix.Units;
using GALDALOR.NMCP.ShaftAlignment.Model;

#endregion

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    /// <summary>
    /// Builds the direct-coupled example: a long run of shafts with two pairs of flanges, eleven
    /// bearings, and a right-hand-skew propeller of mass 10000 placed on the fifth shaft added.
    /// </summary>
    internal class DirectCoupledDemoCreator : IDemoCreator
    {
        /// <summary>
        /// Bearing positions below equal running sums of the first argument of every shaft and
        /// flange added before them. Reordering segments or changing a first argument moves those
        /// sums, so the bearing positions must be changed to match.
        /// </summary>
        public void Creat(DataModel dataModel)
        {
            #region ShaftLineData

            // divide whole shaft line data in the order of doc 23908s1
            // add shaft definition Intermediate shaft in order
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(50, 645, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(58, 665, 0));

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(102, 665, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(170, 665, 0));

            // Kept in a local so the propeller region can read its PositionFwd and pass it to
            // AssignPropeller.
            var propulsionShaft = DemoCreatorUtilities.CreateShaftInMilliMeter(20, 650, 0);
            dataModel.AddShaft(propulsionShaft);

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(1127, 707, 0));

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(723, 763, 0));

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(155, 800, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(155, 800, 0));
            // The running sum reaches 3510 here (50+58+102+170+20+1127+723+155+155+950), which is
            // the position given to Bearing 1.
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(950, 800, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(3995, 800, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(200, 800, 0));

            // The sum reaches 8135 here (3510+3995+200+430), which is the position of Bearing 2.
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(430, 802, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(375, 802, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(142.5, 802, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(142.5, 802, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(50, 802, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(754, 802, 0));

            // add flange between shafts
            dataModel.AddFlange(DemoCreatorUtilities.CreateFlangeInMilliMeter(135, 1230, 0));
            // Flange first arguments count in the running sum too: the two 135 flanges lift 9599
            // to 9869.
            dataModel.AddFlange(DemoCreatorUtilities.CreateFlangeInMilliMeter(135, 1230, 0));

            // add Intermediate shaft in order
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(3291, 690, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(550, 695, 0));
            // 9869+3291+550+550 gives 13710, the position of Bearing 3. Without the flanges the
            // sum would miss it by 270.
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(550, 695, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(3050, 690, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(1689, 690, 0));

            // add flange between shaft
            dataModel.AddFlange(DemoCreatorUtilities.CreateFlangeInMilliMeter(135, 1640, 0));
            // These flanges add 135+140, taking 18999 (after the 1689 shaft) to 19274.
            dataModel.AddFlange(DemoCreatorUtilities.CreateFlangeInMilliMeter(140, 1640, 0));

            // add Intermediate shaft in order
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(80, 900, 0));

            // 19274+80+555 gives 19909, the position of Bearing 4.
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(555, 1044, 150));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(395, 1044, 150));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(175, 2010, 150));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(175, 2010, 150));
            // 19909+395+175+175+555 gives 21209, the position of Bearing 5.
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(555, 1044, 150));

            // Thirteen identical segments of 801, each made by its own call. Every two of them
            // span 1602, which is the exact gap between consecutive bearings from Bearing 5 to
            // Bearing 11 (21209, 22811, … 30821).
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(801, 564, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(801, 564, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(801, 564, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(801, 564, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(801, 564, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(801, 564, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(801, 564, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(801, 564, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(801, 564, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(801, 564, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(801, 564, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(801, 564, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(801, 564, 0));

            #endregion

            #region BearingData

            // In every bearing call here, the last argument is half the one before it (1600 and
            // 800, 350 and 175, 200 and 100).
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, @"Bearing 1", 3510, 1, 1600, 800));
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, @"Bearing 2", 8135, 1, 350, 175));
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, @"Bearing 3", 13710, 1, 550, 275));
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, @"Bearing 4", 19909, 1, 200, 100));
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, @"Bearing 5", 21209, 1, 200, 100));
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, @"Bearing 6", 22811, 1, 200, 100));
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, @"Bearing 7", 24413, 1, 200, 100));
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, @"Bearing 8", 26015, 1, 200, 100));
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, @"Bearing 9", 27617, 1, 200, 100));
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, @"Bearing 10", 29219, 1, 200, 100));
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, @"Bearing 11", 30821, 1, 200, 100));

            // Runs after all AddBearing calls, so each bearing in dataModel.Bearings receives the
            // same clearance, including any that was already in the model. The value is written to
            // Amount directly rather than through a millimetre helper.
            foreach (var bearing in dataModel.Bearings)
            {
                bearing.Clearance.Amount = 0.001;
            }

            #endregion

            #region Assign Propeller

            // The propeller is created only after the whole shaft line and all bearings exist, at
            // the PositionFwd of the saved fifth shaft.
            var propeller = DemoCreatorUtilities.CreatePropellerInMilliMeter(
                propulsionShaft.PositionFwd.Amount, 5000.0, 665.0, 5, 60000.0,
                Common.Graphics.PropellerSkew.RH);
            // The mass is set on the same propeller object after AssignPropeller, and that object
            // is then stored in dataModel.Propeller.
            dataModel.AssignPropeller(propeller, propulsionShaft);
            propeller.MassInAir.Amount = 10000;
            dataModel.Propeller = propeller;

            #endregion
        }
    }

    /// <summary>
    /// Builds the geared example: shafts made with both the three- and four-argument helper
    /// overloads, two flanges, seven bearings, and a left-hand-skew propeller of mass 14000 on the
    /// third shaft added.
    /// </summary>
    internal class GearedDemoCreator : IDemoCreator
    {
        /// <summary>
        /// As in the direct-coupled creator, each bearing position equals the running sum of first
        /// arguments of the shafts and flanges added before it.
        /// </summary>
        public void Creat(DataModel dataModel)
        {
            #region ShaftLineData

            // divide whole shaft line data in the order of doc 11301s2
            // add shaft definition Intermediate shaft in order
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(223, 400, 796, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(250, 796, 500));

            // The third segment uses the four-argument overload, and its reference is kept for the
            // propeller region.
            var propulsionShaft = DemoCreatorUtilities.CreateShaftInMilliMeter(440, 1017, 1210, 500);
            dataModel.AddShaft(propulsionShaft);

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(425, 1210, 1090, 500));

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(127, 1090, 250));

            // The running sum reaches 2503 here (223+250+440+425+127+1038), the position of
            // Bearing 1.
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(1038, 500, 250));

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(2527, 500, 250));

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(500, 500, 470, 250));

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(22, 390, 185));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(7364, 470, 250));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(502, 480, 250));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(498, 710, 250));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(328, 710, 250));
            // The sum reaches 15516 here (2503+2527+500+22+7364+502+498+328+1272), the position of
            // Bearing 2.
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(1272, 480, 250));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(877, 480, 250));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(8248, 470, 250));
            // 15516+877+8248+875 gives 25516, the position of Bearing 3.
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(875, 480, 250));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(1148, 480, 250));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(450, 480, 430, 250));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(54, 450, 250));

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(454, 670, 250));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(120, 670, 250));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(290, 670, 231));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(805, 450, 231));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(1530, 450, 165));

            // add flange between shaft
            dataModel.AddFlange(DemoCreatorUtilities.CreateFlangeInMilliMeter(95, 850, 165));

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(40, 850, 165));

            // add flange between shaft
            dataModel.AddFlange(DemoCreatorUtilities.CreateFlangeInMilliMeter(95, 850, 185));

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(1377, 390, 185));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(513, 620, 185));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(347, 620, 185));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(10, 450, 250));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(500, 390, 185));
            // The sum reaches 33616 here, the position of Bearing 4. It gets there only by
            // counting both 95 flanges along with the shafts after 25516.
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(272, 390, 185));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(250, 390, 185));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(100, 500, 185));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(400, 390, 185));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(481, 620, 185));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(347, 620, 185));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(231, 390, 185));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(6359, 380, 185));
            // The sum reaches 42709 here (33616+250+100+400+481+347+231+6359+925), the position of
            // Bearing 5.
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(925, 390, 185));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(865, 390, 185));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(455, 700, 185));

            // add flange between shaft
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(45, 1550, 185));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(400, 1550, 0));

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(163, 800, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(85, 800, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(375, 450, 600, 280));
            // The sum reaches 45437 here (42709+865+455+45+400+163+85+375+340), the position of
            // Bearing 6.
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(340, 600, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(315, 600, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(395, 2000, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(395, 2000, 0));
            // 45437+315+395+395+315 gives 46857, the position of Bearing 7.
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(315, 600, 0));
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(268, 600, 0));

            #endregion

            #region BearingData

            // The last argument is again half the one before it in each call (1255 and 627.5, 1000
            // and 500, 500 and 250, 250 and 125).
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(
                    dataModel, @"Bearing 1", 2503, 1, 1255, 627.5));
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(
                    dataModel, @"Bearing 2", 15516, 1, 1000, 500));
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(
                    dataModel, @"Bearing 3", 25516, 1, 1000, 500));
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(
                    dataModel, @"Bearing 4", 33616, 1, 500, 250));
            dataModel.AddBearing(
                DemoCreatorUtilities.CreateBearingInMilliMeter(
                    dataModel, @"Bearing 5", 42709, 1, 250, 125));

            // Bearings 6 and 7 are held in locals so that DiamOuter can be overwritten with 0.72
            // before AddBearing. This value is assigned directly, not through the millimetre
            // helper.
            Bearing bearing = DemoCreatorUtilities.CreateBearingInMilliMeter(
                dataModel, @"Bearing 6", 45437, 1, 250, 125);
            bearing.DiamOuter = 0.72;
            dataModel.AddBearing(bearing);

            var bearing2 = DemoCreatorUtilities.CreateBearingInMilliMeter(
                dataModel, @"Bearing 7", 46857, 1, 250, 125);
            bearing2.DiamOuter = 0.72;
            dataModel.AddBearing(bearing2);

            // Runs after the last AddBearing, so Bearings 6 and 7 get the shared clearance as
            // well.
            foreach (var bearing_ in dataModel.Bearings)
            {
                bearing_.Clearance.Amount = 0.001;
            }

            #endregion

            #region Assign Propeller

            // add propeller
            var propeller = DemoCreatorUtilities.CreatePropellerInMilliMeter(
                propulsionShaft.PositionFwd.Amount, 4500.0, 1210.0, 4, 8000.0,
                Common.Graphics.PropellerSkew.LH);
            // The mass is set after AssignPropeller on the same object, which is then stored as
            // dataModel.Propeller.
            dataModel.AssignPropeller(propeller, propulsionShaft);
            propeller.MassInAir.Amount = 14000;
            dataModel.Propeller = propeller;

            #endregion
        }
    }

    /// <summary>
    /// Builds the smallest example: five shafts and four bearings with individually set vertical
    /// offsets, and no propeller.
    /// </summary>
    internal class SimpleDemoCreator : IDemoCreator
    {
        public void Creat(DataModel dataModel)
        {
            #region ShaftLineData

            // divide whole shaft line data in the order of doc 28377
            // add shaft definition Intermediate shaft in order
            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(1250, 600, 0));

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(1300, 600, 0));

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(1300, 600, 0));

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(1300, 600, 0));

            dataModel.AddShaft(DemoCreatorUtilities.CreateShaftInMilliMeter(1250, 600, 0));

            #endregion

            #region Bearing Data

            // divide whole bearing data in the order of doc 28377
            // geometry
            Bearing bearing1 = DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, @"Bearing 1", 1250, 1);
            // The positions 1250, 2550, 3850 and 5150 are running sums of the shaft first
            // arguments (1250, then adding 1300 three times). Each bearing therefore lands where
            // one shaft meets the next. This overload takes fewer arguments than the calls in the
            // other creators.
            Bearing bearing2 = DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, @"Bearing 2", 2550, 1);
            Bearing bearing3 = DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, @"Bearing 3", 3850, 1);
            Bearing bearing4 = DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, @"Bearing 4", 5150, 1);

            // Clearance and offset are set on each bearing before AddBearing. The two inner
            // bearings get a vertical offset of 0.00005, while both end bearings stay at 0.
            bearing1.Clearance.Amount = 0.001;
            bearing1.OffsetVertical.Amount = 0;
            bearing2.Clearance.Amount = 0.001;
            bearing2.OffsetVertical.Amount = 0.00005;
            bearing3.Clearance.Amount = 0.001;
            bearing3.OffsetVertical.Amount = 0.00005;
            bearing4.Clearance.Amount = 0.001;
            bearing4.OffsetVertical.Amount = 0;

            dataModel.AddBearing(bearing1);
            dataModel.AddBearing(bearing2);
            dataModel.AddBearing(bearing3);
            dataModel.AddBearing(bearing4);

            #endregion
        }
    }
}
