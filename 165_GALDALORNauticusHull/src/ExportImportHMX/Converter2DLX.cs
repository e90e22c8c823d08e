/*
 * Converts a hull cross section in both directions between the in-memory model (MCrossSection with
 * its panels, segments, plates, longitudinals, cut-outs and transverse stiffeners) and the
 * Section2DLX file object. Export walks the model's panels in order. For each panel it writes the
 * shape as a start point followed by segment end points, then plates, longitudinals, cut-outs and
 * transverse stiffeners, and it pools the welding records into GlobalData. Import needs an empty
 * target section. It rebuilds each panel node by node, re-adds every element through the panel's
 * own Add methods, and then runs a post-process that derives material factors and fills defaults.
 * Import reports problems as an array of strings instead of throwing, and small helpers translate
 * enums between the two sides.
 */
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MEnumSteelType = GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;

namespace GALDALOR.Nauticus.Hull.ExportImportHMX
{
	/// <summary>
	/// Class to convert between a MCrossSection to a Section2DLX
	/// </summary>
	public class Converter2DLX
	{
		/// <summary>
		/// Convert MCrossSection object to 2DLX object. 
		/// </summary>
		/// <param name="mCrossection"></param>
		public static Section2DLX ConvertTo2dlxObject(MCrossSection mCrossection, CsisShip ship = null)
		{
			// Header, position, yield and continuous-member values are copied field by field.
			// YIELDABDECK is marked specified unconditionally here, while import falls back to
			// YIELDBETW only when that flag is not set.
			Section2DLX xCrossSection = new Section2DLX()
			{
				IDDATA = new Section2DLXIDDATA()
				{
					NAME      = mCrossection.Name,
					SIGNATURE = mCrossection.Sign,
					COMMENTS  = mCrossection.Comments,
					DATE      = mCrossection.Date
				},
				POSITION = new Section2DLXPOSITION()
				{
					MIDSHIP = mCrossection.MidshipSect,
					DISTAP  = mCrossection.XPos / 1000.0 // mm to m  
				},
				MATERIAL = new Section2DLXMATERIAL()
				{
					YIELDBOTT   = mCrossection.Sigfb,
					YIELDDECK   = mCrossection.Sigfd,
					YIELDBETW   = mCrossection.Sigfs,
					YIELDABDECKSpecified = true, 
					YIELDABDECK = mCrossection.Sigfabv
				},
				CONTMEMBER = new Section2DLXCONTMEMBER()
				{
					DISTCL = mCrossection.Ya_contmemb,	
					HBL    = mCrossection.Za_contmemb
				}
			};

			// High-strength heights are written only when positive, so a zero or negative height
			// leaves its Specified flag unset. On import the model value then stays as it was, and
			// the post-process may fill it from ship data.
			if (mCrossection.HsHeightBott > 0)
			{
				xCrossSection.MATERIAL.HHSBOTT = mCrossection.HsHeightBott;
				xCrossSection.MATERIAL.HHSBOTTSpecified = true;
			}

			if (mCrossection.HsHeightDeck > 0)
			{
				xCrossSection.MATERIAL.HHSDECK = mCrossection.HsHeightDeck;
				xCrossSection.MATERIAL.HHSDECKSpecified = true;
			}

			xCrossSection.MISC = new Section2DLXMISC()
			{
				HSIDE     = mCrossection.ZTopShipSide,
				STDSPAN   = mCrossection.StdLongSpan,
				STDSPACE  = mCrossection.StdTrvSpacing
			};

			// STRUCTTYPE becomes TRVBHD for a transverse bulkhead and SECTION when the flag equals
			// false. Import maps it back by comparing against TRVBHD alone.
			if (mCrossection.IsTransverseBulkhead.Equals(true))
				xCrossSection.MISC.STRUCTTYPE = Section2DLXMISCSTRUCTTYPE.TRVBHD;
			else
			{
				if (mCrossection.IsTransverseBulkhead.Equals(false))
					xCrossSection.MISC.STRUCTTYPE = Section2DLXMISCSTRUCTTYPE.SECTION;
			}

			// Welding records are pooled across every stiffener of every panel. ConvertWelding
			// appends to this list or reuses a matching entry, and the finished list is stored in
			// GlobalData at the end.
			List<Welding> weldings = new List<Welding>();

			// Now it we add all panels.
			xCrossSection.PANEL = new Section2DLXPANEL[mCrossection.Panels.Count];

			// PANEL keeps the model's panel order and indexes, which VerifyCanBeEqual relies on
			// when it compares panel i with panel i.
			for (int panelIndex = 0; panelIndex < mCrossection.Panels.Count; panelIndex++)
			{
				MPanel panel = mCrossection.Panels[panelIndex];
				// A panel without segments has no start node to write, so it is skipped and its
				// slot in PANEL stays null.
				if (panel.Segments.Count == 0)
					continue;

				xCrossSection.PANEL[panelIndex] = new Section2DLXPANEL()
				{
					Name = panel.Name,
					BENDEFF = panel.BendingEfficiency,
					SHEAREFF = panel.ShearEfficiency
				};

				var xPanel = xCrossSection.PANEL[panelIndex];

				// Only the two corrugated forms set CORRUGATED, so a flat panel leaves it null. On
				// import, only the VERTICAL marker changes the panel form.
				if (panel.Form == MEnumForm.Corrugated)
					xPanel.CORRUGATED = "HORIZONTAL";
				else if (panel.Form == MEnumForm.VerticalCorrugated)
					xPanel.CORRUGATED = "VERTICAL";

				// The shape is the first segment's start node plus the end node of each segment,
				// so N segments give N+1 points. Import chains each end point in as the next
				// segment's start.
				xPanel.SHAPE = new Section2DLXPANELSHAPE()
				{
					NODE = new Section2DLXPANELSHAPENODE()
					{
						Y = panel.Segments[0].StartNode.Y,
						Z = panel.Segments[0].StartNode.Z
					},
					SEGMENT = new Section2DLXPANELSHAPESEGMENT[panel.Segments.Count]
				};

				for (int segmentIndex = 0; segmentIndex<panel.Segments.Count; segmentIndex++)
				{
					var segment = panel.Segments[segmentIndex];
					xPanel.SHAPE.SEGMENT[segmentIndex] = new Section2DLXPANELSHAPESEGMENT();
					xPanel.SHAPE.SEGMENT[segmentIndex].Y = segment.EndNode.Y;
					xPanel.SHAPE.SEGMENT[segmentIndex].Z = segment.EndNode.Z;

					// Level positions are mapped between the model and file enums by member name,
					// ignoring case. A name with no counterpart becomes Undefined instead of
					// failing the export.
					Level1Position level1;
					var level1Pos = segment.Level1Position;
					if (Enum.TryParse(level1Pos.ToString(), true, out level1)) //Level1Position
						xPanel.SHAPE.SEGMENT[segmentIndex].Position = level1;
					else
						xPanel.SHAPE.SEGMENT[segmentIndex].Position = Level1Position.Undefined;

					Level2Position level2;
					var level2Pos = segment.Level2Position;
					if (Enum.TryParse(level2Pos.ToString(), true, out level2)) //Level2Position
						xPanel.SHAPE.SEGMENT[segmentIndex].Girder = level2;
					else
						xPanel.SHAPE.SEGMENT[segmentIndex].Girder = Level2Position.Undefined;

					xPanel.SHAPE.SEGMENT[segmentIndex].Radius = segment.Radius;

					// Compartment references are written only when a ship is supplied, as the OID
					// string of the matching row in the ship's compartment table. Without a ship
					// both references stay null.
					if (ship != null)
					{
						xPanel.SHAPE.SEGMENT[segmentIndex].LeftCompartment = getCCompartmentGUID(segment.LeftCompartment, ship.CompAndLoads.DataSet.CCompartmentTable);
						xPanel.SHAPE.SEGMENT[segmentIndex].RightCompartment = getCCompartmentGUID(segment.RightCompartment, ship.CompAndLoads.DataSet.CCompartmentTable);
					}

				}

				// Add plates on all panels.
				xPanel.PLATES = new Section2DLXPANELPLATE[panel.Plates.Count];
				for (int plateIndex = 0; plateIndex < panel.Plates.Count; plateIndex++)
				{
					var plate = xPanel.PLATES[plateIndex] = new Section2DLXPANELPLATE();
					var mPlate = panel.Plates[plateIndex];
					plate.RefCode = ConvertRefCode(mPlate.MessureAlong);
					
					// Width depends on the plate's reference code. DISTCURVE uses the stored
					// breadth. Global codes use the end point's absolute coordinate, rounded to
					// two decimals. Local codes use the absolute value of the rounded
					// end-minus-start difference, for example LOCALY with start Y 2000 and end Y
					// 3500.456 gives 1500.46. Any other code throws and aborts the whole export.
					if (mPlate.MessureAlong == MEnumDistRef.DISTCURVE)
						plate.Width = mPlate.Breadth;
					else if (mPlate.MessureAlong == MEnumDistRef.GLOBALY)
						plate.Width = Math.Round(panel.Plates[plateIndex].EndPoint.Y, 2);
					else if (mPlate.MessureAlong == MEnumDistRef.GLOBALZ)
						plate.Width = Math.Round(panel.Plates[plateIndex].EndPoint.Z, 2);
					else if (mPlate.MessureAlong == MEnumDistRef.LOCALY)
						plate.Width = Math.Abs(Math.Round(panel.Plates[plateIndex].EndPoint.Y - panel.Plates[plateIndex].StartPoint.Y, 2));
					else if (mPlate.MessureAlong == MEnumDistRef.LOCALZ)
						plate.Width = Math.Abs(Math.Round(mPlate.EndPoint.Z - mPlate.StartPoint.Z, 2));
					else
						throw new Exception("Sorry: Don't support plate with RefCode " + panel.Plates[plateIndex].MessureAlong.ToString() +
																			   " for panel " + panel.Name + ".");
					plate.Thickness = panel.Plates[plateIndex].Thickness;
					// A negative RefIdToCMaterials means no linked material. The id is still
					// written, but import reads it only when MaterialIdSpecified is set and
					// restores -1 otherwise.
					plate.MaterialIdSpecified = panel.Plates[plateIndex].Material.RefIdToCMaterials >= 0;
					plate.MaterialId = panel.Plates[plateIndex].Material.RefIdToCMaterials;
					plate.Yield = panel.Plates[plateIndex].Material.SigmaF;
					plate.Material = ConvertMaterial(panel.Plates[plateIndex].SteelType);
					plate.Side = ConvertMaterialside(panel.Plates[plateIndex].MaterialSide);
					// Side is always flagged specified on export; import uses Center only when the
					// flag is missing.
					plate.SideSpecified = true;

					if (panel.Plates[plateIndex].ExternalLink != null && !string.IsNullOrWhiteSpace(panel.Plates[plateIndex].ExternalLink.Name))
						plate.ExternalTag = panel.Plates[plateIndex].ExternalLink.Name;
				}

				// Holds the point that LOCALY and LOCALZ stiffener positions are measured from:
				// the panel start for the first stiffener, then the position of the previous
				// stiffener. For example, a panel starting at Y 1000 with stiffeners at Y 1600 and
				// Y 2200 gives LOCALY positions 600 and 600.
				MPoint prevSTstartPos = panel.StartPoint;

				// Adding all longitudinal stiffeners.
				xPanel.LONGS = new Section2DLXPANELLSTIFF[panel.Stiffeners.Count];
				for (int i = 0; i < panel.Stiffeners.Count; i++)
				{
					var long_ = xPanel.LONGS[i] = new Section2DLXPANELLSTIFF();
					var stiffener = panel.Stiffeners[i];
					long_.Name = stiffener.Name;
					long_.Position = RelativePosition(panel, prevSTstartPos, stiffener);
					long_.RefCode = ConvertRefCode((panel.Stiffeners[i].MessureAlong));
					long_.Type = panel.Stiffeners[i].Properties.StType;
					long_.RusCode = panel.Stiffeners[i].Properties.RussianCode.ToString();
					long_.H = panel.Stiffeners[i].Properties.h;
					long_.BF = panel.Stiffeners[i].Properties.bf;
					long_.T = panel.Stiffeners[i].Properties.tw;
					long_.TF = panel.Stiffeners[i].Properties.tf;
					long_.WebAngle = panel.Stiffeners[i].Ang_web;
					long_.FlAngle = panel.Stiffeners[i].Ang_flange;
					long_.Span = panel.Stiffeners[i].Span;
					long_.MaterialIdSpecified = panel.Stiffeners[i].Material.RefIdToCMaterials >= 0;
					long_.MaterialId = panel.Stiffeners[i].Material.RefIdToCMaterials;
					long_.Yield = panel.Stiffeners[i].Material.SigmaF;
					long_.K = panel.Stiffeners[i].Kstress;
					long_.BuckStiff = panel.Stiffeners[i].IsBucklingStiffener;

					if (panel.Stiffeners[i].Properties.ExternalLink != null && !string.IsNullOrWhiteSpace(panel.Stiffeners[i].Properties.ExternalLink.Name))
						long_.ExternalTag = panel.Stiffeners[i].Properties.ExternalLink.Name;

					// The aft and forward frame objects are created here before the welding calls
					// below, which write the welding id into those same objects. Swapping the
					// order would hand null frames to ConvertWelding.
					ConvertStiffenerFrameData(stiffener, true, ref long_);
					ConvertStiffenerFrameData(stiffener, false, ref long_);

					// Both ends read the stiffener's single MWelding but use different leg
					// lengths, so the aft and forward frames can point to different pooled
					// records.
					ConvertWelding(stiffener.Welding, true, long_.AftFrame, weldings);
					ConvertWelding(stiffener.Welding, false, long_.FwdFrame, weldings);

					prevSTstartPos = stiffener.Position;
				}

				// Adding all cut-outs.
				xPanel.CUTOUTS = new Section2DLXPANELCUTOUT[panel.Cutouts.Count];
				for (int i = 0; i < panel.Cutouts.Count; ++i)
				{
					var cutoutOut = xPanel.CUTOUTS[i] = new Section2DLXPANELCUTOUT();
					// Cut-out positions go through the same RelativePosition rules with no
					// previous stiffener point passed. Width is the cut-out's breadth.
					cutoutOut.Position = RelativePosition(panel, null, panel.Cutouts[i]);
					cutoutOut.RefCode = ConvertRefCode(panel.Cutouts[i].MessureAlong);
					cutoutOut.Width = panel.Cutouts[i].Breadth;
				}


				// Adding all transverse stiffeners.
				xPanel.TRVSTIFFS = new Section2DLXPANELTSTIFF[panel.TransverseStiffeners.Count]; 
				for (int i = 0; i < panel.TransverseStiffeners.Count; ++i)
				{
					var trv = xPanel.TRVSTIFFS[i] = new Section2DLXPANELTSTIFF();

					var transverse = panel.TransverseStiffeners[i];
					// Pos2 is Pos1 plus the element's breadth, and both ends share one reference
					// code. A transverse stiffener at curve position 500 with breadth 300
					// therefore spans 500 to 800.
					trv.Pos1 = RelativePosition(panel, null, transverse);  
					trv.RefCode1 = ConvertRefCode(panel.TransverseStiffeners[i].MessureAlong);
					trv.Pos2 = trv.Pos1 + transverse.Breadth;
					trv.RefCode2 = ConvertRefCode(panel.TransverseStiffeners[i].MessureAlong);
					trv.Spacing = panel.TransverseStiffeners[i].Spacing;
					trv.Type = panel.TransverseStiffeners[i].Properties.StType;
					trv.RusCode = panel.TransverseStiffeners[i].Properties.RussianCode;
					trv.H = panel.TransverseStiffeners[i].Properties.h;
					trv.BF = panel.TransverseStiffeners[i].Properties.bf;
					trv.T = panel.TransverseStiffeners[i].Properties.tw;
					trv.TF = panel.TransverseStiffeners[i].Properties.tf;
					trv.Side = ConvertSideEnum(panel.TransverseStiffeners[i].PanelSide);
					// Unlisted element types export as TSTIFF, while the import direction throws
					// on an unknown category.
					trv.Category = ConvertCategoryEnum(panel.TransverseStiffeners[i].ElementType);
					trv.MaterialIdSpecified = panel.TransverseStiffeners[i].Material.RefIdToCMaterials >= 0;
					trv.MaterialId = panel.TransverseStiffeners[i].Material.RefIdToCMaterials;
					trv.Yield = panel.TransverseStiffeners[i].Material.SigmaF;
					trv.K = panel.TransverseStiffeners[i].Kstress;

					if (panel.TransverseStiffeners[i].Properties.ExternalLink != null && !string.IsNullOrWhiteSpace(panel.TransverseStiffeners[i].Properties.ExternalLink.Name))
						trv.ExternalTag = panel.TransverseStiffeners[i].Properties.ExternalLink.Name;

					// Bracket data is written only for main frames that carry MainFrameData. Both
					// brackets take their web thickness from the stiffener's own properties, and
					// every field is flagged specified, so import copies all of them back.
					if (transverse.ElementType == MEnumLevel3Element.MFRAME && transverse.MainFrameData != null)
					{

						// Localtransverse
						trv.BRACKET1 = new Section2DLXPANELTSTIFFBRACKET1
						{
							Arm = transverse.MainFrameData.Lb1,
							HW = transverse.MainFrameData.Hwb1,
							TW = transverse.Properties.tw,
							BF = transverse.MainFrameData.Hfb1,
							TF = transverse.MainFrameData.Tfb1,
							tb = transverse.MainFrameData.tb1,
							lb = transverse.MainFrameData.lbWithoutSoftToe1,
							ArmSpecified = true,
							HWSpecified = true,
							TWSpecified = true,
							BFSpecified = true,
							TFSpecified = true,
							tbSpecified = true,
							lbSpecified = true
						};

						trv.BRACKET2 = new Section2DLXPANELTSTIFFBRACKET2
						{
							Arm = transverse.MainFrameData.Lb2,
							HW = transverse.MainFrameData.Hwb2,
							TW = transverse.Properties.tw,
							BF = transverse.MainFrameData.Hfb2,
							TF = transverse.MainFrameData.Tfb2,
							tb = transverse.MainFrameData.tb2,
							lb = transverse.MainFrameData.lbWithoutSoftToe2,
							ArmSpecified = true,
							HWSpecified = true,
							TWSpecified = true,
							BFSpecified = true,
							TFSpecified = true,
							tbSpecified = true,
							lbSpecified = true,
						};
					}
				}

			}

			// GlobalData is created only if absent. Its Weldings are then set to the pooled
			// records, which is an empty array when no longitudinal was written.
			if (xCrossSection.GlobalData == null)
				xCrossSection.GlobalData = new GlobalElements();

			xCrossSection.GlobalData.Weldings = weldings.ToArray();


			return xCrossSection;
		}

