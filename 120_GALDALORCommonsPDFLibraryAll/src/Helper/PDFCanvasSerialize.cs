/*
 * Converts a canvas's shapes and shape groups to a XAML-like XML string and reads such XML back
 * into WPF shapes. SerializeGet builds the whole document in memory: it writes the six canvas
 * bounds and the version on the root element, then one element for each supported shape in
 * UIElementList, then the bundles, each listing its members only by Uid. SerializeToFileStream and
 * SerializeToXML only write that string out. DeSerializeFromXML walks a file with a forward-only
 * XmlReader, hands each element to a per-shape reader chosen by its qualified name, and appends
 * the results to the existing lists; bundle members are resolved by Uid among shapes already read,
 * so shapes must come before bundles, as SerializeGet writes them.
 */
namespace GALDALOR.Commons.PDFLibraryAll.Helper;

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using GALDALOR.Commons.Plugin.Service;
using System.Xml;

/// <summary>
/// ObservableCollection of UIElement
/// </summary>
public class UIObservableCollection : ObservableCollection<UIElement>
{
}


/// <summary>
/// Serializes the shapes and bundles of the canvas to xml and reads them back
/// </summary>
[Serializable]
public class PDFCanvasSerialize
{
    /// <summary>
    /// Version will be added to the xml
    /// </summary>
    const string version = "1.0";

    /// <summary>
    /// UI elements of the canvas
    /// </summary>
    private UIObservableCollection _uiElementList;
    /// <summary>
    /// Bundles read or written alongside the shapes; BundleEntryList creates the collection on
    /// first access.
    /// </summary>
    private ObservableCollection<PDFBundleEntry> _uiBundleEntryList;
    /// <summary>
    /// Starts as the version constant, so a new instance writes it; DeSerializeRoot overwrites it
    /// with whatever Version the file carries.
    /// </summary>
    private string _pdfCanvasVersion = version;

    /// <summary>
    /// Constructor
    /// </summary>
    public PDFCanvasSerialize()
    {
        // Sets all six bounds to 0 in one chained assignment; the root element gets these values
        // unless a caller or DeSerializeRoot changes them.
        this.Left = this.Right = this.Bottom = this.Top = this.Width = this.Height = 0;
    }
    /// <summary>
    /// Hand shape elements list
    /// </summary>
    public UIObservableCollection UIElementList
    {
        get
        {
            // Lazy creation means the getter never returns null: if the setter stored null, the
            // next read makes a new empty collection.
            if (_uiElementList == null)
            {
                _uiElementList = new UIObservableCollection();
            }

            return _uiElementList;
        }

        set
        {
            _uiElementList = value;
        }
    }
    /// <summary>
    /// Bundle list which can includes the shape elments which in the same group
    /// and operations toward a Bundle will effect the shapes in the Bundle
    /// eg. Contains a rectangle and a label, the Bundle group them together, and move the bundle will move the two elements togerther
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ObservableCollection<PDFBundleEntry> BundleEntryList
    {
        get
        {
            // Same lazy rule as UIElementList. SerializeGet reads Count through this property, so
            // an untouched instance gets an empty collection and writes no BundleList element.
            if (_uiBundleEntryList == null)
            {
                _uiBundleEntryList = new ObservableCollection<PDFBundleEntry>();
            }

            return _uiBundleEntryList;
        }

        set
        {
            _uiBundleEntryList = value;
        }
    }
    /// <summary>
    /// Number of UIElement in the UIElementList
    /// </summary>
    /// <returns></returns>
    public int GetUIElementListCount()
    {
        // Goes through the property, so on a fresh instance this creates the list and returns 0.
        return UIElementList.Count;
    }

    /// <summary>
    /// Version of PDFCanvasSerialize
    /// </summary>
    public string PDFCanvasVersion
    {
        get
        {
            return _pdfCanvasVersion;
        }

        set
        {
            _pdfCanvasVersion = value;
        }
    }

    /// <summary>
    /// Left of the PDF, default will be 0
    /// </summary>
    public int Left { get; set; }
    /// <summary>
    /// Top of the PDF, default will be 0
    /// </summary>
    public int Top { get; set; }
    /// <summary>
    /// Bottom of the PDF, default will be 0
    /// </summary>
    public int Bottom { get; set; }
    /// <summary>
    /// Right of the PDF, default will be 0
    /// </summary>
    public int Right { get; set; }
    /// <summary>
    /// Width of the PDF, default will be 0
    /// </summary>
    public int Width { get; set; }
    /// <summary>
    /// Height of the PDF, default will be 0
    /// </summary>
    public int Height { get; set; }

