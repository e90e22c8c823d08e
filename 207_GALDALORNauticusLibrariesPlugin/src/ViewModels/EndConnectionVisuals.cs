/*
 * Builds a schematic WPF drawing of a stiffener end connection as nested Canvas objects made of
 * Line, Path, TextBlock and Ellipse elements. Callers set the dimension and flag properties, or
 * pass them to a constructor, and then call DrawEndConnection or DrawEndConnectionWithHotSpot.
 * Every coordinate is a computed property, so it is re-derived from the current inputs on each
 * read and nothing is cached between draws. Real lengths become canvas units through SizeFactor,
 * while fractional constants times CanvasSize fix the stiffener, frame and web plate lines. The
 * drawing picks one web sketch, adds any forward and aft brackets, optionally mirrors the result
 * and adds the base lines last.
 */
using System;

namespace GALDALOR.Nauticus.Libraries.Plugin.ViewModels;

/// <summary>
/// All shapes use WPF canvas coordinates, where y grows downward, so subtracting a scaled length
/// from Y4 moves a point up, away from the frame line.
/// </summary>
public class EndConnectionVisuals
{
    // Margins from canvas edge to web plate
    private const double X1Const = 0.05;
    // Center point of canvas
    private const double XCenterConst = 0.5;
    // Top point on canvas
    private const double Y1Const = 0.97;
    // Bottom point on canvas
    private const double Y5Const = 0;
    // Web plate position
    private const double X2Const = 0.95;
    /// <summary>
    /// With the default 200-unit canvas these fractions give Y1 194, Y2 188, Y2B 170, Y3 166, Y4
    /// 160, Y4B 154 and Y5B 20, so Y1 is the lowest line drawn and Y5 (0) is the canvas top edge.
    /// </summary>
    private const double Y2Const = 0.94;
	/// <summary>
	/// Y2B and Y4B bound a gap in the frame centre line: the frame is drawn from Y2 to Y2B and from
	/// Y4B to Y5, leaving the band between 170 and 154 (at size 200) open.
	/// </summary>
	private const double Y2BConst = 0.85;
    private const double Y3Const = 0.83;
    // Height of frame where web plate is connected
    private const double Y4Const = 0.8;
    private const double Y4BConst = 0.77;
    /// <summary>
    /// Y5B is the height at which the partial tripping bracket and the supporting stiffener
    /// sketches are cut off near the canvas top.
    /// </summary>
    private const double Y5BConst = 0.1;

    /// <summary>
    /// Backing field for StiffenerHeight, whose getter substitutes 500 when this is zero.
    /// </summary>
    private double _stiffenerHeight;
    /// <summary>
    /// Selects where BracketFwd and BracketAft anchor their brackets; any value other than
    /// SideGirderWeb, TrippingBracket, Web or BulkHeadWeb makes both return an empty canvas.
    /// </summary>
    public GALDALOR.Nauticus.ShipData.Plugin.Model.EndConnection.WebStiffenerType WebStiffType { private get; set; }
    /// <summary>
    /// The input properties have private getters, so outside code can set them but they are read
    /// only inside this class, through the derived coordinates.
    /// </summary>
    public double SupportedStiffenerHeightBottom { private get; set; }
    public double SupportedStiffenerHeightTop { private get; set; }
    /// <summary>
    /// A positive value here, together with positive bottom and top heights, selects the tripping
    /// bracket sketch, and it sets that bracket's top line through YSupporterStifenerHeigth.
    /// </summary>
    public double SupportedStiffenerHeight { private get; set; }
    public double SoftToeLength { private get; set; }
    public double SoftToeRadius { private get; set; }
    public double FwdBracketLength { private get; set; }
    public double FwdBracketRadius { private get; set; }
    public double AftBracketLength { private get; set; }
    public double AftBracketRadius { private get; set; }
    /// <summary>
    /// Every X and Y coordinate is a fraction of this value; it is set only by the constructors.
    /// </summary>
    private double CanvasSize { get; set; }
    /// <summary>
    /// When both SoftHeel and ConventionalHeel are true, ConventionalHeel wins in both
    /// YStartVerticalCenterLine and DrawHeelType.
    /// </summary>
    public bool SoftHeel { private get; set; }
    public bool ConventionalHeel { private get; set; }
    public bool TightCollar { private get; set; }
    /// <summary>
    /// Turns the toe scallop on; when false ToeScallopRadius is 0, the scallop arc has zero size
    /// and the adjoining lines meet at their unshifted end points.
    /// </summary>
    public bool ToeScallop { private get; set; }

    /// <summary>
    /// Frame lines use green, base stiffener lines blue, web and bracket outlines red, and hot spot
    /// marks orange.
    /// </summary>
    private readonly System.Windows.Media.SolidColorBrush _frameColor =
        System.Windows.Media.Brushes.DarkGreen;

    private readonly System.Windows.Media.SolidColorBrush _stiffenerColor =
        System.Windows.Media.Brushes.RoyalBlue;

    private readonly System.Windows.Media.SolidColorBrush _webColor =
        System.Windows.Media.Brushes.Red;

    private readonly System.Windows.Media.SolidColorBrush _hotspotColor =
        System.Windows.Media.Brushes.Orange;

    /// <summary>
    /// Uses a 200-unit canvas; StiffenerHeight stays zero and therefore reads as 500.
    /// </summary>
    public EndConnectionVisuals()
    {
        CanvasSize = 200;
    }

    public EndConnectionVisuals(double canvasSize)
    {
        CanvasSize = canvasSize;
    }

    /// <summary>
    /// The arguments come in the order canvasSize then stiffenerHeight, the reverse of the full
    /// constructor.
    /// </summary>
    public EndConnectionVisuals(double canvasSize, double stiffenerHeight)
    {
        CanvasSize = canvasSize;
        StiffenerHeight = stiffenerHeight;
    }