		/// <summary>
		/// Return CCompartment.GUID
		/// </summary>
		/// <param name="mCompartment3D"></param>
		/// <param name="compTable"></param>
		/// <returns></returns>
		static string getCCompartmentGUID(MCompartment3D mCompartment3D, CCompartmentDataTable compTable)
		{

			if (mCompartment3D != null && compTable != null)
			{
				var cco = compTable.Rows.Find(mCompartment3D.CSISCompID) as CCompartment;

				if (cco != null && !string.IsNullOrWhiteSpace(cco.C_OID))
					return cco.C_OID;
			}

			return null;
		}

		/// <summary>
		/// Prepare the rstiffener posiotn on panel.
		/// </summary>
		/// <param name="mPanel"></param>
		/// <param name="preStiffPos"></param>
		/// <param name="mPanelObject"></param>
		/// <returns></returns>
		static double RelativePosition(MPanel mPanel, MPoint preStiffPos, MPanelObject mPanelObject)
		{
			if (mPanelObject.MessureAlong == MEnumDistRef.DISTCURVE)
			{
				var pos = mPanel.curLen(mPanelObject.Position);
				if (pos  < 0)
					throw new Exception("Model error: Can't find curve length for " + mPanelObject.ScriptId + " for panel " + mPanelObject.Panel.Name + ".");

				return pos;
			}
			else if (mPanelObject.MessureAlong == MEnumDistRef.GLOBALY)
				return Math.Round(mPanelObject.Position.Y, 2);
			else if (mPanelObject.MessureAlong == MEnumDistRef.GLOBALZ)
				return Math.Round(mPanelObject.Position.Z, 2);
			else if (mPanelObject.MessureAlong == MEnumDistRef.LOCALY)
				return Math.Round(mPanelObject.Position.Y - preStiffPos.Y, 2);
			else if (mPanelObject.MessureAlong == MEnumDistRef.LOCALZ)
				return Math.Round(mPanelObject.Position.Z - preStiffPos.Z, 2);
			else
				throw new Exception("Sorry: Don't support plate with RefCode " + mPanelObject.MessureAlong.ToString() + 
																	   " for panel " + mPanelObject.Panel.Name + ".");
		}