    /// <summary>
    /// Serialize PDFCanvasSerialize as xml to the given file stream
    /// </summary>
    /// <param name="fs">Stream the xml is written to</param>
    public bool SerializeToFileStream(FileStream fs)
    {
        try
        {
            // The whole XML is built before anything is written. An empty result means
            // SerializeGet caught an error, so nothing reaches the stream and false is returned.
            var serializeContent = SerializeGet();
            if (string.IsNullOrEmpty(serializeContent))
                return false;

            // Disposing the writer also closes fs, so the caller's stream can't be used after this
            // call. The buffered text is flushed when the using block exits, after the return
            // value is set.
            using (StreamWriter writer = new StreamWriter(fs))
            {
                writer.Write(serializeContent);
                return true;
            }
        }
        catch (Exception ex)
        {
            // Failures are only printed to the console; the caller gets false with no detail.
            Console.WriteLine(ex.Message);
        }
        return false;
    }

    /// <summary>
    /// Serialze to xml file
    /// </summary>
    /// <param name="filename"></param>
    public bool SerializeToXML(string filename)
    {
        try
        {
            var serializeContent = SerializeGet();
            if (string.IsNullOrEmpty(serializeContent))
                return false;

            // File.Create replaces any existing file of that name. Because the content is built
            // first, a failed build leaves an existing file untouched.
            using (FileStream fs = File.Create(filename))
            {
                using (StreamWriter writer = new StreamWriter(fs))
                {
                    writer.Write(serializeContent);
                    return true;
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
        return false;
    }

    /// <summary>
    /// Deserialize xml file to PDFCanvasSerialize
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public bool DeSerializeFromXML(string filename)
	{
		try
		{
			// The using declaration disposes the reader at method end, including on the exception
			// path.
			using var xmlReader = XmlReader.Create(filename);
			// Holds the bundle still being filled. Element nodes after a Bundle node are added to
			// it until the next Bundle node or the end of the file, and at that point it is
			// appended to BundleEntryList.
			PDFBundleEntry bundleEntry = null;

			// Only element start nodes are dispatched; end tags, text and whitespace fall through
			// the outer switch.
			while (xmlReader.Read())
			{
				switch (xmlReader.NodeType)
				{
					case XmlNodeType.Element:
						var xmlReaderName = xmlReader.Name;
						// Matching uses the qualified name as written. Shapes must carry the av
						// prefix and PDFCanvas, Bundle and Element none; the same namespace under
						// another prefix matches no case and is skipped.
						switch (xmlReaderName)
						{
							case "PDFCanvas":
								// Reads the bounds and version into this instance; attributes
								// missing from the file keep the values the instance already had.
								this.DeSerializeRoot(xmlReader); break;
							case "av:Polyline":

								var polyline = this.DeSerializePolyline(xmlReader);
								// continue goes straight to the next Read and leaves the shape
								// out; among the readers here only DeSerializePath can return
								// null.
								if (polyline == null)
									continue;

								// Gives a shape with no stored Uid a new Guid, so it can be named
								// when the canvas is written again. Bundles in this file can't
								// refer to it, since they name only Uids written in the file.
								UpdateUID(polyline);
								this.UIElementList.Add(polyline);
								break;

							case "av:Polygon":
								var polygon = this.DeSerializePolygon(xmlReader);

								if (polygon == null)
									continue;

								UpdateUID(polygon);
								this.UIElementList.Add(polygon);
								break;
							case "av:Line":

								var line = this.DeSerializeLine(xmlReader);

								if (line == null)
									continue;

								UpdateUID(line);
								this.UIElementList.Add(line);
								break;
							case "av:Path":

								// DeSerializePath reads forward to the next av:PathGeometry
								// element, so the nodes it passes are never dispatched by this
								// loop. If none is found, the reader is at end of file and null
								// comes back.
								var path = this.DeSerializePath(xmlReader);
								if (path == null)
									continue;

								UpdateUID(path);
								this.UIElementList.Add(path);
								break;
							case "av:Rectangle":

								var rectangle = this.DeSerializeRectangle(xmlReader);

								if (rectangle == null)
									continue;

								UpdateUID(rectangle);
								this.UIElementList.Add(rectangle);
								break;
							case "Bundle":
								// A new Bundle closes the previous one: the filled entry is stored
								// before a new empty one replaces it. Example: Bundle A, Element
								// 1, Element 2, Bundle B, Element 3 stores A with two members
								// here, and B with one member after the loop.
								if (bundleEntry != null)
								{
									this.BundleEntryList.Add(bundleEntry);
								}

								bundleEntry = this.DeSeralizeBundleEntry(xmlReader);
								break;

							case "Element":

								// Element nodes before any Bundle have no owner and are ignored.
								if (bundleEntry == null)
                                {
                                    break;
                                }

								var ele = this.DeSerializeBundleElement(xmlReader);

								// A Uid with no matching shape gives null and is dropped. Bundle
								// members must therefore be among shapes already in UIElementList,
								// whether read from this file or loaded earlier into the same
								// instance.
								if (ele != null)
								{
									bundleEntry.BundleElementList.Add(ele);
								}

								break;
						}
						break;
				}
			}

			// The last bundle has no following Bundle node to close it, so it is stored here.
			if (bundleEntry != null)
			{
				this.BundleEntryList.Add(bundleEntry);
			}
		}
		catch (Exception ex)
		{
			// Errors go to the log service, not the console. Shapes and bundles added before the
			// failure stay in the lists, so a false result can leave a partial canvas; a bundle
			// still being filled is not stored.
			LogService.AddMessage(Common.MessageType.Error, "Canvas deserialize error", ex.Message);
			return false;
		}

		return true;
	}

    /// <summary>
    /// If uid is empty, this will new one UID for you
    /// </summary>
    /// <param name="shape"></param>
    static void UpdateUID(Shape shape)
    {
        // Only a null or empty Uid is replaced; a Uid read from the file is kept, and bundle
        // lookups depend on it.
        if (string.IsNullOrEmpty(shape.Uid))
            shape.Uid = Guid.NewGuid().ToString();
    }


    /// <summary>
    /// Serialize PDF CanvasSerialize to xml string
    /// </summary>
    /// <returns></returns>
    string SerializeGet()
    {
        CultureInfo culture = CultureInfo.InvariantCulture;
        // InvariantCulture keeps a dot as the decimal separator, so the file reads back the same
        // under any locale. The root element declares this assembly's namespace as the default,
        // along with the av and x prefixes that the element names and the {x:Null} markers below
        // rely on.
        var serializeContent = string.Format(culture,
                                    "<PDFCanvas Left=\"{0}\" Top=\"{1}\" Bottom=\"{2}\" Right=\"{3}\" Width=\"{4}\" Height=\"{5}\" Version=\"{6}\" xmlns=\"clr-namespace:GALDALOR.Commons.PDFLibraryAll.Helper;assembly=GALDALOR.Commons.PDFLibraryAll\" xmlns:av=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">",

                                    Left, Top, Bottom, Right, Width, Height, PDFCanvasVersion);

        try
        {

            #region Serialize UI Elemnts

            // The list wrapper is always written, even for an empty list; the reader passes over
            // it because its name matches no case.
            serializeContent += "<PDFCanvas.UIElementList>";

            // Each shape type has a fixed set of attributes. Elements of any other type produce no
            // output, so they are lost when saved and loaded again.
            foreach (var ele in this.UIElementList)
            {
                if (ele is Polyline)
                {
                    var polyline = ele as Polyline;
                    // Points uses the PointCollection string form that DeSerializePolyline hands
                    // to PointCollection.Parse. Brushes and enum values go through str4Obj, so a
                    // solid brush is written as its color string, which the reader turns back into
                    // a color with ColorConverter.
                    string result = string.Format(CultureInfo.InvariantCulture, "<av:Polyline Points=\"{0}\" {1} {2} {3} {4} {5} {6} {7}></av:Polyline>",
                                    polyline.Points.ToString(CultureInfo.InvariantCulture),
                                    str4Obj("Stroke", polyline.Stroke),
                                    str4Double("StrokeThickness", polyline.StrokeThickness),
                                    str4Obj("StrokeStartLineCap", polyline.StrokeStartLineCap),
                                    str4Obj("StrokeEndLineCap", polyline.StrokeEndLineCap),
                                    str4Obj("StrokeLineJoin", polyline.StrokeLineJoin),
                                    str4Double("StrokeMiterLimit", polyline.StrokeMiterLimit),
                                    str4Obj("Uid", polyline.Uid));
                    serializeContent += result;
                }
                else if (ele is Line)
                {
                    var line = ele as Line;
                    // Attribute order doesn't matter, since DeSerializeLine matches attributes by
                    // name.
                    string result = string.Format(CultureInfo.InvariantCulture, "<av:Line {0} {1} {2} {3} {4} {5}></av:Line>",
                                    str4Double("X1", line.X1),
                                    str4Obj("Stroke", line.Stroke),
                                    str4Double("Y1", line.Y1),
                                    str4Double("X2", line.X2),
                                    str4Double("Y2", line.Y2),
                                    str4Obj("Uid", line.Uid));
                    serializeContent += result;
                }
                else if (ele is Polygon)
                {
                    var poly = ele as Polygon;
                    string result = string.Format(CultureInfo.InvariantCulture, "<av:Polygon Points=\"{0}\" {1} {2} {3} {4}></av:Polygon>",
                                                                        poly.Points.ToString(CultureInfo.InvariantCulture),
                                                                        str4Obj("Stroke", poly.Stroke), 
                                                                        str4Obj("Fill", poly.Fill),
                                                                        str4Obj("FillRule", poly.FillRule),
                                                                        str4Obj("Uid", poly.Uid)
                                                                        );
                    serializeContent += result;
                }
                else if (ele is System.Windows.Shapes.Path)
                {
                    var path = ele as System.Windows.Shapes.Path;
                    // Path is the only shape with child content, so its start tag stays open here
                    // and is closed after the geometry.
                    string result1 = string.Format(CultureInfo.InvariantCulture, "<av:Path {0} {1} {2} {3} {4} {5} {6} {7}>",

                                str4Obj("Fill", path.Fill),
                                str4Obj("Stroke", path.Stroke), 
                                str4Double("StrokeThickness", path.StrokeThickness),
                                str4Obj("StrokeStartLineCap", path.StrokeStartLineCap),
                                str4Obj("StrokeEndLineCap", path.StrokeEndLineCap),
                                str4Obj("StrokeLineJoin", path.StrokeLineJoin),
                                str4Double("StrokeMiterLimit", path.StrokeMiterLimit),
                                str4Obj("Uid", path.Uid));

                    // Any Geometry is converted to a PathGeometry so its figures can be written in
                    // path-markup form, which DeSerializePath reads back with Geometry.Parse.
                    string result2 = string.Format(CultureInfo.InvariantCulture, "<av:Path.Data><av:PathGeometry Figures=\"{0}\"/></av:Path.Data>",
                                PathGeometry.CreateFromGeometry(path.Data).ToString(CultureInfo.InvariantCulture));
                    result1 += result2;
                    serializeContent += result1 + "</av:Path>";
                }
                else if (ele is Rectangle)
                {
                    var rect = ele as Rectangle;
                    string result = string.Format(CultureInfo.InvariantCulture, "<av:Rectangle {0} {1} {2} {3} {4}></av:Rectangle>",
                                    str4Obj("Stroke", rect.Stroke),
                                    str4Obj("Fill", rect.Fill), 
                                    str4Double("Width", rect.Width), 
                                    str4Double("Height", rect.Height),
                                    str4Obj("Uid", rect.Uid));
                    serializeContent += result;
                }
            }
            serializeContent += "</PDFCanvas.UIElementList>";
            #endregion
            var bundleList = "";

            #region Serialize Bundle Entries
            // The BundleList element is written only when there is at least one bundle.
            if (this.BundleEntryList.Count > 0)
            {
                bundleList = "<PDFCanvas.BundleList>";

                foreach (PDFBundleEntry bundle in this.BundleEntryList)
                {
                    // A bundle records only its own Uid and its members' Uids; the shapes
                    // themselves are written once, in the list above.
                    string result1 = string.Format(CultureInfo.InvariantCulture, "<Bundle {0}>", str4Obj("Uid", bundle.Uid));
                    foreach (UIElement ele in bundle.BundleElementList)
                    {
                        string result2 = string.Format(CultureInfo.InvariantCulture, "<Element {0}></Element>", str4Obj("Uid", ele.Uid));

                        result1 += result2;
                    }
                    result1 += "</Bundle>";

                    bundleList += result1;
                }

                bundleList += "</PDFCanvas.BundleList>";
            }

            serializeContent += bundleList + "</PDFCanvas>";
            #endregion

        }
        catch(Exception ex)
        {
            // Any exception yields an empty string, which both public writers treat as failure.
            Console.WriteLine(ex.Message);
            serializeContent = string.Empty;
        }

        return serializeContent;
    }

    #region private Helpers
    /// <summary>
    /// Builds one attribute. A null value becomes the {x:Null} markup marker, which the readers
    /// check for before converting; any other value is its invariant-culture ToString. Example:
    /// str4Obj("Uid", "abc") gives Uid="abc", and a null Fill gives Fill="{x:Null}".
    /// </summary>
    static string str4Obj(string name, object theobject)
    {
        string result = name + "=\"{x:Null}\"";
        if (theobject != null)
        {
            result = name + string.Format(CultureInfo.InvariantCulture, "=\"{0}\"", theobject);
        }
        return result;
    }

    /// <summary>
    /// Doubles always take an invariant, dot-separated form: str4Double("StrokeThickness", 2.5)
    /// gives StrokeThickness="2.5" under any locale.
    /// </summary>
    static string str4Double(string name, double value)
    {
        return name + string.Format(CultureInfo.InvariantCulture, "=\"{0}\"", value.ToString(CultureInfo.InvariantCulture));
    }

    PenLineJoin GetPenLineJoin(string penLineJoinStr)
    {
        // Maps the enum names written by str4Obj back to values. Bevel, Miter and Round map to
        // themselves, and any other text yields Round, not the initial Miter.
        PenLineJoin result = PenLineJoin.Miter;

        switch (penLineJoinStr)
        {
            case "Bevel":
                result = PenLineJoin.Bevel;
                break;
            case "Miter":
                result = PenLineJoin.Miter;
                break;
            case "Round":
                result = PenLineJoin.Round;
                break;
            default:
                result = PenLineJoin.Round;
                break;
        }

        return result;
    }

    static PenLineCap GetPenLineCap(string penLineCapStr)
    {
        // Parses the four PenLineCap names; any other text gives Flat.
        var result = PenLineCap.Flat;

        switch (penLineCapStr)
        {
            case "Flat":
                result = PenLineCap.Flat;
                break;
            case "Round":
                result = PenLineCap.Round;
                break;
            case "Square":
                result = PenLineCap.Square;
                break;
            case "Triangle":
                result = PenLineCap.Triangle;
                break;
            default:
                result = PenLineCap.Flat;
                break;
        }

        return result;
    }

    static FillRule GetFillRule(string xmlReaderValue)
    {
        // Only the exact text EvenOdd gives EvenOdd; Nonzero and any other value give Nonzero.
        var fillRule = FillRule.EvenOdd;

        if (xmlReaderValue == "EvenOdd")
        {
            fillRule = FillRule.EvenOdd;
        }
        else
        {
            fillRule = FillRule.Nonzero;
        }
        return fillRule;
    }

    PDFBundleEntry DeSeralizeBundleEntry(XmlReader xmlReader)
    {
        var bundleEntry = new PDFBundleEntry();
        // Scans every attribute of the Bundle start tag but uses only Uid; a {x:Null} Uid leaves
        // the entry's Uid unassigned here.
        while (xmlReader.MoveToNextAttribute())
        {
            if (xmlReader.Name == "Uid" && xmlReader.Value != "{x:Null}")
            {
                bundleEntry.Uid = xmlReader.Value;
            }
        }

        return bundleEntry;
    }

    /// <summary>
    /// Deserialize Bundle Element
    /// </summary>
    /// <param name="xmlReader"></param>
    /// <returns></returns>
    UIElement DeSerializeBundleElement(XmlReader xmlReader)
    {
        string uid = "";
        while (xmlReader.MoveToNextAttribute())
        {
            if (xmlReader.Name == "Uid" && xmlReader.Value != "{x:Null}")
            {
                uid = xmlReader.Value;
            }
        }

        // Returns the first shape in UIElementList with that Uid, so a duplicate Uid resolves to
        // the earliest shape.
        if (!string.IsNullOrEmpty(uid))
            return this.UIElementList.FirstOrDefault(e => e.Uid == uid);

        return null;
    }

    Rectangle DeSerializeRectangle(XmlReader xmlReader)
    {
        // Attributes absent from the element keep the new Rectangle's defaults, and unknown
        // attribute names are ignored.
        Rectangle rect = new Rectangle();

        while (xmlReader.MoveToNextAttribute())
        {
            switch (xmlReader.Name)
            {
                case "Fill":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        // The cast expects a color string, such as the one written for a solid
                        // brush. Text that isn't a color makes ConvertFromString throw, which ends
                        // the whole load in DeSerializeFromXML's catch.
                        var fillColor = (Color)ColorConverter.ConvertFromString(xmlReader.Value);
                        rect.Fill = new SolidColorBrush(fillColor);
                    }
                    break;
                case "Stroke":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        var strokeColor = (Color)ColorConverter.ConvertFromString(xmlReader.Value);
                        rect.Stroke = new SolidColorBrush(strokeColor);
                    }
                    break;
                case "Width":
                    // ReadContentAsDouble parses the attribute text as an XML double; non-numeric
                    // text throws and aborts the load.
                    rect.Width = xmlReader.ReadContentAsDouble();
                    break;
                case "Height":
                    rect.Height = xmlReader.ReadContentAsDouble();
                    break;
                case "Uid":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        rect.Uid = xmlReader.Value;
                    }
                    break;
            }
        }

        return rect;
    }

