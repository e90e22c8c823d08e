/*
 * Represents a compartment as a set of 3D cells and derives whole-compartment data from them.
 * CalculateVolume sums the cell volumes, folds each cell's centre of gravity into a
 * volume-weighted average and grows a bounding box around the cells. The ship-level overloads add
 * an extra volume for hatch-type compartments, computed from the hatch dimensions and the deck
 * camber at the cross section found at the middle of the compartment's X range. Classification
 * collects the distinct level-1 panel positions on the cells' 2D segments and matches them against
 * ordered rules. A free-surface centre is estimated from the extreme nodes of longitudinal cells
 * under tilts of about ±20 degrees.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	[RuleInterfaceVisible("Compartment", "object", false, "Compartment")]
	public class MCompartment3D : MCompartment
	{
		/// <summary>
		/// Cells making up the compartment; the list is created once and handed out directly by
		/// Cells3D, so callers change its contents through that property.
		/// </summary>
		private List<MCell3D> _cells3D = new List<MCell3D>();

		public List<MCell3D> Cells3D
		{
			get
			{
				return _cells3D;
			}
		}

		/// <summary>
		/// Centre-of-gravity coordinates; CalculateVolume overwrites all three with the
		/// volume-weighted mean of the cells' CGs.
		/// </summary>
		public double XCG
		{
			get
			{
				return _xCg;
			}
			set
			{
				_xCg = value;
			}
		}

		public double YCG
		{
			get
			{
				return _yCg;
			}
			set
			{
				_yCg = value;
			}
		}

		public double ZCG
		{
			get
			{
				return _zCg;
			}
			set
			{
				_zCg = value;
			}
		}

		private int _holdNr;
		public int HoldNr
		{
			get
			{
				return _holdNr;
			}
			set
			{
				_holdNr = value;
			}
		}

		private double _volume;

		/// <summary>
		/// Stored value only; CalculateVolume in this class returns its total without writing it
		/// here.
		/// </summary>
		public double Volume
		{
			get
			{
				return _volume;
			}
			set
			{
				_volume = value;
			}
		}

		private CSRCompartmentTypeEnum _CSRCompType;
		public CSRCompartmentTypeEnum CSRCompType
		{
			get
			{
				return _CSRCompType;
			}
			set
			{
				_CSRCompType = value;
			}
		}

		private CompartmentTypeEnum _Category;
		public CompartmentTypeEnum Category
		{
			get
			{
				return _Category;
			}
			set
			{
				_Category = value;
			}
		}

		/// <summary>
		/// True only when there is at least one cell and every cell is a mirror object, so an empty
		/// compartment is never reported as a mirror.
		/// </summary>
		public override bool IsMirrorObject
		{
			get
			{
				if (Cells3D.Count == 0)
				{
					return false;
				}
				foreach (MCell3D localCell in Cells3D)
				{
					if (!localCell.IsMirrorObject)
					{
						return false;
					}
				}
				return true; //All Cells are Mirror Cells
			}

			set
			{
				_mirrorCompartment = value;
			}
		}

		/// <summary>
		/// Returns the compartment that owns the mirror of the first cell whose mirror lies in
		/// another compartment. Cells mirrored within this same compartment are skipped, and the
		/// result is null when there are no cells or no such cell.
		/// </summary>
		public MCompartment3D MirrorCompartment
		{
			get
			{
				if (Cells3D.Count == 0)
				{
					return null;
				}
				foreach (MCell3D localCell in Cells3D)
				{
					if (localCell.MirrorCell != null &&
					localCell.MirrorCell.Compartment != this)
					{
						return localCell.MirrorCell.Compartment;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Goes through the cells in list order, updating the CG and the bounding box as it goes.
		/// On any exception it returns 0 and leaves the CG and bounds as far as they had got.
		/// </summary>
		public double CalculateVolume(ShipDataDS csisDSShipData, CrossSectionComponent crossSectionComponent)
		{
			double tmpVol = 0;
			_xCg = 0;
			_yCg = 0;
			_zCg = 0;

			if (Bounding == null)
			{
				Bounding = new BoundingBox();
			}
			else
			{
				// Minimum fields start at MaxValue and maximum fields at MinValue, so the first
				// cell's bounds replace them; with no cells they keep these values.
				Bounding.MaxX = double.MinValue;
				Bounding.MinX = double.MaxValue;
				Bounding.MaxU = double.MinValue;
				Bounding.MinU = double.MaxValue;
				Bounding.MaxV = double.MinValue;
				Bounding.MinV = double.MaxValue;
			}

			try
			{
				foreach (MCell3D cell3D in _cells3D)
				{
					double dVol = cell3D.CalculateVolume(csisDSShipData, crossSectionComponent);
					double tmpVol1 = tmpVol + dVol;
					// Running weighted mean: a cell of volume 2 at x=1 gives 1, then a cell of
					// volume 6 at x=5 gives (1*2+5*6)/8 = 4. While the running total is still zero
					// the division is 0/0, which in double arithmetic gives NaN rather than an
					// exception.
					_xCg = (_xCg * tmpVol + cell3D.XCG * dVol) / tmpVol1;
					_yCg = (_yCg * tmpVol + cell3D.YCG * dVol) / tmpVol1;
					_zCg = (_zCg * tmpVol + cell3D.ZCG * dVol) / tmpVol1;
					tmpVol = tmpVol1;
					//set bounding box

					if (cell3D.Bounding.MinX < Bounding.MinX)
					{
						Bounding.MinX = cell3D.Bounding.MinX;
					}

					if (cell3D.Bounding.MaxX > Bounding.MaxX)
					{
						Bounding.MaxX = cell3D.Bounding.MaxX;
					}

					if (cell3D.Bounding.MinU < Bounding.MinU)
					{
						Bounding.MinU = cell3D.Bounding.MinU;
					}

					if (cell3D.Bounding.MaxU > Bounding.MaxU)
					{
						Bounding.MaxU = cell3D.Bounding.MaxU;
					}

					if (cell3D.Bounding.MinV < Bounding.MinV)
					{
						Bounding.MinV = cell3D.Bounding.MinV;
					}

					if (cell3D.Bounding.MaxV > Bounding.MaxV)
					{
						Bounding.MaxV = cell3D.Bounding.MaxV;
					}
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLine(ex.Message);
				return 0;
			}
			return tmpVol;
		}

		public double CalculateVolume(CsisShip csisShip, CrossSectionComponent crossSectionComponent,
		CCompartment csisComp)
		{
			// Starts from the cell volume; the hatch volume is added only when the compartment
			// record has CSR type Hatch.
			double volume = CalculateVolume(csisShip.ShipData.DataSet, crossSectionComponent);

			// HATCH COMPARTMENTS
			CSRCompartmentTypeEnum cSRCompartmentType = (CSRCompartmentTypeEnum)CompartmentsDSF.GetCSISCompartmentCSRType(csisComp);
			if (csisComp != null && cSRCompartmentType.Equals(CSRCompartmentTypeEnum.Hatch))
			{
				volume += CalculateHatchVolume(csisShip, crossSectionComponent, csisComp);
			}
			return volume;
		}

		public double CalculateVolume(CsisShip csisShip, CrossSectionComponent crossSectionComponent,
		CCompartment csisComp, double topOfHach, double breadthOfHatch, double lengthOfHatch)
		{
			// Same as the previous overload, but the caller supplies the hatch dimensions in
			// millimetres, because the hatch calculation divides them by 1000.
			double volume = CalculateVolume(csisShip.ShipData.DataSet, crossSectionComponent);

			// HATCH COMPARTMENTS
			CSRCompartmentTypeEnum cSRCompartmentType = (CSRCompartmentTypeEnum)CompartmentsDSF.GetCSISCompartmentCSRType(csisComp);
			if (csisComp != null && cSRCompartmentType.Equals(CSRCompartmentTypeEnum.Hatch))
			{
				volume += CalculateHatchVolume(csisShip, crossSectionComponent, csisComp,
				topOfHach, breadthOfHatch, lengthOfHatch);
			}
			return volume;
		}

		public double CalculateHatchVolume(CsisShip csisShip, CrossSectionComponent crossSectionComponent, CCompartment csisComp)
		{
			if (csisShip == null)
			{
				return 0.0;
			}

			if (crossSectionComponent == null)
			{
				return 0.0;
			}

			if (csisComp == null)
			{
				return 0.0;
			}

			// The record's values are scaled by 1000 here because the dimensional overload takes
			// millimetres and converts them back to metres.
			double topOfHatch = CompartmentsDSF.GetCSISCompartmentTopOfHatch(csisComp) * 1000; // Convert to mm
			double breadthOfHatch = CompartmentsDSF.GetCSISCompartmentBreadthOfHatch(csisComp) * 1000; // Convert to mm
			double lengthOfHatch = CompartmentsDSF.GetCSISCompartmentLengthOfHatch(csisComp) * 1000; // Convert to mm

			return CalculateHatchVolume(csisShip, crossSectionComponent, csisComp,
			topOfHatch, breadthOfHatch, lengthOfHatch);
		}

		public double CalculateHatchVolume(CsisShip csisShip, CrossSectionComponent crossSectionComponent,
		CCompartment csisComp, double topOfHatch, double breadthOfHatch, double lengthOfHatch)
		{
			// Any missing ship, component, record or principal data yields 0. Missing depth or
			// breadth values fall back to 0 further down.
			if (csisShip == null)
			{
				return 0.0;
			}

			if (crossSectionComponent == null)
			{
				return 0.0;
			}

			if (csisComp == null)
			{
				return 0.0;
			}

			if (csisShip.ShipData == null)
			{
				return 0.0;
			}

			if (csisShip.ShipData.CVesselPrincipleDataAttr == null)
			{
				return 0.0;
			}

			double hatchVolume = 0;
			double shipD = 0;
			if (!csisShip.ShipData.CVesselPrincipleDataAttr.IsmDNull())
			{
				shipD = csisShip.ShipData.CVesselPrincipleDataAttr.mD;
			}

			double shipB = 0;
			if (!csisShip.ShipData.CVesselPrincipleDataAttr.IsmBNull())
			{
				shipB = csisShip.ShipData.CVesselPrincipleDataAttr.mB;
			}

			topOfHatch /= 1000.0; // Convert to m
			breadthOfHatch /= 1000.0; // Convert to m
			lengthOfHatch /= 1000.0; // Convert to m

			double minX = 0.0;
			double minZ = 0.0;
			double minY = 0.0;
			double maxX = 0.0;
			double maxZ = 0.0;
			double maxY = 0.0;

			// The X midpoint of this box is taken as the hatch's longitudinal position and is
			// scaled by 1000 for the cross-section lookup.
			CompartmentsDSF.GetCSISCompartmentBoundingBox(csisComp,
			ref minX, ref minZ, ref minY, ref maxX, ref maxZ, ref maxY);

			double hatchFwdPosition = (minX + maxX) / 2.0; // Average
			GeometryBase geomBase = new GeometryBase() { CsComponent = crossSectionComponent, Ship = csisShip };
			MCrossSection mCrossSection = geomBase.GetCrossSectionAtX(hatchFwdPosition * 1000);
			// Without a cross section at that position, the hatch adds no volume.
			if (mCrossSection != null)
			{
				double shipDeckCamber = CrossSectionUtils.GetCrossSectionDeckCamber(mCrossSection, shipD);
				double shipDeckCamberKnuckle = CrossSectionUtils.GetCrossSectionDeckCamberKnuckle(mCrossSection);

				// Only the part of the hatch above the deck height at the centreline (depth plus
				// camber) counts. The central width, up to twice the knuckle offset, is taken as a
				// rectangle of that height.
				if (topOfHatch > shipD + shipDeckCamber)
				{
					hatchVolume = (topOfHatch - (shipD + shipDeckCamber)) * Math.Min(breadthOfHatch, 2 * shipDeckCamberKnuckle)
						* lengthOfHatch;

					// Outside the knuckle, the height grows linearly from bfLen to btLen at the
					// hatch edge, as if the deck fell by the full camber between the knuckle and
					// half the ship breadth; this outer band is added as a trapezoid. Example:
					// D=20, camber 0.5, top 22, breadth 10, knuckle 4, B=32 and length 15 give
					// 1.5*8*15 = 180, plus ((1.5+1.5417)/2)*2*15 ≈ 45.6, about 225.6 m³ in total.
					if (breadthOfHatch > 2 * shipDeckCamberKnuckle)
					{
						double bfLen = topOfHatch - (shipD + shipDeckCamber);
						double btLen = bfLen;
						// Guards the division; when the knuckle lies at or beyond half the
						// breadth, the outer band keeps a constant height.
						if ((shipB / 2) - shipDeckCamberKnuckle > 0)
						{
							btLen = bfLen + shipDeckCamber * ((breadthOfHatch / 2) - shipDeckCamberKnuckle)
								/ ((shipB / 2) - shipDeckCamberKnuckle);
						}
						hatchVolume = hatchVolume + ((((bfLen + btLen) / 2) * (breadthOfHatch - 2 * shipDeckCamberKnuckle)) * lengthOfHatch);
					}
				}
			}
			// Converts cubic metres to cubic millimetres.
			return hatchVolume * 1e9; // Convert to mm3
		}
		
		/// <summary>
		/// Both outputs are reset to Undefined and then set by
		/// GetCompartmentTypeFromLevel1Positions. The rules below are tried in order, and the first
		/// match overwrites both outputs and returns; if none matches, the helper's result stands.
		/// Order matters: TOPSIDE, GBOTTOM, SIDE and INNERSIDE together reach category 12 before
		/// the broader INNERSIDE-and-SIDE rule can give 13.
		/// </summary>
		public void GetCompartmentTypeFromPanelRefs(ref int compType, ref int compCategory, bool isContainerShip)
		{
			// Initialize
			compType = (int)CompartmentTypeEnum.Undefined;
			compCategory = (int)CompartmentTypeEnum.Undefined;

			// Extract Cell3D Level1 Segments
			List<MEnumLevel1> level1Positions = new List<MEnumLevel1>();
			// Gathers the distinct level-1 positions of all segments in all cells that have a 2D
			// cell; cells without one contribute nothing.
			foreach (MCell3D cell3D in Cells3D)
			{
				if (cell3D.Cell2D != null)
				{
					foreach (MSegment segment in cell3D.Cell2D.Segments)
					{
						if (!level1Positions.Contains(segment.Level1Position))
						{
							level1Positions.Add(segment.Level1Position);
						}
					}
				}
			}
			GetCompartmentTypeFromLevel1Positions(level1Positions, ref compType, ref compCategory, isContainerShip);

			// Hold rule: a bottom plus a side or inner side, with none of the listed tank or
			// bulkhead positions present. Container ships get type 12 and category 8 instead of
			// HOLD and 9.
			if (level1Positions.Contains(MEnumLevel1.Level1_Side_Fore_Shell) ||
			level1Positions.Contains(MEnumLevel1.Level1_Other_Bulkhead_12secEI))
			{
				if (level1Positions.Contains(MEnumLevel1.GBOTTOM))
				{
					if (level1Positions.Contains(MEnumLevel1.SIDE) ||
					level1Positions.Contains(MEnumLevel1.INNERSIDE))
					{
						if (!level1Positions.Contains(MEnumLevel1.TOPSIDE) &&
						!level1Positions.Contains(MEnumLevel1.Level1_Lower_Side_Tank) &&
						!level1Positions.Contains(MEnumLevel1.Level1_Side_Bulkhead_A60) &&
						!level1Positions.Contains(MEnumLevel1.Level1_Side_Bulkhead) &&
						!level1Positions.Contains(MEnumLevel1.Level1_Other_Bulkhead_With_Box))
						{
							if (isContainerShip)
							{
								compType = 12;
								compCategory = 8;
							}
							else
							{
								compType = (int)CompartmentTypeEnum.HOLD;
								compCategory = 9;
							}
							return;
						}
					}
				}
			}

			if (level1Positions.Contains(MEnumLevel1.INNERBOTT) &&
			level1Positions.Contains(MEnumLevel1.GBOTTOM))
			{
				if (level1Positions.Contains(MEnumLevel1.SIDE) ||
				level1Positions.Contains(MEnumLevel1.INNERSIDE))
				{
					if (!level1Positions.Contains(MEnumLevel1.TOPSIDE) &&
					!level1Positions.Contains(MEnumLevel1.Level1_Lower_Side_Tank) &&
					!level1Positions.Contains(MEnumLevel1.Level1_Side_Bulkhead_A60) &&
					!level1Positions.Contains(MEnumLevel1.Level1_Side_Bulkhead) &&
					!level1Positions.Contains(MEnumLevel1.Level1_Other_Bulkhead_With_Box))
					{
						if (isContainerShip)
						{
							compType = 12;
							compCategory = 8;
						}
						else
						{
							compType = (int)CompartmentTypeEnum.HOLD;
							compCategory = 9;
						}
						return;
					}
				}
			}

			if (level1Positions.Contains(MEnumLevel1.TOPSIDE) &&
			level1Positions.Contains(MEnumLevel1.GBOTTOM) &&
			level1Positions.Contains(MEnumLevel1.SIDE) &&
			level1Positions.Contains(MEnumLevel1.INNERSIDE))
			{
				compType = (int)CompartmentTypeEnum.TANK;
				compCategory = 12;
				return;
			}

			if (level1Positions.Contains(MEnumLevel1.INNERSIDE) &&
			level1Positions.Contains(MEnumLevel1.SIDE))
			{
				compType = (int)CompartmentTypeEnum.TANK;
				compCategory = 13;
				return;
			}

			if (level1Positions.Contains(MEnumLevel1.INNERBOTT) &&
			level1Positions.Contains(MEnumLevel1.Level1_Other_Bulkhead_12secIE) &&
			!level1Positions.Contains(MEnumLevel1.GBOTTOM))
			{
				compType = (int)CompartmentTypeEnum.TANK;
				compCategory = 6;
				return;
			}

			if (level1Positions.Contains(MEnumLevel1.Level1_General_Outer_Hull))
			{
				if (level1Positions.Contains(MEnumLevel1.TOPSIDE) ||
				level1Positions.Contains(MEnumLevel1.Level1_Lower_Side_Tank) ||
				level1Positions.Contains(MEnumLevel1.SIDE))
				{
					if (!level1Positions.Contains(MEnumLevel1.GBOTTOM))
					{
						compType = (int)CompartmentTypeEnum.TANK;
						compCategory = 5;
						return;
					}
				}
			}

			if (level1Positions.Contains(MEnumLevel1.TOPSIDE) &&
			level1Positions.Contains(MEnumLevel1.GBOTTOM))
			{
				compType = (int)CompartmentTypeEnum.TANK;
				compCategory = 4;
				return;
			}

			if (!level1Positions.Contains(MEnumLevel1.INNERSIDE) &&
			!level1Positions.Contains(MEnumLevel1.SIDE) &&
			level1Positions.Contains(MEnumLevel1.Level1_Side_Bulkhead_A60) &&
			level1Positions.Contains(MEnumLevel1.Level1_Other_Bulkhead_12secIE))
			{
				if (level1Positions.Contains(MEnumLevel1.GBOTTOM) ||
				level1Positions.Contains(MEnumLevel1.TOPSIDE))
				{
					compType = (int)CompartmentTypeEnum.OIL_TANK;
					compCategory = 1;
					return;
				}
			}

			if (level1Positions.Contains(MEnumLevel1.INNERSIDE) &&
			level1Positions.Contains(MEnumLevel1.Level1_Other_Bulkhead_12secIE) &&
			level1Positions.Contains(MEnumLevel1.GBOTTOM))
			{
				compType = (int)CompartmentTypeEnum.OIL_TANK;
				compCategory = 3;
				return;
			}

			if (level1Positions.Contains(MEnumLevel1.Level1_Other_Bulkhead_12secIE) &&
			level1Positions.Contains(MEnumLevel1.Level1_Bulkhead_Stiffness_Determination) &&
			!level1Positions.Contains(MEnumLevel1.INNERSIDE) &&
			!level1Positions.Contains(MEnumLevel1.GBOTTOM))
			{
				compType = 6;
				compCategory = 15;
				return;
			}
			if (level1Positions.Contains(MEnumLevel1.GBOTTOM) &&
			level1Positions.Contains(MEnumLevel1.Level1_Side_Bulkhead) &&
			!level1Positions.Contains(MEnumLevel1.INNERSIDE) &&
			!level1Positions.Contains(MEnumLevel1.Level1_Other_Bulkhead_12secIE))
			{
				compType = 6;
				compCategory = 14;
				return;
			}
			if (level1Positions.Contains(MEnumLevel1.Level1_Other_Bulkhead_12secIE) &&
			level1Positions.Contains(MEnumLevel1.Level1_Bottom_Tank))
			{
				compType = 6;
				compCategory = 17;
				return;
			}
			if (level1Positions.Contains(MEnumLevel1.GBOTTOM) ||
			level1Positions.Contains(MEnumLevel1.Level1_General_Outer_Hull))
			{
				if (level1Positions.Contains(MEnumLevel1.Level1_Stiffeners_General))
				{
					compType = 6;
					compCategory = 16;
					return;
				}
			}
		}
		/// <summary>
		/// Resets every flag, then sets exactly one of them for TANK, HOLD, OIL_TANK or
		/// LIQUID_CARGO_HOLD. Any other type leaves all flags false, and heavyLiquidCargo is never
		/// set true here.
		/// </summary>
		public static void GetRelevantCargo(int compType, ref bool waterBallast, ref bool oilCargo, ref bool liquidCargo,
		ref bool heavyLiquidCargo, ref bool bulkCargo)
		{
			// Initialize
			waterBallast = false;
			oilCargo = false;
			liquidCargo = false;
			heavyLiquidCargo = false;
			bulkCargo = false;

			switch ((CompartmentTypeEnum)compType)
			{
			case CompartmentTypeEnum.TANK:
				waterBallast = true;
				break;
			case CompartmentTypeEnum.HOLD:
				bulkCargo = true;
				break;
			case CompartmentTypeEnum.OIL_TANK:
				oilCargo = true;
				break;
			case CompartmentTypeEnum.LIQUID_CARGO_HOLD:
				liquidCargo = true;
				break;
			}
		}

		// Calculate the free surface centre from CL
		public double CalculateFreeSurfaceCentreFromCL()
		{
			List<MNode> nodes = new List<MNode>();

			// Extract nodes of interest
			foreach (MCell3D cell3D in Cells3D)
			{
				if (cell3D.IsLongitudinal)
				{
					// Both y values are rounded to whole units away from zero, so any y between
					// -0.5 and 0.5 becomes 0 and can never trigger the side flip below.
					double cell3DY = Math.Round(cell3D.YCG, 0, MidpointRounding.AwayFromZero);
					MCell cell2D = cell3D.Cell2D;
					if (cell2D != null)
					{
						double cell2Dy = Math.Round(cell2D.yCg, 0, MidpointRounding.AwayFromZero);
						double symmetryY = 1.0; // Default
						// For an asymmetric 2D cell whose rounded centroid lies on the opposite
						// side from the 3D cell's CG, the node Y values are negated, which places
						// them on the 3D cell's side.
						if (!cell2D.IsSymmetric)
						{
							// Must check if one is assymentric cell3d and the other is a port/stbd cell2d
							if ((cell3DY > 0 && cell2Dy < 0) ||
							cell3DY < 0 && cell2Dy > 0)
							{
								symmetryY = -1.0;
							}
						}

						foreach (MSegment segment in cell2D.Segments)
						{
							MNode startRefNode = segment.StartNode;
							if (startRefNode != null)
							{
								// Symmetric cells contribute each node on both sides of the
								// centreline.
								if (cell2D.IsSymmetric)
								{
									nodes.Add(new MNode(startRefNode.Y, startRefNode.Z));
									nodes.Add(new MNode(-startRefNode.Y, startRefNode.Z));
								}
								else
								{
									nodes.Add(new MNode(symmetryY * startRefNode.Y, startRefNode.Z));
								}
							}

							MNode endRefNode = segment.EndNode;
							if (endRefNode != null)
							{
								if (cell2D.IsSymmetric)
								{
									nodes.Add(new MNode(endRefNode.Y, endRefNode.Z));
									nodes.Add(new MNode(-endRefNode.Y, endRefNode.Z));
								}
								else
								{
									nodes.Add(new MNode(symmetryY * endRefNode.Y, endRefNode.Z));
								}
							}
						}
					}
				}
			}

			// CalculateBoundingFromError
			double[] satisfiedY = { -9.99e100, -9.99e100 };
			double[] conditionY = { 0.0, 0.0 };
			// Tilts of about ±20 degrees, with 3.1415 used as the value of pi.
			double[] errorAngle =
			{
		3.1415 * (20.0 / 180.0),
		-3.1415 * (20.0 / 180.0)
	};
			// For each tilt, keeps the Y of the node with the largest projected height; on a tie
			// the earlier node is kept. Example: nodes (5,10) and (-5,10) project to about 11.11
			// and 7.69 at +20°, which picks y=5, and the reverse happens at -20°.
			foreach (MNode node in nodes)
			{
				for (int i = 0; i <= 1; i++)
				{
					double y = node.Y;
					double z = node.Z;
					double projectedZ = z * Math.Cos(errorAngle[i]) + y * Math.Sin(errorAngle[i]);
					if (projectedZ > satisfiedY[i])
					{
						satisfiedY[i] = projectedZ;
						conditionY[i] = node.Y;
					}
				}
			}
			// Midpoint of the two chosen Y values; with no nodes both stay 0 and the result is 0.
			// In the example above the result is (5 + -5)/2 = 0.
			double satisfiedYCondition = (conditionY[0] + conditionY[1]) / 2.0;
			return satisfiedYCondition;
		}

		/// <summary>
		/// Includes the bounding box that CalculateVolume creates or resets.
		/// </summary>
		public override string ToString()
		{
			return String.Format("MCompartment3D: {0} {1}", Name, Bounding.ToString());
		}
	}
}