		/// <summary>
		/// Convert a MCrossSection object from a Section2DLX.
		///
		/// The function return error as top elements in the return array.
		/// </summary>
		/// <param name="xCrossSection"></param>
		/// <param name="mCrossSection"></param>
		/// <param name="ship"></param>
		/// <returns></returns>
		public static string[] ConvertFrom2dlxObject(Section2DLX xCrossSection, MCrossSection mCrossSection, CsisShip ship = null)
		{
			// All failures, including the argument checks and ApplicationExceptions from the enum
			// helpers, are caught below and returned as a one-element array holding the exception
			// text. Callers therefore receive strings both for errors and for warnings.
			try
			{
				if (xCrossSection == null)
					throw new Exception("xCrossSection is Null");

				if (mCrossSection == null)
					throw new Exception("mCrossSection is Null");
				
				// Import builds into an empty section only. An existing node stops it here, before
				// any property of the section has been changed.
				if (mCrossSection.Nodes.Count > 0)
					throw new Exception("Cross section is already defined.");

				//Place id
				SetBasicPropertiesOfMCrossSection(xCrossSection, mCrossSection);

				// usedIdsPanels collects panel script ids across the whole import, so
				// AddPanelToMCrossSection can keep them distinct.
				List<string> usedIdsPanels = new List<string>();
				List<string> warnings = new List<string>();

				// Decided once for the whole file: integer names are copied into IdNo only if
				// every longitudinal in every panel has one.
				bool allStiffenerNamesInteger = IsAllStiffenersNamesNumbers(xCrossSection);

				foreach (Section2DLXPANEL xPanel in xCrossSection.PANEL)
				{
					MPanel panel = AddPanelToMCrossSection(mCrossSection, xPanel, usedIdsPanels);
					
					//Plates
					MPoint startPoint = panel.StartPoint;
					// Plates are laid end to end from the panel start. Each plate's width is
					// walked along the panel from the previous plate's end using its reference
					// code, and the resulting end becomes the next plate's start.
					if (xPanel.PLATES != null)
					{
						foreach (Section2DLXPANELPLATE xPlate in xPanel.PLATES)
						{
							int iDeck = 0;
							int nearestSeg = -1;

							MEnumDistRef solution = ConvertRefCode(xPlate.RefCode);
							MPoint endPointNew = new MPoint();

							// A non-zero result from curNewPoint stretches the plate to the panel
							// end and records a warning instead of failing. The width is taken as
							// an absolute value, so a negative width in the file is walked in the
							// same direction.
							if (panel.curNewPoint(startPoint, Math.Abs(xPlate.Width), solution, endPointNew, ref nearestSeg) != 0)
							{
								warnings.Add("Please verify plates for panel " + xPanel.Name + ". End point not found. Panel end is used.");
								endPointNew.SetCoordinates(panel.EndPoint);
							}

							// Material = { ... } is a nested initializer: it sets properties on
							// the Material object the constructor created rather than replacing
							// that object.
							MPlate plate = new MPlate(ref panel, startPoint.Y, startPoint.Z, endPointNew.Y, endPointNew.Z,
										xPlate.Thickness, ref iDeck){
										MessureAlong     = solution,
										Material         = { SigmaF = xPlate.Yield, RefIdToCMaterials = xPlate.MaterialIdSpecified ? xPlate.MaterialId : -1 },
										SteelType        = ConvertMaterial(xPlate.Material),
										BendingEfficiency = xPanel.BENDEFF,
										ShearEfficiency = xPanel.SHEAREFF,
										MaterialSide = xPlate.SideSpecified ? ConvertMaterialside(xPlate.Side) : MEnumMaterialSide.Center
										};

							if (!string.IsNullOrWhiteSpace(xPlate.ExternalTag))
								plate.ExternalLink.Name = xPlate.ExternalTag;

							// The plate's Name is set to the ScriptId the constructor assigned.
							plate.Name = plate.ScriptId;
							startPoint = endPointNew;
						}
					}
					
					//Stiffeners
					if (xPanel.LONGS != null)
					{
						//Add stiffeners
						foreach (Section2DLXPANELLSTIFF xStiff in xPanel.LONGS)
						{
							MEnumDistRef position = ConvertRefCode(xStiff.RefCode);

							MStiffener stiffener = panel.AddStiffener(xStiff.Position, position, xStiff.Name,
								xStiff.Type, xStiff.WebAngle, xStiff.H, xStiff.BF, xStiff.RusCode, xStiff.T,
								xStiff.TF, xStiff.FlAngle, xStiff.Span, xStiff.Yield, xStiff.K, xStiff.BuckStiff);

							// A null result stops the remaining longitudinals of this panel with a
							// single warning; later panels are still imported.
							if (stiffener == null)
							{
								warnings.Add("Fail to add all stiffeners on panel " + xPanel.Name + ".");
								break;
							}

							// An unnamed stiffener is named after its index in the panel's
							// stiffener list, so the third one becomes "2".
							if (String.IsNullOrWhiteSpace(stiffener.Name))
								stiffener.Name = panel.Stiffeners.IndexOf(stiffener).ToString(CultureInfo.InvariantCulture);

							stiffener.Material.RefIdToCMaterials = xStiff.MaterialIdSpecified ? xStiff.MaterialId : -1;
							stiffener.EndConnection.DoubleSkin = xStiff.ConstructionTypeSpecified ? xStiff.ConstructionType : false;
							// YZContinuation decides DistRef. Horizontal gives global Z, Vertical
							// gives global Y, and Constant, any other value or an absent element
							// give curve distance.
							if (xStiff.YZContinuationSpecified)
							{
								switch (xStiff.YZContinuation)
								{
									case StiffenerYZContinuation.Horizontal:
										stiffener.DistRef = MEnumDistRef.GLOBALZ;
										break;
									case StiffenerYZContinuation.Vertical:
										stiffener.DistRef = MEnumDistRef.GLOBALY;
										break;
									case StiffenerYZContinuation.Constant:
									default:
										stiffener.DistRef = MEnumDistRef.DISTCURVE;
										break;
								}
							}
							else
							{
								stiffener.DistRef = MEnumDistRef.DISTCURVE;
							}					

							ConvertStiffenerFrameData(xStiff.AftFrame, true, ref stiffener);
							ConvertStiffenerFrameData(xStiff.FwdFrame, false, ref stiffener);
							// Welding is restored only when the file has a welding pool. Without
							// one, any welding ids in the frames are ignored and the stiffener
							// keeps the welding it was created with.
							if (xCrossSection.GlobalData?.Weldings != null)
							{
								ConvertWelding(xCrossSection.GlobalData.Weldings, xStiff.AftFrame, true, stiffener);
								ConvertWelding(xCrossSection.GlobalData.Weldings, xStiff.FwdFrame, false, stiffener);
							}

							int idNo = 0;
							// IdNo is taken from the file name only under the whole-file rule
							// decided above. Otherwise it keeps whatever AddStiffener assigned.
							if (allStiffenerNamesInteger && int.TryParse(xStiff.Name, out idNo))
								stiffener.Properties.IdNo = idNo;
							if (!string.IsNullOrWhiteSpace(xStiff.ExternalTag))
								stiffener.Properties.ExternalLink.Name = xStiff.ExternalTag;

							// After AddStiffener places the profile, its web and flange angles are
							// compared with the file values. A mismatch only adds a warning, with
							// both values formatted to one decimal.
							if (!MUtil.same_val(stiffener.Ang_web, xStiff.WebAngle))
								warnings.Add("Verification of Web angle for stiffener " + xStiff.Name + " on panel " + xPanel.Name + " failed. Is " + stiffener.Ang_web.ToString("F1") + " exptected " + xStiff.WebAngle.ToString("F1") + ".");
							if (!MUtil.same_val(stiffener.Ang_flange, xStiff.FlAngle))
								warnings.Add("Verification of Flange angle for stiffener " + xStiff.Name + " on panel " + xPanel.Name + " failed. Is " + stiffener.Ang_flange.ToString("F1") + " exptected " + xStiff.FlAngle.ToString("F1") + ".");
						}
					}

					//Add cutouts
					if (xPanel.CUTOUTS != null)
					{
						foreach (Section2DLXPANELCUTOUT xCO in xPanel.CUTOUTS)
						{
							var cutout = panel.AddCutOut(xCO.Position, ConvertRefCode(xCO.RefCode), xCO.Width);
							// As with longitudinals, the first failed cut-out ends this panel's
							// cut-outs with one warning.
							if (cutout == null)
							{
								warnings.Add("Fail to add all cut-outs on panel " + xPanel.Name + ".");
								break;
							}
						}
					}

					// Add transverse stiffener

					if (xPanel.TRVSTIFFS != null)
					{
						foreach (Section2DLXPANELTSTIFF trv in xPanel.TRVSTIFFS)
						{
							// Side and category go through the enum helpers. An unknown side or
							// category throws there and ends the whole import in the catch below.
							var trvStiff = panel.AddTransverseStiffener(trv.Pos1, ConvertRefCode(trv.RefCode1), trv.Pos2, ConvertRefCode(trv.RefCode2),
																		ConvertSideEnum(trv.Side), ConvertCategoryEnum(trv.Category), trv.Type, trv.H,
																		trv.BF, trv.RusCode, trv.T, trv.TF, trv.Spacing, trv.Yield, trv.K, false);
							if (trvStiff == null)
							{
								warnings.Add("Fail to add transverse stiffener on panel " + xPanel.Name + ".");
								break;
							}

							if (!string.IsNullOrWhiteSpace(trv.ExternalTag))
								trvStiff.Properties.ExternalLink.Name = trv.ExternalTag;

							trvStiff.Material.RefIdToCMaterials = trv.MaterialIdSpecified ? trv.MaterialId : -1;

							// Bracket values overwrite MainFrameData one field at a time, and only
							// where the field is marked specified. Missing fields keep whatever
							// AddTransverseStiffener set.
							if (trvStiff.ElementType == MEnumLevel3Element.MFRAME)
							{

								if (trv.BRACKET1 != null)
								{
									if (trv.BRACKET1.ArmSpecified)
										trvStiff.MainFrameData.Lb1 = trv.BRACKET1.Arm;
									if (trv.BRACKET1.HWSpecified)
										trvStiff.MainFrameData.Hwb1 = trv.BRACKET1.HW;
									if (trv.BRACKET1.BFSpecified)
										trvStiff.MainFrameData.Hfb1 = trv.BRACKET1.BF;
									if (trv.BRACKET1.TFSpecified)
										trvStiff.MainFrameData.Tfb1 = trv.BRACKET1.TF;
									if (trv.BRACKET1.tbSpecified)
										trvStiff.MainFrameData.tb1 = trv.BRACKET1.tb;
									if (trv.BRACKET1.lbSpecified)
										trvStiff.MainFrameData.lbWithoutSoftToe1 = trv.BRACKET1.lb;
								}

								if (trv.BRACKET2 != null)
								{
									if (trv.BRACKET2.ArmSpecified)
										trvStiff.MainFrameData.Lb2 = trv.BRACKET2.Arm;
									if (trv.BRACKET2.HWSpecified)
										trvStiff.MainFrameData.Hwb2 = trv.BRACKET2.HW;
									if (trv.BRACKET2.BFSpecified)
										trvStiff.MainFrameData.Hfb2 = trv.BRACKET2.BF;
									if (trv.BRACKET2.TFSpecified)
										trvStiff.MainFrameData.Tfb2 = trv.BRACKET2.TF;
									if (trv.BRACKET2.tbSpecified)
										trvStiff.MainFrameData.tb2 = trv.BRACKET2.tb;
									if (trv.BRACKET2.lbSpecified)
										trvStiff.MainFrameData.lbWithoutSoftToe2 = trv.BRACKET2.lb;
								}

							}

						}
					}

				}

				// Post-processing runs after all panels exist because it visits every plate and
				// stiffener. A failure there becomes one more warning rather than an error.
				string postWarning = UpdateCrossSectDefaultsPost(mCrossSection, ship);
				if (!string.IsNullOrWhiteSpace(postWarning))
					warnings.Add(postWarning);

				return warnings.ToArray();
			}
			catch (Exception ex)
			{
				return new string[] { ex.ToString() };
			}
		}

