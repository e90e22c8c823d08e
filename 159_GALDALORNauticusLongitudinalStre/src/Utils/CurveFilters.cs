/*
 * Supplies WPF CollectionViewSource filter handlers that sort ship curves into table categories by
 * their bending/shear, stillwater/wave and hog/sag strings, plus a static sort helper. Each
 * handler casts the item to Curve, tests its category strings and then applies the shared
 * IsVisible check. That check hides slave curves of pairs when UsePairedCurves is set, and limits
 * user curves depending on the special operations flag captured at construction. Sort rebuilds a
 * collection in place in key order.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;

using ActiproSoftware.Windows.Extensions;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.Utils
{
    public class CurveFilters : Observable
    {
        /// <summary>
        /// Read once from the current ShipData instance at construction, and false when there is no
        /// instance or no rules, so later rule changes are not seen here.
        /// </summary>
        private readonly bool _isSpecialOperationsApplicable;

        public bool UsePairedCurves { get; internal set; }

        public CurveFilters()
        {
            _isSpecialOperationsApplicable = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData.CurrentInstance()?.ApplicableRules?.IsSpecialOperationsApplicable == true;
        }

        /// <summary>
        /// The conditional operator binds last, so the test is (IsUserCurve &amp;&amp; (...)) ? ...
        /// : true. Non-user curves always pass once past the pair check, and so do user special
        /// operations curves while special operations apply. Any other user curve passes only as a
        /// Fatigue, Wave curve with MAllowRuleCurve false. For example, a user Stillwater curve on
        /// a ship without special operations is hidden.
        /// </summary>
        private bool IsVisible(ShipData.Plugin.Model.Curve curve)
        {
            if (UsePairedCurves && curve.IsSlaveOfPair)
            {
                return false;
            }

            return curve.IsUserCurve
                && (_isSpecialOperationsApplicable is false
                || curve.IsSpecialOperationsCurve is false)
                ? curve.MCondition == "Fatigue" && curve.MStillWaterOrWave == "Wave" && !curve.MAllowRuleCurve
                : true;
        }

        public void ShowBendingWStill(object sender, FilterEventArgs e)
        {
            // Items that are not Curve leave e.Accepted unchanged; the same holds in every
            // handler.
            if (e.Item is not ShipData.Plugin.Model.Curve curve)
                return;

            e.Accepted = curve.MBendingOrShear == "Bending" && curve.MStillWaterOrWave == "Stillwater" && ((curve.MHogOrSag != "Torsion") || (curve.MHogOrSag == "Torsion")) && IsVisible(curve);
        }

        public void ShowBendingWWave(object sender, FilterEventArgs e)
        {
            if (e.Item is not ShipData.Plugin.Model.Curve curve)
                return;

            // No hog/sag test here, so Torsion wave bending curves are accepted both here and by
            // ShowBendingWaveWTorsion.
            e.Accepted = curve.MBendingOrShear == "Bending" && curve.MStillWaterOrWave == "Wave" && IsVisible(curve);
        }
        public void ShowBendingWStillPlusWave(object sender, FilterEventArgs e)
        {
            if (e.Item is not ShipData.Plugin.Model.Curve curve)
                return;

            e.Accepted = curve.MBendingOrShear == "Bending" && curve.MStillWaterOrWave == "StillwaterPlusWave" && IsVisible(curve);
        }

        public void ShowBendingWaveWTorsion(object sender, FilterEventArgs e)
        {
            if (e.Item is not ShipData.Plugin.Model.Curve curve)
                return;

            e.Accepted = curve.MBendingOrShear == "Bending" && curve.MStillWaterOrWave == "Wave" && curve.MHogOrSag == "Torsion" && IsVisible(curve);
        }

        public void ShowBendingWIce(object sender, FilterEventArgs e)
        {
            if (e.Item is not ShipData.Plugin.Model.Curve curve)
                return;

            e.Accepted = curve.MBendingOrShear == "Bending" && curve.MStillWaterOrWave == "Ice" && curve.MHogOrSag != "Torsion" && IsVisible(curve);
        }

        public void ShowShearWStill(object sender, FilterEventArgs e)
        {
            if (e.Item is not ShipData.Plugin.Model.Curve curve)
                return;

            e.Accepted = curve.MBendingOrShear == "Shear" && curve.MStillWaterOrWave == "Stillwater" && curve.MHogOrSag != "Torsion" && IsVisible(curve);
        }

        public void ShowShearWWave(object sender, FilterEventArgs e)
        {
            if (e.Item is not ShipData.Plugin.Model.Curve curve)
                return;

            e.Accepted = curve.MBendingOrShear == "Shear" && curve.MStillWaterOrWave == "Wave" && curve.MHogOrSag != "Torsion" && IsVisible(curve);
        }

        public void ShowShearWStillPlusWave(object sender, FilterEventArgs e)
        {
            if (e.Item is not ShipData.Plugin.Model.Curve curve)
                return;

            e.Accepted = curve.MBendingOrShear == "Shear" && curve.MStillWaterOrWave == "StillwaterPlusWave" && curve.MHogOrSag != "Torsion" && IsVisible(curve);
        }

        public void ShowShearWIce(object sender, FilterEventArgs e)
        {
            if (e.Item is not ShipData.Plugin.Model.Curve curve)
                return;

            e.Accepted = curve.MBendingOrShear == "Shear" && curve.MStillWaterOrWave == "Ice" && curve.MHogOrSag != "Torsion" && IsVisible(curve);
        }

        public void ShowMoment(object sender, FilterEventArgs e)
        {
            if (e.Item is not ShipData.Plugin.Model.Curve curve)
                return;

            // Bi-moment curves match here as well as in ShowBiMoment, so they appear in both
            // lists.
            e.Accepted = (curve.MBendingOrShear.StartsWith("Moment_of") || curve.MBendingOrShear.StartsWith("Bi-moment")) && IsVisible(curve);
        }

        public void ShowBiMoment(object sender, FilterEventArgs e)
        {
            if (e.Item is not ShipData.Plugin.Model.Curve curve)
                return;

            e.Accepted = curve.MBendingOrShear.StartsWith("Bi-moment") && IsVisible(curve);
        }

        public void ShowOther(object sender, FilterEventArgs e)
        {
            if (e.Item is not ShipData.Plugin.Model.Curve curve)
                return;

            // Catch-all for curves the Bending, Shear, moment and bi-moment filters don't cover;
            // Torsion curves are excluded whatever their bending/shear value.
            e.Accepted = curve.MBendingOrShear.StartsWith("Moment_of") == false
                && curve.MBendingOrShear.StartsWith("Bi-moment") == false
                && curve.MBendingOrShear != "Bending"
                && curve.MBendingOrShear != "Shear"
                && curve.MHogOrSag != "Torsion" && IsVisible(curve);
        }

        /// <summary>
        /// The sorted list is materialised before Clear, because OrderBy is lazy and reads from
        /// source.
        /// </summary>
        public static void Sort<TSource, TKey>(Collection<TSource> source, System.Func<TSource, TKey> keySelector)
        {
            var sortedCurves = source.OrderBy(keySelector).ToList();
            for (var i = 0; i < sortedCurves.Count; i++)
            {
                // Only CurveValue items are checked; items of other types are kept regardless of
                // frame.
                var value = sortedCurves[i] as ShipData.Plugin.Model.CurveValue;
                if (value is null)
                    continue;

                // Decrementing i makes the loop revisit the same index, which now holds the
                // shifted element. For example, removing index 2 of [a,b,c,d] puts d at 2, and i
                // comes back to 2.
                if (value.MFrame is null)
                    sortedCurves.RemoveAt(i--);
            }
            // The same collection instance is refilled, so holders of source see the new order.
            source.Clear();
            source.AddRange(sortedCurves);
        }
    }
}
