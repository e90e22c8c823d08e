/*
 * Builds fixed row-selection expressions for hull girder load curves. The constructor joins five
 * curve attributes into one string of column = 'value' tests linked by AND, and GetFilter returns
 * that string unchanged. The subclass fixes the ship type and offers six prebuilt readonly
 * descriptions: bending moments for sagging and hogging in stillwater and wave, and wave shear
 * forces of positive and negative sign. Each filter is built once per instance and not changed
 * afterwards.
 */
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.Model.HullGirderLoads
{
    public class CurveDescription : ICurveDescription
    {
        /// <summary>
        /// Set once in the constructor. It is protected so subclasses can read it, but the shown
        /// subclass only passes arguments to the base constructor.
        /// </summary>
        protected string rowFilter;

        public CurveDescription(
            CSRCurveShipType shipType,
            CSRCurveBendingOrShear forceType,
            CSRCurveHogOrSag loadCase,
            CSRCurveStillwaterOrWave loadSource,
            CSRCurveCondition loadCondition)
        {
            // Each value is converted with an explicit string cast and wrapped in single quotes,
            // giving mShipType = '<ship>' AND mBendingOrShear = '<force>' AND ... AND mCondition =
            // '<condition>'. The five column names are fixed, so all five tests always appear.
            rowFilter = "mShipType = '" + (string)shipType + "' AND " +
                "mBendingOrShear = '" + (string)forceType + "' AND " +
                "mHogOrSag = '" + (string)loadCase + "' AND " +
                "mStillWaterOrWave = '" + (string)loadSource + "' AND " +
                "mCondition = '" + (string)loadCondition + "'";

        }

        public string GetFilter()
        {
            return rowFilter;
        }

    }

    /// <summary>
    /// The constructor is private, so the static fields below are the only instances. Every one of
    /// them uses the MELVENIX1A1 ship type and the Seagoing condition.
    /// </summary>
    public class MELVENIX1A1CurveDescription : CurveDescription
    {

        private MELVENIX1A1CurveDescription(
            CSRCurveBendingOrShear forceType,
            CSRCurveHogOrSag loadCase,
            CSRCurveStillwaterOrWave loadSource,
            CSRCurveCondition loadCondition)
            : base(CSRCurveShipType.MELVENIX1A1, forceType, loadCase, loadSource, loadCondition)
        {
        }

        public static readonly MELVENIX1A1CurveDescription BendingSaggingStillwaterMoment =
            new MELVENIX1A1CurveDescription(
                CSRCurveBendingOrShear.Bending,
                CSRCurveHogOrSag.Sagging,
                CSRCurveStillwaterOrWave.Stillwater,
                CSRCurveCondition.Seagoing);

        public static readonly MELVENIX1A1CurveDescription BendingHoggingStillwaterMoment =
            new MELVENIX1A1CurveDescription(
                CSRCurveBendingOrShear.Bending,
                CSRCurveHogOrSag.Hogging,
                CSRCurveStillwaterOrWave.Stillwater,
                CSRCurveCondition.Seagoing);

        public static readonly MELVENIX1A1CurveDescription BendingSaggingWaveMoment =
            new MELVENIX1A1CurveDescription(
                CSRCurveBendingOrShear.Bending,
                CSRCurveHogOrSag.Sagging,
                CSRCurveStillwaterOrWave.Wave,
                CSRCurveCondition.Seagoing);

        public static readonly MELVENIX1A1CurveDescription BendingHoggingWaveMoment =
            new MELVENIX1A1CurveDescription(
                CSRCurveBendingOrShear.Bending,
                CSRCurveHogOrSag.Hogging,
                CSRCurveStillwaterOrWave.Wave,
                CSRCurveCondition.Seagoing);

        /// <summary>
        /// For shear curves the hog-or-sag argument carries Positive or Negative in place of
        /// Hogging or Sagging.
        /// </summary>
        public static readonly MELVENIX1A1CurveDescription ShearPositiveWaveForce =
            new MELVENIX1A1CurveDescription(
                CSRCurveBendingOrShear.Shear,
                CSRCurveHogOrSag.Positive,
                CSRCurveStillwaterOrWave.Wave,
                CSRCurveCondition.Seagoing);

        public static readonly MELVENIX1A1CurveDescription ShearNegativeWaveForce =
            new MELVENIX1A1CurveDescription(
                CSRCurveBendingOrShear.Shear,
                CSRCurveHogOrSag.Negative,
                CSRCurveStillwaterOrWave.Wave,
                CSRCurveCondition.Seagoing);

    }
}