    /// <summary>
    /// Takes stiffenerHeight first and canvasSize second; supportedStiffenerBracketHight goes to
    /// SupportedStiffenerHeight. WebStiffType, the heel, collar and scallop flags and
    /// EndConnectionFlipped are not set here and keep their defaults until assigned.
    /// </summary>
    public EndConnectionVisuals(double stiffenerHeight, double canvasSize, double supportedStiffenerHeightBottom, double supportedStiffenerHeightTop, double supportedStiffenerBracketHight, double softToeLength, double softToeRadius,
     double bracketLengthFwd, double bracketRadiusFwd, double bracketLengthAft, double bracketRadiusAft)
    {
        StiffenerHeight = stiffenerHeight;
        CanvasSize = canvasSize;
        SupportedStiffenerHeightBottom = supportedStiffenerHeightBottom;
        SupportedStiffenerHeightTop = supportedStiffenerHeightTop;
        SupportedStiffenerHeight = supportedStiffenerBracketHight;
        SoftToeLength = softToeLength;
        SoftToeRadius = softToeRadius;
        FwdBracketLength = bracketLengthFwd;
        FwdBracketRadius = bracketRadiusFwd;
        AftBracketLength = bracketLengthAft;
        AftBracketRadius = bracketRadiusAft;
    }

    /// <summary>
    /// At most one web sketch is added: the two tripping bracket branches test opposite signs of
    /// the same value, and SupportedStiffener is false whenever TrippingBracket is true. The
    /// forward and aft brackets are independent and are added whenever their lengths are positive.
    /// </summary>
    public System.Windows.Controls.Canvas DrawEndConnection()
    {
        System.Windows.Controls.Canvas endConnectionGeometry = new ();
        // A positive YSupporterStifenerHeigth means the bracket top lies below the canvas top.
        // Example at size 200 and SizeFactor 0.08: height 1500 gives 160 − 120 = 40, so the full
        // bracket is drawn; height 2500 gives −40, so the cut-off version at Y5B is drawn instead.
        if (TrippingBracket && YSupporterStifenerHeigth > 0)
        {
            endConnectionGeometry.Children.Add(DrawTrippingBracket());
        }
        if (TrippingBracket && YSupporterStifenerHeigth <= 0)
        {
            endConnectionGeometry.Children.Add(DrawPartOfTrippingBracket());
        }
        if (SupportedStiffener)
        {
            endConnectionGeometry.Children.Add(DrawSupportingStiffener());
        }
        if (FwdBracketLength > 0)
        {
            endConnectionGeometry.Children.Add(BracketFwd());
        }

        if (AftBracketLength > 0)
        {
            endConnectionGeometry.Children.Add(BracketAft());
        }

        // The transform is set before the base lines are added, but it applies to the whole canvas
        // at render time, so the base is mirrored too; the base spans X1 to X2 symmetrically about
        // XCenter, so it looks the same either way.
        if (EndConnectionFlipped)
        {
            RotateCanvas(endConnectionGeometry);
        }
        
        // Children added later render on top when ZIndex is equal, so the base lines lie above the
        // web and bracket shapes.
        endConnectionGeometry.Children.Add(DrawStiffenerBase());

        return endConnectionGeometry;
    }
    
    /// <summary>
    /// A ScaleX of −1 about the relative origin (0.5, 0.5) mirrors the canvas left to right about
    /// its centre; it is a flip, not a rotation.
    /// </summary>
    private static void RotateCanvas(System.Windows.Controls.Canvas endConnectionGeometry)
    {
        endConnectionGeometry.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
        System.Windows.Media.ScaleTransform scaleTransform = new () { ScaleX = -1 };
        endConnectionGeometry.RenderTransform = scaleTransform;
    }
    /// <summary>
    /// All three supported stiffener heights must be positive for the tripping bracket.
    /// </summary>
    private bool TrippingBracket => 
        SupportedStiffenerHeight > 0 && 
        SupportedStiffenerHeightBottom > 0 && 
        SupportedStiffenerHeightTop > 0;

    /// <summary>
    /// A supporting stiffener needs only a positive bottom height, and only when the tripping
    /// bracket does not apply.
    /// </summary>
    private bool SupportedStiffener => 
        !TrippingBracket && SupportedStiffenerHeightBottom > 0;

    public double StiffenerHeight
    {
        get
        {
            // Only values within double.Epsilon of zero fall back to 500, which keeps the
            // divisions in SizeFactor and the radius scaling finite; negative heights pass through
            // unchanged.
            if (Math.Abs(_stiffenerHeight) < double.Epsilon) return 500;
            return _stiffenerHeight;
        }
        set => _stiffenerHeight = value;
    }

    public double X1 => X1Const * CanvasSize;
    private double XCenter => XCenterConst * CanvasSize;
    /// <summary>
    /// The aft and forward web lines sit half of Thickness3 on either side of the frame centre
    /// line, so at size 200 they fall at 99.5 and 100.5.
    /// </summary>
    private double XCenterAft => XCenterConst * CanvasSize - 0.5 * Thickness3;
    private double XCenterFwd => XCenterConst * CanvasSize + 0.5 * Thickness3;
    public double X2 => X2Const * CanvasSize;
    public double Y1 => Y1Const * CanvasSize;
    public double Y2 => Y2Const * CanvasSize;
	private double Y2B => Y2BConst * CanvasSize;
    public double Y3 => Y3Const * CanvasSize;
    public double Y4 => Y4Const * CanvasSize;
    private double Y4B => Y4BConst * CanvasSize;
    private double Y5 => Y5Const * CanvasSize;
    private double Y5B => Y5BConst * CanvasSize;
    /// <summary>
    /// A length equal to StiffenerHeight normally maps to 0.2 × CanvasSize. When the tallest
    /// feature exceeds twice the stiffener height, the scale shrinks so that feature maps to 0.4 ×
    /// CanvasSize. Example at size 200 and stiffener 500: the base is 0.08 per unit; with bottom
    /// 300, aft 600 and toe 200 the sum is 1100 &gt; 1000, so factor = 1000/1100 ≈ 0.909,
    /// SizeFactor ≈ 0.0727, and 1100 maps to 80.
    /// </summary>
    private double SizeFactor
    {
        get
        {
            // Compares the aft-side chain (supported stiffener bottom, aft bracket and soft toe
            // all stacked) with the forward bracket alone.
            double maxHeight = Math.Max((SupportedStiffenerHeightBottom + AftBracketLength + SoftToeLength), FwdBracketLength);
            double factor = 1;
            if (maxHeight > 2 * StiffenerHeight)
            {
                factor = 2 * StiffenerHeight / maxHeight;
            }
            return 0.2 / StiffenerHeight * CanvasSize * factor; 
        }
    }
    /// <summary>
    /// Supported stiffener widths are laid off aft (toward smaller x) from XCenter. Example: bottom
    /// 300 at SizeFactor 0.08 gives 100 − 24 = 76.
    /// </summary>
    private double XSuppStiffBottom => XCenter - SupportedStiffenerHeightBottom * SizeFactor;
    private double XSuppStiffTop => XCenter - SupportedStiffenerHeightTop * SizeFactor;
    /// <summary>
    /// The soft toe continues aft beyond the supported stiffener bottom, so this point lies
    /// SoftToeLength × SizeFactor further aft than XSuppStiffBottom.
    /// </summary>
    public double XSoftToeBottom => XCenter - (SupportedStiffenerHeightBottom + SoftToeLength) * SizeFactor;
    private double XBracketLengthFwd => XCenter + FwdBracketLength * SizeFactor;
    /// <summary>
    /// Equals XSuppStiffBottom minus AftBracketLength × SizeFactor, so the aft bracket starts where
    /// the supported stiffener ends.
    /// </summary>
    private double XBracketLengthAft => XCenter - (AftBracketLength + SupportedStiffenerHeightBottom) * SizeFactor;
    
