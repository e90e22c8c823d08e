/*
 * Represents one piece of a transverse stiffener between two points. The piece keeps its own
 * geometry, Span, SpanBending, SpanShear, Spacing, WebPP and upper and lower spacing. Properties,
 * Material, PanelSide, BoundaryCondition, HBktEnd1 and the other rule inputs are read through from
 * the owning stiffener, so changing them there shows in every span. The FullSpan properties record
 * the whole member the piece belongs to, as points and as curve distance and breadth along the
 * panel.
 */
using System;
using System.Collections;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CrossSection {
    public sealed class MTransverseStiffenerSpan : MPanelObject {
        public MTransverseStiffener Stiffener { get; }

        public MStiffenerProperties Properties => Stiffener?.Properties;
        public MMaterial Material              => Stiffener?.Material;
        public double WebPP                       { get; set; }
        
        public double Span                        { get; set; }
        public double SpanBending                 { get; set; }
        public double SpanShear                   { get; set; }
        public double Spacing                     { get; set; }
        
        /// <summary>
        /// From the stiffener's <see cref="MTransverseStiffener.BoundaryCondition"/>
        /// </summary>
        public double BoundaryCondition           => Stiffener.BoundaryCondition;
        public bool IceFrameEndBracket            => Stiffener.IceFrameEndBracket;
        public int LoadDistribStringer            => Stiffener.LoadDistribStringer;
        public int SupportFixity                  => Stiffener.SupportFixity;
        public int NumberOfTrStiffeners           => Stiffener.NumberOfTrStiffeners;
        public MEnumLevel3Element ElementType     => Stiffener.ElementType;
        public MEnumSegmentSide PanelSide         => Stiffener.PanelSide;
        public double HBktEnd1                    => Stiffener.HBktEnd1;
        public double HBktEnd2                    => Stiffener.HBktEnd2;
        public double Kstress                     => Stiffener.Kstress;
        public double KstressEnd2                 => Stiffener.KstressEnd2;
        public MMainFrame MainFrameData           => Stiffener.MainFrameData;
        public MWelding Welding                   => Stiffener.Welding;
        public bool IsBucklingStiffener           => Stiffener.IsBucklingStiffener;

        /// <summary>
        /// From the stiffener's <see cref="MTransverseStiffener.TransverseFrameHULS"/>
        /// </summary>
        public MTransverseFrameHULS TransverseFrameHULS => Stiffener.TransverseFrameHULS;
        
        
        public MPoint StartPointFullSpan { get; private set; }
        public MPoint EndPointFullSpan   { get; private set; }
        public double CurveDistanceFullSpan { get; private set; }
        public double BreadthFullSpan    { get; private set; }

        public double SpacingUpper { get; set; }
        
        public bool HasSpacingUpper => SpacingUpper > MConst.TOLERANCE;
        
        public double SpacingLower { get; set; }

        public bool HasSpacingLower => SpacingLower > MConst.TOLERANCE;
        
        
        /// <summary>
        /// Without separate full-span points, the piece and the full span share the same two
        /// points.
        /// </summary>
        public MTransverseStiffenerSpan(MTransverseStiffener stiffener, MPoint point1, MPoint point2) : this(stiffener, point1, point2, point1, point2) {}

        /// <summary>
        /// stiffener must not be null, since its Panel is read at once. The constructor does not
        /// add the span to the stiffener; CreateDefaultSpan does that afterwards with
        /// AddStiffenerSpan.
        /// </summary>
        public MTransverseStiffenerSpan(MTransverseStiffener stiffener, MPoint point1, MPoint point2, MPoint point1FullSpan, MPoint point2FullSpan) {
            Stiffener = stiffener;
            
            Panel = stiffener.Panel;
            Position = point1;
            EndPoint = point2;
            StartPointFullSpan = point1FullSpan;
            EndPointFullSpan = point2FullSpan;
            
            // The ID is unique among all spans already stored on any transverse stiffener of the
            // panel. Passing false keeps this scan from creating default spans.
            ScriptId = GetUniqueScriptID(new ArrayList(Panel.TransverseStiffeners.SelectMany(ts => ts.GetStiffenerSpans(false)).ToList()), "Span");

            CurveDistance = Panel.curLen(point1);
            setBreadth(Panel.curLen(Position, point2));
            
            CurveDistanceFullSpan = Panel.curLen(point1FullSpan);
            BreadthFullSpan = Panel.curLen(point1FullSpan, point2FullSpan);
            
            // These are defaults only: the floored point distance and the cross section's standard
            // spacing. CreateDefaultSpan overwrites them with the stiffener's values.
            Span = Math.Floor(point1.Distance(point2));
            Spacing = Panel.CrossSection.StdTrvSpacing;
        }


        /// <summary>
        /// Curve distance at the far end of the full span; for example, 1200 + 3000 gives 4200.
        /// </summary>
        public double getEndCurveDistanceFullSpan() => CurveDistanceFullSpan + BreadthFullSpan;
    }
}