		/// <summary>
		/// Check if all stiffeners names are numbers.
		/// </summary>
		/// <param name="xCrossSection"></param>
		/// <returns></returns>
		static bool IsAllStiffenersNamesNumbers(Section2DLX xCrossSection)
		{
			// Returns false at the first name that does not parse as an integer, null or empty
			// names included. Panels without longitudinals are skipped, so a section with no
			// longitudinals at all returns true.
			int dummy;
			foreach (Section2DLXPANEL xPanel in xCrossSection.PANEL)
			{
				if (xPanel.LONGS == null) continue;

				foreach (Section2DLXPANELLSTIFF stiff in xPanel.LONGS)
					if (!int.TryParse(stiff.Name, out dummy))
						return false;
			}

			return true;
		}

		/// <summary>
		/// Add MPanel to MCrossSection
		/// </summary>
		/// <param name="mCrossSection"></param>
		/// <param name="xPanel"></param>
		/// <returns></returns>
		public static MPanel AddPanelToMCrossSection(MCrossSection mCrossSection, Section2DLXPANEL xPanel, List<string> usedIds)
		{
			// The panel is created under the file name, and its ScriptId is generated from that
			// name. If an earlier panel in this import already took that id, it is generated again
			// against the ids used so far, and the result is recorded.
			MPanel panel = mCrossSection.AddPanel(xPanel.Name);
			panel.ExternalName = xPanel.ExternalName;
            panel.ScriptId = MPilotObject.GetUniqueScriptID(xPanel.Name);
            if (usedIds.Contains(panel.ScriptId))
				panel.ScriptId = MPilotObject.GetUniqueScriptID(usedIds.ToArray(), xPanel.Name);
			usedIds.Add(panel.ScriptId);

			panel.BendingEfficiency = xPanel.BENDEFF;
			panel.ShearEfficiency = xPanel.SHEAREFF;

			// Only VERTICAL changes the form here. The corrugation span, dimensions and side are
			// set to fixed values instead of being read from the file.
			if (xPanel.CORRUGATED == "VERTICAL")
			{
				panel.Form = MEnumForm.VerticalCorrugated;
				panel.SpanCorrug = 0;
				panel.S1VCorrug = 444;
				panel.S2VCorrug = 111;
				panel.hVCorrug = 222;
				panel.VCorrugSide = MEnumSegmentSide.MLeft;
			}

			// Nodes are found or created by their coordinates, so panels meeting at the same point
			// share one node. Each segment's end node becomes the start of the next, rebuilding
			// the chain that export wrote.
			MNode startNode = mCrossSection.AddNodeIfNotExist(xPanel.SHAPE.NODE.Y, xPanel.SHAPE.NODE.Z);
			foreach (var xSegment in xPanel.SHAPE.SEGMENT)
			{
				MNode endNode = mCrossSection.AddNodeIfNotExist(xSegment.Y, xSegment.Z);

				AddSegment(panel, startNode, endNode, xSegment);

				startNode = endNode;
			}

			return panel;
		}

