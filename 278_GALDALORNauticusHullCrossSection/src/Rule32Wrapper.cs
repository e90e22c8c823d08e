/*
 * Material factors and panel-classification rules for the cross-section. r_f1 and r_kMat look up a
 * factor from a yield stress through small tables and the shared linint interpolator. Below 235
 * they use a direct ratio instead. panel_type matches a panel code against position and girder
 * codes, and the two region checks are built from it.
 */
using System;

using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	public class Rule32Wrapper
	{
		/// <summary>
		/// For yield stresses below 235 the factor is sigmaf/235, so 200 gives about 0.851. From
		/// 235 up, the table is interpolated: 300 lies between 265 (1.08) and 315 (1.28), giving
		/// 1.08 + 0.20·35/50 = 1.22. Values above 460 stay at 1.61.
		/// </summary>
		public static double r_f1(double sigmaf)
		{
			double ans;
			double[] matl = new double[8];
			double[] val = new double[8];
			matl[0] = 235; val[0] = 1;
			matl[1] = 240; val[1] = 1;
			matl[2] = 265; val[2] = 1.08;
			matl[3] = 315; val[3] = 1.28;
			matl[4] = 335; val[4] = 1.35;
			matl[5] = 355; val[5] = 1.39;
			matl[6] = 390; val[6] = 1.47;
			matl[7] = 460; val[7] = 1.61;
			if (sigmaf < 235.0) {
				ans = sigmaf / 235.0;
			} else {
				ans = linint(sigmaf, 8, matl, val);
			}
			return ans;
		}
		/// <summary>
		/// Piecewise-linear lookup over np points, where x must be ascending. It returns 0 when np
		/// &lt; 1, and clamps to the first or last y value outside the range.
		/// </summary>
		private static double linint(double xval, int np, double[] x, double[] y) {
		int i = 0;
		double yvalue = 0.0;
		if (np < 1) {
			return yvalue;
		}
		if (xval <= x[0]) {
			yvalue = y[0];
		} else if (xval >= x[np-1]) {
			yvalue = y[np-1];
		} else {
			// Because xval > x[0] here, i ends at 1 or more, so i−1 is a valid index; i stops at
			// the first x[i] ≥ xval.
			while (xval > x[i] && i < np - 1) {
				i++;
			}
			// If two table points share the same x, the lower y is returned instead of dividing by
			// zero.
			if (System.Math.Abs(x[i]-x[i-1]) < 0.0000000001) {
				yvalue = y[i-1];
			} else {
				yvalue = y[i-1]+(y[i]-y[i-1])/(x[i]-x[i-1])*(xval-x[i-1]);
			}
		}
		return yvalue;
	}

		/// <summary>
		/// Category 30 uses the seven-point table and categories 40 and 50 use the five-point one;
		/// any other category gives 1.0. As an example, 340 in category 30 gives 0.74 − 0.02·5/20 =
		/// 0.735, and in category 40 it gives 0.78 − 0.06·25/40 = 0.7425.
		/// </summary>
		public static double r_kMat(int ruleCategory, double sigmaf) {
			double sigfl, kfac;
			double[] matl = new double[7];
			double[] k = new double[7];
			// A yield stress below 0.1 counts as unset and is treated as 235, which gives a factor
			// of 1.0.
			if (sigmaf < 0.1) {
				sigfl = 235.0;
			} else {
				sigfl = sigmaf;
			}
			if (ruleCategory == 30) {		// Based on buckling
				matl[0] = 235.0; 	k[0] = 1.00;
				matl[1] = 265.0;	k[1] = 0.93;
				matl[2] = 315.0;	k[2] = 0.78;
				matl[3] = 335.0;	k[3] = 0.74;
				matl[4] = 355.0;	k[4] = 0.72;
				matl[5] = 390.0;	k[5] = 0.68;
				matl[6] = 460.0;	k[6] = 0.62;
				// Below 235 the factor rises as 235/sigfl, so 200 gives 1.175.
				if (sigfl < 235.0) {
					kfac = 235.0 / sigfl;
				} else {
					kfac = linint(sigfl, 7, matl, k);
				}
			} else if (ruleCategory == 40 || ruleCategory == 50) {
				// Based on Buckling or Fatigue
				matl[0] = 235.0;	k[0] = 1.00;
				matl[1] = 315.0;	k[1] = 0.78;
				matl[2] = 355.0;	k[2] = 0.72;
				matl[3] = 390.0;	k[3] = 0.68;
				matl[4] = 460.0;	k[4] = 0.62;
				if (sigfl < 235.0) {
					kfac = 235.0 / sigfl;
				} else {
					kfac = linint(sigfl, 5, matl, k);
				}
			} else {
				kfac = 1.0;
			}
			return kfac;
		}

		/// <summary>
		/// A panel value matches when it equals the position or girder code itself, or the negative
		/// code of that code's group. For example, −107 matches positions 107, 113, 117 and the
		/// others in that case group. The result is 1 for a match and 0 otherwise.
		/// </summary>
		public static int panel_type(int panel, int position, int girder, int element) {
			bool planeMatches = false;
			bool girderMatches = false;
			bool panelMatches = false;
			switch (position) {
				case  101:
				case  102:
				case  103:
				case  104:  {
										if (panel == position || panel == -102
											|| panel == -103 || panel == -101) {
											planeMatches = true;
										}
										break;
								}

				case  110:  {
										if (panel == position || panel == -110) {
											planeMatches = true;
										}
										break;
								}
				case  105:
				case  106:
				case  139: {
										if (panel == position || panel == -105) {
											planeMatches = true;
										}
										break;
								}

				case  107:
				case  113:
				case  117:
				case  118:
				case  119:
				case  120:
				case  121:
				case  122:
				case  136:
				case  137:
				case  141:
				case  142:
				case  143:
				case  144:
				case  153:   {
										if (panel == position || panel == -107) {
											planeMatches = true;
										}
										break;
								}

				case  146:
				case  147:  {
										if (panel == position || panel == -146) {
											planeMatches = true;
										}
										break;
								}
				case  123:
				case  124:   {
										if (panel == position || panel == -123) {
											planeMatches = true;
										}
										break;
								}
				case  108:
				case  109:
				case  111:
				case  112:
				case  114:
				case  125:
				case  126:
				case  129:
				case  131:
				case  134:
				case  145: {
										if (panel == position || panel == -108) {
											planeMatches = true;
										}
										break;
								}

				case  115:
				case  116:
				case  127:
				case  128:
				case  130:
				case  132:
				case  133:
				case  135:
				case  138:
				case  140: {
										if (panel == position || panel == -115)
											planeMatches = true;
										break;
								}

				default:break;
			} //Close switch
			switch (girder) {
				case 201:
				case 205:
				case 206:
				case 212: {
										if (panel == girder || panel == -201) {
  										girderMatches = true;
										}
										break;
								}
				case 202:
				case 203:
				case 204:
				case 207:
				case 208: {
										if (panel == girder || panel == -202) {
  										girderMatches = true;
										}
										break;
								}
				case 209:
				case 210:
				case 211: {
										if (panel == girder || panel == -209) {
  										girderMatches = true;
										}
										break;
								}
				default: break;
			} //close switch (girder)

			// A position match counts only when no girder is given (girder 0). A girder match
			// counts whatever the position is. For example, panel_type(−101, 103, 0, 0) is 1, but
			// with girder 201 it is 0.
			if (((planeMatches) && (girder == 0)) || (girderMatches)) {
				panelMatches = true;
			}
			// Element 309 is always excluded, even after a match.
			if (element == 309){
				panelMatches = false;
			}
			return panelMatches == true ? 1 : 0;
		}

		/// <summary>
		/// The first test is true for positions 101 to 104. The second is true only for position
		/// 110, so the result is 1 for exactly those five positions.
		/// </summary>
		public static int isInJTPBottomRegion(int POS)
		{
			int result = 0;
			if (panel_type(-101, POS, 0, 0) == 1)
			{
				result = 1;
			}
			else if (panel_type(110, POS, 0, 0) == 1)
			{
				result = 1;
			}
			else
			{
				result = 0;
			};

			return result;
		}

		/// <summary>
		/// Only position 107 counts as the deck region here.
		/// </summary>
		public static int isInJTPDeckRegion(int POS)
		{
			int result = 0;
			if (POS == 107)
			{
				result = 1;
			}
			else
			{
				result = 0;
			};
			return result;
		}

	}
}
