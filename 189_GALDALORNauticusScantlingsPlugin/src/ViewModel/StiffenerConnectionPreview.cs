/*
 * Builds a two-dimensional sketch of a stiffener end connection as path-markup strings for a WPF
 * view on a fixed 1000 by 1000 canvas. UpdateGraphics runs from the constructor and can be called
 * again. It picks one of three layouts from the attachment type: web stiffener or terminated end,
 * tripping bracket, or none. It then derives one scale factor that fits the largest extent into
 * the padded canvas and calls the MakeGraphics_ helpers, which all append to shared outline and
 * dash-line builders. The parent stiffener is drawn first because the y value it returns places
 * the members drawn after it. Finally the stiffener and web directions are reduced to dominant
 * axes and mapped to a rotation, mirror factors and a view-plane flag, and every bound property is
 * announced.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
	public class StiffenerConnectionPreview : Observable
	{
		#region Constants
		/// <summary>
		/// Path markup that only moves the pen to the canvas centre, so the view gets valid
		/// geometry that draws nothing; used as the reset value and whenever a builder stays empty.
		/// </summary>
		private const string NO_GRAPHIC_DATA = "M500,500 ";
		/// <summary>
		/// Sketch coordinates are canvas units in this range; millimetre sizes are mapped onto them
		/// by the single scale factor computed in UpdateGraphics.
		/// </summary>
		private const int _grCanvasWidth = 1000;
		private const int _grCanvasHeight = 1000;
		#endregion

		#region Public Properties
		public StiffenerConnectionConcept Connection { get; }
		public string Info { get; set; } = string.Empty;
		/// <summary>
		/// UpdateGraphics clears this first, but a helper may overwrite it later in the same run,
		/// so only the last message set survives.
		/// </summary>
		public string Warning { get; set; } = string.Empty;

		/// <summary>
		/// TransformPreview writes 1 or -1 here after each redraw in which both directions are
		/// defined and Alt is not the only modifier held.
		/// </summary>
		public double FlipX { get; set; } = 1;
		public double FlipY { get; set; } = 1;

		/// <summary>
		/// Only UpdateGraphics replaces these; they fall back to the placeholder when nothing was
		/// appended.
		/// </summary>
		public string GrOutlines { get; private set; } = NO_GRAPHIC_DATA;
		public string GrDashLines { get; private set; } = NO_GRAPHIC_DATA;
		#endregion

		#region Ctor

		public StiffenerConnectionPreview(StiffenerConnectionConcept connection)
		{
			Connection = connection;
			// Drawing happens at construction, so the properties hold a sketch or a warning as
			// soon as the object exists.
			UpdateGraphics();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Derived from Warning, so UpdateGraphics raises change notification for both.
		/// </summary>
		public bool HaveWarning => Warning != string.Empty;

		public double Rotation { get; set; } = 0;
		/// <summary>
		/// TransformPreview sets at most one of these true to name the global plane the sketch lies
		/// in.
		/// </summary>
		public bool ShowXZ { get; private set; } = false;
		public bool ShowXY { get; private set; } = false;
		public bool ShowYZ { get; private set; } = false;

		/// <summary>
		/// paddingScale is the share of the canvas the sketch may fill; with the default 0.9 the
		/// margin endLineX becomes 1000 - 900 = 100 units.
		/// </summary>
		public void UpdateGraphics(double paddingScale = 0.9)
		{
			// Reset first so a failure or a null connection leaves an empty drawing and no stale
			// warning.
			GrOutlines = NO_GRAPHIC_DATA;
			GrDashLines = NO_GRAPHIC_DATA;
			Warning = string.Empty;
			// Exceptions from the model or the helpers become Warning text instead of escaping;
			// the notifications below run either way.
			try
			{
				if (Connection is { })
				{
					var outlines = new StringBuilder();
					var dashlines = new StringBuilder();

					var s_prof = Connection.ParentStiffener;
					// isFlipped is passed to every helper, which turns it into a sign that mirrors
					// x offsets about the member line.
					bool isKeyHole = Connection.CurrentPrimarySlotType() == PrimarySlotTypes.KeyHole;
					var attType = Connection.CurrentStiffenerAttachment();
					bool isFlipped = Connection.CurrentWSTBOrientation() == StiffenerAttachmentOrientatations.Head;

					Vector3D geomStiDir, geomWebDir;

					// Terminated ends reuse the web-stiffener layout with the parent's own profile
					// as the attached member; actualHeight 0 makes MakeGraphics_ParentStiffener
					// return at once, so no parent section is drawn.
					if ((attType == StiffenerAttachmentTypes.WebStiff) || Connection.IsTerminated)
					{
						var backingBracket = Connection.CurrentBackingBracket();
						var toeBracket = Connection.CurrentToeBracket();
						// platingThickness keeps 20 only for terminated ends; the other path
						// overwrites it.
						double h, tf, buffer1, actualHeight, topFlangeThickness, platingThickness = 20;
						if (Connection.IsTerminated)
						{
							// For a terminated end the parent web height becomes h, its flange
							// thickness tf, and 1.5 times its web thickness the member width
							// buffer1.
							h = Connection.ParentStiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter;
							tf = Connection.ParentStiffener.ProfilePropertyEntries[0].Properties.FlangeThickness.ValueInMillimeter;
							buffer1 = 1.5 * Connection.ParentStiffener.ProfilePropertyEntries[0].Properties.WebThickness.ValueInMillimeter;
							actualHeight = 0;
							topFlangeThickness = 0;
						}
						else 
						{
							actualHeight = Connection.ParentStiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter;
							topFlangeThickness = Connection.ParentStiffener.ProfilePropertyEntries[0].Properties.FlangeThickness.ValueInMillimeter;
							platingThickness = 1.5 * Connection.ParentStiffener.ProfilePropertyEntries[0].Properties.WebThickness.ValueInMillimeter;

							// A user-entered profile takes priority over a selected web stiffener;
							// its dimensions come back through the out parameters of
							// EndConnectionConverter.GetWebStiffDim.
							if (!string.IsNullOrWhiteSpace(Connection.User_WSTBProfile))
							{

								EndConnectionConverter.GetWebStiffDim(Connection, out double userHw, out double userTw, out double userTf);
								var webStiffenerH = userHw;
								var webStiffenerTw = userHw - userTw;
								var webStiffenerTf = userTf * 1.5;
								h = webStiffenerH;
								tf = webStiffenerTw;
								buffer1 = webStiffenerTf;

							}
							else if (Connection.WebStiffener.HasValue)
							{
								var webStiffenerH = Connection.WebStiffener.Value.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter;
								var webStiffenerTf = Connection.WebStiffener.Value.ProfilePropertyEntries[0].Properties.FlangeThickness.ValueInMillimeter;
								var webStiffenerTw = Connection.WebStiffener.Value.ProfilePropertyEntries[0].Properties.WebThickness.ValueInMillimeter;

								h = webStiffenerH;
								tf = webStiffenerTf;
								buffer1 = 1.5*webStiffenerTw;


							}
							else {
								// h 0 makes MakeGraphics_WebSt return without drawing, while 15 mm
								// is still used as the slot member and backing-bracket offset
								// width.
								h = 0;
								tf = 0;
								buffer1 = 15;
							}
						}
					  
						// Width is the larger of the stiffener-plus-toe and member-plus-backing
						// spans times 2.3; e.g. h 300, toe length 200, buffer1 15 and no backing
						// bracket give 2.3 * 500 = 1150.
						var totWidth = 2.3*Math.Max(h + (toeBracket?.mLength ?? 0), buffer1 + (backingBracket?.mLength ?? 0));

						// Height stacks the parent section twice plus plating, then the tallest
						// bracket part; here the toe counts its heel radius twice and the backing
						// bracket once.
						var totHeight = 2 * actualHeight + platingThickness
							+ Math.Max(Math.Max(toeBracket?.mHeight ?? 0, (toeBracket?.mHeelHeight ?? 0) + 2 * (toeBracket?.mHeelRadius ?? 0)),
								Math.Max(backingBracket?.mHeight ?? 0, (backingBracket?.mHeelHeight ?? 0) + (backingBracket?.mHeelRadius ?? 0)));

					
						// Lower limits relative to the member sizes; with h 300 the width is at
						// least 1200.
						if (totWidth < 4 * h)
						{
							totWidth = 4 * h;
						}
						if(totHeight < 4 * actualHeight)
						{
							totHeight = 4 * actualHeight;
						}
						// One factor for both axes keeps proportions; e.g. paddingScale 0.9,
						// totHeight 800 and totWidth 1200 give 900 / 1200 = 0.75 canvas units per
						// millimetre.
						var divider = Math.Min(_grCanvasWidth, _grCanvasHeight) * paddingScale / (Math.Max(totHeight, totWidth));
						// Passed to the helpers as the x of the member line, half of 1000, i.e.
						// 500.
						const int endLineY = _grCanvasHeight / 2;
						int endLineX = (int)(_grCanvasWidth - _grCanvasWidth * paddingScale);
						// Top of the parent section in canvas y, which grows downward, so the
						// section ends at the bottom margin; e.g. 900 - (250 + 15) * 0.75 =
						// 701.25, truncated to 701.
						int valY = (int)(_grCanvasHeight - endLineX - (actualHeight + platingThickness) * divider);
						// The returned y is the parent's web/flange line and becomes the
						// top-of-plate limit for the keyhole strip drawn by MakeGraphics_PSM.
						var up = MakeGraphics_ParentStiffener(outlines, dashlines, divider, valY, actualHeight, topFlangeThickness, platingThickness);
						// The web stiffener spans from valY up to the top margin endLineX.
						MakeGraphics_WebSt(outlines, dashlines, divider, endLineY, valY, endLineX, h, tf, toeBracket, (isFlipped));

						// The slot member's lower end is raised above valY by the toe heel height
						// plus heel radius, scaled to canvas units.
						MakeGraphics_PSM(outlines, divider, endLineY, valY - ((toeBracket?.mHeelHeight ?? 0) + (toeBracket?.mHeelRadius ?? 0)) * divider, endLineX, up, buffer1, isKeyHole, (isFlipped));
						MakeGraphics_BackBracket(outlines, dashlines, divider, endLineY, valY, backingBracket, buffer1, (isFlipped));

					}
					else if (attType == StiffenerAttachmentTypes.TripBracket)
					{
						// Tripping-bracket layout: plate length ll, top length lu, height h and
						// thickness t come from the current tripping bracket, with t 15 when no
						// bracket is found.
						var backingBracket = Connection.CurrentBackingBracket();
						var toeBracket = Connection.CurrentToeBracket();
						double hw = Connection.ParentStiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter;
						double tp = Connection.ParentStiffener.ProfilePropertyEntries[0].Properties.FlangeThickness.ValueInMillimeter;
						double lu = 0;
						double ll = 0;
						double h = 0;
						double t = 15;
						double buffer1 = 1.5 * Connection.ParentStiffener.ProfilePropertyEntries[0].Properties.WebThickness.ValueInMillimeter;
						var tb = Connection.CurrentTrippingBracket();
						if (tb is {})
						{
							ll = tb.mLength ?? 0;
							lu = tb.mLengthTop ?? 0;
							h = tb.mHeight ?? 0;
							t = tb.mThickness ?? 15;
						}
						else
						{
							// Drawing still continues: h stays 0, so MakeGraphics_TrippingBracket
							// returns valY and only the remaining parts appear.
							Warning = "Unknown tripping bracket.\nPlease select profile.";
						}


						var totWidth = 2.3 * Math.Max(ll + (toeBracket?.mLength ?? 0), t + (backingBracket?.mLength ?? 0));

						// Unlike the web-stiffener layout, both brackets count their heel radius
						// twice here and bracket heights include t.
						var totHeight = 2 * hw + buffer1
							+ Math.Max(h, Math.Max(
								Math.Max(t + (toeBracket?.mHeight ?? 0), (toeBracket?.mHeelHeight ?? 0) + 2 * (toeBracket?.mHeelRadius ?? 0)),
								Math.Max(t + (backingBracket?.mHeight ?? 0), (backingBracket?.mHeelHeight ?? 0) + 2*(backingBracket?.mHeelRadius ?? 0))));


						// Minimum width is three times the plate-side bracket length and minimum
						// height four times the web height.
						if (totWidth < 3 * ll)
						{
							totWidth = 3 * ll;
						}
						if (totHeight < 4 * hw)
						{
							totHeight = 4 * hw;
						}

						var divider = Math.Min(_grCanvasWidth, _grCanvasHeight) * paddingScale / (Math.Max(totHeight, totWidth));
					
						int endLineX = (int)(_grCanvasWidth - _grCanvasWidth * paddingScale);
						const int endLineY = _grCanvasHeight / 2;
						
						int valY = (int)(_grCanvasHeight - endLineX - (hw + buffer1) * divider);
						
						var up = MakeGraphics_ParentStiffener(outlines, dashlines, divider, valY, hw, tp, buffer1);
						
						// Returns the y of the bracket's top edge, which becomes the upper end of
						// the slot member so the two meet.
						var up2 = MakeGraphics_TrippingBracket(outlines, dashlines, divider, endLineY, valY, h, ll, lu, t, toeBracket, (isFlipped));
										
						// The member width here is the bracket thickness t rather than buffer1.
						MakeGraphics_PSM(outlines, divider, endLineY, valY - ((toeBracket?.mHeelHeight ?? 0) + (toeBracket?.mHeelRadius ?? 0)) * divider, up2, up, t, isKeyHole, (isFlipped));

						MakeGraphics_BackBracket(outlines, dashlines, divider, endLineY, valY, backingBracket, t, (isFlipped));

					}
					else if (attType == StiffenerAttachmentTypes.None)
					{
						// With no attachment only the parent is drawn, with its top at y 500 and
						// scaled so four web heights fill the padded canvas.
						double hw = Connection.ParentStiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter;
						double tp = Connection.ParentStiffener.ProfilePropertyEntries[0].Properties.FlangeThickness.ValueInMillimeter;
						double buffer = 1.5 * Connection.ParentStiffener.ProfilePropertyEntries[0].Properties.WebThickness.ValueInMillimeter;

						var divider = Math.Min(_grCanvasWidth, _grCanvasHeight) * paddingScale / (4 * hw);
					
						const int endLineY = _grCanvasHeight / 2;
						var up = MakeGraphics_ParentStiffener(outlines, dashlines, divider, endLineY, hw, tp, buffer);
						int endLineX = (int)(_grCanvasWidth - _grCanvasWidth * paddingScale);
						// Penetrations get an unflipped slot member, PsmThickness wide or 0 when
						// unset, from 1.1 web heights above the web/flange line up to the top
						// margin; otherwise one line runs from that line down to y 900.
						if (Connection.IsPenetration)
						{
							MakeGraphics_PSM(outlines, divider, endLineY, up - hw * divider * 1.1, endLineX, up, Connection.PsmThickness ?? 0, isKeyHole, false);
						}
						else
						{
							outlines.Append($"M{endLineY},{up} V{_grCanvasHeight - endLineX}");
						}
					}
					// An empty builder keeps the placeholder instead of yielding an empty string.
					if (outlines.Length > 0)
					{
						GrOutlines = outlines.ToString();
					}
					if (dashlines.Length > 0)
					{
						GrDashLines = dashlines.ToString();
					}
					geomStiDir = Connection.GetStiffenerDirection();
					geomWebDir = Connection.GetStiffenerWebDirection();
					// For terminated ends the stiffener and web directions swap roles, each
					// negated unless the end is flipped, because the sketch draws the parent
					// profile where an attached member would stand.
					if (Connection.IsTerminated)
					{
						if (isFlipped)
						{
							var tempVec = geomStiDir;
							geomStiDir = geomWebDir;
							geomWebDir = tempVec;
						}
						else
						{
							var tempVec = geomStiDir;
							geomStiDir = -geomWebDir;
							geomWebDir = -tempVec;
						}
					}
					// Orientation is updated only when both directions are defined and Alt is not
					// the only modifier held; otherwise Rotation, the flips and the Show flags
					// keep their previous values.
					if (!Vector3D.IsUndefined(geomStiDir) && !Vector3D.IsUndefined(geomWebDir) && Keyboard.Modifiers != ModifierKeys.Alt)
					{
						var stiDir = DomDir(geomStiDir);
						var webDir = DomDir(geomWebDir);
						TransformPreview(stiDir, webDir);

					}
				}

			}
			catch (Exception exc)
			{
				Warning = "Oops, something went wrong trying to make preview of stiffener connection.\n" + exc.Message;
			}
			// Notifications go out for every bound property on each call, including after an
			// exception or with a null connection.
			RaisePropertyChanged(nameof(GrOutlines));
			RaisePropertyChanged(nameof(GrDashLines));

			RaisePropertyChanged(nameof(Warning));
			RaisePropertyChanged(nameof(HaveWarning));
			RaisePropertyChanged(nameof(Rotation));
			RaisePropertyChanged(nameof(FlipX));
			RaisePropertyChanged(nameof(FlipY));

			RaisePropertyChanged(nameof(ShowXY));
			RaisePropertyChanged(nameof(ShowXZ));
			RaisePropertyChanged(nameof(ShowYZ));

		}
		#endregion


		/// <summary>
		/// Sign and axis of a vector's dominant component; none when no component exceeds the
		/// tolerance.
		/// </summary>
		enum dominant_direction { none, nX, nY, nZ, pX, pY, pZ }

		/// <summary>
		/// Maps the (stiffener, web) axis pair to the rotation, mirroring and view plane of the
		/// sketch. Only the pairs listed set anything. Any other pair, such as parallel axes or
		/// none, leaves Rotation, FlipX, FlipY and the Show flags at their defaults.
		/// </summary>
		private void TransformPreview(dominant_direction stiDir, dominant_direction webDir)
		{
			Rotation = 0;
			FlipX = 1;
			FlipY = 1;
			ShowXY = false;
			ShowXZ = false;
			ShowYZ = false;
			switch (stiDir)
			{
				// Stiffener along -X: FlipX is always -1, and FlipY becomes -1 as well when the
				// web points to the negative side.
				case dominant_direction.nX:
					switch (webDir)
					{
						case dominant_direction.nY:
							FlipX = -1;
							FlipY = -1;
							ShowXY = true;
							break;
						case dominant_direction.pY:
							FlipX = -1;
							ShowXY = true;
							break;

						case dominant_direction.nZ:
							FlipX = -1;
							FlipY = -1;
							ShowXZ = true;
							break;
						case dominant_direction.pZ:
							FlipX = -1;
							ShowXZ = true;
							break;
					}
					break;
				// Stiffener along +X needs no rotation or horizontal mirror; a negative web
				// direction flips vertically.
				case dominant_direction.pX:
					switch (webDir)
					{
						case dominant_direction.nY:
							FlipY = -1;
							ShowXY = true;
							break;
						case dominant_direction.pY:
							ShowXY = true;
							break;

						case dominant_direction.nZ:
							FlipY = -1;
							ShowXZ = true;
							break;
						case dominant_direction.pZ:
							ShowXZ = true;
							break;
					}
					break;
				// Stiffener along Y: an X web turns the sketch by 90 or -90 degrees in the XY
				// plane, a Z web keeps it unrotated in the YZ plane.
				case dominant_direction.nY:
					switch (webDir)
					{
						case dominant_direction.nX:
							Rotation = 90;
							FlipY = -1;
							ShowXY = true;
							break;
						case dominant_direction.pX:
							Rotation = 90;
							ShowXY = true;
							break;

						case dominant_direction.nZ:
							FlipY = -1;
							ShowYZ = true;
							break;
						case dominant_direction.pZ:
							ShowYZ = true;
							break;
					}
					break;
				case dominant_direction.pY:
					switch (webDir)
					{
						case dominant_direction.nX:
							Rotation = -90;
							ShowXY = true;
							break;
						case dominant_direction.pX:
							Rotation = -90;
							FlipY = -1;
							ShowXY = true;
							break;

						case dominant_direction.nZ:
							FlipX = -1;
							FlipY = -1;
							ShowYZ = true;
							break;
						case dominant_direction.pZ:
							FlipX = -1;
							ShowYZ = true;
							break;
					}
					break;
				// Stiffener along Z: every listed web axis gives 90 degrees for -Z and -90 for +Z;
				// only FlipY varies.
				case dominant_direction.nZ:
					switch (webDir)
					{
						case dominant_direction.nX:
							Rotation = 90;
							FlipY = -1;
							ShowXZ = true;
							break;
						case dominant_direction.pX:
							Rotation = 90;
							ShowXZ = true;
							break;

						case dominant_direction.nY:
							Rotation = 90;
							ShowYZ = true;
							break;
						case dominant_direction.pY:
							Rotation = 90;
							FlipY = -1;
							ShowYZ = true;
							break;
					}
					break;
				case dominant_direction.pZ:
					switch (webDir)
					{
						case dominant_direction.nX:
							Rotation = -90;
							ShowXZ = true;
							break;
						case dominant_direction.pX:
							Rotation = -90;
							FlipY = -1;
							ShowXZ = true;
							break;

						case dominant_direction.nY:
							Rotation = -90;
							FlipY = -1;
							ShowYZ = true;
							break;
						case dominant_direction.pY:
							Rotation = -90;
							ShowYZ = true;
							break;
					}
					break;
			}
		}
		/// <summary>
		/// Picks the largest-magnitude component above Tolerance.Default; ties go to the later
		/// axis, e.g. (0.7, 0.7, 0) gives pY and (0.5, 0.5, 0.5) gives pZ.
		/// </summary>
		private dominant_direction DomDir(Vector3D vec)
		{
			if (Math.Abs(vec.X) > Tolerance.Default && Math.Abs(vec.X) > Math.Abs(vec.Y) && Math.Abs(vec.X) > Math.Abs(vec.Z))
			{
				if (vec.X > 0) { return dominant_direction.pX; }
				else
				{
					return dominant_direction.nX;
				}
			}
			if (Math.Abs(vec.Y) > Tolerance.Default && Math.Abs(vec.Y) > Math.Abs(vec.Z))
			{
				if (vec.Y > 0) { return dominant_direction.pY; }
				else
				{
					return dominant_direction.nY;
				}
			}
			if (Math.Abs(vec.Z) > Tolerance.Default)//(hascomponent Z)
			{
				if (vec.Z > 0) { return dominant_direction.pZ; }
				else
				{
					return dominant_direction.nZ;
				}
			}
			//(is Zero ... shouldn't be)
			return dominant_direction.none;
		}
		/// <summary>
		/// Draws the parent section with its top at cy: a closed outline down to cy + (h + plating)
		/// with break-shaped ends, the web/flange line at cy + h, a dashed flange line and an
		/// arrow; returns the web/flange y, or cy unchanged when h or scale is not positive.
		/// </summary>
		private int MakeGraphics_ParentStiffener(StringBuilder outlines, StringBuilder dashlines, double scaleTot, int cy, 
		double h_mm, double ft_mm, double pl_mm)
		{
			if (h_mm <= 0 || scaleTot <= 0)
				return cy;
			// Stiffener: Plate line, axis of flange and axis of inverted flange:
			int y = cy;
			
			int yup = (int)(cy + (h_mm + pl_mm) * scaleTot);
			int yIT_WT = (int)(cy + (h_mm) * scaleTot);
			int yWT_FT = (int)(cy + ft_mm * scaleTot);
			int wt = yup - y;
			// Horizontal ends mirror the bottom edge: l1 is the gap below yup and l2 equals yup,
			// so with yup 900 the section spans x 100 to 900.
			int l1 = (_grCanvasHeight - yup);
			int l2 = _grCanvasHeight - l1;
			if (ft_mm > 0)
			{
				dashlines.Append($"M{l1 + 2},{yWT_FT} H{l2 - 2}");
			}
			// The relative cubic curves shape the two cut ends with a sideways bulge, each
			// spanning a third of the depth per control step.
			outlines.Append($"M{l1},{y} H{l2} c14,{wt / 3} -24,{wt / 3} 0,{wt} "
						+ $"H{l1}  c-14,-{wt / 3} 24,-{wt / 3} 0,-{wt} "
						+ $"M{l1},{yIT_WT} H{l2} ");
			// Arrowhead pointing toward +x, halfway between the dashed flange line and the
			// web/flange line, half a section depth in from the right end.
			double arrdiv = (l2 - wt * 0.5);
			int yarr = (yWT_FT + yIT_WT) / 2;
			outlines.Append($"M{arrdiv},{yarr} h{-wt / 4} M{arrdiv},{yarr} l{-20},{-10} M{arrdiv},{yarr} l{-20},{10} ");
			return yIT_WT;
		}
		/// <summary>
		/// Draws the slot member as a closed rectangle at cx between loY and upY, extending right,
		/// or left when isHead; for keyholes a second strip 0.3 times as wide runs beside it from
		/// 10 units above loY to topOfPlate.
		/// </summary>
		private static void MakeGraphics_PSM(StringBuilder outlines, double scaleTot, double cx, double loY, double upY, double topOfPlate, double t_mm, bool isWT, bool isHead)
		{
			double t = t_mm * scaleTot * (isHead ? -1 : 1);
			if (isWT)
			{
				//For keyhole penetrations, beam line is in PSM
				outlines.Append( $"M{cx},{loY} V{upY} H{cx + t} V{loY} z "
							+ $"M{cx + t},{loY - 10} V{topOfPlate} h{(0.3) * t} V{loY - 10} z ");
			}
			else
			{
				outlines.Append($"M{cx},{loY} V{upY} H{cx + t} V{loY} z ");
			}
		}
		/// <summary>
		/// Draws the web stiffener at cx from cy up to upY, its web laid sideways by h_mm toward -x
		/// (or +x when isHead) with a break-curve top; a toe bracket replaces the straight base
		/// with a heel cut-out and adds its own outline. Returns early when h or scale is not
		/// positive.
		/// </summary>
		private void MakeGraphics_WebSt(StringBuilder outlines, StringBuilder dashlines, double scaleTot, 
			int cx, int cy, int upY, double h_mm, double ft_mm, BracketTemplate toe, bool isHead)
		{
			if (h_mm <= 0 || scaleTot <= 0)
				return;
			int dir = isHead ? -1 : 1;

			// Stiffener: Plate line, axis of flange and axis of inverted flange:
			int h_scaled = (int)(-dir * h_mm * scaleTot);
			// Far edge of the web and the dashed flange line ft_mm back from it; e.g. cx 500, h
			// 300, scale 0.75, unflipped: xWebToe 275, and ft 15 gives xWT_IT 286.
			int xWebToe = (int)(cx - dir * h_mm * scaleTot);
			int xWT_IT = (int)(xWebToe + dir * ft_mm * scaleTot);
			if (toe is null)
			{
				outlines.Append($"M{cx},{cy} V{upY} c{h_scaled / 3},14 {h_scaled / 3},-24 {h_scaled},0 V{cy} z ");
				if (ft_mm > 0)
				{
					dashlines.Append($"M{xWT_IT},{upY} V{cy} ");
				}
			}
			else
			{
				var arc1y = (int)(cy - (toe.mHeelHeight ?? 0) * scaleTot);
				var arcr = (toe.mHeelRadius ?? 0) * scaleTot;
				// A keyhole heel is a large arc (large-arc flag 1) ending 1.9 radii straight above
				// its start; a plain heel starts one radius aside and arcs one radius across and
				// up.
				if (toe.IsKeyHoleHeel)
				{
					int cxa = cx;
					outlines.Append( $"M{cxa},{cy} V{arc1y}  "
						+ $" a{arcr},{arcr} 0 1 {(isHead ? 0 : 1)} 0,{-1.9 * arcr} "
						+ $"  V{upY} c{h_scaled / 3},14 {h_scaled / 3},-24 {h_scaled},0 ");
				}
				else
				{
					int cxa = (int)(cx - dir * arcr);
					outlines.Append( $"M{cxa},{cy} V{arc1y}  "
						+ $" a{arcr},{arcr} 0 0 {(isHead ? 0 : 1)} {dir * arcr},{-arcr} "
						+ $"  V{upY} c{h_scaled / 3},14 {h_scaled / 3},-24 {h_scaled},0 ");
				}
				if ((toe.mLength ?? 0) > 0)
				{
					double xa = xWebToe - (toe.mLength ?? 0) * scaleTot * dir;
					double ya = cy - (toe.mToeHeight ?? 0) * scaleTot;
					if ((toe.mRadius ?? 0) > 0)
					{
						double R = toe.mRadius ?? 0;
						double rs = R * scaleTot;
						// Toe end height is the circle chord term sqrt(R² - (R - length)²); e.g. R
						// 400, length 200 gives about 346 mm before scaling.
						double yta = cy - Math.Sqrt(R * R - Math.Pow(R - (toe.mLength ?? 0), 2)) * scaleTot;
						outlines.Append( $"V{yta} A{rs},{rs} 0 0 {(isHead ? 0 : 1)} {xa},{ya} V{cy} z ");
					}
					else
					{
						double yta = ya - (toe.mHeight ?? 0) * scaleTot;
						// Straight toe: the web outline is closed first, then a separate open path
						// draws the bracket edge with a 15 mm flat at its top.
						double tran = dir * 15 * scaleTot;
						outlines.Append($"V{cy} z ");
						outlines.Append($"M{xWebToe},{cy} H{xa} V{ya} L{xWebToe-tran},{yta} h{tran}");
						if (ft_mm > 0)
						{
							dashlines.Append($"M{xWT_IT},{upY} V{cy} ");
						}
					}
				}
				else
				{
					outlines.Append($"V{cy} z ");
					if (ft_mm > 0)
					{
						dashlines.Append($"M{xWT_IT},{upY} V{cy} ");
					}
				}
			}
		}

		/// <summary>
		/// Draws the tripping bracket as a trapezoid from ll_mm at cy to lu_mm at height h_mm,
		/// topped by a flange strip 1.4 times the top length; returns the top y, or cy when h, ll
		/// or scale is not positive.
		/// </summary>
		private double MakeGraphics_TrippingBracket(StringBuilder outlines, StringBuilder dashlines, double scaleTot, 
			int cx, int cy, double h_mm, double ll_mm, double lu_mm, 
			double ft_mm,BracketTemplate toe, bool isHead)
		{
			if (h_mm <= 0 || ll_mm <= 0 || scaleTot <= 0)
				return cy;
			int dir = isHead ? -1 : 1;
			double y_lu = cy - h_mm * scaleTot;
			double xw = cx - dir * lu_mm * scaleTot;
			double tf = ft_mm * scaleTot;
			double ex_lu = dir * lu_mm * scaleTot * 1.4;
			// Despite its name, yll holds an x coordinate: the far end of the bracket at cy.
			double yll = cx - dir * ll_mm * scaleTot;
			outlines.Append($"M{cx + tf * dir},{y_lu} h{-ex_lu} v{-tf} h{ex_lu} z ");
			if (toe is null)
			{
				outlines.Append($"M{cx},{cy} V{y_lu} H{xw} L{yll},{cy} ");
			}
			else 
			{ 
				var arc1y = (int)(cy - (toe.mHeelHeight ?? 0) * scaleTot);
				var arcr = (toe.mHeelRadius ?? 0) * scaleTot;
				// Slope of the sloping free edge from its rise h over its run ll - lu; e.g. h 300,
				// ll 600, lu 200 give atan2(300, 400), about 36.9 degrees.
				double angle = Math.Atan2(h_mm, ll_mm - lu_mm);
				if (toe.IsKeyHoleHeel)
				{
					int cxa = cx;
					outlines.Append($"M{cxa},{cy} V{arc1y}  "
						+ $" a{arcr},{arcr} 0 1 {(isHead ? 0 : 1)} 0,{-1.9 * arcr} "
						+ $"V{y_lu} H{xw} ");
				}
				else
				{
					int cxa = (int)(cx - dir * arcr);
					outlines.Append($"M{cxa},{cy} V{arc1y}  "
						+ $" a{arcr},{arcr} 0 0 {(isHead ? 0 : 1)} {dir * arcr},{-arcr} "
						+ $"V{y_lu} H{xw} ");
				}
				if ((toe.mLength ?? 0) > 0)
				{
					var len = toe.mToeHeight ?? 0;
					var xa = yll - (toe.mLength ?? 0) * scaleTot * dir;
					var ya = cy - len * scaleTot;
					if ((toe.mRadius ?? 0) > 0)
					{

						
						var lenToTan = Math.Sqrt(len * len + Math.Pow(toe.mLength ?? 0, 2));
						var R = toe.mRadius ?? 0;

						var xpat = (toe.mLength ?? 0) * Math.Sin(angle);
						var lenTotan2 = Math.Sqrt(R * R - Math.Pow(R - xpat, 2)) - Math.Sqrt(lenToTan * lenToTan - xpat * xpat);

						// NaN comes from a negative root argument, e.g. a projected toe length
						// xpat over twice the radius; the edge then runs straight to cy and a
						// warning is set.
						if(Double.IsNaN(lenTotan2))
						{
							outlines.Append( $"L{yll},{cy}  ");
							Warning = "Could not draw toe. Please check toe dimentions.";
						}
						else {

							var lenTotanDraw2 = lenTotan2 * scaleTot;

							var ytan2 = ya - lenTotanDraw2 * Math.Sin(angle);
							var xtan2 = yll + dir * lenTotanDraw2 * Math.Cos(angle);
							var rs = R * scaleTot;
							outlines.Append($"L{xtan2},{ytan2} A{rs},{rs} 0 0 {(isHead ? 0 : 1)} {xa},{ya} V{cy} ");
						}
					}
					else if ((toe.mHeight ?? 0) > 0)
					{
						outlines.Append($"L{yll},{cy}  ");
						var yta = cy - (toe.mHeight ?? 0) * scaleTot;
						var xpat = yll + Math.Cos(angle) * (toe.mHeight ?? 0) * scaleTot * dir;
						var tran = -dir * 15 * scaleTot;
						outlines.Append($"h0 L{xpat},{yta} h{tran} L{xa},{ya} V{cy} z ");
						// Overwrites any earlier warning from this run.
						Warning = "Tripping bracket with straight toe bracket is not covered by Rules.";
					}
					else { outlines.Append($"L{yll},{cy}  "); }
				}
				else if ((toe.mRadius ?? 0) > 0)
				{
					// Radius without length: a large arc of radius R ends at toe height above yll,
					// starting 1.8 radii higher on the sloping edge.
					var rs = (toe.mRadius ?? 0) * scaleTot;
					var len = (toe.mToeHeight ?? 0) * scaleTot;
					var years = cy - len;
					var xs = yll;
					var d = 1.8 * rs;
					var ytans = years - d;
					var xtans = xs + dir * d / Math.Tan(angle);
					outlines.Append($"L{xtans},{ytans} A{rs},{rs} 0 1 {(isHead ? 0 : 1)} {xs},{years} L{yll},{cy}");
				}
				else { outlines.Append($"L{yll},{cy}  "); }
			}
			return y_lu;
		}
		/// <summary>
		/// Draws the backing bracket on the side opposite the web stiffener or tripping bracket,
		/// since dir has the opposite sign; nothing is drawn without a bracket, a positive length
		/// and a positive scale.
		/// </summary>
		private void MakeGraphics_BackBracket(StringBuilder outlines, StringBuilder dashlines, double scaleTot,
																double cx, int cy, BracketTemplate bracket, double t_mm, bool isHead)
		{
			if (bracket is { } && (bracket.mLength ?? 0) > 0 && scaleTot > 0)
			{
				int dir = isHead ? 1 : -1;
				int arc1y = (int)(cy - (bracket.mHeelHeight ?? 0) * scaleTot);
				var arcr = (bracket.mHeelRadius ?? 0) * scaleTot;
				// Starts at the far face of the slot member; e.g. t 15 at scale 0.75 moves the
				// start 11.25 units from the member line.
				cx -= t_mm * scaleTot * dir;
				if (bracket.IsKeyHoleHeel)
				{
					int cxa = (int)cx;
					outlines.Append($"M{cxa},{cy} V{arc1y}  "
						+ $" a{arcr},{arcr} 0 1 {(isHead ? 1 : 0)} 0,{-1.9 * arcr} ");
				}
				else
				{
					int cxa = (int)(cx - dir * arcr);
					outlines.Append($"M{cxa},{cy} V{arc1y}  "
						+ $" a{arcr},{arcr} 0 0 {(isHead ? 1 : 0)} {dir * arcr},{-arcr} ");
				}
				if ((bracket.mLength ?? 0) > 0)
				{
					double xa = cx - (bracket.mLength ?? 0) * scaleTot * dir;
					double ya = cy - (bracket.mToeHeight ?? 0) * scaleTot;
					double tran = -dir * 15 * scaleTot;
					// A radius gives a curved free edge after a 15 mm flat at the bracket height;
					// otherwise a positive height gives a straight edge, and with neither the heel
					// path stays open.
					if ((bracket.mRadius ?? 0) > 0)
					{
						double rs = (bracket.mRadius ?? 0) * scaleTot;
						double hb = (bracket.mHeight ?? 0);
						double ytran = ya - hb * scaleTot;
						outlines.Append($"L{cx},{ytran} h{tran} A{rs},{rs} 0 0 {(isHead ? 1 : 0)} {xa},{ya} V{cy} z ");
					}
					else if ((bracket.mHeight ?? 0) > 0)
					{

						var yta = cy - (bracket.mHeight ?? 0) * scaleTot;
						outlines.Append($"L{cx},{yta} h{tran} L{xa},{ya} V{cy} z ");

					}
				}

			}
		}
	}
}