		/// <summary>
		/// Set some properties of mCrossSection from xCrossSection
		/// </summary>
		/// <param name="xCrossSection"></param>
		/// <param name="mCrossSection"></param>
		public static void SetBasicPropertiesOfMCrossSection(Section2DLX xCrossSection, MCrossSection mCrossSection)
		{
			mCrossSection.Name = xCrossSection.IDDATA.NAME;
			mCrossSection.IdText = mCrossSection.ScriptId; // Backup
			mCrossSection.Sign = xCrossSection.IDDATA.SIGNATURE;
			mCrossSection.Comments = xCrossSection.IDDATA.COMMENTS;
			mCrossSection.Date = xCrossSection.IDDATA.DATE;

			mCrossSection.MidshipSect = xCrossSection.POSITION.MIDSHIP;
			// For example, DISTAP 85.5 becomes XPos 85500.
			mCrossSection.XPos = xCrossSection.POSITION.DISTAP * 1000.0; // m to mm

			mCrossSection.Sigfb = xCrossSection.MATERIAL.YIELDBOTT;
			mCrossSection.Sigfd = xCrossSection.MATERIAL.YIELDDECK;
			mCrossSection.Sigfs = xCrossSection.MATERIAL.YIELDBETW;
			// Above-deck yield falls back to the between-deck yield when absent, so YIELDBETW 315
			// with no YIELDABDECK gives Sigfabv 315.
			mCrossSection.Sigfabv = xCrossSection.MATERIAL.YIELDABDECKSpecified ? xCrossSection.MATERIAL.YIELDABDECK : xCrossSection.MATERIAL.YIELDBETW;
			if (xCrossSection.MATERIAL.HHSBOTTSpecified)
				mCrossSection.HsHeightBott = xCrossSection.MATERIAL.HHSBOTT;
			if (xCrossSection.MATERIAL.HHSDECKSpecified)
				mCrossSection.HsHeightDeck = xCrossSection.MATERIAL.HHSDECK;

			// CONTMEMBER and MISC are optional here. When either is missing, the corresponding
			// section values stay as they were.
			if (xCrossSection.CONTMEMBER != null)
			{
				mCrossSection.Ya_contmemb = xCrossSection.CONTMEMBER.DISTCL;
				mCrossSection.Za_contmemb = xCrossSection.CONTMEMBER.HBL;
			}

			if(xCrossSection.MISC != null)
			{
				mCrossSection.IsTransverseBulkhead = xCrossSection.MISC.STRUCTTYPE == Section2DLXMISCSTRUCTTYPE.TRVBHD; 
				mCrossSection.ZTopShipSide = xCrossSection.MISC.HSIDE;

				mCrossSection.StdLongSpan  = xCrossSection.MISC.STDSPAN;
				mCrossSection.StdTrvSpacing = xCrossSection.MISC.STDSPACE;				
			}
		}

		/// <summary>
		/// Add a seqment on a panel.
		/// </summary>
		/// <param name="mPanel"></param>
		/// <param name="startNode"></param>
		/// <param name="endNode"></param>
		/// <param name="xSegment"></param>
		public static void AddSegment(MPanel mPanel, MNode startNode, MNode endNode, Section2DLXPANELSHAPESEGMENT xSegment)
		{
			// The segment is created first with its radius. Level positions are then mapped by
			// enum member name, ignoring case, with Undefined for any name that does not match.
			var segment = mPanel.AddSegment(startNode, endNode, xSegment.Radius);

			MEnumLevel1 level1;
			var level1Pos = xSegment.Position;
			if (Enum.TryParse(level1Pos.ToString(), true, out level1))
				segment.Level1Position = level1;
			else
				segment.Level1Position = MEnumLevel1.Undefined;

			MEnumLevel2 level2;
			var level2Pos = xSegment.Girder;
			if (Enum.TryParse(level2Pos.ToString(), true, out level2))
				segment.Level2Position = level2;
			else
				segment.Level2Position = MEnumLevel2.Undefined;

			// A compartment reference is stored only when its text parses as an integer. Any other
			// text, such as an OID string written by export, leaves that side's CSIS compartment
			// id unchanged.
			int csiId;
			if (Int32.TryParse(xSegment.LeftCompartment, out csiId))
				segment.LeftSideCsisCompartmentID = csiId;
			if (Int32.TryParse(xSegment.RightCompartment, out csiId))
				segment.RightSideCsisCompartmentID = csiId;

		}