    /// <summary>
    /// Heights are laid off upward from the frame line Y4 with the same SizeFactor used for widths,
    /// so lengths keep their proportions.
    /// </summary>
    private double YSoftToe => Y4 - SoftToeLength * SizeFactor;
    private double YBracketLengthFwd => Y4 - FwdBracketLength * SizeFactor;
    private double YBracketLengthAft => Y4 - AftBracketLength * SizeFactor;

    /// <summary>
    /// Can fall below zero, above the canvas top, and DrawEndConnection uses that sign to choose
    /// between the full and the cut-off tripping bracket.
    /// </summary>
    private double YSupporterStifenerHeigth => Y4 - SupportedStiffenerHeight * SizeFactor;
    
    /// <summary>
    /// Radii use a scale of 0.3 × CanvasSize per StiffenerHeight and do not include SizeFactor's
    /// shrink factor. Example: radius 100, stiffener 500 and size 200 give 100 × 0.12 = 12.
    /// </summary>
    private double SoftToeRadiusScaled => SoftToeRadius * (0.3 / StiffenerHeight * CanvasSize);
    /// <summary>
    /// Uses the same 0.3 radius scale as the soft toe, and returns 1000 when no positive radius is
    /// set.
    /// </summary>
    private double BracketFwdRadiusScaled
    {
        get
        {
            if (FwdBracketRadius > 0)
            {
                return FwdBracketRadius * (0.3 / StiffenerHeight * CanvasSize);
            }
            else
            {
                return 1000;
            }
        }
    }
    private double BracketAftRadiusScaled
    {
        get
        {
            if (AftBracketRadius > 0)
            {
                return AftBracketRadius * (0.3 / StiffenerHeight * CanvasSize);
            }
            else
            {
                return 1000;
            }
        }
    }
    /// <summary>
    /// At size 200 the scallop radius is 6; with the flag off, the scallop arc and the offsets that
    /// make room for it all become zero.
    /// </summary>
    private double ToeScallopRadius => ToeScallop ? 0.03 * CanvasSize : 0;
    /// <summary>
    /// Hot spot 1 is the aft end of the aft-side chain (aft bracket, supported stiffener bottom and
    /// soft toe); hot spot 2 is at the same x as XBracketLengthFwd.
    /// </summary>
    private double XHotSpot1 => XCenter - (AftBracketLength + SupportedStiffenerHeightBottom + SoftToeLength) * SizeFactor;
    private double XHotSpot2 => XCenter + FwdBracketLength * SizeFactor;
    /// <summary>
    /// All three stroke widths are 1; Thickness3 also sets the gap between XCenterAft and
    /// XCenterFwd.
    /// </summary>
    private double Thickness1 => 1;
    private double Thickness2 => 1;
    private double Thickness3 => 1;

    /// <summary>
    /// The vertical web line stops this far above the frame line so the heel shape can fill the
    /// rest. At size 200 (HeelRadius 8) it stops at 152 for a conventional heel, 148 for a soft
    /// heel and at Y4 itself for no heel.
    /// </summary>
    private double YStartVerticalCenterLine
    {
        get
        {
            if (ConventionalHeel)
            {
                return Y4 - HeelRadius;
            }
            else if (SoftHeel)
            {
                return Y4 - 1.5 * HeelRadius;
            }
            else
            {
                return Y4;
            }
        }
    }
    
    /// <summary>
    /// At size 200 the heel radius is 8 units.
    /// </summary>
    private double HeelRadius => 0.04 * CanvasSize;

    /// <summary>
    /// Mirrors the whole drawing left to right, and CreateText counter-mirrors each label so the
    /// text still reads normally.
    /// </summary>
    public bool EndConnectionFlipped { get; set; }




