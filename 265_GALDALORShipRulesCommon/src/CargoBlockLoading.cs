/*
 * Models one hatch-cover cargo load and converts load-area polygons between their text description
 * and point lists. The constructor reads a nullable load record. For a UDL-on-load-area load it
 * parses the description into a closed polygon and passes it to an analytical section calculation,
 * which returns the area and the centre of gravity. The static helpers parse descriptions into
 * tuple lists, build descriptions from rectangles or polygons, and shift a description along x. A
 * polygon is written out only after its orientation is checked and, if needed, reversed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace GALDALOR.ShipRules.Common
{
	public class CargoBlockLoading
	{
		/// <summary>
		/// Reading accepts both '|' and '/' between points, but the writers below emit only '/'. A
		/// '|' anywhere in the string also switches the parsers to millimetre-to-metre scaling, so
		/// strings written here are read back as already in metres.
		/// </summary>
		private static readonly char[] SepLine = { '|', '/' };
		private static readonly char[] SepValue = { ';' };
		private const char SepLineChar = '/';
		private const char SepValueChar = ';';
		/// <summary>
		/// The area and the X/Y centre of gravity stay 0 unless the load type is UDLOnLoadArea and
		/// a description is present. The centre values are divided by 1000 when read through
		/// GetCenterOfGravityInMeter.
		/// </summary>
		private readonly double _area;
		private readonly double _cogX;
		private readonly double _cogY;
		private readonly double _cogZ;
		private readonly double _udl;

		public CargoBlockLoading(CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad, FrameTableDS.CFrametable frameTable)
		{
			// Accelerations start at zero and are only changed by callers through the public
			// setters.
			this.AccelerationY = 0;
			this.AccelerationZ = 0;

			// A missing load type falls back to UDL, and a missing intensity or COG Z falls back
			// to 0.
			this.LoadType = hatchCoverLoad.IsmLoadTypeNull()
				                ? LoadTypeOnHatchCoversEnum.UDL
				                : (LoadTypeOnHatchCoversEnum) hatchCoverLoad.mLoadType;
			this.UseEnvelopeAcceleration = !hatchCoverLoad.IsmUseEnvelopeAccNull() && hatchCoverLoad.mUseEnvelopeAcc;
			this._udl = hatchCoverLoad.IsmLoadIntensityNull() ? 0 : hatchCoverLoad.mLoadIntensity;
			this._cogZ = hatchCoverLoad.IsmCogZNull()         ? 0 : hatchCoverLoad.mCogZ;

			// Any other load type skips the polygon entirely, so LoadArea and TotalWeight are 0
			// for it.
			if (hatchCoverLoad.IsmLoadAreaDescriptionNull() || this.LoadType != LoadTypeOnHatchCoversEnum.UDLOnLoadArea)
			{
				this._area = 0;
				this._cogX = 0;
				this._cogY = 0;
			}
			else
			{
				GetHatchCoverUdlLoadAreaAndCog(hatchCoverLoad.mLoadAreaDescription,
				                               frameTable,
				                               out this._area,
				                               out this._cogX,
				                               out this._cogY);
			}
		}

		public LoadTypeOnHatchCoversEnum LoadType { get; }
		public bool UseEnvelopeAcceleration { get; }
		public double AccelerationY { get; set; }
		public double AccelerationZ { get; set; }

		public double UDL => this._udl;
		public double LoadArea => this._area;

		/// <summary>
		/// Intensity times area, e.g. an intensity of 2.0 over 12.5 m² gives 25.0.
		/// </summary>
		public double TotalWeight => this._udl * this._area;

		public void GetCenterOfGravityInMeter(out double cogX, out double cogY, out double cogZ)
		{
			cogX = this._cogX / 1000;
			cogY = this._cogY / 1000;
			cogZ = this._cogZ / 1000;
		}

		/// <summary>
		/// Parses the description into a closed polygon and treats it as a section cross-section.
		/// The profile's Y and Z gravity centres become the plan X and Y. An unparseable or
		/// sentinel description leaves all three outputs at 0.
		/// </summary>
		private static void GetHatchCoverUdlLoadAreaAndCog(string loadAreaDescription,
		                                                   FrameTableDS.CFrametable frameTable,
		                                                   out double loadAreaInSquareMeter,
		                                                   out double cogX,
		                                                   out double cogY)
		{
			loadAreaInSquareMeter = 0;
			cogX = 0;
			cogY = 0;
			var points = GetLoadAreaPolygon(loadAreaDescription, frameTable);
			if (points == null)
			{
				return;
			}

			// RecalculateProperties must run after Geometry and CalculationOption are set, because
			// ResultsFromCalculation is read only afterwards.
			var stiffenerProfile = new StiffenerProfile();
			var geometry = new GeometryForPlot();
			geometry.OuterCircumferencialPoints = points;
			stiffenerProfile.Geometry = geometry;
			stiffenerProfile.CalculationOption = CalculationOptions.Analytical;
			stiffenerProfile.RecalculateProperties();

			loadAreaInSquareMeter = stiffenerProfile.ResultsFromCalculation.CrossSectionAreaInSquareMeter;
			cogX = stiffenerProfile.ResultsFromCalculation.GravityCentreYInMillimeter;
			cogY = stiffenerProfile.ResultsFromCalculation.GravityCentreZInMillimeter;
		}

		/// <summary>
		/// Same calculation as the private overload, starting from an in-memory tuple list instead
		/// of text. The caller must supply the closing point itself, e.g. by using
		/// GetLoadAreaClosedPolygon. A null or empty list yields zeros.
		/// </summary>
		public static void GetLoadAreaSizeAndCog(List<(double, double)> loadAreaClosedPolygon,
		                                         out double loadAreaInSquareMeter,
		                                         out double cogX,
		                                         out double cogY)
		{
			loadAreaInSquareMeter = 0;
			cogX = 0;
			cogY = 0;
			if (loadAreaClosedPolygon == null || loadAreaClosedPolygon.Count == 0)
			{
				return;
			}

			var points = new PlottingPoint[loadAreaClosedPolygon.Count];
			var index = 0;
			foreach (var xy in loadAreaClosedPolygon)
			{
				var point = new PlottingPoint(xy.Item1, xy.Item2, 0);
				points[index] = point;
				index++;
			}

			var stiffenerProfile = new StiffenerProfile();
			var geometry = new GeometryForPlot();
			geometry.OuterCircumferencialPoints = points;
			stiffenerProfile.Geometry = geometry;
			stiffenerProfile.CalculationOption = CalculationOptions.Analytical;
			stiffenerProfile.RecalculateProperties();

			loadAreaInSquareMeter = stiffenerProfile.ResultsFromCalculation.CrossSectionAreaInSquareMeter;
			cogX = stiffenerProfile.ResultsFromCalculation.GravityCentreYInMillimeter;
			cogY = stiffenerProfile.ResultsFromCalculation.GravityCentreZInMillimeter;
		}

		/// <summary>
		/// Returns an array one slot longer than the number of parsed points, whose last element
		/// repeats the first so the polygon is closed.
		/// </summary>
		private static PlottingPoint[] GetLoadAreaPolygon(string loadAreaDescription,
		                                                  FrameTableDS.CFrametable frameTable)
		{
			var dimConvert = 1.0;
			var dimConvertY = 1.0;

			// The '|' check looks at the whole string and so sets the scaling for every point.
			if (loadAreaDescription.Contains("|"))
			{
				// Divide polygon points by 1000 to change from millimeter to meter
				dimConvert = 0.001;
				dimConvertY = 0.001;
			}

			if (loadAreaDescription == "<default>" || loadAreaDescription == "<none>")
			{
				return null;
			}

			var sepPolygonLoadArea = loadAreaDescription.Split(SepLine);
			// Fewer than three points cannot enclose an area, e.g. "0;0/4;0" splits into two parts
			// and returns null.
			if (sepPolygonLoadArea.Length < 3)
			{
				return null;
			}

			var loadAreaPointsDivided = new PlottingPoint[sepPolygonLoadArea.Length + 1];

			var index = 0;
			foreach (var sepPoint in sepPolygonLoadArea)
			{
				var sepCoordinates = sepPoint.Split(SepValue);
				double x;
				if (frameTable != null)
				{
					// With a frame table, the x text is resolved through FrameNoToMM and divided
					// to metres. dimConvert is then reset so the '|' scaling is not applied to x a
					// second time. The reset persists for the remaining points.
					x = GALDALOR.Nauticus.Hull.CsisModel.csisFrameTableDSF.FrameNoToMM(frameTable, sepCoordinates[0]) / 1000.0;
					dimConvert = 1.0;
				}
				else
				{
					x = FEMCommands_Parent.ConvertStringToDouble(sepCoordinates[0]);
				}
				// y is never looked up in the frame table and is scaled only by dimConvertY.
				var y = FEMCommands_Parent.ConvertStringToDouble(sepCoordinates[1]);
				var point = new PlottingPoint(x * dimConvert, y * dimConvertY, 0);
				loadAreaPointsDivided[index] = point;
				index++;
			}
			// index equals the number of parsed points here, which is exactly the spare last slot.
			loadAreaPointsDivided[index] = new PlottingPoint(loadAreaPointsDivided[0].PosX,
			                                                 loadAreaPointsDivided[0].PosY,
			                                                 0);

			return loadAreaPointsDivided;
		}

		/// <summary>
		/// Appends a copy of the first point so area routines see a closed ring. A null result
		/// passes through unchanged.
		/// </summary>
		public static List<(double, double)> GetLoadAreaClosedPolygon(string loadAreaDescription,
		                                                              FrameTableDS.CFrametable frameTable)
		{
			var polygonList = GetLoadAreaPolygonTuple(loadAreaDescription, frameTable);
			if (polygonList != null && polygonList.Count > 0)
			{
				polygonList.Add((polygonList[0].Item1, polygonList[0].Item2));
			}

			return polygonList;
		}

		/// <summary>
		/// Same parsing rules as GetLoadAreaPolygon but returns an open list. For example,
		/// "0;0/4;0/4;3" gives (0,0),(4,0),(4,3), and "0;0|4000;0|4000;3000" gives the same values
		/// after the ×0.001 scaling.
		/// </summary>
		public static List<(double, double)> GetLoadAreaPolygonTuple(string loadAreaDescription,
		                                                             FrameTableDS.CFrametable frameTable)
		{
			var dimConvert = 1.0;
			var dimConvertY = 1.0;

			if (loadAreaDescription.Contains("|"))
			{
				// Divide polygon points by 1000 to change from millimeter to meter
				dimConvert = 0.001;
				dimConvertY = 0.001;
			}

			if (loadAreaDescription == "<default>" || loadAreaDescription == "<none>")
			{
				return null;
			}

			var sepPolygonLoadArea = loadAreaDescription.Split(SepLine);
			if (sepPolygonLoadArea.Length < 3)
			{
				return null;
			}

			var polyLineXY = new List<(double, double)>();

			foreach (var sepPoint in sepPolygonLoadArea)
			{
				var sepCoordinates = sepPoint.Split(SepValue);
				double x;
				if (frameTable != null)
				{
					x = GALDALOR.Nauticus.Hull.CsisModel.csisFrameTableDSF.FrameNoToMM(frameTable, sepCoordinates[0]) / 1000.0;
					dimConvert = 1.0;
				}
				else
				{
					x = FEMCommands_Parent.ConvertStringToDouble(sepCoordinates[0]);
				}
				var y = FEMCommands_Parent.ConvertStringToDouble(sepCoordinates[1]);
				(double, double) xy;
				xy.Item1 = x * dimConvert;
				xy.Item2 = y * dimConvertY;
				polyLineXY.Add(xy);
			}

			return polyLineXY;
		}

		/// <summary>
		/// Writes the four corners in the order (xMin,yMin), (xMax,yMin), (xMax,yMax), (xMin,yMax)
		/// with no closing point, converting millimetres to metres. For 0–4000 by 0–3000 without a
		/// frame table this yields "0;0/4;0/4;3/0;3". With a frame table, x becomes '#' plus the
		/// frame number at that position.
		/// </summary>
		public static string GetLoadAreaDescriptionForLoadBoundingBox(double xMinMillimeter,
		                                                              double xMaxMillimeter,
		                                                              double yMinMillimeter,
		                                                              double yMaxMillimeter,
		                                                              FrameTableDS.CFrametable frameTable)
		{
			var returnValue = "";
			string x1Value, x2Value;

			if (frameTable != null)
			{
				x1Value = "#"
				          + GALDALOR.Nauticus.Hull.CsisModel.csisFrameTableDSF.GetFrameNoAtPos(frameTable,
				                                                                          frameTable.GetCFrameSectionRows(),
				                                                                          xMinMillimeter);
				x2Value = "#"
				          + GALDALOR.Nauticus.Hull.CsisModel.csisFrameTableDSF.GetFrameNoAtPos(frameTable,
				                                                                          frameTable.GetCFrameSectionRows(),
				                                                                          xMaxMillimeter);
			}
			else
			{
				x1Value = (xMinMillimeter / 1000.0).ToString(CultureInfo.InvariantCulture);
				x2Value = (xMaxMillimeter / 1000.0).ToString(CultureInfo.InvariantCulture);
			}

			var y1Value = (yMinMillimeter / 1000.0).ToString(CultureInfo.InvariantCulture);
			var y2Value = (yMaxMillimeter / 1000.0).ToString(CultureInfo.InvariantCulture);

			returnValue += x1Value + SepValueChar + y1Value + SepLineChar;
			returnValue += x2Value + SepValueChar + y1Value + SepLineChar;
			returnValue += x2Value + SepValueChar + y2Value + SepLineChar;
			returnValue += x1Value + SepValueChar + y2Value;
			return returnValue;
		}

		/// <summary>
		/// The orientation step calls Reverse on the caller's own list, so the argument may come
		/// back reordered. x is taken in metres and multiplied by 1000 for the frame lookup. A
		/// closing duplicate point in the input is written out like any other point.
		/// </summary>
		public static string GetLoadAreaDescriptionForPolygon(List<(double, double)> polygonList,
		                                                      FrameTableDS.CFrametable frameTable)
		{
			var returnValue = "";

			polygonList = TurnDirectionOfPolygonClockwize(polygonList);

			foreach (var xy in polygonList)
			{
				if (returnValue.Length > 0)
				{
					returnValue += SepLineChar;
				}

				string xPosition;

				if (frameTable != null)
				{
					xPosition = '#'
					            + GALDALOR.Nauticus.Hull.CsisModel.csisFrameTableDSF.GetFrameNoAtPos(frameTable,
						                                                                            frameTable.GetCFrameSectionRows(),
						                                                                            xy.Item1 * 1000);
				}
				else
				{
					xPosition = xy.Item1.ToString(CultureInfo.InvariantCulture);
				}

				returnValue += xPosition + SepValueChar;
				returnValue += xy.Item2.ToString(CultureInfo.InvariantCulture);
			}

			return returnValue;
		}

		/// <summary>
		/// Null lists or lists with fewer than three points report true, so they are never
		/// reversed.
		/// </summary>
		private static bool IsClockwise(List<(double, double)> polygonList)
		{
			if (polygonList == null)
				return true;

			if (polygonList.Count < 3)
				return true;

			// From Wikipedia: https://en.wikipedia.org/wiki/Curve_orientation
			// The idea is to compute twice the signed area of the polygon as the sum of terms (xn – x(n-1)) * (yn + y(n-1)), 
			// or the sum of terms (x(n-1) * yn – xn * y(n-1)). 
			// The sign of this number is equal to the sign of det[u v] (see Stokes' theorem). 
			// A positive sign means that the curve is counterclockwise, while a negative sign means that it's clockwise.

			var sum = 0.0;

			// Starting from the last point makes the first term cover the wrap-around edge from
			// last to first. For (0,0),(4,0),(4,3),(0,3), the only nonzero term is
			// (0−4)×(3+3)=−24, so the method returns false and the caller reverses the list.
			var point = polygonList[polygonList.Count - 1];
			foreach (var p in polygonList)
			{
				sum += ((p.Item1 - point.Item1) * (p.Item2 + point.Item2));
				point = p;
			}

			return sum > 0.0;
		}

		/// <summary>
		/// Returns the same list instance in both cases. When it reverses, it also writes a notice
		/// to the console.
		/// </summary>
		private static List<(double, double)> TurnDirectionOfPolygonClockwize(List<(double, double)> polygonList)
		{
			if (IsClockwise(polygonList))
				return polygonList;

			polygonList.Reverse();
			Console.WriteLine("Please note: Direction of load area polygon has been reversed to become clockwize");
			return polygonList;
		}

		/// <summary>
		/// xDiffToMove is in millimetres and is added to x in metres, e.g. 500 shifts every point
		/// by 0.5. A zero shift or an unparseable description returns the input string untouched.
		/// Otherwise the text is rebuilt through GetLoadAreaDescriptionForPolygon, so it comes back
		/// '/'-separated, possibly reversed, and, with a frame table, with x values resolved again
		/// to frame numbers.
		/// </summary>
		public static string MoveLoadAreaDescriptionInXDirection(string oldDescription, double xDiffToMove, FrameTableDS.CFrametable frameTable)
		{
			var newDescription = oldDescription;

			if (Math.Abs(xDiffToMove) > 0.0)
			{
				var returnValue = GetLoadAreaPolygonTuple(oldDescription,
				                                          frameTable);
				if (returnValue != null)
				{
					for (var i = 0; i < returnValue.Count; i++)
					{
						var tuple = returnValue[i];
						tuple.Item1 = tuple.Item1 + xDiffToMove / 1000;
						returnValue[i] = tuple;
					}
					newDescription = CargoBlockLoading.GetLoadAreaDescriptionForPolygon(returnValue, frameTable);
				}
			}

			return newDescription;
		}
	}
}
