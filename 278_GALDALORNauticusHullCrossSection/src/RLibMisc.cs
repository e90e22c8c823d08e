/*
 * Static helpers that classify cross-section elements by the numeric values of their position,
 * girder and element enums, and that normalise angles.
 */
using System;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	public class RLibMisc
	{
		public static bool isInOuterShell(MEnumLevel1 POS) {
			bool isOuter = false;
			if (((int)POS >= 101 && (int)POS <= 107) || (int)POS == 160) {
				isOuter = true;
			}
			return isOuter;
		}
		/// <summary>
		/// Brings an angle into [0, f). f is 2π when the mode character is 'r' or 'R', and 360 for
		/// any other character. For example, 370 in degrees becomes 10, and −30 becomes 330.
		/// </summary>
		public static double uniqueAngle(char angModeParam, double angle) {
			String angMode = angModeParam.ToString();
			double a = angle;
			double f;
			if (angMode.ToUpper() == "R") {
				f = MConst.TWOPI;
			} else {
				f = 360.0;
			}

			while (a >= f) {
				a -= f;
			}
			while (a < 0.000000000000000) {
				a += f;
			}
			return a;
		}

		/// <summary>
		/// Returns true only when the position is in the listed set, the girder value is 0, 201,
		/// 205 or 206, and the element is not STRUT. Every other combination returns false.
		/// </summary>
		public static bool long_panel(MEnumLevel1 position, MEnumLevel2 girder, MEnumLevel3Element element) {
			bool longp = false;
			switch ((int)position)
			{
				case 101:
				case 102:
				case 103:
				case 104:
				case 105:
				case 106:
				case 107:
				case 108:
				case 109:
				case 110:
				case 111:
				case 112:
				case 113:
				case 114:
				case 117:
				case 118:
				case 119:
				case 120:
				case 121:
				case 122:
				case 123:
				case 125:
				case 126:
				case 129:
				case 131:
				case 134:
				case 136:
				case 137:
				case 139:
				case 141:
				case 142:
				case 143:
				case 144:
				case 145:
				case 146:
				case 147:
				case 153:
				case 160:
					switch ((int)girder)
					{
						case 0:
						case 201:
						case 205:
						case 206:
							if (element != MEnumLevel3Element.STRUT) {
							  longp = true;
							}
							break;
					}
					break;
			}
			return longp;
		}

	}
}