    /// <summary>
    /// Draws the fixed background: four stiffener lines across the canvas, the split frame centre
    /// line and two zig-zag end columns, all placed by CanvasSize alone.
    /// </summary>
    private System.Windows.Controls.Canvas DrawStiffenerBase()
    {
        System.Windows.Controls.Canvas baseGeometry = new();
        System.Windows.Shapes.Line line1 = new System.Windows.Shapes.Line { X1 = X1, Y1 = Y1, X2 = X2, Y2 = Y1, Stroke = _stiffenerColor, StrokeThickness = Thickness1 };
        System.Windows.Shapes.Line line2 = new System.Windows.Shapes.Line { X1 = X1, Y1 = Y2, X2 = X2, Y2 = Y2, Stroke = _stiffenerColor, StrokeThickness = Thickness2 };
        // StrokeDashArray values are multiples of the stroke thickness, so at thickness 1 this
        // gives 6 units drawn and 8 left blank.
        System.Windows.Shapes.Line line3 = new System.Windows.Shapes.Line { X1 = X1, Y1 = Y3, X2 = X2, Y2 = Y3, Stroke = _stiffenerColor, StrokeThickness = Thickness2,
            StrokeDashArray = new() { 6, 8 } };
        System.Windows.Shapes.Line line4 = new System.Windows.Shapes.Line { X1 = X1, Y1 = Y4, X2 = X2, Y2 = Y4, Stroke = _stiffenerColor, StrokeThickness = Thickness1 };

        // The frame is drawn 1.4 times thicker, in two pieces that leave the Y2B to Y4B band open.
        System.Windows.Shapes.Line centerLineFrameTnked = new System.Windows.Shapes.Line { X1 = XCenter, Y1 = Y2, X2 = XCenter, Y2 = Y2B, Stroke = _frameColor, StrokeThickness = Thickness1 * 1.4 };
         System.Windows.Shapes.Line centerLineFrameTnk = new System.Windows.Shapes.Line { X1 = XCenter, Y1 = Y4B, X2 = XCenter, Y2 = Y5, Stroke = _frameColor, StrokeThickness = Thickness1 * 1.4 };


        // column for stiffener height
        System.Windows.Shapes.Line column1 = new System.Windows.Shapes.Line { X1 = X1, Y1 = Y1, X2 = X1, Y2 = Y4, Stroke = _stiffenerColor, StrokeThickness = Thickness3 };
        // Both end columns are passed through ConvertLineToZigZazLines, so they appear as broken
        // lines.
        System.Windows.Shapes.Line column2 = new System.Windows.Shapes.Line { X1 = X2, Y1 = Y1, X2 = X2, Y2 = Y4, Stroke = _stiffenerColor, StrokeThickness = Thickness3 };

        baseGeometry.Children.Add(line1);
        baseGeometry.Children.Add(line2);
        baseGeometry.Children.Add(line3);
        baseGeometry.Children.Add(line4);
        baseGeometry.Children.Add(centerLineFrameTnked);
        baseGeometry.Children.Add(centerLineFrameTnk);
        baseGeometry.Children.Add(ConvertLineToZigZazLines(column1));
        baseGeometry.Children.Add(ConvertLineToZigZazLines(column2));
        return baseGeometry;
    }

    /// <summary>
    /// Outlines a full tripping bracket: a top edge at the scaled bracket height, a sloping edge
    /// down to the soft toe, the vertical web line beside the frame, and the bottom edge on the
    /// frame line, followed by heel, soft toe and scallop shapes.
    /// </summary>
    private System.Windows.Controls.Canvas DrawTrippingBracket()
    {
        System.Windows.Controls.Canvas trippingBracket = new ();

        System.Windows.Shapes.Line topLine =
            new()
            {
                X1 = XCenterAft,
                Y1 = YSupporterStifenerHeigth,
                X2 = XSuppStiffTop,
                Y2 = YSupporterStifenerHeigth,
                Stroke = _webColor,
                StrokeThickness = Thickness1
            };
        
        // Stops ToeScallopRadius above YSoftToe so the scallop arc, rather than this line, meets
        // the toe.
        System.Windows.Shapes.Line downLine =
            new()
            {
                X1 = XSuppStiffTop,
                Y1 = YSupporterStifenerHeigth,
                X2 = XSuppStiffBottom,
                Y2 = YSoftToe - ToeScallopRadius,
                Stroke = _webColor,
                StrokeThickness = Thickness1
            };

        System.Windows.Shapes.Line verticalLine =
            new()
            {
                X1 = XCenterAft,
                Y1 = YSupporterStifenerHeigth,
                X2 = XCenterAft,
                Y2 = YStartVerticalCenterLine,
                Stroke = _webColor,
                StrokeThickness = Thickness1
            };
        
        trippingBracket.Children.Add(topLine);
        trippingBracket.Children.Add(downLine);
        trippingBracket.Children.Add(verticalLine);

        // Runs along the frame line from the heel start to ToeScallopRadius forward of the soft
        // toe end; the gap on each side is filled by the heel and scallop shapes.
        System.Windows.Shapes.Line newLine =
            new()
            {
                X1 = XCenter - HeelRadius,
                Y1 = Y4,
                X2 = XSoftToeBottom + ToeScallopRadius,
                Y2 = Y4,
                Stroke = _webColor,
                StrokeThickness = Thickness1
            };

        trippingBracket.Children.Add(newLine);
        trippingBracket.Children.Add(DrawHeelType());

        // The soft toe arc is drawn only for a positive radius, while the scallop is always added
        // and has zero size when ToeScallop is off.
        if (SoftToeRadius > 0)
        {
            trippingBracket.Children.Add(DrawSoftToe());
        }
        trippingBracket.Children.Add(DrawToeScallup());

        return trippingBracket;
    }

