using System;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	/// <summary>
	/// The EndConnectionUtility class provides a collection of static methods for checking and analyzing the end connections
	/// of marine structures. These methods determine the type of end connection and calculate various dimensions if applicable.
	/// This would be useful as the end connections are the mobility points and joints of the structure.
	/// </summary>
	public static class EndConnectionUtility
	{
		/// <summary>
		/// <para><b>Overview</b></para>
		/// <para>A constant value used to multiply the lengths of heel structures to define the total vertical extent from the girder web to the top of the heel section.
		/// This is a scalor to the heel height based on the relation between the bracket height and the bracket radius.</para>
		/// <para>Calcuations are from the following sources;
		/// 
		/// 1. MELVENIX LR rule.docx (page 3)
		/// 2. email Sep 11, 2025 at 5:24 AM
		/// Subject: RE: Calculating CSIS Equations in C#
		/// 
		/// - 1.33 = 2.0 cos 48.19
		/// 
		/// 3. Point 10 on this email
		/// Subject: bracket height (dwsSFWScbR). Aug 28th, 2025 at 8:38 AM
		/// LRREV10.pdf and the excel calculator

		/// __Definition:__
		/// A scalor to the heel height based on the relation between the bracket height and the bracket radius.
		/// 
		/// __Standard Reference:__
		/// - Relation defined by MELVENIX and LR rules.
		/// </para>
		/// </summary>
		public const double HEEL_HEIGHT_MULTIPLIER = 1.33;

		/// <summary>
		/// Calculates the distance in way the aftmost point of the web stiffener heel to the point where heel extends
		/// the offset of the the top of the support stiffener
		/// </summary>
		/// <para>
		/// Dwg K-307237 sheet 26
		/// </para>
		/// <param name="iSuppStiffHeight">Height of the support stiffener</param>
		/// <param name="iWebStiffenerRadiusHeel">Radius of the heel</param>
		/// <returns>Hwhs</returns>
		public static double CalcdwHeelStiffConventionalHeelNoneToeNoneBracket(double iSuppStiffHeight, double iWebStiffenerRadiusHeel)
		{
			if (iSuppStiffHeight < 0 || iWebStiffenerRadiusHeel < 0)
				return 0;

			// Straight horizontal gap. For support height 100 and heel radius 30, the result is
			// 70. A non-positive result returns 0.
			double lResult = iSuppStiffHeight - iWebStiffenerRadiusHeel;
			if (lResult <= 0)
				return 0;
			return lResult;
		}

		/// <summary>
		/// Calculates the distance in way the aftmost point of the web stiffener heel to the point where heel extends
		/// the offset of the the top of the support stiffener
		/// </summary>
		/// <para>
		/// Dwg K-307237 sheet 26
		/// </para>
		/// <param name="iSuppStiffHeight">Height of the support stiffener</param>
		/// <param name="iWebStiffenerRadiusHeel">Radius of the heel</param>
		/// <param name="iWebStiffenerHeightHeel">Height of the heel</param>
		/// <returns>Hwhs</returns>
		public static double CalcdwHeelStiffSoftHeelNoneToeNoneBracket(double iSuppStiffHeight, double iWebStiffenerRadiusHeel, double iWebStiffenerHeightHeel)
		{
			if (iSuppStiffHeight < 0 || iWebStiffenerRadiusHeel < 0 || iWebStiffenerHeightHeel < 0)
				return 0;

			// Soft heel consumes twice its radius plus its height horizontally. For 100, 30 and
			// 10, the result is 100 − 60 − 10 = 30.
			double lResult = iSuppStiffHeight - 2 * iWebStiffenerRadiusHeel - iWebStiffenerHeightHeel;
			if (lResult <= 0)
				return 0;
			return lResult;
		}
		/// <summary>
		/// Calculates the distance in way the aftmost point of the web stiffener heel to the point where the heel extends
		/// the offset of the top of the support stiffener
		/// </summary>
		/// <para>
		/// Dwg K-307237 sheet 31
		/// </para>
		/// <param name="iSuppStiffHeight">Height of the support stiffener</param>
		/// <param name="iSoftToeRadius">Radius of the soft toe</param>
		/// <param name="iSoftToeLength">Length of the soft toe</param>
		/// <param name="iSoftToeHeight">Height of the soft toe</param>
		/// <param name="iWebStiffenerHeightHeel">Height of the heel</param>
		/// <param name="iWebStiffenerRadiusHeel">Radius of the heel</param>
		/// <returns>dwHsStiff</returns>
		public static double CalcdwHeelStiffConventionalHeelSoftToeNoneBracket(double iSuppStiffHeight, double iSoftToeRadius, double iSoftToeLength, double iSoftToeHeight, double iWebStiffenerHeightHeel, double iWebStiffenerRadiusHeel)
		{
			if (iSuppStiffHeight < 0 || iSoftToeRadius < 0 || iSoftToeLength < 0 || iSoftToeHeight < 0 || iWebStiffenerHeightHeel < 0 || iWebStiffenerRadiusHeel < 0)
				return 0;

			// Horizontal offset between the heel reference and the soft toe centre: support height
			// plus toe radius.
			double lSuppStiffPlusR = iSuppStiffHeight + iSoftToeRadius;
			double lRsquared = Math.Pow(iSoftToeRadius, 2);
			// (L − R)² above R² means the toe length lies outside the toe circle, and the square
			// root below would yield NaN. Such input returns 0.
			double lLMinRsquare = Math.Pow(iSoftToeLength - iSoftToeRadius, 2);
			if (lRsquared < lLMinRsquare)
				return 0;

			// sqrt(R² − (L − R)²) is the height of the toe arc at horizontal distance L. For R =
			// 50 and L = 80, that is sqrt(2500 − 900) = 40. Adding it to the toe height and
			// subtracting the heel height gives the vertical offset between the centres.
			double lToeHeightMinbf = iSoftToeHeight + Math.Sqrt(lRsquared - lLMinRsquare) - iWebStiffenerHeightHeel;
			// Distance between the heel and toe centres, minus both radii, is the clear gap
			// between the two arcs.
			double lResult = Math.Sqrt(Math.Pow(lSuppStiffPlusR, 2) + Math.Pow(lToeHeightMinbf, 2)) - iSoftToeRadius - iWebStiffenerRadiusHeel;
			// This clamp runs before the vertical-offset test, so an overlapping case returns 0
			// even when the toe sits below the heel.
			if (lResult < 0)
				return 0;

			// When the toe centre is below the heel height, the gap falls back to the straight
			// conventional value of support height minus heel radius.
			if (lToeHeightMinbf < 0)
				return iSuppStiffHeight - iWebStiffenerRadiusHeel;
			return lResult;
		}

		/// <summary>
		/// Calculates the distance in way the aftmost point of the web stiffener heel to the point where the heel extends
		/// the offset of the top of the support stiffener
		/// </summary>
		/// <para>
		/// Dwg K-307237 sheet 31
		/// </para>
		/// <param name="iSuppStiffHeight">Height of the support stiffener</param>
		/// <param name="iSoftToeRadius">Radius of the soft toe</param>
		/// <param name="iSoftToeLength">Length of the soft toe</param>
		/// <param name="iSoftToeHeight">Height of the soft toe</param>
		/// <param name="iWebStiffenerHeightHeel">Height of the heel</param>
		/// <param name="iWebStiffenerRadiusHeel">Radius of the heel</param>
		/// <returns></returns>
		public static double CalcdwHeelStiffSoftHeelSoftToeNoneBracket(double iSuppStiffHeight, double iSoftToeRadius, double iSoftToeLength, double iSoftToeHeight, double iWebStiffenerHeightHeel, double iWebStiffenerRadiusHeel)
		{
			if (iSuppStiffHeight < 0 || iSoftToeRadius < 0 || iSoftToeLength < 0 || iSoftToeHeight < 0 || iWebStiffenerHeightHeel < 0 || iWebStiffenerRadiusHeel < 0)
				return 0;

			// For a soft heel the horizontal offset is reduced by the heel height and radius,
			// because the heel centre is moved out by that amount.
			double lSuppStiffPlusR = iSuppStiffHeight + iSoftToeRadius - iWebStiffenerHeightHeel - iWebStiffenerRadiusHeel;
			double lRsquared = Math.Pow(iSoftToeRadius, 2);
			double lLMinRsquare = Math.Pow(iSoftToeLength - iSoftToeRadius, 2);
			if (lRsquared < lLMinRsquare)
				return 0;

			// The soft heel centre is raised by HEEL_HEIGHT_MULTIPLIER times the heel radius above
			// the heel height. With a radius of 30, that adds 39.9.
			double lToeHeightMinbf = iSoftToeHeight + Math.Sqrt(lRsquared - lLMinRsquare) - HEEL_HEIGHT_MULTIPLIER * iWebStiffenerRadiusHeel - iWebStiffenerHeightHeel;
			double lResult = Math.Sqrt(Math.Pow(lSuppStiffPlusR, 2) + Math.Pow(lToeHeightMinbf, 2)) - iSoftToeRadius - iWebStiffenerRadiusHeel;
			if (lResult < 0)
				return 0;

			// The fallback subtracts the heel height and twice the radius, the soft-heel
			// counterpart of the conventional straight gap.
			if (lToeHeightMinbf < 0)
				return iSuppStiffHeight - iWebStiffenerHeightHeel - 2 * iWebStiffenerRadiusHeel;
			return lResult;
		}

		/// <summary>
		/// Calcualte the distance from the bulkhead or support stiffener heel toe the end of the circular bracket
		/// </summary>
		/// <para>
		/// Dwg K-307237 sheet 27
		/// </para>
		/// <param name="iBracketLength">Length of the bracket</param>
		/// <param name="iBracketHeight">Height of the bracket</param>
		/// <param name="iBracketHeightToe">Bracket height to the toe</param>
		/// <param name="iBracketRadius">Bracket radius</param>
		/// <param name="iBracketHeightHeel">Height of the heel</param>
		/// <param name="iBracketRadiusHeel">Radius of the heel</param>
		/// <returns>Hwhs</returns>
		/// 
		public static double CalcdwHeelStiffConventionalHeelNoneToeCircular(double iBracketLength, double iBracketHeight, double iBracketHeightToe, double iBracketRadius, double iBracketHeightHeel, double iBracketRadiusHeel, double iShiftCircularXDir = 0, double iShiftCircularYDir = 0)
		{
			//calculate the center of the circular radius
			double lDeltaH = Math.Sqrt(Math.Pow(iBracketHeightToe - iBracketLength, 2) + Math.Pow(iBracketHeight - iBracketHeightToe, 2));
			// A square root is never negative, so this guard never fires; a NaN from NaN input
			// passes it and flows into the later arithmetic.
			if (lDeltaH < 0)
				return 0;
			// This is the squared distance from the chord midpoint to the circle centre: R² minus
			// half the chord squared. For R = 100 and a chord of 120: 10000 − 0.25·14400 = 6400,
			// so the centre sits 80 from the midpoint. A chord longer than the diameter makes this
			// negative, and the method returns 0 rather than taking the square root of a negative
			// number.
			double paramX = (Math.Pow(iBracketRadius, 2) - 0.25 * Math.Pow(lDeltaH, 2));
			if (paramX < 0)
				return 0;

			double paramXSqrt = Math.Sqrt(paramX);

			// Centre x is the chord midpoint plus paramXSqrt along the unit normal of the chord.
			// The divisor is the same chord length as lDeltaH, written out again.
			double xCenterCircular = 0.5 * iBracketLength + 0.5 * iBracketHeightToe +
				paramXSqrt / Math.Sqrt(Math.Pow(iBracketHeight - iBracketHeightToe, 2) + Math.Pow(iBracketLength - iBracketHeightToe, 2)) * (iBracketHeight - iBracketHeightToe);
			// A positive shift moves the centre further from the origin on whichever side it
			// already lies. A zero or negative shift is ignored.
			if (iShiftCircularXDir > 0)
			{
				if (xCenterCircular >= 0)
					xCenterCircular += iShiftCircularXDir;
				else
					xCenterCircular -= iShiftCircularXDir;
			}

			// Centre y uses the other component of the same unit normal, so the centre stays
			// paramXSqrt away from the chord midpoint.
			double yCenterCircular = 0.5 * iBracketHeightToe + 0.5 * iBracketHeight -
				paramXSqrt / Math.Sqrt(Math.Pow(iBracketHeight - iBracketHeightToe, 2) + Math.Pow(iBracketLength - iBracketHeightToe, 2)) * (iBracketHeightToe - iBracketLength);
			if (iShiftCircularYDir > 0)
			{
				if (yCenterCircular >= 0)
					yCenterCircular += iShiftCircularYDir;
				else
					yCenterCircular -= iShiftCircularYDir;
			}

			// This is the distance from the heel centre at (0, iBracketHeightHeel) to the bracket
			// arc centre. Subtracting both radii leaves the clear gap between the two arcs, and an
			// overlap is clamped to 0.
			double lhws = Math.Sqrt(Math.Pow(xCenterCircular, 2) + Math.Pow(yCenterCircular - iBracketHeightHeel, 2));
			double lResult = lhws - iBracketRadius - iBracketRadiusHeel;
			if (lResult < 0)
				return 0;

			//use custom development
			if (iShiftCircularXDir > 0)
			{
				//checking for sign
				if (iBracketHeight < iBracketHeightHeel)
					return iShiftCircularXDir - iBracketRadiusHeel;
				else
				{
					Vector2Dnet lHeelCenterVector = new Vector2Dnet
					{
						X = xCenterCircular,
						Y = yCenterCircular - iBracketHeightHeel
					};
					// The heel-to-centre direction is made unit length, so that multiplying it by
					// (gap + heel radius) lands on the heel-side point of the bracket arc.
					lHeelCenterVector /= lHeelCenterVector.Length;
					Vector2Dnet lZero = new Vector2Dnet()
					{
						X = 0,
						Y = iBracketHeightHeel
					};
					// Lx is the x of the closest arc point. If it falls short of the shifted
					// start, that point is not on the real bracket edge.
					double lLx = lZero.X + lHeelCenterVector.X * (lResult + iBracketRadiusHeel);
					// In that case the gap is measured instead to the bracket's start corner at
					// (shift, bracket height), less the heel radius.
					if (lLx < iShiftCircularXDir)
					{
						Vector2Dnet lLPoint = new Vector2Dnet() { X = iShiftCircularXDir, Y = iBracketHeight };
						var lDelta = lLPoint - lZero;
						var lDeltaLength = lDelta.Length;
						return lDeltaLength - iBracketRadiusHeel;
					}

					return lResult;
				}
			}

			return lResult;
		}

		/// <summary>
		/// Calculates the distance from the bulkhead or support stiffener heel toe to the end of the circular bracket, considering soft heel geometry.
		/// </summary>
		/// <param name="iBracketLength">Length of the bracket</param>
		/// <param name="iBracketHeight">Height of the bracket</param>
		/// <param name="iBracketHeightToe">Bracket height to the toe</param>
		/// <param name="iBracketRadius">Bracket radius</param>
		/// <param name="iBracketHeightHeel">Height of the heel</param>
		/// <param name="iBracketRadiusHeel">Radius of the heel</param>
		/// <param name="iShiftCircularXDir">Horizontal shift of the circular center (optional)</param>
		/// <param name="iShiftCircularYDir">Vertical shift of the circular center (optional)</param>
		/// <returns>Hwhs (distance from heel toe to circular bracket end)</returns>
		public static double CalcdwHeelStiffSoftHeelNoneToeCircular(double iBracketLength, double iBracketHeight, double iBracketHeightToe, double iBracketRadius, double iBracketHeightHeel, double iBracketRadiusHeel, double iShiftCircularXDir = 0, double iShiftCircularYDir = 0)
		{
			// --- CIRCULAR CALCULATION FOR SOFT HEEL ---
			double lDeltaH = Math.Sqrt(Math.Pow(iBracketHeightToe - iBracketLength, 2) + Math.Pow(iBracketHeight - iBracketHeightToe, 2));
			if (lDeltaH < 0)
				return 0;
			// Same chord and centre construction as the conventional-heel circular case. Only the
			// heel reference point differs.
			double paramX = Math.Pow(iBracketRadius, 2) - 0.25 * Math.Pow(lDeltaH, 2);
			if (paramX < 0)
				return 0;

			double paramXSqrt = Math.Sqrt(paramX);

			double xCenterCircular = 0.5 * iBracketLength + 0.5 * iBracketHeightToe +
				paramXSqrt / Math.Sqrt(Math.Pow(iBracketHeight - iBracketHeightToe, 2) + Math.Pow(iBracketLength - iBracketHeightToe, 2)) * (iBracketHeight - iBracketHeightToe);
			if (iShiftCircularXDir > 0)
			{
				if (xCenterCircular >= 0)
					xCenterCircular += iShiftCircularXDir;
				else
					xCenterCircular -= iShiftCircularXDir;
			}

			double yCenterCircular = 0.5 * iBracketHeightToe + 0.5 * iBracketHeight -
				paramXSqrt / Math.Sqrt(Math.Pow(iBracketHeight - iBracketHeightToe, 2) + Math.Pow(iBracketLength - iBracketHeightToe, 2)) * (iBracketHeightToe - iBracketLength);
			if (iShiftCircularYDir > 0)
			{
				if (yCenterCircular >= 0)
					yCenterCircular += iShiftCircularYDir;
				else
					yCenterCircular -= iShiftCircularYDir;
			}

			// Main distance calculation (with soft heel adjustments)
			double lhws = Math.Sqrt(
								Math.Pow(xCenterCircular - iBracketHeightHeel - iBracketRadiusHeel, 2) +
								Math.Pow(yCenterCircular - HEEL_HEIGHT_MULTIPLIER * iBracketRadiusHeel - iBracketHeightHeel, 2)
							) - iBracketRadius - iBracketRadiusHeel;

			if (lhws < 0)
				return 0;

			// --- USE CUSTOM DEVELOPMENT ---
			if (iShiftCircularXDir > 0)
			{
				// checking for sign
				if (iBracketHeight < iBracketHeightHeel)
					return iShiftCircularXDir - iBracketRadiusHeel;

				else
				{
					Vector2Dnet lHeelCenterVector = new Vector2Dnet
					{
						X = xCenterCircular - iBracketHeightHeel - iBracketRadiusHeel,
						Y = yCenterCircular - HEEL_HEIGHT_MULTIPLIER * iBracketRadiusHeel - iBracketHeightHeel
					};
					// The direction is normalised from the soft heel centre, so the projected arc
					// point is measured from that centre rather than from the web.
					lHeelCenterVector /= lHeelCenterVector.Length;

					var lZero = new Vector2Dnet
					{
						X = iBracketHeightHeel + iBracketRadiusHeel,
						Y = HEEL_HEIGHT_MULTIPLIER * iBracketRadiusHeel + iBracketHeightHeel
					};
					double lLx = lZero.X + lHeelCenterVector.X * (lhws + iBracketRadiusHeel);

					// The shift threshold is reduced by the heel height, matching the x offset of
					// the soft heel centre.
					if (lLx < iShiftCircularXDir - iBracketHeightHeel)
					{
						var lDelta = new Vector2Dnet { X = iShiftCircularXDir, Y = iBracketHeight } - lZero;
						return lDelta.Length - iBracketRadiusHeel;
					}

					return lhws;
				}
			}
			return lhws;
		}

		/// <summary>
		/// Calculates the distance in way the aftmost point of the web stiffener heel to the point where the heel extends
		/// the offset of the the top of the support stiffener
		/// </summary>
		/// <para>
		/// Dwg K-307237 Sheet 36
		/// </para>
		/// <param name="iWebStiffenerRadiusHeel">Radius of the heel</param>
		/// <param name="iWebStiffenerHeightHeel">Height of the heel</param>
		/// <param name="iTriBracketBottom">Bottom position of the hybrid tripping bracket</param>
		/// <param name="iTriBracketHeight">Height of the hybrid tripping bracket</param>
		/// <param name="iTriBracketTop">Top position of the hybrid tripping bracket</param>
		/// <returns>dwTrip_bs</returns>
		public static double CalcdwTrippingBracketConventionalHeelNoneToeNoneBracket(double iWebStiffenerRadiusHeel, double iWebStiffenerHeightHeel, double iTriBracketBottom, double iTriBracketHeight, double iTriBracketTop)
		{
			// With no heel radius and no heel height there is no heel, and the full bottom
			// position is the gap.
			if (iWebStiffenerRadiusHeel == 0.0 && iWebStiffenerHeightHeel == 0.0)
				return iTriBracketBottom;
			// A heel height without a radius returns 0.
			if (iWebStiffenerRadiusHeel == 0.0)
				return 0.0;
			// When the bottom is before the top, the nearest bracket point is its foot, and the
			// gap is horizontal.
			if (iTriBracketBottom < iTriBracketTop)
				return iTriBracketBottom - iWebStiffenerRadiusHeel;
			//Continue if iTriBracketBottom > iTriBracketTop
			Vector2Dnet lHeel = new Vector2Dnet(0, iWebStiffenerHeightHeel);
			Vector2Dnet lTop = new Vector2Dnet(iTriBracketBottom, 0);
			Vector2Dnet lDelta = new Vector2Dnet(iTriBracketTop - iTriBracketBottom, iTriBracketHeight);
			// Perpendicular distance from the heel point to the bracket edge line is |cross| /
			// |edge|. For a heel at (0, 10), bottom at (50, 0) and an edge of (−20, 100), cross =
			// (−50)(100) − (10)(−20) = −4800, |edge| ≈ 102, so the distance is about 47, less the
			// heel radius.
			double lDBprimeCrossDeltaB = Vector2Dnet.CrossProduct(lHeel - lTop, lDelta);
			double lLengthDeltaB = lDelta.Length;
			return Math.Abs(lDBprimeCrossDeltaB) / Math.Abs(lLengthDeltaB) - iWebStiffenerRadiusHeel;
		}


		/// <summary>
		/// Calculates the distance in way the aftmost point of the web stiffener heel to the point where the heel extends
		/// the offset of the the top of the support stiffener
		/// </summary>
		/// <para>
		/// Dwg K-307237 Sheet 36
		/// </para>
		/// <param name="iWebStiffenerRadiusHeel">Radius of the heel</param>
		/// <param name="iWebStiffenerHeightHeel">Height of the heel</param>
		/// <param name="iTriBracketBottom">Bottom position of the hybrid tripping bracket</param>
		/// <param name="iTriBracketHeight">Height of the hybrid tripping bracket</param>
		/// <param name="iTriBracketTop">Top position of the hybrid tripping bracket</param>
		/// <returns>dwTrip_bs</returns>
		public static double CalcdwTrippingBracketSoftHeelNoneToeNoneBracket(double iWebStiffenerRadiusHeel, double iWebStiffenerHeightHeel, double iTriBracketBottom, double iTriBracketHeight, double iTriBracketTop)
		{
			if (iWebStiffenerRadiusHeel == 0.0 && iWebStiffenerHeightHeel == 0.0)
				return iTriBracketBottom;
			if (iWebStiffenerRadiusHeel == 0.0)
				return 0.0;
			if (iTriBracketBottom < iTriBracketTop)
				return iTriBracketBottom - 2 * iWebStiffenerRadiusHeel - iWebStiffenerHeightHeel;
			//Continue if iTriBracketBottom > iTriBracketTop
			Vector2Dnet lHeel = new Vector2Dnet(iWebStiffenerHeightHeel + iWebStiffenerRadiusHeel, HEEL_HEIGHT_MULTIPLIER * iWebStiffenerRadiusHeel + iWebStiffenerHeightHeel);
			Vector2Dnet lTop = new Vector2Dnet(iTriBracketBottom, 0);
			Vector2Dnet lDelta = new Vector2Dnet(iTriBracketTop - iTriBracketBottom, iTriBracketHeight);
			double lDBprimeCrossDeltaB = Vector2Dnet.CrossProduct(lHeel - lTop, lDelta);
			double lLengthDeltaB = lDelta.Length;
			double lResult = Math.Abs(lDBprimeCrossDeltaB) / Math.Abs(lLengthDeltaB) - iWebStiffenerRadiusHeel;
			// Written as !(x >= 0) so that a NaN result, for example from a zero-length edge, also
			// returns 0.
			if (!(lResult >= 0.0))
				return 0.0;
			return lResult;
		}

		/// <summary>
		/// Calculates the distance in way the aftmost point of the web stiffener heel to the point where the heel extends
		/// the offset of the the top of the support stiffener
		/// </summary>
		/// <para>
		/// Dwg K-307237 Sheet 36
		/// </para>
		/// <param name="iWebStiffenerRadiusHeel">Radius of the heel</param>
		/// <param name="iWebStiffenerHeightHeel">Height of the heel</param>
		/// <param name="iSoftToeRadius">Bottom position of the hybrid tripping bracket</param>
		/// <param name="iTriBracketBottom">Bottom position of the hybrid tripping bracket</param>
		/// <param name="iSoftToeHeight">Height of tripping bracket</param>
		/// <returns>dwTrip_bs</returns>
		public static double CalcdwTrippingBracketConventionalHeelScallopToeNoneBracket(double iWebStiffenerRadiusHeel, double iWebStiffenerHeightHeel, double iSoftToeRadius, double iTriBracketBottom, double iSoftToeHeight)
		{
			if (iWebStiffenerRadiusHeel == 0.0 && iWebStiffenerHeightHeel == 0.0 && iSoftToeRadius == 0.0)
				return iTriBracketBottom;
			// With no toe radius, the toe acts as a straight edge at the bottom position.
			if (iSoftToeRadius == 0.0)
				return iTriBracketBottom - iWebStiffenerRadiusHeel;
			// A heel at or above the top of the toe arc sees only the horizontal gap past the toe
			// radius.
			if (iWebStiffenerHeightHeel >= iSoftToeRadius + iSoftToeHeight)
				return iTriBracketBottom - iSoftToeRadius - iWebStiffenerRadiusHeel;
			//Continue if the diff is positive
			double lResult = Math.Sqrt(Math.Pow(iTriBracketBottom, 2) + Math.Pow(iSoftToeRadius + iSoftToeHeight - iWebStiffenerHeightHeel, 2)) - iSoftToeRadius - iWebStiffenerRadiusHeel;
			// The negated comparison also maps NaN to 0.
			if (!(lResult >= 0.0))
				return 0.0;
			return lResult;
		}

		/// <summary>
		/// Calculates the distance in way the aftmost point of the web stiffener heel to the point where the heel extends
		/// the offset of the the top of the support stiffener
		/// </summary>
		/// <para>
		/// Dwg K-307237 Sheet 36
		/// </para>
		/// <param name="iWebStiffenerRadiusHeel">Radius of the heel</param>
		/// <param name="iWebStiffenerHeightHeel">Height of the heel</param>
		/// <param name="iSoftToeRadius">Bottom position of the hybrid tripping bracket</param>
		/// <param name="iTriBracketBottom">Bottom position of the hybrid tripping bracket</param>
		/// <param name="iSoftToeHeight">Height of tripping bracket</param>
		/// <returns>dwTrip_bs</returns>
		public static double CalcdwTrippingBracketSoftHeelScallopNoneBracket(double iWebStiffenerRadiusHeel, double iWebStiffenerHeightHeel, double iSoftToeRadius, double iTriBracketBottom, double iSoftToeHeight)
		{
			if (iWebStiffenerRadiusHeel == 0.0 && iWebStiffenerHeightHeel == 0.0 && iSoftToeRadius == 0.0)
				return iTriBracketBottom;
			if (iSoftToeRadius == 0.0)
				return iTriBracketBottom - iWebStiffenerRadiusHeel;
			if (iWebStiffenerHeightHeel >= iSoftToeRadius + iSoftToeHeight)
				return iTriBracketBottom - iSoftToeRadius - iWebStiffenerRadiusHeel;
			//Continue if the diff is positive
			double lResult = Math.Sqrt(Math.Pow(iTriBracketBottom - iWebStiffenerRadiusHeel - iWebStiffenerHeightHeel, 2) +
								Math.Pow(iSoftToeRadius + iSoftToeHeight - HEEL_HEIGHT_MULTIPLIER * iWebStiffenerRadiusHeel - iWebStiffenerHeightHeel, 2)) -
								iWebStiffenerRadiusHeel - iSoftToeRadius;
			if (!(lResult >= 0.0))
				return 0.0;
			return lResult;
		}

		/// <summary>
		/// Calculates the distance in way the aftmost point of the web stiffener heel to the point where the heel extends
		/// the offset of the the top of the support stiffener
		/// </summary>
		/// <para>
		/// Dwg K-307237 Sheet 32
		/// </para>
		/// <param name="iSuppStiffHeight">Height of the support stiffener</param>
		/// <param name="iWebStiffenerRadiusHeel">Radius of the heel</param>
		/// <param name="iBracketHeight">Height of the bracket</param>
		/// <param name="iWebStiffenerHeightHeel">Height of the heel</param>
		/// <param name="iBracketLength">Length of bracket</param>
		/// <param name="iBracketHeightToe">Bracket height toe</param>
		/// <returns>dwHsSFWS</returns>
		public static double CalcdwHeelStiffConventionalNoneToeTriangularBracket(double iSuppStiffHeight, double iWebStiffenerRadiusHeel, double iBracketHeight, double iWebStiffenerHeightHeel, double iBracketLength, double iBracketHeightToe)
		{
			// Any zero among support height, heel radius or bracket height returns 0.
			if (iSuppStiffHeight == 0.0 || iWebStiffenerRadiusHeel == 0.0 || iBracketHeight == 0.0)
				return 0.0;
			// A bracket lower than the heel cannot be reached diagonally, so the straight gap is
			// used.
			if (iBracketHeight < iWebStiffenerHeightHeel)
				return iSuppStiffHeight - iWebStiffenerRadiusHeel;
			Vector2Dnet lHeel = new Vector2Dnet(0, iWebStiffenerHeightHeel);
			Vector2Dnet lB = new Vector2Dnet(iSuppStiffHeight + iBracketLength, iBracketHeightToe);
			// Direction of the triangular bracket edge from its toe point B.
			Vector2Dnet lDeltaB = new Vector2Dnet(iBracketHeightToe - iBracketLength, iBracketHeight - iBracketHeightToe);
			double lHBprimeCrossDeltaB = Vector2Dnet.CrossProduct(lHeel - lB, lDeltaB);
			double lLengthDeltaB = lDeltaB.Length;
			// Perpendicular distance from the heel to the bracket edge line, minus the heel
			// radius. A negative value falls through to 0.
			double lResult = Math.Abs(lHBprimeCrossDeltaB) / Math.Abs(lLengthDeltaB) - iWebStiffenerRadiusHeel;
			if (lResult >= 0.0)
			{
				if (iBracketHeight < iWebStiffenerHeightHeel)
					return iSuppStiffHeight - iWebStiffenerRadiusHeel;
				//Continue to project
				Vector2Dnet lMVector = new Vector2Dnet
				{
					X = lDeltaB.Y,
					Y = -lDeltaB.X
				};
				lMVector /= lMVector.Length;
				// If the foot of the perpendicular lands before the support stiffener, the closest
				// real point is the bracket corner at (support height, bracket height).
				if (lHeel.X + lMVector.X * (lResult + iWebStiffenerRadiusHeel) < iSuppStiffHeight)
				{
					Vector2Dnet lP = new Vector2Dnet()
					{
						X = iSuppStiffHeight,
						Y = iBracketHeight
					};
					var lDelta = lP - new Vector2Dnet() { X = 0, Y = iWebStiffenerHeightHeel };
					var lDeltaLength = lDelta.Length;
					return lDeltaLength - iWebStiffenerRadiusHeel;
				}
				return lResult;
			}
			return 0.0;
		}

		/// <summary>
		/// Calculates the distance in way the aftmost point of the web stiffener heel to the point where the heel extends
		/// the offset of the the top of the support stiffener
		/// </summary>
		/// <para>
		/// Dwg K-307237 Sheet 32
		/// </para>
		/// <param name="iSuppStiffHeight">Height of the support stiffener</param>
		/// <param name="iWebStiffenerRadiusHeel">Radius of the heel</param>
		/// <param name="iBracketHeight">Height of the bracket</param>
		/// <param name="iWebStiffenerHeightHeel">Height of the heel</param>
		/// <param name="iBracketLength">Length of bracket</param>
		/// <param name="iBracketHeightToe">Bracket height toe</param>
		/// <returns>dwHsSFWS</returns>
		public static double CalcdwHeelStiffSoftHeelNoneToeTriangularBracket(double iSuppStiffHeight, double iWebStiffenerRadiusHeel, double iBracketHeight, double iWebStiffenerHeightHeel, double iBracketLength, double iBracketHeightToe)
		{
			if (iSuppStiffHeight == 0.0 || iWebStiffenerRadiusHeel == 0.0 || iBracketHeight == 0.0)
				return 0.0;
			if (iBracketHeight < iWebStiffenerHeightHeel)
				return iSuppStiffHeight - 2 * iWebStiffenerRadiusHeel - iWebStiffenerHeightHeel;
			Vector2Dnet lHeel = new Vector2Dnet(iWebStiffenerHeightHeel + iWebStiffenerRadiusHeel, HEEL_HEIGHT_MULTIPLIER * iWebStiffenerRadiusHeel + iWebStiffenerHeightHeel);
			Vector2Dnet lB = new Vector2Dnet(iSuppStiffHeight + iBracketLength, iBracketHeightToe);
			Vector2Dnet lDeltaB = new Vector2Dnet(iBracketHeightToe - iBracketLength, iBracketHeight - iBracketHeightToe);
			double lHBprimeCrossDeltaB = Vector2Dnet.CrossProduct(lHeel - lB, lDeltaB);
			double lLengthDeltaB = lDeltaB.Length;
			double lResult = Math.Abs(lHBprimeCrossDeltaB) / Math.Abs(lLengthDeltaB) - iWebStiffenerRadiusHeel;
			if (lResult >= 0.0)
			{
				if (iBracketHeight < iWebStiffenerHeightHeel)
					return iSuppStiffHeight - iWebStiffenerRadiusHeel;
				//Continue to project
				Vector2Dnet lMVector = new Vector2Dnet
				{
					X = lDeltaB.Y,
					Y = -lDeltaB.X
				};
				lMVector /= lMVector.Length;
				// The threshold is reduced by the heel height, matching the shifted soft heel
				// centre.
				if (lHeel.X + lMVector.X * (lResult + iWebStiffenerRadiusHeel) < iSuppStiffHeight - iWebStiffenerHeightHeel)
				{
					Vector2Dnet lP = new Vector2Dnet()
					{
						X = iSuppStiffHeight,
						Y = iBracketHeight
					};
					var lDelta = lP - new Vector2Dnet() { X = iWebStiffenerHeightHeel + iWebStiffenerRadiusHeel, Y = HEEL_HEIGHT_MULTIPLIER * iWebStiffenerRadiusHeel + iWebStiffenerHeightHeel };
					var lDeltaLength = lDelta.Length;
					return lDeltaLength - iWebStiffenerRadiusHeel;
				}
				return lResult;
			}
			return 0.0;
		}

		/// <summary>
		/// Figure out the type of endConnection based on the attributes in the endConnection object and the attached brackets
		/// </summary>
		/// <param name="ec">endConnection object to calculate the type of</param>
		/// <returns>The type of the endconnection based on structural attributes</returns>
		public static EndConTypes FindEndConType(ShipDataDS.CEndConnectionsRow ec)
		{
			// The collar plate takes priority over every other attribute. A null flag counts as no
			// collar.
			if (!ec.IsmHasCollarPlateNull() && ec.mHasCollarPlate)
				return TypeOfEndConnection_Collar(ec);

			// A null support stiffener is classed the same as NOWEBSTIFF, giving ID32.
			if (!ec.IsmSupportStiffenerNull())
			{
				switch ((ShipDataDS.ESuppStiffener)ec.mSupportStiffener)
				{
					case ShipDataDS.ESuppStiffener.NOWEBSTIFF:

						return EndConTypes.ID32;

					case ShipDataDS.ESuppStiffener.SUPPWEBSTIFFAFT:

						return TypeOfEndConnection_SuppWebStiffAft(ec);

					case ShipDataDS.ESuppStiffener.SUPPWEBSTIFFFWD:

						return TypeOfEndConnection_SuppWebStiffFwd(ec);

					case ShipDataDS.ESuppStiffener.TRIBRACKETAFT:

						return TypeOfEndConnection_TriBracketAft(ec);

					case ShipDataDS.ESuppStiffener.TRIBRACKETFWD:

						return TypeOfEndConnection_TriBracketFwd(ec);

					default:

						// Support stiffener codes outside the five handled values give Unknown.
						return EndConTypes.Unknown;
				}
			}
			else
			{
				return EndConTypes.ID32;
			}
		}

		/// <summary>
		/// Only reached with a collar. Within each stiffener case, a soft toe is tested before the
		/// bracket or scallop, so a connection having both gets the soft-toe type.
		/// </summary>
		private static EndConTypes TypeOfEndConnection_Collar(ShipDataDS.CEndConnectionsRow ec)
		{
			if (!ec.mHasCollarPlate)
				return EndConTypes.Unknown;

			// A null support stiffener is classed the same as NOWEBSTIFF, giving ID31.
			if (ec.IsmSupportStiffenerNull())
				return EndConTypes.ID31;
			switch ((ShipDataDS.ESuppStiffener)ec.mSupportStiffener)
			{
				case ShipDataDS.ESuppStiffener.NOWEBSTIFF:

					return EndConTypes.ID31;

				case ShipDataDS.ESuppStiffener.SUPPWEBSTIFFAFT:
					if (ec.HasSoftToe)
						return EndConTypes.ID26;
					if (ec.HasBracketAft)
						return EndConTypes.ID27;

					return EndConTypes.ID25;

				case ShipDataDS.ESuppStiffener.SUPPWEBSTIFFFWD:
					if (ec.HasSoftToe)
						return EndConTypes.ID26F;
					if (ec.HasBracketFwd)
						return EndConTypes.ID27F;

					return EndConTypes.ID25F;

				case ShipDataDS.ESuppStiffener.TRIBRACKETAFT:
					if (ec.HasSoftToe)
						return EndConTypes.ID29;
					if (ec.HasScallop)
						return EndConTypes.ID30;

					return EndConTypes.ID28;

				case ShipDataDS.ESuppStiffener.TRIBRACKETFWD:
					if (ec.HasSoftToe)
						return EndConTypes.ID29F;
					if (ec.HasScallop)
						return EndConTypes.ID30F;

					return EndConTypes.ID28F;

				default:

					return EndConTypes.Unknown;
			}
		}

		/// <summary>
		/// Bracket type codes 0, 1 and 2 are each handled in set pairs. Heel type accepts only 0
		/// and 1, and any other value gives Unknown.
		/// </summary>
		private static EndConTypes TypeOfEndConnection_SuppWebStiffAft(ShipDataDS.CEndConnectionsRow ec)
		{
			// With no bracket on either side, the soft toe and then the heel type decide between
			// ID1 and ID4.
			if (ec.mBracketTypeAft == 0 && ec.mBracketTypeFwd == 0)
			{
				if (ec.HasSoftToe)
				{
					// Soft Toe, No Scallop, Straight Web
					if (ec.mHeelType == 0)
						return EndConTypes.ID3;

					// Soft Toe, No Scallop, Holed Web
					if (ec.mHeelType == 1)
						return EndConTypes.ID4;

					return EndConTypes.Unknown;
				}
				else
				{
					// No Soft Toe, No Scallop, Straight Web
					if (ec.mHeelType == 0)
						return EndConTypes.ID1;

					// No Soft Toe, No Scallop, Holed Web
					if (ec.mHeelType == 1)
						return EndConTypes.ID2;

					return EndConTypes.Unknown;
				}
			}

			// Conventional Aft, Conventional Forward
			if (ec.mBracketTypeAft == 0 && ec.mBracketTypeFwd == 2)
			{
				if (ec.HasSoftToe)
					return EndConTypes.ID5;

				return EndConTypes.ID9;
			}

			// Conventional Aft, Hybrid Forward
			if (ec.mBracketTypeAft == 0 && ec.mBracketTypeFwd == 1)
			{
				if (ec.HasSoftToe)
					return EndConTypes.ID11;

				return EndConTypes.ID10;
			}

			// Conventional Fwd, Conventional Aft
			if (ec.mBracketTypeAft == 2 && ec.mBracketTypeFwd == 0)
			{
				return EndConTypes.Unknown;
			}

			// Hybrid Aft, Conventional Forward
			if (ec.mBracketTypeAft == 1 && ec.mBracketTypeFwd == 0)
			{
				// Hybrid Aft, Conventional Forward, Straight
				if (ec.mHeelType == 0)
					return EndConTypes.ID7;

				// Hybrid Aft, Conventional Forward, Holed
				if (ec.mHeelType == 1)
					return EndConTypes.ID6;
				
				return EndConTypes.Unknown;
			}

			// Hybrid Aft, Hybrid Forward
			if (ec.mBracketTypeAft == 1 && ec.mBracketTypeFwd == 1)
			{
				return EndConTypes.ID8;
			}

			// Hybrid Aft, Conventional Forward
			if (ec.mBracketTypeAft == 1 && ec.mBracketTypeFwd == 2)
			{
				return EndConTypes.ID12;
			}
			return EndConTypes.Unknown;
		}
		
		/// <summary>
		/// Mirror of the aft method with the roles of the aft and fwd codes swapped, giving the
		/// F-suffixed types.
		/// </summary>
		private static EndConTypes TypeOfEndConnection_SuppWebStiffFwd(ShipDataDS.CEndConnectionsRow ec)
		{
			if (ec.mBracketTypeFwd == 0 && ec.mBracketTypeAft == 0)
			{
				if (ec.HasSoftToe)
				{
					// Soft Toe, No Scallop, Straight Web
					if (ec.mHeelType == 0)
						return EndConTypes.ID3F;

					// Soft Toe, No Scallop, Holed Web
					if (ec.mHeelType == 1)
						return EndConTypes.ID4F;

					return EndConTypes.Unknown;
				}
				else
				{
					// No Soft Toe, No Scallop, Straight Web
					if (ec.mHeelType == 0)
						return EndConTypes.ID1F;

					// No Soft Toe, No Scallop, Holed Web
					if (ec.mHeelType == 1)
						return EndConTypes.ID2F;

					return EndConTypes.Unknown;
				}
			}

			// Conventional Fwd, Conventional Aft
			if (ec.mBracketTypeFwd == 0 && ec.mBracketTypeAft == 2)
			{
				if (ec.HasSoftToe)
					return EndConTypes.ID5F;

				return EndConTypes.ID9F;
			}

			// Conventional Fwd, Hybrid Aft
			if (ec.mBracketTypeFwd == 0 && ec.mBracketTypeAft == 1)
			{
				if (ec.HasSoftToe)
					return EndConTypes.ID11F;

				return EndConTypes.ID10F;
			}

			// Conventional Aft, Conventional Fwd
			if (ec.mBracketTypeFwd == 2 && ec.mBracketTypeAft == 0)
			{
				return EndConTypes.Unknown;
			}

			// Hybrid Fwd, Conventional Aft
			if (ec.mBracketTypeFwd == 1 && ec.mBracketTypeAft == 0)
			{
				// Hybrid Fwd, Conventional Aft, Straight
				if (ec.mHeelType == 0)
					return EndConTypes.ID7F;

				// Hybrid Fwd, Conventional Aft, Holed
				if (ec.mHeelType == 1)
					return EndConTypes.ID6F;

				return EndConTypes.Unknown;
			}

			// Hybrid Fwd, Hybrid Aft
			if (ec.mBracketTypeFwd == 1 && ec.mBracketTypeAft == 1)
			{
				return EndConTypes.ID8F;
			}

			// Hybrid Fwd, Conventional Aft
			if (ec.mBracketTypeFwd == 1 && ec.mBracketTypeAft == 2)
			{
				return EndConTypes.ID12F;
			}
			return EndConTypes.Unknown;
		}

		private static EndConTypes TypeOfEndConnection_TriBracketAft(ShipDataDS.CEndConnectionsRow ec)
		{
			// A tripping bracket aft allows no aft bracket code. Any non-zero value is Unknown, so
			// the remaining branches depend only on the fwd code.
			if (ec.mBracketTypeAft != 0)
				return EndConTypes.Unknown;

			if (ec.mBracketTypeFwd == 0 && ec.mBracketTypeAft == 0)
			{
				if (ec.HasSoftToe)
				{
					// Soft Toe, No Scallop, Straight Web
					if (ec.mHeelType == 0)
						return EndConTypes.ID17;

					// Soft Toe, No Scallop, Holed Web
					if (ec.mHeelType == 1)
						return EndConTypes.ID18;

					return EndConTypes.Unknown;
				}
				// The scallop is tested only after the soft toe, so the soft toe wins when both
				// are set.
				if (ec.HasScallop)
				{
					// Scalloped Toe, Straight Web
					if (ec.mHeelType == 0)
						return EndConTypes.ID21;

					// Scalloped Toe, Holed Web
					if (ec.mHeelType == 1)
						return EndConTypes.ID22;

					return EndConTypes.Unknown;
				}
				else
				{
					// No Soft Toe, No Scallop, Straight Web
					if (ec.mHeelType == 0)
						return EndConTypes.ID13;

					// No Soft Toe, No Scallop, Holed Web
					if (ec.mHeelType == 1)
						return EndConTypes.ID14;

					return EndConTypes.Unknown;
				}
			}

			if (ec.mBracketTypeFwd == 1)
			{
				if (ec.HasSoftToe)
					return EndConTypes.ID20;
				if (ec.HasScallop)
					return EndConTypes.ID24;

				return EndConTypes.ID15;
			}
			if (ec.mBracketTypeFwd == 2)
			{
				if (ec.HasSoftToe)
					return EndConTypes.ID19;
				if (ec.HasScallop)
					return EndConTypes.ID23;

				return EndConTypes.ID16;
			}

			return EndConTypes.Unknown;
		}

		private static EndConTypes TypeOfEndConnection_TriBracketFwd(ShipDataDS.CEndConnectionsRow ec)
		{
			// Mirror of the aft tripping bracket method: a non-zero fwd code is Unknown, and the
			// aft code selects the type.
			if (ec.mBracketTypeFwd != 0)
				return EndConTypes.Unknown;

			if (ec.mBracketTypeFwd == 0 && ec.mBracketTypeAft == 0)
			{
				if (ec.HasSoftToe)
				{
					// Soft Toe, No Scallop, Straight Web
					if (ec.mHeelType == 0)
						return EndConTypes.ID17F;

					// Soft Toe, No Scallop, Holed Web
					if (ec.mHeelType == 1)
						return EndConTypes.ID18F;

					return EndConTypes.Unknown;
				}
				if (ec.HasScallop)
				{
					// Scalloped Toe, Straight Web
					if (ec.mHeelType == 0)
						return EndConTypes.ID21F;

					// Scalloped Toe, Holed Web
					if (ec.mHeelType == 1)
						return EndConTypes.ID22F;

					return EndConTypes.Unknown;
				}
				else
				{
					// No Soft Toe, No Scallop, Straight Web
					if (ec.mHeelType == 0)
						return EndConTypes.ID13F;

					// No Soft Toe, No Scallop, Holed Web
					if (ec.mHeelType == 1)
						return EndConTypes.ID14F;

					return EndConTypes.Unknown;
				}
			}

			if (ec.mBracketTypeAft == 1)
			{
				if (ec.HasSoftToe)
					return EndConTypes.ID20F;
				if (ec.HasScallop)
					return EndConTypes.ID24F;

				return EndConTypes.ID15F;
			}
			if (ec.mBracketTypeAft == 2)
			{
				if (ec.HasSoftToe)
					return EndConTypes.ID19F;
				if (ec.HasScallop)
					return EndConTypes.ID23F;
				return EndConTypes.ID16F;
			}

			return EndConTypes.Unknown;
		}
	}
}