    Polyline DeSerializePolyline(XmlReader xmlReader)
    {
        var polyline = new Polyline();

        while (xmlReader.MoveToNextAttribute())
        {
            switch (xmlReader.Name)
            {
                case "Points":
                    // PointCollection.Parse reads coordinate pairs separated by spaces or commas,
                    // e.g. 0,0 10,5 gives two points.
                    polyline.Points = PointCollection.Parse(xmlReader.Value.ToString(CultureInfo.InvariantCulture));
                    break;
                case "Stroke":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        var strokeColor = (Color)ColorConverter.ConvertFromString(xmlReader.Value);
                        polyline.Stroke = new SolidColorBrush(strokeColor);
                    }
                    break;
                case "StrokeThickness":
                    polyline.StrokeThickness = xmlReader.ReadContentAsDouble();
                    break;
                case "StrokeStartLineCap":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        polyline.StrokeStartLineCap = GetPenLineCap(xmlReader.Value);
                    }
                    break;
                case "StrokeEndLineCap":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        polyline.StrokeEndLineCap = GetPenLineCap(xmlReader.Value);
                    }
                    break;
                case "StrokeLineJoin":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        // Unlike the cap attributes, which fall back to Flat, an unrecognized join
                        // name becomes Round through GetPenLineJoin.
                        polyline.StrokeLineJoin = GetPenLineJoin(xmlReader.Value);
                    }
                    break;
                case "StrokeMiterLimit":
                    polyline.StrokeMiterLimit = xmlReader.ReadContentAsDouble();
                    break;
                case "Uid":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        polyline.Uid = xmlReader.Value;
                    }
                    break;
            }
        }

        return polyline;
    }

    System.Windows.Shapes.Path DeSerializePath(XmlReader xmlReader)
    {
        var path = new System.Windows.Shapes.Path();

        while (xmlReader.MoveToNextAttribute())
        {
            switch (xmlReader.Name)
            {
                case "Fill":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        var fillColor = (Color)ColorConverter.ConvertFromString(xmlReader.Value);
                        path.Fill = new SolidColorBrush(fillColor);
                    }
                    break;
                case "Stroke":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        var strokeColor = (Color)ColorConverter.ConvertFromString(xmlReader.Value);
                        path.Stroke = new SolidColorBrush(strokeColor);
                    }
                    break;
                case "StrokeThickness":
                    path.StrokeThickness = xmlReader.ReadContentAsDouble();
                    break;
                case "StrokeStartLineCap":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        path.StrokeStartLineCap = GetPenLineCap(xmlReader.Value);
                    }
                    break;
                case "StrokeEndLineCap":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        path.StrokeEndLineCap = GetPenLineCap(xmlReader.Value);
                    }
                    break;
                case "StrokeLineJoin":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        path.StrokeLineJoin = GetPenLineJoin(xmlReader.Value);
                    }
                    break;
                case "StrokeMiterLimit":
                    path.StrokeMiterLimit = xmlReader.ReadContentAsDouble();
                    break;
                case "Uid":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        path.Uid = xmlReader.Value;
                    }
                    break;
            }
        }

        // Moves the reader from the last attribute back to the Path element, so the Read below
        // steps into what follows it.
        xmlReader.MoveToContent();

        // Reads forward to the first av:PathGeometry start element after this point, with no check
        // of nesting depth.
        while (xmlReader.Read())
        {
            if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "av:PathGeometry")
            {
					var data = xmlReader.GetAttribute("Figures");
					// GetAttribute returns null when Figures is absent, and the call on it then
					// throws, which aborts the load.
					path.Data = Geometry.Parse(data.ToString(CultureInfo.InvariantCulture));
					return path;
            }
        }

        // Reached only when the file ends without another PathGeometry; the caller then leaves
        // this Path out.
        return null;
    }

    Line DeSerializeLine(XmlReader xmlReader)
    {
        // Only X1, Y1, X2, Y2, Stroke and Uid are written for a Line, so other Line properties
        // keep their defaults after a load.
        var line = new Line();

        while (xmlReader.MoveToNextAttribute())
        {
            switch (xmlReader.Name)
            {
                case "X1":
                    line.X1 = xmlReader.ReadContentAsDouble();
                    break;
                case "Stroke":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        var strokeColor = (Color)ColorConverter.ConvertFromString(xmlReader.Value);
                        line.Stroke = new SolidColorBrush(strokeColor);
                    }
                    break;
                case "X2":
                    line.X2 = xmlReader.ReadContentAsDouble();
                    break;
                case "Y1":
                    line.Y1 = xmlReader.ReadContentAsDouble();
                    break;
                case "Y2":
                    line.Y2 = xmlReader.ReadContentAsDouble();
                    break;
                case "Uid":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        line.Uid = xmlReader.Value;
                    }
                    break;
            }
        }

        return line;
    }

    Polygon DeSerializePolygon(XmlReader xmlReader)
    {
        var polygon = new Polygon();

        while (xmlReader.MoveToNextAttribute())
        {
            switch (xmlReader.Name)
            {
                case "Points":
                    // Same point-list form as for Polyline.
                    polygon.Points = PointCollection.Parse(xmlReader.Value.ToString(CultureInfo.InvariantCulture));
                    break;
                case "Stroke":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        var strokeColor = (Color)ColorConverter.ConvertFromString(xmlReader.Value);
                        polygon.Stroke = new SolidColorBrush(strokeColor);
                    }
                    break;
                case "Fill":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        var fillColor = (Color)ColorConverter.ConvertFromString(xmlReader.Value);
                        polygon.Fill = new SolidColorBrush(fillColor);
                    }
                    break;
                case "FillRule":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        // FillRule is written as its enum name, so this normally sees EvenOdd or
                        // Nonzero.
                        polygon.FillRule = GetFillRule(xmlReader.Value);
                    }
                    break;
                case "Uid":
                    if (xmlReader.Value != "{x:Null}")
                    {
                        polygon.Uid = xmlReader.Value;
                    }
                    break;
            }
        }

        return polygon;
    }

    /// <summary>
    /// Reads the root's bounds as integers, matching the int properties SerializeGet writes. The
    /// root comes first in the file, so a non-integer value throws and aborts the load before any
    /// shape is read.
    /// </summary>
    void DeSerializeRoot(XmlReader xmlReader)
    {
        while (xmlReader.MoveToNextAttribute())
        {
            switch (xmlReader.Name)
            {
                case "Left":

                    this.Left = xmlReader.ReadContentAsInt();
                    break;

                case "Top":
                    this.Top = xmlReader.ReadContentAsInt();
                    break;

                case "Bottom":
                    this.Bottom = xmlReader.ReadContentAsInt();
                    break;

                case "Right":
                    this.Right = xmlReader.ReadContentAsInt();
                    break;

                case "Height":
                    this.Height = xmlReader.ReadContentAsInt();
                    break;

                case "Width":
                    this.Width = xmlReader.ReadContentAsInt();
                    break;

                // The version text is taken as written, with no check against the version
                // constant.
                case "Version":
                    this.PDFCanvasVersion = xmlReader.Value;
                    break;
            }
        }
    }
    #endregion
}