    /// <summary>
    /// Same outline as DrawTrippingBracket, but the top edge is placed at Y5B because the true
    /// bracket height would lie above the canvas, and that edge is shortened so it reads as cut
    /// off.
    /// </summary>
    private System.Windows.Controls.Canvas DrawPartOfTrippingBracket()
    {
        System.Windows.Controls.Canvas trippingBracket = new ();

        System.Windows.Shapes.Line topLine =
            new()
            {
                X1 = XCenterAft,
                Y1 = Y5B,
                X2 = XSuppStiffTop,
                Y2 = Y5B,
                Stroke = _webColor,
                StrokeThickness = Thickness1
            };

        System.Windows.Shapes.Line downLine =
            new()
            {
                X1 = XSuppStiffTop,
                Y1 = Y5B,
                X2 = XSuppStiffBottom,
                Y2 = YSoftToe - ToeScallopRadius,
                Stroke = _webColor,
                StrokeThickness = Thickness1
            };
        System.Windows.Shapes.Line verticalLine =
            new()
            {
                X1 = XCenterAft,
                Y1 = Y5B,
                X2 = XCenterAft,
                Y2 = YStartVerticalCenterLine,
                Stroke = _webColor,
                StrokeThickness = Thickness1
            };
        
        System.Windows.Shapes.Line topLineBreak = null;
        // The start of the top edge moves 40% of its length toward its other end, whichever side
        // that end lies on. Example: X1 99.5 and X2 80 give a length of 19.5, so the new start is
        // 99.5 − 7.8 = 91.7.
        if (topLine.X1 < topLine.X2)
        {
            topLineBreak =
                new()
                {
                    X1 = (topLine.X1 + 0.4 * Math.Abs(topLine.X1 - topLine.X2)),
                    Y1 = topLine.Y1,
                    X2 = topLine.X2,
                    Y2 = topLine.Y2,
                    Stroke = _webColor,
                    StrokeThickness = Thickness1
                };
        }
        else
        {
            topLineBreak =
                new()
                { 
                    X1 = topLine.X1 - 0.4 * Math.Abs(topLine.X1 - topLine.X2), 
                    Y1 = topLine.Y1, 
                    X2 = topLine.X2, 
                    Y2 = topLine.Y2, 
                    Stroke = _webColor, 
                    StrokeThickness = Thickness1
                };
        }
            
        if (topLineBreak != null)
        {
            trippingBracket.Children.Add(topLineBreak);
        }
        trippingBracket.Children.Add(downLine);
        trippingBracket.Children.Add(verticalLine);

        System.Windows.Shapes.Line newLine =
            new()
            {
                X1 = XCenter - HeelRadius,
                Y1 = Y4,
                X2 = XSoftToeBottom + ToeScallopRadius,
                Y2 = Y4,
                Stroke = _webColor,
                StrokeThickness = Thickness1
            };

        trippingBracket.Children.Add(newLine);
        trippingBracket.Children.Add(DrawHeelType());
        if (SoftToeRadius > 0)
        {
            trippingBracket.Children.Add(DrawSoftToe());
        }
        trippingBracket.Children.Add(DrawToeScallup());


        return trippingBracket;
    }

    /// <summary>
    /// Draws a supporting stiffener cut off at Y5B: a zig-zag top edge, a vertical outer edge at
    /// XSuppStiffBottom down to the soft toe, the vertical web line, the soft toe, the frame line
    /// edge and the heel.
    /// </summary>
    private System.Windows.Controls.Canvas DrawSupportingStiffener()
    {
        System.Windows.Controls.Canvas supportingStiffener = new();

        System.Windows.Shapes.Line toeLine =
            new()
            {
                X1 = XCenterAft,
                Y1 = Y5B,
                X2 = XSuppStiffBottom,
                Y2 = Y5B,
                Stroke = _webColor,
                StrokeThickness = Thickness1
            };

        System.Windows.Shapes.Line line =
            new()
            {
                X1 = XSuppStiffBottom,
                Y1 = Y5B,
                X2 = XSuppStiffBottom,
                Y2 = YSoftToe,
                Stroke = _webColor,
                StrokeThickness = Thickness1
            };

        System.Windows.Shapes.Line verticalLineBreak =
            new()
            {
                X1 = XCenterAft,
                Y1 = Y5B,
                X2 = XCenterAft,
                Y2 = YStartVerticalCenterLine,
                Stroke = _webColor,
                StrokeThickness = Thickness1
            };
        // The zig-zag marks the top edge as a break rather than the stiffener's real end.
        supportingStiffener.Children.Add(ConvertLineToZigZazLines(toeLine));
        supportingStiffener.Children.Add(line); 
        supportingStiffener.Children.Add(verticalLineBreak);
        // Unlike the tripping bracket sketches, the soft toe is added here without checking for a
        // positive radius.
        supportingStiffener.Children.Add(DrawSoftToe());

        System.Windows.Shapes.Line newLine =
            new()
            {
                X1 = XCenter - HeelRadius,
                Y1 = Y4,
                X2 = XSoftToeBottom + ToeScallopRadius,
                Y2 = Y4,
                Stroke = _webColor,
                StrokeThickness = Thickness1
            };
        supportingStiffener.Children.Add(newLine);
        supportingStiffener.Children.Add(DrawHeelType());

        return supportingStiffener;
    }

   
    
    
    
    /// <summary>
    /// ConventionalHeel is tested first, then SoftHeel; when neither is set, NoHeel draws a square
    /// corner. The empty canvas created first is always replaced by one of these branches.
    /// </summary>
    private System.Windows.Controls.Canvas DrawHeelType()
    {
        System.Windows.Controls.Canvas heelType = new System.Windows.Controls.Canvas(); 
        if (ConventionalHeel)
        {
            heelType = DrawConventionalHeel();
        }
        else if (SoftHeel)
        {
            heelType = DrawSoftHeel();
        }
        else
        {
            heelType = NoHeel();
        }

        return heelType;
    }


    /// <summary>
    /// A single arc of HeelRadius joins the frame line at XCenter − HeelRadius to the centre line
    /// at YStartVerticalCenterLine. At size 200 it runs from (92, 160) to (100, 152).
    /// </summary>
    private System.Windows.Controls.Canvas DrawConventionalHeel()
    {
        System.Windows.Controls.Canvas heel = new System.Windows.Controls.Canvas();
        heel.Children.Add(ArcSegment(XCenter - HeelRadius, Y4, XCenter, YStartVerticalCenterLine, HeelRadius, 90, System.Windows.Media.SweepDirection.Clockwise));
        return heel;
    }