		/// <summary>
		/// Post update of MCrossSection
		/// </summary>
		/// <param name="mCrossSection"></param>
		/// <param name="ship"></param>
		/// <returns></returns>
		public static string UpdateCrossSectDefaultsPost(MCrossSection mCrossSection, CsisShip ship = null)
		{
			const string failString = "2DLX post process failed. ";
			try
			{
				// Without a ship the rule category defaults to DNVmax, which also selects the r_f1
				// branch for plates and stiffeners below.
				int iRC = (int) RuleCategories.DNVmax;
				if (ship != null)
					iRC = ship.GetLong(AttrShip.IDAL_SHIP_RULE_CATEGORY);

				mCrossSection.f1b = Rule32Wrapper.r_f1(mCrossSection.Sigfb);
				mCrossSection.f1d = Rule32Wrapper.r_f1(mCrossSection.Sigfd);
				mCrossSection.f1s = Rule32Wrapper.r_f1(mCrossSection.Sigfs);
				mCrossSection.f1abv = Rule32Wrapper.r_f1(mCrossSection.Sigfabv);

				// These constants are passed unchanged to every MaterialFactor_k_OK call below,
				// together with the rule category and the fixed ruleVersion.
				const double maxYield = 400;
				const string hullArea = "undefined";
				const double minThickness = 20;

				mCrossSection.kMatB = MMaterial.MaterialFactor_k_OK(MEnumSteelType.STDSTEEL, mCrossSection.Sigfb, maxYield, hullArea, minThickness, 
					(RuleCategories)iRC, ruleVersion: 201801);
				mCrossSection.kMatD = MMaterial.MaterialFactor_k_OK(MEnumSteelType.STDSTEEL, mCrossSection.Sigfd, maxYield, hullArea, minThickness, 
					(RuleCategories)iRC, ruleVersion: 201801);
				mCrossSection.kMatS = MMaterial.MaterialFactor_k_OK(MEnumSteelType.STDSTEEL, mCrossSection.Sigfs, maxYield, hullArea, minThickness, 
					(RuleCategories)iRC, ruleVersion: 201801);
				mCrossSection.kMatAbv = MMaterial.MaterialFactor_k_OK(MEnumSteelType.STDSTEEL, mCrossSection.Sigfabv, maxYield, hullArea, minThickness, 
					(RuleCategories)iRC, ruleVersion: 201801);

				foreach (MPanel panel in mCrossSection.Panels)
				{
					foreach (MPlate plate in panel.Plates)
					{
						// Categories up to DNVmax use r_f1 on the element's own yield; higher
						// categories use r_kMat with the category number.
						if (iRC <= (int) RuleCategories.DNVmax)
							plate.Material.MaterialFactor = Rule32Wrapper.r_f1(plate.Material.SigmaF);
						else
							plate.Material.MaterialFactor = Rule32Wrapper.r_kMat(iRC, plate.Material.SigmaF);
					}

					foreach (MStiffener stiff in panel.Stiffeners)
					{
						if (iRC <= (int) RuleCategories.DNVmax)
							stiff.Material.MaterialFactor = Rule32Wrapper.r_f1(stiff.Material.SigmaF);
						else
							stiff.Material.MaterialFactor = Rule32Wrapper.r_kMat(iRC, stiff.Material.SigmaF);

						// Clear buckling context
						stiff.Sigmaxl_f = MInvert.MAXRATIO;
						// The remaining stress ratios at both ends are set to the same MAXRATIO
						// value.
						stiff.Sigmaxl_b = MInvert.MAXRATIO;
						stiff.Sigmay_f = MInvert.MAXRATIO;
						stiff.Sigmay_b = MInvert.MAXRATIO;
						stiff.Taul_f = MInvert.MAXRATIO;
						stiff.Taul_b = MInvert.MAXRATIO;
					}
				}
				// Every deck arrangement slot is replaced with a new MDeckArrangement; the array
				// length stays the same.
				for (int idec = 0; idec < mCrossSection.TorsionalCalc.DeckArrangementList.Length; idec++)
				{
					mCrossSection.TorsionalCalc.DeckArrangementList[idec] = new MDeckArrangement();
				}

				mCrossSection.IsRuleCheckRelevant = true;

				// These fallbacks run after the f1 and kMat values above were computed, so those
				// factors use the yields as they came from the file.
				if (ship != null)
				{
					// REDUNDAND: Cover old files that are not complete.
					if (mCrossSection.HsHeightBott <= 0)
						mCrossSection.HsHeightBott = ship.GetDouble(AttrShip.IDAD_SHIP_HS_STEEL_BOTTOM);
					if (mCrossSection.HsHeightDeck <= 0)
						mCrossSection.HsHeightDeck = ship.GetDouble(AttrShip.IDAD_SHIP_HS_STEEL_DECK);
					if (mCrossSection.Sigfb <= 0)
						mCrossSection.Sigfb = ship.GetDouble(AttrShip.IDAD_SHIP_SIGMAF_BOTT);
					if (mCrossSection.Sigfd <= 0)
						mCrossSection.Sigfd = ship.GetDouble(AttrShip.IDAD_SHIP_SIGMAF_DECK);
					if (mCrossSection.Sigfs <= 0)
						mCrossSection.Sigfs = ship.GetDouble(AttrShip.IDAD_SHIP_SIGMAF_MID);
					if (mCrossSection.Sigfabv <= 0)
						mCrossSection.Sigfabv = ship.GetDouble(AttrShip.IDAD_SHIP_SIGMAF_MID);
				}

				// Mirroring is inferred from the section's extent. A section that is not a
				// bulkhead and reaches below Y -1000 and above Y 1000 is flagged mirrored: minY
				// -12000 with maxY 12000 sets the flag, while minY 0 does not. A null minMax
				// leaves the flag unchanged.
				MMinMax minMax = null;
				mCrossSection.FindMinMax(ref minMax);

				if (minMax != null  && !mCrossSection.IsTransverseBulkhead && minMax.minY < -1000 && minMax.maxY > 1000)
					mCrossSection.IsMirrored = true;
				
			}

			catch (Exception ex)
			{
				// The caller receives this text as a warning; an empty string means success.
				return failString + ex.Message;
			}
			return String.Empty;
		}

		/// <summary>
		/// Verify that two cross section can be equal.
		/// 
		/// The ids of plates etc is not verified. No additional checks.
		/// </summary>
		/// <param name="xCrossSection"></param>
		/// <param name="mCrossSection"></param>
		/// <returns></returns>
		public static string VerifyCanBeEqual(Section2DLX xCrossSection, MCrossSection mCrossSection)
		{
			try
			{
				// Null arguments skip every check and return an empty string, the same result as a
				// match.
				if (xCrossSection != null && mCrossSection != null)
				{
					// MAIN
					if (xCrossSection.PANEL.Length != mCrossSection.Panels.Count)
						return "Different number of panels";

					// Checks stop at the first difference and return its description. Panel names
					// and segment end coordinates are compared exactly, with no tolerance.
					for (int i = 0; i < xCrossSection.PANEL.Length; ++i)
					{
						Section2DLXPANEL xPanel = xCrossSection.PANEL[i];
						MPanel mPanel = mCrossSection.Panels[i];

						if (xPanel.Name != mPanel.Name)
							return "Different name in panel " + i.ToString();

						if (xPanel.SHAPE.SEGMENT.Length != mPanel.Segments.Count)
							return "Different number of segmints in panel " + xPanel.Name + ".";
						for (int j = 0; j < xPanel.SHAPE.SEGMENT.Length; ++j)
						{
							Section2DLXPANELSHAPESEGMENT xSegment = xPanel.SHAPE.SEGMENT[j];
							MSegment mSegment = mPanel.Segments[j];

							if (xSegment.Y != mSegment.EndNode.Y)
								return "Different Y in segment " + j.ToString() + " of panel " + xPanel.Name;
							if (xSegment.Z != mSegment.EndNode.Z)
								return "Different Z in segment " + j.ToString() + " of panel " + xPanel.Name;
						}
					}

				}
			}
			catch (Exception ex)
			{ 
				// Any exception is reported as its message instead of being thrown.
				return ex.Message;
			}
			return String.Empty;
		}

		#region -- Helper functions

		/// <summary>
		/// Convert the RefCode enum.
		/// </summary>
		/// <param name="mEnumDistRef"></param>
		/// <returns></returns>
		static PosRefCodeTypes ConvertRefCode(MEnumDistRef mEnumDistRef)
		{
			// GLOBALX and LOCALX have no file code and throw, which aborts an export at the first
			// element that uses them.
			switch (mEnumDistRef)
			{
				case MEnumDistRef.DISTCURVE:
					return PosRefCodeTypes.CURVE;
				case MEnumDistRef.GLOBALY:
					return PosRefCodeTypes.ABS_Y;
				case MEnumDistRef.GLOBALZ:
					return PosRefCodeTypes.ABS_Z;
				case MEnumDistRef.LOCALY:
					return PosRefCodeTypes.REL_Y;
				case MEnumDistRef.LOCALZ:
					return PosRefCodeTypes.REL_Z;
				case MEnumDistRef.GLOBALX:
				case MEnumDistRef.LOCALX:
					throw new ApplicationException("Position reference to X axis is not inplemented. MEnumDistRef=" + mEnumDistRef.ToString());
				default:
					throw new ApplicationException("Enum is not implemented. MEnumDistRef=" + mEnumDistRef.ToString());
			}
		}

