/*
 * Holds the workspace's curves and finds related curves by matching their bending/shear,
 * condition, hog/sag and still-water/wave strings. GetUserCurve and GetRuleCurve map between a
 * rule curve and the user curve that shadows it, telling them apart by ship type UserCurve.
 * GetSisterCurve finds the opposite half of a hogging/sagging, positive/negative or
 * maximum/minimum hogging pair. IsCurvePresentableAsPair rejects pairs whose user curves have
 * different frame sets. The static PresentCurvesAsPair switch turns pairing off for all instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    [Serializable]
    public class Curves : WorkspaceObject
    {
        /// <summary>
        /// Static, so it is shared by every Curves instance. When false, GetSisterCurve returns
        /// null and no curve reports being part of a pair.
        /// </summary>
        [XmlIgnore]
        public static bool PresentCurvesAsPair { get; set; } = true;

        /// <summary>
        /// Set from outside this class. Assigning it raises PropertyChanged for this property only.
        /// </summary>
        private ICollectionView _curveCollectionView;

        private RelationalList<Curve> _curves;

        public ICollectionView CurveCollectionView
        {
            get { return _curveCollectionView; }
            set
            {
                _curveCollectionView = value;
                NotifyPropertyChanged("CurveCollectionView");
            }
        }

        public RelationalList<Curve> Curve
        {
            get
            {
                if (_curves == null)
                {
                    _curves = new RelationalList<Curve>(this, "Curve", true);
                }
                return _curves;
            }
        }

        /// <summary>
        /// In this class it is raised only by the CurveCollectionView setter.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Returns null when the rule curve is null or does not allow a user curve. Otherwise it
        /// returns the first UserCurve entry matching on the four category strings; unlike
        /// GetSisterCurve, the description is not compared.
        /// </summary>
        public Curve GetUserCurve(Curve ruleCurve)
        {
            if (ruleCurve == null || !ruleCurve.MAllowUserCurve)
            {
                return null;
            }
            return Curve.FirstOrDefault(i =>
                i.MShipType == "UserCurve" &&
                i.MBendingOrShear == ruleCurve.MBendingOrShear &&
                i.MCondition == ruleCurve.MCondition &&
                i.MHogOrSag == ruleCurve.MHogOrSag && 
                i.MStillWaterOrWave == ruleCurve.MStillWaterOrWave);

        }
        
        /// <summary>
        /// Each null argument acts as a wildcard. Because shipType defaults to UserCurve, it must
        /// be passed as null to include rule curves; for example GetCurve(null, "Fatigue", null,
        /// null, null) returns the first user curve with condition Fatigue.
        /// </summary>
        public Curve GetCurve(string bendingOrShear, string condition, string hogOrSag, string stillWaterOrWave, 
            string description, string shipType = "UserCurve")
        {
            return Curve.FirstOrDefault(i =>
                (shipType == null || i.MShipType == shipType) &&
                (description == null || i.MDescription == description) &&
                (bendingOrShear == null || i.MBendingOrShear == bendingOrShear) &&
                (condition == null || i.MCondition == condition) &&
                (hogOrSag == null || i.MHogOrSag == hogOrSag) &&
                (stillWaterOrWave == null || i.MStillWaterOrWave == stillWaterOrWave));
        }

        /// <summary>
        /// Returns null unless the argument is a user curve. It then looks for non-user curves that
        /// match the same four category strings.
        /// </summary>
        public Curve GetRuleCurve(Curve userCurve)
        {
            if (userCurve == null || userCurve.MShipType != "UserCurve")
            {
                return null;
            }

            var candidates = Curve.Where(i =>
                (i.MShipType != "UserCurve") &&
                (i.MBendingOrShear == userCurve.MBendingOrShear) &&
                (i.MCondition == userCurve.MCondition) &&
                (i.MHogOrSag == userCurve.MHogOrSag) && 
                (i.MStillWaterOrWave == userCurve.MStillWaterOrWave));
            // Where never returns null, so the assertion fires only when more than one rule curve
            // matches, and the first match is still returned. The deferred query is enumerated by
            // each Count() and again by FirstOrDefault.
            System.Diagnostics.Trace.Assert(candidates != null && candidates.Count() <= 1, 
                $"User curve match {candidates.Count()} rule curves.");


            return candidates?.FirstOrDefault();
        }

        public Curve GetSisterCurve(Curve knownCurve, bool skipCheck = false)
        {
            if (!PresentCurvesAsPair)
                return null;

            // The partner must share ship type, bending/shear, condition and still-water/wave,
            // have the opposite hog/sag, and normally carry the same description.
            string expectedDescription = knownCurve.MDescription;
            string hogOrSag = string.Empty;
            
            // Hogging pairs with Sagging, except a curve described Maximum hogging, which pairs
            // with a MinHogging curve described Minimum hogging. The branches below give the
            // reverse mappings, and any other hog/sag value returns null.
            if (knownCurve.MHogOrSag == (string)CSRCurveHogOrSag.Hogging)
            {
                if (knownCurve.MDescription == "Maximum hogging")
                {
                    hogOrSag = (string)CSRCurveHogOrSag.MinHogging;
                    expectedDescription = "Minimum hogging";
                }
                else
                    hogOrSag = (string)CSRCurveHogOrSag.Sagging; 
            }
            else if (knownCurve.MHogOrSag == (string)CSRCurveHogOrSag.Sagging)
            {
                hogOrSag = (string)CSRCurveHogOrSag.Hogging;
            }
            else if (knownCurve.MHogOrSag == (string)CSRCurveHogOrSag.Positive)
            {
                hogOrSag = (string)CSRCurveHogOrSag.Negative;

            }
            else if (knownCurve.MHogOrSag == (string)CSRCurveHogOrSag.Negative)
            {
                hogOrSag = (string)CSRCurveHogOrSag.Positive;
            }
            else if (knownCurve.MHogOrSag == (string)CSRCurveHogOrSag.MinHogging)
            {
                hogOrSag = (string)CSRCurveHogOrSag.Hogging;
                if (expectedDescription == "Minimum hogging")
                    expectedDescription = "Maximum hogging";
            }
            else
                return null;

            IEnumerable<Curve> candidates = Curve.Where(i =>
                (i.MShipType == knownCurve.MShipType) &&
                (i.MDescription == expectedDescription) &&
                (i.MBendingOrShear == knownCurve.MBendingOrShear) &&
                (i.MCondition == knownCurve.MCondition) &&
                (i.MHogOrSag == hogOrSag) &&
                (i.MStillWaterOrWave == knownCurve.MStillWaterOrWave));

            // Fallback for user descriptions that name the direction, where the sister's
            // description differs. For example, a Hogging curve described UserHogg is searched for
            // again as UserSagg with Sagging.
            if (!candidates.Any() && knownCurve.MDescription.StartsWith("User"))
            {
                // Checking if maybe inverse description.
                string invDesc = null;
                switch (knownCurve.MDescription)
                {
                    case "UserHogg":
                        invDesc = "UserSagg";
                        break;
                    case "UserSagg":
                        invDesc = "UserHogg";
                        break;
                    case "UserNegative":
                        invDesc = "UserPositive";
                        break;
                    case "UserPositive":
                        invDesc = "UserNegative";
                        break;
                    case "User defined permissible":
                        // A user curve described User defined permissible that was mapped to
                        // Sagging is retried as MinHogging with the same description.
                        if (knownCurve.IsUserCurve && hogOrSag == (string)CSRCurveHogOrSag.Sagging)
                        {
                            invDesc = knownCurve.MDescription;
                            hogOrSag = (string)CSRCurveHogOrSag.MinHogging;
                        }
                        break;
                    default:
                        invDesc = null;
                        break;
                }

                if (invDesc != null)
                {
                    candidates = Curve.Where(i =>
                        (i.MShipType == knownCurve.MShipType) &&
                        (i.MDescription == invDesc) &&
                        (i.MBendingOrShear == knownCurve.MBendingOrShear) &&
                        (i.MCondition == knownCurve.MCondition) &&
                        (i.MHogOrSag == hogOrSag) &&
                        (i.MStillWaterOrWave == knownCurve.MStillWaterOrWave));
                }
            }
            Curve cc = candidates.FirstOrDefault();

            // skipCheck bypasses the frame comparison. Otherwise a found candidate is still
            // dropped when IsCurvePresentableAsPair fails.
            if (skipCheck || IsCurvePresentableAsPair(knownCurve, cc))
            {
                return cc;
            }
            else
            {
                return null;
            }
        }

        private bool IsCurvePresentableAsPair(Curve curve, Curve sister)
        {
            if (sister == null || curve == null)
                return false;
            // Do not show rule curves as pairs if the related user curves deviate.
            Curve userCurve;
            Curve sisterUserCurve;
            // When the sister is a user curve, the two curves are compared directly. Otherwise
            // each one is replaced by its user curve from GetUserCurve.
            if (sister.IsUserCurve)
            {
                userCurve = curve;
                sisterUserCurve = sister;
            }
            else
            {
                userCurve = this.GetUserCurve(curve);
                sisterUserCurve = this.GetUserCurve(sister);
            }

            // No user curve on either side allows the pair. A user curve on only one side refuses
            // it.
            if (userCurve == null && sisterUserCurve == null)
                return true;

            if (userCurve == null || sisterUserCurve == null)
                return false;

            // Requires equal counts and equal frames at each position after both lists are sorted
            // by MFrame. For example, frames {10,20} and {10,30} fail at the second step, and
            // since the counts match, the loop compares every entry.
            if (userCurve.CurveValues.Count != sisterUserCurve.CurveValues.Count)
                return false;
            var eUser = userCurve.CurveValues.OrderBy(p => p.MFrame).GetEnumerator();
            var eSisterUser = sisterUserCurve.CurveValues.OrderBy(p => p.MFrame).GetEnumerator();

            while (eUser.MoveNext() && eSisterUser.MoveNext())
            {
                if (eUser.Current.MFrame != eSisterUser.Current.MFrame)
                    return false;
            }

            return true;
        }
    }

}