    /// <summary>
    /// Draws a stepped heel: a short run along the frame line, a rise of half the heel radius at
    /// the web, a diagonal out to one heel radius above the frame line, then a small arc back up to
    /// the web.
    /// </summary>
    private System.Windows.Controls.Canvas DrawSoftHeel()
    {
        System.Windows.Controls.Canvas heel = new System.Windows.Controls.Canvas();
        heel.Children.Add(
            new System.Windows.Shapes.Line
            {
                X1 = XCenter - HeelRadius, 
                Y1 = Y4, 
                X2 = XCenterAft, 
                Y2 = Y4, 
                Stroke = _webColor, 
                StrokeThickness = Thickness1
            }
        );
        heel.Children.Add(
            new System.Windows.Shapes.Line
            {
                X1 = XCenterAft, 
                Y1 = Y4, 
                X2 = XCenterAft, 
                Y2 = (Y4 - 0.5 * HeelRadius), 
                Stroke = _webColor, 
                StrokeThickness = Thickness1
            }
        );
        heel.Children.Add(
            new System.Windows.Shapes.Line
            {
                X1 = XCenterAft, 
                Y1 = (Y4 - 0.5 * HeelRadius), 
                X2 = XCenter - HeelRadius, 
                Y2 = (Y4 - HeelRadius), 
                Stroke = _webColor, 
                StrokeThickness = Thickness1
            }
        );
        // The arc ends at YStartVerticalCenterLine, Y4 − 1.5 × HeelRadius for a soft heel, which
        // is where the vertical web line stops, so the two shapes meet.
        heel.Children.Add(ArcSegment(XCenter - HeelRadius, Y4 - HeelRadius, XCenterAft, YStartVerticalCenterLine, HeelRadius / 3.0, 270, System.Windows.Media.SweepDirection.Clockwise));
        return heel;
    }

    /// <summary>
    /// Draws a square corner: a run along the frame line to the aft web line and a rise of one heel
    /// radius up that line.
    /// </summary>
    private System.Windows.Controls.Canvas NoHeel()
    {
        System.Windows.Controls.Canvas heel = new System.Windows.Controls.Canvas();
        heel.Children.Add(
            new System.Windows.Shapes.Line
            {
                X1 = XCenter - HeelRadius, 
                Y1 = Y4, 
                X2 = XCenterAft, 
                Y2 = Y4, 
                Stroke = _webColor, 
                StrokeThickness = Thickness1
            }
        );
        heel.Children.Add(
            new System.Windows.Shapes.Line
            {
                X1 = XCenterAft, 
                Y1 = Y4, 
                X2 = XCenterAft, 
                Y2 = Y4 - HeelRadius, 
                Stroke = _webColor, 
                StrokeThickness = Thickness1
            }
        );
        return heel;
    }

    /// <summary>
    /// The arc's end points differ by SoftToeLength × SizeFactor in both x and y, so its chord runs
    /// at 45 degrees from the supported stiffener edge down to the frame line.
    /// </summary>
    private System.Windows.Shapes.Path DrawSoftToe()
    {
        return ArcSegment(XSuppStiffBottom, YSoftToe, XSoftToeBottom, Y4, SoftToeRadiusScaled, 90, System.Windows.Media.SweepDirection.Clockwise);
    }
    /// <summary>
    /// The scallop's end points are offset by ToeScallopRadius from the bracket corner, matching
    /// the shortened ends of the sloping edge and the frame line edge.
    /// </summary>
    private System.Windows.Shapes.Path DrawToeScallup()
    {
        return ArcSegment(XSuppStiffBottom, Y4 - ToeScallopRadius, XSoftToeBottom + ToeScallopRadius, Y4, ToeScallopRadius, 90, System.Windows.Media.SweepDirection.Clockwise);
    }
    
    /// <summary>
    /// Wraps one ArcSegment in a single-figure PathGeometry starting at the given point. Equal
    /// width and height make it a circular arc, so rotationAngle has no visible effect, and
    /// IsLargeArc false selects the shorter of the two possible arcs.
    /// </summary>
    private System.Windows.Shapes.Path ArcSegment(double startX, double startY, double endX, double endY, double radius, double rotationAngle, System.Windows.Media.SweepDirection direction)
    {
        System.Windows.Media.ArcSegment segment = new()
        {
            Point = new System.Windows.Point(endX, endY),
            IsLargeArc = false,
            RotationAngle = rotationAngle,
            Size = new System.Windows.Size(radius, radius),
            SweepDirection = direction
        };

        System.Windows.Media.PathGeometry geometry = new();
        System.Windows.Media.PathFigure pathFigure = new()
        {
            StartPoint = new System.Windows.Point(startX, startY)
        };

        pathFigure.Segments.Add(segment);
        geometry.Figures.Add(pathFigure);
        System.Windows.Shapes.Path path = new()
        {
            Data = geometry,
            Stroke = _webColor,
            StrokeThickness = Thickness1
        };
        return path;
    }

    
    