		/// <summary>
		/// Convert the RefCode enum from 2DLX.
		/// </summary>
		/// <param name="distRef"></param>
		/// <returns></returns>
		static MEnumDistRef ConvertRefCode(PosRefCodeTypes distRef)
		{
			// Unknown file codes throw, which ends an import through its catch.
			switch (distRef)
			{
				case PosRefCodeTypes.CURVE:
					return MEnumDistRef.DISTCURVE;
				case PosRefCodeTypes.ABS_Y:
					return MEnumDistRef.GLOBALY;
				case PosRefCodeTypes.ABS_Z:
					return MEnumDistRef.GLOBALZ;
				case PosRefCodeTypes.REL_Y:
					return MEnumDistRef.LOCALY;
				case PosRefCodeTypes.REL_Z:
					return MEnumDistRef.LOCALZ;
				default:
					throw new ApplicationException("Enum is not implemented. PosRefCodeTypes=" + distRef.ToString());
			}
		}

		/// <summary>
		/// Get Section2DLXPANELTSTIFFCategory from MEnumLevel3Element
		/// </summary>
		/// <param name="mEnumLevel3Element"></param>
		/// <returns></returns>
		static Section2DLXPANELTSTIFFCategory ConvertCategoryEnum(MEnumLevel3Element mEnumLevel3Element)
		{
			// Element types not listed fall back to TSTIFF.
			switch (mEnumLevel3Element)
			{
				case MEnumLevel3Element.MFRAME:
					return Section2DLXPANELTSTIFFCategory.MFRAME;
				case MEnumLevel3Element.TDFRAME:
					return Section2DLXPANELTSTIFFCategory.TDFRAME;
				case MEnumLevel3Element.TSTIF:
					return Section2DLXPANELTSTIFFCategory.TSTIFF;
				case MEnumLevel3Element.TGIRDER:
					return Section2DLXPANELTSTIFFCategory.GIRDER;
				default:
					return Section2DLXPANELTSTIFFCategory.TSTIFF;
			}
		}

		/// <summary>
		/// Transform Section2DLXPANELTSTIFFCategory to MEnumLevel3Element
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		static MEnumLevel3Element ConvertCategoryEnum(Section2DLXPANELTSTIFFCategory element)
		{
			// Unlike the export direction, an unknown category throws here instead of falling
			// back.
			switch (element)
			{
				case Section2DLXPANELTSTIFFCategory.MFRAME:
					return MEnumLevel3Element.MFRAME;
				case Section2DLXPANELTSTIFFCategory.TDFRAME:
					return MEnumLevel3Element.TDFRAME;
				case Section2DLXPANELTSTIFFCategory.TSTIFF:
					return MEnumLevel3Element.TSTIF;
				case Section2DLXPANELTSTIFFCategory.GIRDER:
					return MEnumLevel3Element.TGIRDER;
				default:
					throw new ApplicationException("Enum is not implemented. PosRefCodeTypes=" + element.ToString());
			}
		}

		/// <summary>
		/// Convert MEnumSegmentSide to Section2DLXPANELTSTIFFSide
		/// </summary>
		/// <param name="mEnumSegmentSide"></param>
		/// <returns></returns>
		static Section2DLXPANELTSTIFFSide ConvertSideEnum(MEnumSegmentSide mEnumSegmentSide)
		{
			// Only left and right are representable; any other side throws.
			switch (mEnumSegmentSide)
			{
				case MEnumSegmentSide.MRight:
					return Section2DLXPANELTSTIFFSide.RIGHT;
				case MEnumSegmentSide.MLeft:
					return Section2DLXPANELTSTIFFSide.LEFT;
				default:
					throw new ApplicationException("Inappropriate enum is used. MEnumSegmentSide=" + mEnumSegmentSide.ToString());
			}
		}

		/// <summary>
		/// Convert Section2DLXPANELTSTIFFSide to MEnumSegmentSide
		/// </summary>
		/// <param name="side"></param>
		/// <returns></returns>
		static MEnumSegmentSide ConvertSideEnum(Section2DLXPANELTSTIFFSide side)
		{
			switch (side)
			{
				case Section2DLXPANELTSTIFFSide.LEFT:
					return MEnumSegmentSide.MLeft;
				case Section2DLXPANELTSTIFFSide.RIGHT:
					return MEnumSegmentSide.MRight;
				default:
					throw new ApplicationException("Enum is not implemented. Section2DLXPANELTSTIFFSide=" + side.ToString());
			}

		}

		/// <summary>
		/// Convert MEnumSteelType to Materials.
		/// 
		/// RefId isn't copied
		/// </summary>
		/// <param name="mEnumSteelType"></param>
		/// <returns></returns>
		public static Materials ConvertMaterial(MEnumSteelType mEnumSteelType)
		{
			// The two ConvertMaterial overloads must remain exact inverses so that a round trip
			// keeps the steel type. Any other steel type cannot be exported.
			switch (mEnumSteelType)
			{
				case MEnumSteelType.CLADSTEEL:
					return Materials.CLADSTEEL;
				case MEnumSteelType.STAINLESS:
					return Materials.STAINLESS;
				case MEnumSteelType.STDSTEEL:
					return Materials.STDSTEEL;
                default:
                    throw new ApplicationException("Enum is not implemented. MEnumSteelType=" + mEnumSteelType.ToString());
			}
		}

		/// <summary>
		/// Convert Materials to MEnumSteelType.
		/// 
		/// RefId isn't copied
		/// </summary>
		/// <param name="mat"></param>
		/// <returns></returns>
		public static MEnumSteelType ConvertMaterial(Materials mat)
		{
			switch (mat)
			{
				case Materials.CLADSTEEL:
					return MEnumSteelType.CLADSTEEL;
				case Materials.STAINLESS:
					return MEnumSteelType.STAINLESS;
				case Materials.STDSTEEL:
					return MEnumSteelType.STDSTEEL;
				default:
					throw new ApplicationException("Enum is not implemented. Materials=" + mat.ToString());
			}
		}

		/// <summary>
		/// Convert Section2DLXPANELPLATESide to MEnumMaterialSide
		/// </summary>
		/// <param name="side"></param>
		/// <returns></returns>
		public static MEnumMaterialSide ConvertMaterialside(Section2DLXPANELPLATESide side)
		{
			// Anything other than LEFT or RIGHT maps to Center.
			MEnumMaterialSide csisSide = MEnumMaterialSide.Center;
			if (side == Section2DLXPANELPLATESide.LEFT)
				csisSide = MEnumMaterialSide.Left;
			else if (side == Section2DLXPANELPLATESide.RIGHT)
				csisSide = MEnumMaterialSide.Right;

			return csisSide;
		}

		/// <summary>
		/// Convert MEnumMaterialSide to Section2DLXPANELPLATESide
		/// </summary>
		/// <param name="materialside"></param>
		/// <returns></returns>
		public static Section2DLXPANELPLATESide ConvertMaterialside(MEnumMaterialSide materialside)
		{
			// Anything other than Left or Right maps to CENTER, mirroring the import helper above.
			Section2DLXPANELPLATESide side = Section2DLXPANELPLATESide.CENTER;
			if (materialside == MEnumMaterialSide.Left)
				side = Section2DLXPANELPLATESide.LEFT;
			else if (materialside == MEnumMaterialSide.Right)
				side = Section2DLXPANELPLATESide.RIGHT;

			return side;
		}

		#region -- Convert between MStiffener.EndConnection and Section2DLXPANELLSTIFF.AftFrame/FwdFrame

		/// <summary>
		/// Transform model data to file data.
		/// </summary>
		/// <param name="mStiffener"></param>
		/// <param name="isAft"></param>
		/// <param name="stiffener"></param>
		static void ConvertStiffenerFrameData(MStiffener mStiffener, bool isAft, ref Section2DLXPANELLSTIFF stiffener)
		{
			// The frame object is created even when the end connection is not specified, so every
			// exported longitudinal has both frames for ConvertWelding to fill.
			if (isAft)
			{
				stiffener.AftFrame = new StiffenerFrameData();
				ConvertEndConnection(mStiffener.EndConnectionAft, stiffener.AftFrame);
			}
			else
			{
				stiffener.FwdFrame = new StiffenerFrameData();
				ConvertEndConnection(mStiffener.EndConnectionFwd, stiffener.FwdFrame);
			}
		}

