/*
 * Extends RudderData with the rudder section geometry step and with heel pintle, heel bearing and
 * pintle/coupling/hub properties. SecCalc reads the outline points from GeometryRudderList and
 * picks out the four points marked Corner. From them it derives mean heights and breadth, then
 * calls CalcArea over y limits for the rudder. For rudder types 2 and 3 with horn points, it also
 * calls CalcArea for the horn below and above the lowest horn y, and finally Bal_len gives the
 * balance values. Results go back through caller-supplied arrays of fixed length, with errors
 * logged to messageLog and a status code. The material list methods turn the material properties
 * into formatted rows stored under fixed keys in a caller's dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
	public partial class RudderData : GenericDataBaseModel
	{
		/// <summary>
		///     Calculates the area, cg and balance of the rudder and calculates the balance moment.
		/// </summary>
		/// <param name="oArea">Table of areas.</param>
		/// <param name="oHeights">Table of heights.</param>
		/// <param name="oBreadths">Table of breadths.</param>
		/// <param name="oCgs">Table of cgs.</param>
		/// <param name="oZb">Zb [m].</param>
		/// <param name="oBalr">Balance ratio.</param>
		/// <param name="oBdr">Balance ratio.</param>
		/// <param name="oIstat">Status.</param>
		/// <param name="oErrList">List of errors.</param>
		public void SecCalc(ref double[] oArea, ref double[] oHeights, ref double[] oBreadths, ref double[] oCgs, out double oZb, out double oBalr, out double oBdr, out long oIstat,
			out string oErrList)
		{
			// Holds the four corners once they are ordered by height and x; -1 until set.
			var ktrP = new int[4]
			{
				-1, -1, -1, -1
			};
			// Indices of the first four points flagged Corner, in list order.
			int[] ktrC =
			{
				-1, -1, -1, -1
			};
			int l; // P for search of parameter
			int j; // ind of multiple points
			int k = 0;
			int p = 0;
			int i;
			double miy, may;
			double aream, areapm;
			double icg, it1, it2, icm;
			double xpt1, ypt1;
			const double undef = 1.0E+99;
			oZb = oBalr = oBdr = 0.0;
			oErrList = "";
			oIstat = 0;
			miy = 1.0E-7;
			// Each output array must have exactly the length SecCalc fills: 10 areas, 8 heights, 3
			// breadths and 6 cgs. Any mismatch gives status -999 and returns before any array is
			// touched.
			if (oArea.Length != 10)
			{
				oIstat = -999;
			}

			if (oHeights.Length != 8)
			{
				oIstat = -999;
			}

			if (oBreadths.Length != 3)
			{
				oIstat = -999;
			}

			if (oCgs.Length != 6)
			{
				oIstat = -999;
			}

			if (oIstat == -999)
			{
				return;
			}

			// Clearing happens only after the length checks pass. Entries that a later error
			// return leaves unfilled stay zero.
			Array.Clear(oArea, 0, 10);
			Array.Clear(oHeights, 0, 8);
			Array.Clear(oBreadths, 0, 3);
			Array.Clear(oCgs, 0, 6);
			// The widest possible y limits, passed to the rudder CalcArea calls below.
			miy = -undef;
			may = undef;
			// Rudder geometry calc
			k = GeometryRudderList.Count;
			// Fewer than three points cannot enclose an area, so status 2 and "Points" are
			// returned.
			if (k <= 2)
			{
				messageLog.AddError("ERROR", "GeometryRudderList");
				messageLog.AddError("ERROR", "RA");
				oErrList = "Points";
				oIstat = 2;
				return;
			}

			var x = new double[k];
			var y = new double[k];
			// Coordinates are taken in millimetres. p counts every Corner point but only the first
			// four are stored, so five flagged corners still fail the check below.
			for (p = 0, i = 0; i < k; i++)
			{
				x[i] = GeometryRudderList[i].RudderX.ValueInMillimeter;
				y[i] = GeometryRudderList[i].RudderY.ValueInMillimeter;
				if (GeometryRudderList[i].Corner.Value)
				{
					p = p + 1;
					if (p <= 4)
					{
						ktrC[p - 1] = i;
					}
				}
			}

			if (p != 4)
			{
				messageLog.AddError("ERROR", "Corner");
				oErrList = "Corner";
				oIstat = 2;
				return;
			}

			// Search for minimum
			l = ktrC[0];
			// First pass: l ends at the lowest corner and j at the highest. Strict comparisons
			// keep the earlier corner on ties.
			j = ktrC[0];
			for (i = 0; i < p; i++)
			{
				if (y[ktrC[i]] < y[l])
				{
					l = ktrC[i];
				}

				if (y[ktrC[i]] > y[j])
				{
					j = ktrC[i];
				}
			}

			ktrP[0] = l; // LE-Low
			ktrP[2] = j;
			// Search for maximum points
			l = ktrP[2];
			j = ktrP[0];
			for (i = 0; i < p; i++)
			{
				if (y[ktrC[i]] <= y[l] && ktrC[i] != ktrP[0])
				{
					l = ktrC[i];
				}

				if (y[ktrC[i]] >= y[j] && ktrC[i] != ktrP[2])
				{
					j = ktrC[i];
				}
			}

			ktrP[1] = l; // TE-Low
			ktrP[3] = j;
			// Exchange if x-valuesa are mixd
			if (x[ktrP[1]] < x[ktrP[0]])
			{
				// Orders the lower pair so ktrP[0] has the smaller x.
				l = ktrP[1];
				ktrP[1] = ktrP[0];
				ktrP[0] = l;
			}

			// Orders the upper pair the other way, so ktrP[2] has the larger x. The corners then
			// run bottom-left, bottom-right, top-right, top-left. The breadth computed next
			// averages the bottom and top edge widths, e.g. lower x -500 and 1500 with upper x
			// -400 and 1200 give (2000 + 1600) / 2 = 1800.
			if (x[ktrP[3]] > x[ktrP[2]])
			{
				j = ktrP[3];
				ktrP[3] = ktrP[2];
				ktrP[2] = j;
			}

			// export heights
			oHeights[0] = (y[ktrP[2]] + y[ktrP[3]] - (y[ktrP[0]] + y[ktrP[1]]))/2.0;
			// bottom to TE-low
			oHeights[1] = (y[ktrP[0]] + y[ktrP[1]])/2.0; // center to TE-low

			// export breadths
			oBreadths[0] = (Math.Max(x[ktrP[0]], x[ktrP[1]]) + Math.Max(x[ktrP[2]], x[ktrP[3]]) - (Math.Min(x[ktrP[0]], x[ktrP[1]]) + Math.Min(x[ktrP[2]], x[ktrP[3]])))/2.0;
			// Calc parameters for Rudder
			CalcArea(true, miy, may, false, out oArea[0], out oArea[1], out oArea[2], out icm, out icg, out it2, out oCgs[0],
				out oCgs[1], out oIstat);
			// Error 
			if (oArea[0] <= 0.0001)
			{
				// A near-zero area from the first CalcArea call counts as a bad outline. This
				// check also keeps the oBalr division at the end away from zero.
				messageLog.AddError("ERROR", "GeometryRudderList");
				messageLog.AddError("ERROR", "RA");
				oErrList = "A";
				oIstat = 2;
				return;
			}

			// This call, with its last flag set, supplies oHeights[6] and it1, whose sum becomes
			// oHeights[7]. Each CalcArea call overwrites oIstat, so a normal return carries the
			// status of the last call made.
			CalcArea(true, miy, may, true, out icm, out icg, out it2, out it1, out oHeights[6], out xpt1, out ypt1, out aream, out oIstat);
			// height from TE-low to balanced heigth - from zero to base !
			oHeights[7] = oHeights[6] + it1;

			// Horn values are computed only for rudder types 2 and 3 that have horn points.
			// Otherwise oArea[3..9], oHeights[2..5], oBreadths[1..2] and oCgs[2..5] stay zero.
			if (RudderType == 2 || RudderType == 3)
			{
				if (GeometryHornList.Count > 0)
				{
					// Horn geometry calc
					if (GeometryHornList.Count <= 2)
					{
						// One or two horn points cannot form an area, so the same "Points" error
						// is returned as for the rudder.
						messageLog.AddError("ERROR", "GeometryHornList");
						messageLog.AddError("ERROR", "HornA");
						oErrList = "Points";
						oIstat = 2;
						return;
					}

					// may becomes the lowest horn y. The two calls below then use the limits up to
					// that height and from it upward.
					miy = -undef;
					may = undef;
					foreach (var geometryHorn in GeometryHornList)
					{
						may = Math.Min(geometryHorn.HornY.ValueInMillimeter, may);
					}

					// first calculate the bottom part of the horn
					CalcArea(true, miy, may, false, out oArea[3], out oArea[4], out oArea[5], out oHeights[2], out oHeights[3], out oBreadths[1],
						out oCgs[2], out oCgs[3], out oIstat);
					// The upper band starts exactly where the lower band ended.
					miy = may;
					may = undef;
					// first calculate the top for part of the horn
					CalcArea(true, miy, may, false, out oArea[6], out oArea[7], out oArea[8], out oHeights[4], out oHeights[5], out oBreadths[2],
						out oCgs[4], out oCgs[5], out oIstat);
					// oHeights[0] + oHeights[1] equals the mean y of the two upper corners. For
					// example, lower y 0 and 100 with upper y 2000 and 2100 give 2000 + 50 = 2050.
					// This call runs with its first flag false, up to that height.
					may = oHeights[0] + oHeights[1];
					miy = -undef;
					CalcArea(false, miy, may, false, out oArea[9], out icm, out icg, out it2, out xpt1, out ypt1, out aream, out areapm,
						out oIstat);
					if (oArea[9] <= 0.0001)
					{
						// A near-zero oArea[9] is reported as a horn area error, with status 2.
						messageLog.AddError("ERROR", "GeometryHornList");
						messageLog.AddError("ERROR", "HornA");
						oErrList = "HornA";
						oIstat = 2;
						return;
					}
				}
			}

			// Calc balance length
			Bal_len(k, x, y, out oBdr, out it1, out it2, out oZb);
			// Balance ratio: oArea[1] over oArea[0], which is above 0.0001 by this point.
			oBalr = oArea[1]/oArea[0];
		}

		/// <summary>
		/// Returns the vertical extent of the rudder points with x at or below zero. The result
		/// stays 0 when the list has fewer than three points or no point qualifies. Example: points
		/// (-100, 0), (-50, 1500) and (200, 3000) give 1500 - 0 = 1500.
		/// </summary>
		public void GetSemiSpadeL20Height(out double oHeightL20)
		{
			var k = 0;
			const double undef = 1.0E+99;
			int i;
			double y;
			oHeightL20 = 0.0;

			double ymin = undef;
			double ymax = -undef;
			k = GeometryRudderList.Count;
			if (k <= 2)
			{
				messageLog.AddError("ERROR", "GeometryRudderList");
				messageLog.AddError("ERROR", "RA");
				return;
			}

			// ymin and ymax start at plus and minus undef, so the first qualifying point sets both
			// flags. A single such point gives a height of 0.
			var foundMin = false;
			var foundMax = false;
			for (i = 0; i < k; i++)
			{
				var x = GeometryRudderList[i].RudderX.ValueInMillimeter;
				y = GeometryRudderList[i].RudderY.ValueInMillimeter;
				if (x <= 0)
				{
					if (y < ymin)
					{
						ymin = y;
						foundMin = true;
					}

					if (y > ymax)
					{
						ymax = y;
						foundMax = true;
					}
				}
			}

			if (foundMin & foundMax)
			{
				oHeightL20 = ymax - ymin;
			}
		}

		#region PintHeell

		/// <summary>
		/// Setters of the value-backed properties call SetValue only when the new value differs, so
		/// change notification fires only on real changes.
		/// </summary>
		public double PintHeelPm
		{
			get => _pintHeelPm;
			set
			{
				if (value.Equals(_pintHeelPm))
				{
					return;
				}

				SetValue(ref _pintHeelPm, value, () => PintHeelPm);
			}
		}

		/// <summary>
		/// The label is picked by the Is202107 flag.
		/// </summary>
		public string PintHeelPmCaption => Is202107 ? "Allowable surface pressure, bushing" : "Max.surface pressure, bushing";

		public double PintHeelP
		{
			get => _pintHeelP;
			set
			{
				if (value.Equals(_pintHeelP))
				{
					return;
				}

				SetValue(ref _pintHeelP, value, () => PintHeelP);
			}
		}

		/// <summary>
		/// Forwards to PintHeelDb's Expression instead of a backing field, with no change check.
		/// </summary>
		public string PintHeelDbExpression
		{
			get => PintHeelDb.Expression;
			set => PintHeelDb.Expression = value;
		}

		public double PintHeelK
		{
			get => _pintHeelK;
			set
			{
				if (value.Equals(_pintHeelK))
				{
					return;
				}

				SetValue(ref _pintHeelK, value, () => PintHeelK);
			}
		}

		public double PintHeelREH
		{
			get => _pintHeelREH;
			set
			{
				if (value.Equals(_pintHeelREH))
				{
					return;
				}

				SetValue(ref _pintHeelREH, value, () => PintHeelREH);
			}
		}

		public string PintHeelOption
		{
			get => _pintHeelOption;
			set
			{
				if (value == _pintHeelOption)
				{
					return;
				}

				SetValue(ref _pintHeelOption, value, () => PintHeelOption);
			}
		}

		public int PintHeelOptionTag
		{
			get => _pintHeelOptionTag;
			set
			{
				if (value.Equals(_pintHeelOptionTag))
				{
					return;
				}

				SetValue(ref _pintHeelOptionTag, value, () => PintHeelOptionTag);
			}
		}

		public string PintHeelYield
		{
			get => _pintHeelYield;
			set
			{
				if (value == _pintHeelYield)
				{
					return;
				}

				SetValue(ref _pintHeelYield, value, () => PintHeelYield);
			}
		}

		#endregion

		#region Heel Bearing

		/// <summary>
		/// Reads are always derived from BearingHeelREH through GetMaterialK. The value stored by
		/// the setter in _bearingHeelK does not affect what the getter returns.
		/// </summary>
		public double BearingHeelK
		{
			get => RudderRulesInterface.GetMaterialK(BearingHeelREH);
			set
			{
				if (value.Equals(_bearingHeelK))
				{
					return;
				}

				SetValue(ref _bearingHeelK, value, () => BearingHeelK);
			}
		}

		public double BearingHeelREH
		{
			get => _bearingHeelREH;
			set
			{
				if (value.Equals(_bearingHeelREH))
				{
					return;
				}

				SetValue(ref _bearingHeelREH, value, () => BearingHeelREH);
			}
		}

		public string BearingHeelOption
		{
			get => _bearingHeelOption;
			set
			{
				if (value == _bearingHeelOption)
				{
					return;
				}

				SetValue(ref _bearingHeelOption, value, () => BearingHeelOption);
			}
		}

		public int BeaHeelOptionTag
		{
			get => _beaHeelOptionTag;
			set
			{
				if (value.Equals(_beaHeelOptionTag))
				{
					return;
				}

				SetValue(ref _beaHeelOptionTag, value, () => BeaHeelOptionTag);
			}
		}

		public string BearingHeelYield
		{
			get => _bearingHeelYield;
			set
			{
				if (value == _bearingHeelYield)
				{
					return;
				}

				SetValue(ref _bearingHeelYield, value, () => BearingHeelYield);
			}
		}

		/// <summary>
		/// Builds two rows, pintle then bearing. ReH and k are formatted with the element's
		/// StringFormat when PropertyDecimals is set, and with plain ToString otherwise.
		/// </summary>
		public void CreateHeelBearingMaterialList(Dictionary<string, object> uTableList)
		{
			var reH = new RudderDataElement(this, "REH");
			var k = new RudderDataElement(this, "K");
			var table = new List<CMaterialData>();
			var cMaterialData = new CMaterialData
			{
				Item = Resources.RH_Pintle,
				Material = PintHeelYield,
				Descr = PintHeelOption,
				ReH = reH.PropertyDecimals != null ? string.Format(reH.StringFormat, PintHeelREH) : PintHeelREH.ToString(),
				k = k.PropertyDecimals != null ? string.Format(k.StringFormat, PintHeelK) : PintHeelK.ToString()
			};
			table.Add(cMaterialData);
			var cMaterialData1 = new CMaterialData
			{
				Item = Resources.RH_Bearing,
				Material = BearingHeelYield,
				Descr = BearingHeelOption,
				ReH = reH.PropertyDecimals != null ? string.Format(reH.StringFormat, BearingHeelREH) : BearingHeelREH.ToString(),
				k = k.PropertyDecimals != null ? string.Format(k.StringFormat, BearingHeelK) : BearingHeelK.ToString()
			};
			table.Add(cMaterialData1);
			// Dictionary.Add throws when the key already exists, so this runs once per table
			// dictionary.
			uTableList.Add("RudderData%HeelBearingMaterialList", table);
		}

		public bool PintHeelOk2Print
		{
			get => _pintHeelOk2Print;
			set
			{
				if (value.Equals(_pintHeelOk2Print))
				{
					return;
				}

				SetValue(ref _pintHeelOk2Print, value, () => PintHeelOk2Print);
			}
		}

		public double PintHeelReqAb
		{
			get => _pintHeelReqAb;
			set
			{
				if (value.Equals(_pintHeelReqAb))
				{
					return;
				}

				SetValue(ref _pintHeelReqAb, value, () => PintHeelReqAb);
			}
		}

		public double PintHeelReqF
		{
			get => _pintHeelReqF;
			set
			{
				if (value.Equals(_pintHeelReqF))
				{
					return;
				}

				SetValue(ref _pintHeelReqF, value, () => PintHeelReqF);
			}
		}

		public double PintHeelReqClearance
		{
			get => _pintHeelReqClearance;
			set
			{
				if (value.Equals(_pintHeelReqClearance))
				{
					return;
				}

				SetValue(ref _pintHeelReqClearance, value, () => PintHeelReqClearance);
			}
		}

		public double PintHeelReqTv
		{
			get => _pintHeelReqTv;
			set
			{
				if (value.Equals(_pintHeelReqTv))
				{
					return;
				}

				SetValue(ref _pintHeelReqTv, value, () => PintHeelReqTv);
			}
		}

		public double PintHeelReqTgr
		{
			get => _pintHeelReqTgr;
			set
			{
				if (value.Equals(_pintHeelReqTgr))
				{
					return;
				}

				SetValue(ref _pintHeelReqTgr, value, () => PintHeelReqTgr);
			}
		}

		public double PintHeelDp
		{
			get => _pintHeelDp;
			set
			{
				// Uses == rather than Equals, so a NaN value never counts as unchanged and always
				// reaches SetValue.
				if (value == _pintHeelDp)
				{
					return;
				}

				SetValue(ref _pintHeelDp, value, () => PintHeelDp);
			}
		}

		#endregion

		#region Pintle, Coupling and Hub

		#region Material

		public double StockPintleK3
		{
			get => _stockPintleK3;
			set
			{
				if (value.Equals(_stockPintleK3))
				{
					return;
				}

				SetValue(ref _stockPintleK3, value, () => StockPintleK3);
			}
		}

		public double StockPintleREH3
		{
			get => _stockPintleREH3;
			set
			{
				if (value.Equals(_stockPintleREH3))
				{
					return;
				}

				SetValue(ref _stockPintleREH3, value, () => StockPintleREH3);
			}
		}

		public string StockPintleYield3
		{
			get => _stockPintleYield3;
			set
			{
				if (value == _stockPintleYield3)
				{
					return;
				}

				SetValue(ref _stockPintleYield3, value, () => StockPintleYield3);
			}
		}

		public string StockPintleOpt3
		{
			get => _stockPintleOpt3;
			set
			{
				if (value == _stockPintleOpt3)
				{
					return;
				}

				SetValue(ref _stockPintleOpt3, value, () => StockPintleOpt3);
			}
		}

		public double HubK3
		{
			get => _hubK3;
			set
			{
				if (value.Equals(_hubK3))
				{
					return;
				}

				SetValue(ref _hubK3, value, () => HubK3);
			}
		}

		public double HubREH
		{
			get => _hubREH;
			set
			{
				if (value.Equals(_hubREH))
				{
					return;
				}

				SetValue(ref _hubREH, value, () => HubREH);
			}
		}

		public string HubYield3
		{
			get => _hubYield3;
			set
			{
				if (value == _hubYield3)
				{
					return;
				}

				SetValue(ref _hubYield3, value, () => HubYield3);
			}
		}

		public string HubOption3
		{
			get => _hubOption3;
			set
			{
				if (value == _hubOption3)
				{
					return;
				}

				SetValue(ref _hubOption3, value, () => HubOption3);
			}
		}

		public int HubOptionTag3
		{
			get => _hubOptionTag3;
			set
			{
				if (value.Equals(_hubOptionTag3))
				{
					return;
				}

				SetValue(ref _hubOptionTag3, value, () => HubOptionTag3);
			}
		}

		/// <summary>
		/// Same row building as the heel bearing list, for the stock pintle and hub materials.
		/// </summary>
		public void CreateHeelPintleCouplingMaterialList(Dictionary<string, object> uTableList)
		{
			var reH = new RudderDataElement(this, "REH");
			var k = new RudderDataElement(this, "K");
			var stockTable = new List<CMaterialData>();
			var cMaterialData3 = new CMaterialData
			{
				Item = Resources.RH_StockPintle,
				Material = StockPintleYield3,
				Descr = StockPintleOpt3,
				ReH = reH.PropertyDecimals != null ? string.Format(reH.StringFormat, StockPintleREH3) : StockPintleREH3.ToString(),
				k = k.PropertyDecimals != null ? string.Format(k.StringFormat, StockPintleK3) : StockPintleK3.ToString()
			};
			stockTable.Add(cMaterialData3);
			var cMaterialData4 = new CMaterialData
			{
				Item = Resources.RH_Hub,
				Material = HubYield3,
				Descr = HubOption3,
				ReH = reH.PropertyDecimals != null ? string.Format(reH.StringFormat, HubREH) : HubREH.ToString(),
				k = k.PropertyDecimals != null ? string.Format(k.StringFormat, HubK3) : HubK3.ToString()
			};
			stockTable.Add(cMaterialData4);
			// The fixed key means a second call on the same dictionary throws.
			uTableList.Add("RudderData%HeelPintleCouplingMaterialList", stockTable);
		}

		#endregion

		public bool ConeOilInjection3
		{
			get => _coneOilInjection3;
			set
			{
				if (value.Equals(_coneOilInjection3))
				{
					return;
				}

				SetValue(ref _coneOilInjection3, value, () => ConeOilInjection3);
			}
		}

		/// <summary>
		/// The cone and hub expression properties forward to the Expression of their elements.
		/// </summary>
		public string ConeDo3Expression
		{
			get => ConeDo3.Expression;
			set => ConeDo3.Expression = value;
		}

		public string ConeDm3Expression
		{
			get => ConeDm3.Expression;
			set => ConeDm3.Expression = value;
		}

		public string ConeDu3Expression
		{
			get => ConeDu3.Expression;
			set => ConeDu3.Expression = value;
		}

		public string ConeL3Expression
		{
			get => ConeL3.Expression;
			set => ConeL3.Expression = value;
		}

		public string HubD3Expression
		{
			get => HubD3.Expression;
			set => HubD3.Expression = value;
		}

		#region Coefficients

		/// <summary>
		/// XmlIgnore keeps this and the next two required values out of XmlSerializer output and
		/// input.
		/// </summary>
		[XmlIgnore]
		public double SlugdgReq3
		{
			get => _slugdgReq3;
			set
			{
				if (value.Equals(_slugdgReq3))
				{
					return;
				}

				SetValue(ref _slugdgReq3, value, () => SlugdgReq3);
			}
		}

		[XmlIgnore]
		public double SlughnReq3
		{
			get => _slughnReq3;
			set
			{
				if (value.Equals(_slughnReq3))
				{
					return;
				}

				SetValue(ref _slughnReq3, value, () => SlughnReq3);
			}
		}

		[XmlIgnore]
		public double SlugdnReq3
		{
			get => _slugdnReq3;
			set
			{
				if (value.Equals(_slugdnReq3))
				{
					return;
				}

				SetValue(ref _slugdnReq3, value, () => SlugdnReq3);
			}
		}

		public double ConeMomCoeff3
		{
			get => _coneMomCoeff3;
			set
			{
				if (value.Equals(_coneMomCoeff3))
				{
					return;
				}

				SetValue(ref _coneMomCoeff3, value, () => ConeMomCoeff3);
			}
		}

		public double ConePullCoeff3
		{
			get => _conePullCoeff3;
			set
			{
				if (value.Equals(_conePullCoeff3))
				{
					return;
				}

				SetValue(ref _conePullCoeff3, value, () => ConePullCoeff3);
			}
		}

		#endregion

		#region Forces and moments

		public double QF3
		{
			get => _qF3;
			set
			{
				if (value.Equals(_qF3))
				{
					return;
				}

				SetValue(ref _qF3, value, () => QF3);
			}
		}

		public double Mb3
		{
			get => _mb3;
			set
			{
				if (value.Equals(_mb3))
				{
					return;
				}

				SetValue(ref _mb3, value, () => Mb3);
			}
		}

		public double QFPushUp3
		{
			get => _qFPushUp3;
			set
			{
				if (value.Equals(_qFPushUp3))
				{
					return;
				}

				SetValue(ref _qFPushUp3, value, () => QFPushUp3);
			}
		}

		#endregion

		#region Push-up

		public double DtQF3
		{
			get => _dtQF3;
			set
			{
				if (value.Equals(_dtQF3))
				{
					return;
				}

				SetValue(ref _dtQF3, value, () => DtQF3);
			}
		}

		public double PushUpLengthReq3
		{
			get => _pushUpLengthReq3;
			set
			{
				if (value.Equals(_pushUpLengthReq3))
				{
					return;
				}

				SetValue(ref _pushUpLengthReq3, value, () => PushUpLengthReq3);
			}
		}

		public double PushUpLengthAllowed3
		{
			get => _pushUpLengthAllowed3;
			set
			{
				if (value.Equals(_pushUpLengthAllowed3))
				{
					return;
				}

				SetValue(ref _pushUpLengthAllowed3, value, () => PushUpLengthAllowed3);
			}
		}

		public double SurfPresReq3
		{
			get => _surfPresReq3;
			set
			{
				if (value.Equals(_surfPresReq3))
				{
					return;
				}

				SetValue(ref _surfPresReq3, value, () => SurfPresReq3);
			}
		}

		public double SurfPresAllowed3
		{
			get => _surfPresAllowed3;
			set
			{
				if (value.Equals(_surfPresAllowed3))
				{
					return;
				}

				SetValue(ref _surfPresAllowed3, value, () => SurfPresAllowed3);
			}
		}

		public double EstPushForce3
		{
			get => _estPushForce3;
			set
			{
				if (value.Equals(_estPushForce3))
				{
					return;
				}

				SetValue(ref _estPushForce3, value, () => EstPushForce3);
			}
		}

		#endregion

		#region Required values

		/// <summary>
		/// The Req properties are strings while their counterparts are doubles. Their setters
		/// compare with ==, which for strings is ordinal value equality.
		/// </summary>
		public string LtToDsReq3
		{
			get => _ltToDsReq3;
			set
			{
				if (value == _ltToDsReq3)
				{
					return;
				}

				SetValue(ref _ltToDsReq3, value, () => LtToDsReq3);
			}
		}

		public double LtToDs3
		{
			get => _ltToDs3;
			set
			{
				if (value.Equals(_ltToDs3))
				{
					return;
				}

				SetValue(ref _ltToDs3, value, () => LtToDs3);
			}
		}

		public string DToDsReq3
		{
			get => _dToDsReq3;
			set
			{
				if (value == _dToDsReq3)
				{
					return;
				}

				SetValue(ref _dToDsReq3, value, () => DToDsReq3);
			}
		}

		public double DToDs3
		{
			get => _dToDs3;
			set
			{
				if (value.Equals(_dToDs3))
				{
					return;
				}

				SetValue(ref _dToDs3, value, () => DToDs3);
			}
		}

		#endregion

		#endregion
	}
}