    /// <summary>
    /// Draws the forward bracket as a triangle: a hypotenuse (an arc when a radius is set,
    /// otherwise a straight line) plus a leg along the frame line and a leg up the anchor line,
    /// both FwdBracketLength × SizeFactor long.
    /// </summary>
    private System.Windows.Controls.Canvas BracketFwd()
    {
        System.Windows.Controls.Canvas FwdBracket = new System.Windows.Controls.Canvas();
        if (FwdBracketRadius > 0)
        {
           // Side girder webs and tripping brackets anchor the bracket at the forward web line and
           // extend it forward (+x); webs and bulkhead webs anchor it at XSuppStiffBottom and
           // extend it aft (−x). The sweep direction is reversed between the two because the legs
           // point in opposite x directions.
           if (WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.SideGirderWeb || WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.TrippingBracket)
            {
                FwdBracket.Children.Add(ArcSegment(XCenterFwd, YBracketLengthFwd, XBracketLengthFwd, Y4, BracketFwdRadiusScaled, 90, System.Windows.Media.SweepDirection.Counterclockwise));
            }
            else if (WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.Web || WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.BulkHeadWeb)
            {
                FwdBracket.Children.Add(ArcSegment(XSuppStiffBottom, YBracketLengthFwd, XSuppStiffBottom - FwdBracketLength * SizeFactor, Y4, BracketFwdRadiusScaled, 90, System.Windows.Media.SweepDirection.Clockwise));
            }
            else
            {
                return FwdBracket;
            }
        }
        else
        {
            // Without a radius, the hypotenuse is a straight line with the same end points the arc
            // would have.
            System.Windows.Shapes.Line bracketLine = null;
           if (WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.SideGirderWeb || WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.TrippingBracket)
            {
                bracketLine = new System.Windows.Shapes.Line { X1 = XCenterFwd, Y1 = YBracketLengthFwd, X2 = XBracketLengthFwd, Y2 = Y4, Stroke = _webColor, StrokeThickness = Thickness2 };
            }
            else if (WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.Web || WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.BulkHeadWeb)
            {
                bracketLine = new System.Windows.Shapes.Line { X1 = XSuppStiffBottom, Y1 = YBracketLengthFwd, X2 = XSuppStiffBottom - FwdBracketLength * SizeFactor, Y2 = Y4, Stroke = _webColor, StrokeThickness = Thickness2 };
            }
            else
            {
                return FwdBracket;
            }

            FwdBracket.Children.Add(bracketLine);
        }

        // The legs repeat the anchor chosen above; unknown types never get here because both
        // branches above return early for them.
        System.Windows.Shapes.Line horizontalLine = null;
        System.Windows.Shapes.Line verticalLine = null;
        if (WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.SideGirderWeb || WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.TrippingBracket)
        {
            horizontalLine = new () { X1 = XCenterFwd, Y1 = Y4, X2 = XBracketLengthFwd, Y2 = Y4, Stroke = _webColor, StrokeThickness = Thickness2 };
            verticalLine = new () { X1 = XCenterFwd, Y1 = Y4, X2 = XCenterFwd, Y2 = YBracketLengthFwd, Stroke = _webColor, StrokeThickness = Thickness2 };
        }
        else if (WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.Web || WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.BulkHeadWeb)
        {
            horizontalLine = new () { X1 = XSuppStiffBottom, Y1 = Y4, X2 = XSuppStiffBottom - FwdBracketLength * SizeFactor, Y2 = Y4, Stroke = _webColor, StrokeThickness = Thickness2 };
            verticalLine = new () { X1 = XSuppStiffBottom, Y1 = Y4, X2 = XSuppStiffBottom, Y2 = YBracketLengthFwd, Stroke = _webColor, StrokeThickness = Thickness2 };
        }

         if (horizontalLine != null)
             FwdBracket.Children.Add(horizontalLine);
         if (verticalLine != null)
             FwdBracket.Children.Add(verticalLine);
         
        return FwdBracket;
    }
    
    /// <summary>
    /// Mirror image of BracketFwd using the aft length and radius: side girder webs and tripping
    /// brackets anchor at XSuppStiffBottom and extend aft, while webs and bulkhead webs anchor at
    /// the aft web line and extend forward.
    /// </summary>
    private System.Windows.Controls.Canvas BracketAft()
    {
        System.Windows.Controls.Canvas AftBracket = new System.Windows.Controls.Canvas();
        if (AftBracketRadius > 0)
        {
            if (WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.SideGirderWeb || WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.TrippingBracket)
            {
                AftBracket.Children.Add(ArcSegment(XSuppStiffBottom, YBracketLengthAft, XBracketLengthAft, Y4, BracketAftRadiusScaled, 90, System.Windows.Media.SweepDirection.Clockwise));
            }
            else if (WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.Web || WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.BulkHeadWeb)
            {
                AftBracket.Children.Add(ArcSegment(XCenterAft, YBracketLengthAft, XCenterAft + AftBracketLength * SizeFactor, Y4, BracketAftRadiusScaled, 90, System.Windows.Media.SweepDirection.Counterclockwise));
            }
            else
            {
                return AftBracket;
            }
        }
        else
        {
           if (WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.SideGirderWeb || WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.TrippingBracket)
            {
                AftBracket.Children.Add(new System.Windows.Shapes.Line { X1 = XSuppStiffBottom, Y1 = YBracketLengthAft, X2 = XBracketLengthAft, Y2 = Y4, Stroke = _webColor, StrokeThickness = Thickness2 });
            }
            else if (WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.Web || WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.BulkHeadWeb)
            {
                AftBracket.Children.Add(new System.Windows.Shapes.Line { X1 = XCenterAft, Y1 = YBracketLengthAft, X2 = XCenterAft + AftBracketLength * SizeFactor, Y2 = Y4, Stroke = _webColor, StrokeThickness = Thickness2 });
            }
            else
            {
                return AftBracket;
            }
        }
        
        System.Windows.Shapes.Line horizontalLine = null;
        System.Windows.Shapes.Line verticalLine = null;
        if (WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.SideGirderWeb || WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.TrippingBracket)
        {
            // These edge lines are taken from the aft bracket length and position.
            horizontalLine = new () { X1 = XSuppStiffBottom, Y1 = Y4, X2 = XBracketLengthAft, Y2 = Y4, Stroke = _webColor, StrokeThickness = Thickness2 };
            verticalLine = new () { X1 = XSuppStiffBottom, Y1 = Y4, X2 = XSuppStiffBottom, Y2 = YBracketLengthAft, Stroke = _webColor, StrokeThickness = Thickness2 };
        }
        else if (WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.Web || WebStiffType == ShipData.Plugin.Model.EndConnection.WebStiffenerType.BulkHeadWeb)
        {
            horizontalLine = new () { X1 = XCenterAft, Y1 = Y4, X2 = XCenterAft + AftBracketLength * SizeFactor, Y2 = Y4, Stroke = _webColor, StrokeThickness = Thickness2 };
            verticalLine = new () { X1 = XCenterAft, Y1 = Y4, X2 = XCenterAft, Y2 = YBracketLengthAft, Stroke = _webColor, StrokeThickness = Thickness2 };
        }

        if (horizontalLine != null)
            AftBracket.Children.Add(horizontalLine);
        if (verticalLine != null)
            AftBracket.Children.Add(verticalLine);
         

        return AftBracket;
    }