		/// <summary>
		/// Transform model data to file data.
		/// </summary>
		/// <param name="endConnection"></param>
		/// <param name="frameData"></param>
		static void ConvertEndConnection(MEndConnection endConnection, StiffenerFrameData frameData)
		{
			// Without a specified end connection no ids are written and their Specified flags keep
			// their defaults. Ids below zero are written but flagged unspecified.
			if (endConnection.IsEndConnSpecified)
			{
				frameData.EndConnectionIdSpecified = endConnection.RefIdToCEndConnections >= 0;
				frameData.EndConnectionId = endConnection.RefIdToCEndConnections;
				frameData.SlotIdSpecified = endConnection.RefIdToCSlot >= 0;
				frameData.SlotId = endConnection.RefIdToCSlot;
			}
		}

		/// <summary>
		/// Transform file data to model data.
		/// </summary>
		/// <param name="frameData"></param>
		/// <param name="isAft"></param>
		/// <param name="mStiffener"></param>
		static void ConvertStiffenerFrameData(StiffenerFrameData frameData, bool isAft, ref MStiffener mStiffener)
		{
			// A file stiffener without this frame leaves the model's end connection untouched.
			if (frameData == null)
				return;
			if (isAft)
				ConvertEndConnection(frameData, mStiffener.EndConnectionAft);
			else
				ConvertEndConnection(frameData, mStiffener.EndConnectionFwd);
		}

		/// <summary>
		/// Transform file data to model data.
		/// </summary>
		/// <param name="frameData"></param>
		/// <param name="mEndConnection"></param>
		static void ConvertEndConnection(StiffenerFrameData frameData, MEndConnection mEndConnection)
		{
			// An end connection counts as specified when either id is specified and non-negative.
			// For example, EndConnectionId 3 specified with no slot gives IsEndConnSpecified true,
			// RefIdToCEndConnections 3 and RefIdToCSlot -1.
			mEndConnection.IsEndConnSpecified = (frameData.EndConnectionIdSpecified && frameData.EndConnectionId >= 0) ||
											(frameData.SlotIdSpecified && frameData.SlotId >= 0);
			mEndConnection.RefIdToCEndConnections = frameData.EndConnectionIdSpecified ? frameData.EndConnectionId : -1;
			mEndConnection.RefIdToCSlot = frameData.SlotIdSpecified ? frameData.SlotId : -1;
		}

		#endregion -- Convert between MStiffener.EndConnection and Section2DLXPANELLSTIFF.AftFrame/FwdFrame

		#region -- Convert between MWelding and Section2DLXPANELLSTIFF.Welding

		/// <summary>
		/// Transform model data to file data.
		/// </summary>
		/// <param name="mWelding"></param>
		/// <param name="isAft"></param>
		/// <param name="frameData"></param>
		/// <param name="weldings"></param>
		private static void ConvertWelding(MWelding mWelding, bool isAft, StiffenerFrameData frameData, ICollection<Welding> weldings)
		{
			// Picks the aft or forward leg lengths. A leg counts as specified only when it is
			// greater than zero, and that flag is part of the match below.
			int weldingId = -1;

			double leg_act_Shear  = isAft ? mWelding.L_leg_act_Shear_Aft  : mWelding.L_leg_act_Shear_Fwd;
			double leg_act_Direct = isAft ? mWelding.L_leg_act_Direct_Aft : mWelding.L_leg_act_Direct_Fwd;
			bool isLeg_act_ShearSpecified  = leg_act_Shear  > 0;
			bool isLeg_act_DirectSpecified = leg_act_Direct > 0;

			// Scans the pool for a record equal in every shared field and in this end's legs,
			// using exact equality; the first match supplies the id.
			foreach (Welding w in weldings)
			{
				if (w.mIdSpecified == true &&
					mWelding.ReHofDeposit == w.mReHofDeposit && mWelding.T_gap == w.mT_gap &&
					w.mFSpecified == true && mWelding.F == w.mF &&
					w.mLwSpecified == true && mWelding.Lw == w.mLw &&
					w.mS_ctrSpecified == true && mWelding.S_ctr == w.mS_ctr &&
					w.mL_weldSpecified == true && mWelding.L_weld == w.mL_weld && 
					w.L_leg_act_ShearSpecified == isLeg_act_ShearSpecified && leg_act_Shear == w.L_leg_act_Shear && 
					w.L_leg_act_DirectSpecified == isLeg_act_DirectSpecified && leg_act_Direct == w.L_leg_act_Direct)
				{
					weldingId = w.mId;
					break;
				}
			}

			if (weldingId < 0)
			{
				// New ids continue from the last record's id and start at 1. The first distinct
				// welding gets 1, the next distinct one gets 2, and a later identical welding
				// reuses its existing id.
				weldingId = weldings.Count > 0 ? weldings.Last().mId + 1 : 1;
				var weld = new Welding
				{
					mIdSpecified = true,
					mId = weldingId,
					mReHofDeposit = mWelding.ReHofDeposit,
					mT_gap = mWelding.T_gap,
					mFSpecified = true,
					mF = mWelding.F,
					mLwSpecified = true,
					mLw = mWelding.Lw,
					mS_ctrSpecified = true,
					mS_ctr = mWelding.S_ctr,
					mL_weldSpecified = true,
					mL_weld = mWelding.L_weld,
					L_leg_act_ShearSpecified = isLeg_act_ShearSpecified,
					L_leg_act_Shear = leg_act_Shear,
					L_leg_act_DirectSpecified = isLeg_act_DirectSpecified,
					L_leg_act_Direct = leg_act_Direct,
				};
				weldings.Add(weld);
			}

			// Whether the record was matched or newly created, the frame now references it by id.
			if (weldingId >= 0)
			{
				frameData.WeldingIdSpecified = true;
				frameData.WeldingId = weldingId;
			}
		}

		/// <summary>
		/// Transform stiffener data to model data data.
		/// </summary>
		/// <param name="weldings"></param>
		/// <param name="frameData"></param>
		/// <param name="isAft"></param>
		/// <param name="mStiffener"></param>
		private static void ConvertWelding(Welding[] weldings, StiffenerFrameData frameData, bool isAft, MStiffener mStiffener)
		{
			// A frame without a specified, non-negative welding id leaves the stiffener's welding
			// untouched, and so does an id with no record in the pool.
			if (!frameData.WeldingIdSpecified || frameData.WeldingId < 0)
				return;

			foreach (Welding w in weldings)
			{
				// The first record with the matching id is applied. WeldingType is reset to 0, the
				// shared fields are overwritten on every call, and only this end's legs are set,
				// with 0 for unspecified legs, so the aft and forward calls together fill one
				// MWelding.
				if (w.mIdSpecified == true && w.mId == frameData.WeldingId)
				{
					if (mStiffener.Welding == null)
						mStiffener.Welding = new MWelding();

					mStiffener.Welding.WeldingType = 0;
					mStiffener.Welding.ReHofDeposit = w.mReHofDeposit;
					mStiffener.Welding.T_gap = w.mT_gap;
					if (w.mFSpecified)
						mStiffener.Welding.F = w.mF;
					if (w.mLwSpecified)
						mStiffener.Welding.Lw = w.mLw;
					if (w.mS_ctrSpecified)
						mStiffener.Welding.S_ctr = w.mS_ctr;
					if (w.mL_weldSpecified)
						mStiffener.Welding.L_weld = w.mL_weld;

					if (isAft)
					{
						mStiffener.Welding.L_leg_act_Shear_Aft = w.L_leg_act_ShearSpecified ? w.L_leg_act_Shear : 0;
						mStiffener.Welding.L_leg_act_Direct_Aft = w.L_leg_act_DirectSpecified ? w.L_leg_act_Direct : 0;
					}
					else
					{
						mStiffener.Welding.L_leg_act_Shear_Fwd = w.L_leg_act_ShearSpecified ? w.L_leg_act_Shear : 0;
						mStiffener.Welding.L_leg_act_Direct_Fwd = w.L_leg_act_DirectSpecified ? w.L_leg_act_Direct : 0;
					}

					break;
				}
			}
		}

		#endregion -- Convert between MWelding and Section2DLXPANELLSTIFF.Welding
		#endregion -- Helper Functions
	}
}