    /// <summary>
    /// Replaces a line with five segments: the outer thirds are kept straight and the middle third
    /// becomes a Z-shaped break. Example: column1 at size 200 runs from (10, 194) to (10, 160),
    /// with dy = −34; it becomes 10,194 → 10,182.67 → 6.22,178.89 → 13.78,175.11 → 10,171.33 →
    /// 10,160.
    /// </summary>
    public System.Windows.Controls.Canvas ConvertLineToZigZazLines(System.Windows.Shapes.Line line)
    {
        System.Windows.Controls.Canvas zigzag = new ();

        double lineLengthHorizontal = (line.X2 - line.X1) / 3.0;
        double lineLengthHorizontalZigZag = (line.X2 - line.X1) / 9.0;
        double lineLengthVertical = (line.Y2 - line.Y1) / 3.0;
        double lineLengthVerticalZigZag = (line.Y2 - line.Y1) / 9.0; 

        double x1 = line.X1;
        double x12 = line.X1 + lineLengthHorizontal;
        double x22 = line.X2 - lineLengthHorizontal;
        double x2 = line.X2;
        // The sideways jog adds both the x and y ninths, so the same code offsets a vertical line
        // in x and a horizontal line in y without checking which direction the line runs.
        double x13 = x12 + lineLengthVerticalZigZag + lineLengthHorizontalZigZag;
        double x23 = x22 - lineLengthVerticalZigZag - lineLengthHorizontalZigZag;
        
        double y1 = line.Y1;
        double y12 = line.Y1 + lineLengthVertical;
        double y22 = line.Y2 - lineLengthVertical;
        double y2 = line.Y2;
        double y13 = y12 + lineLengthHorizontalZigZag + lineLengthVerticalZigZag;
        double y23 = y22 - lineLengthHorizontalZigZag - lineLengthVerticalZigZag;
        // The segments use a third of the source line's thickness, so breaks look lighter than
        // solid lines.
        var strokeThickness = line.StrokeThickness / 3.0;
        zigzag.Children.Add(new System.Windows.Shapes.Line { X1 = x1, Y1 = y1, X2 = x12, Y2 = y12, Stroke = line.Stroke, StrokeThickness = strokeThickness });
        zigzag.Children.Add(new System.Windows.Shapes.Line { X1 = x12, Y1 = y12, X2 = x13, Y2 = y13, Stroke = line.Stroke, StrokeThickness = strokeThickness });
        zigzag.Children.Add(new System.Windows.Shapes.Line { X1 = x13, Y1 = y13, X2 = x23, Y2 = y23, Stroke = line.Stroke, StrokeThickness = strokeThickness });
        zigzag.Children.Add(new System.Windows.Shapes.Line { X1 = x23, Y1 = y23, X2 = x22, Y2 = y22, Stroke = line.Stroke, StrokeThickness = strokeThickness });
        zigzag.Children.Add(new System.Windows.Shapes.Line { X1 = x22, Y1 = y22, X2 = x2, Y2 = y2, Stroke = line.Stroke, StrokeThickness = strokeThickness });

        return zigzag;
    }


    /// <summary>
    /// Adds two labelled hot spot markers to a normal drawing. The ellipses sit on the frame line
    /// at XHotSpot1 and XHotSpot2, while the labels and the ends of the leader lines use fixed
    /// canvas positions that do not scale with CanvasSize.
    /// </summary>
    public System.Windows.Controls.Canvas DrawEndConnectionWithHotSpot()
    {
        System.Windows.Controls.Canvas endConnectionGeometry = DrawEndConnection();
        
        endConnectionGeometry.Children.Add(CreateText(0, 100, "Hot Spot 1"));
        endConnectionGeometry.Children.Add(CreateText(150, 100, "Hot Spot 2"));
        endConnectionGeometry.Children.Add(CreateEllipse(20, 10, XHotSpot1, Y4));
        endConnectionGeometry.Children.Add(CreateEllipse(20, 10, XHotSpot2, Y4));

        endConnectionGeometry.Children.Add(new System.Windows.Shapes.Line { X1 = XHotSpot1, Y1 = Y4, X2 = 40, Y2 = 120, Stroke = _hotspotColor});
        endConnectionGeometry.Children.Add(new System.Windows.Shapes.Line { X1 = XHotSpot2, Y1 = Y4, X2 = 180, Y2 = 120, Stroke = _hotspotColor});
        return endConnectionGeometry;
    }

    /// <summary>
    /// Positions a bold orange label through Canvas attached properties, so the position only takes
    /// effect when the label is a Canvas child.
    /// </summary>
    private System.Windows.Controls.TextBlock CreateText(double posX, double posY, string text)
    {
       // Create TextBlock
       System.Windows.Controls.TextBlock textBlock = new()
        {
            Text = text
        };

        System.Windows.Controls.Canvas.SetLeft(textBlock, posX);
        System.Windows.Controls.Canvas.SetTop(textBlock, posY);
        textBlock.Foreground = _hotspotColor;
        textBlock.FontWeight = System.Windows.FontWeights.UltraBold;
        // When the drawing is flipped, the parent canvas mirrors this label too; mirroring it here
        // as well cancels that out, so the text reads normally.
        if (EndConnectionFlipped)
        {
            RotateText(textBlock);
        }
        
        return textBlock;
        
    }
    
    /// <summary>
    /// Flips the element about its centre, the same transform RotateCanvas applies to the whole
    /// drawing.
    /// </summary>
    private static void RotateText(System.Windows.Controls.TextBlock textBlock)
    {
        textBlock.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
        System.Windows.Media.ScaleTransform scaleTransform = new () { ScaleX = -1 };
        textBlock.RenderTransform = scaleTransform;
    }


    /// <summary>
    /// Converts a desired centre point into a top-left position. Example: a 20 × 10 ellipse centred
    /// at (100, 160) gets a left margin of 90 and a top margin of 155.
    /// </summary>
    private System.Windows.Shapes.Ellipse CreateEllipse(double width, double height, double desiredCenterX, double desiredCenterY)
    {
        double posX = desiredCenterX - (width / 2);
        double posY = desiredCenterY - (height / 2);

        System.Windows.Shapes.Ellipse result = new System.Windows.Shapes.Ellipse();
        result.Width = width;
        result.Height = height;
        // Inside a Canvas, the Margin offsets the ellipse from the origin, so it works here in
        // place of Canvas.SetLeft and SetTop.
        result.Margin = new System.Windows.Thickness(posX, posY, 0, 0);
        result.Stroke = _hotspotColor;
        result.StrokeThickness = 2;
        return result;
    }
    
}
