/*
 * Holds a bar cross-section as fifteen optional shape properties and flattens the first non-null
 * one into a string dictionary. GetPropertyList tests the shapes in a fixed order through
 * TryToGetType. It adds an "OCX type" entry via AddTypeEntry, then uses reflection to copy every
 * public double property of that shape as invariant-culture text. The shape classes only hold
 * millimetre dimensions. The I, L, T and U variants inherit theirs from BarSectionCommonWebFlange,
 * and reflection lists those inherited values too.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class BarSection : EntityBase
{
    public string TypeCode { get; set; } // 0..1
    public string ShortId { get; set; }  // 0..1
    public string Manufacture { get; set; } // 0..1

    public BarSectionBulbFlat BulbFlat { get; set; } // 0..1
    public BarSectionFlatBar FlatBar { get; set; } // 0..1
    public BarSectionLBar LBar { get; set; } // 0..1
    public BarSectionLBarOW LBarOW { get; set; } // 0..1
    public BarSectionLBarOF LBarOF { get; set; } // 0..1
    public BarSectionTBar TBar { get; set; } // 0..1
    public BarSectionUBar UBar { get; set; } // 0..1
    public BarSectionIBar IBar { get; set; } // 0..1
    public BarSectionRoundBar RoundBar { get; set; } // 0..1
    public BarSectionRectangularTube RectangularTube { get; set; } // 0..1
    public BarSectionTube Tube { get; set; } // 0..1
    public BarSectionSquareBar SquareBar { get; set; } // 0..1
    public BarSectionHexagonBar HexagonBar { get; set; } // 0..1
    public BarSectionOctagonBar OctagonBar { get; set; } // 0..1
    public UserDefinedBarSection UserDefinedBarSection { get; set; } // 0..1

    /// <summary>
    /// Returns an empty dictionary when every shape is null. The short-circuiting || stops at the
    /// first non-null shape, so if several are set only the earliest in this order is reported.
    /// LBarOF is tested before LBarOW here, the reverse of their declaration order.
    /// </summary>
    public Dictionary<string, string> GetPropertyList()
    {
        var propertyList = new Dictionary<string, string>();
        if (TryToGetType(BulbFlat, out var type, out var section) ||
            TryToGetType(FlatBar, out type, out section) ||
            TryToGetType(LBar, out type, out section) ||
            TryToGetType(LBarOF, out type, out section) ||
            TryToGetType(LBarOW, out type, out section) ||
            TryToGetType(TBar, out type, out section) ||
            TryToGetType(UBar, out type, out section) ||
            TryToGetType(IBar, out type, out section) ||
            TryToGetType(RoundBar, out type, out section) ||
            TryToGetType(RectangularTube, out type, out section) ||
            TryToGetType(Tube, out type, out section) ||
            TryToGetType(SquareBar, out type, out section) ||
            TryToGetType(HexagonBar, out type, out section) ||
            TryToGetType(OctagonBar, out type, out section) ||
            TryToGetType(UserDefinedBarSection, out type, out section))
        {
            // The type entry is added before the dimensions; if AddTypeEntry returns early, only
            // the dimension entries appear.
            AddTypeEntry(propertyList, type);
            foreach (var property in type.GetProperties())
            {
                // Only double properties are copied. UserDefinedBarSection has none of its own, so
                // for it the dictionary holds just the type entry.
                if (property.PropertyType != typeof(double))
                    continue;
                var value = (double)property.GetValue(section);
                // Invariant culture keeps a dot separator, e.g. 12.5 becomes "12.5" whatever the
                // thread culture.
                propertyList.Add(property.Name, value.ToString(CultureInfo.InvariantCulture));
            }
        }
        return propertyList;
    }
    /// <summary>
    /// Builds the label from the full type name. For example,
    /// "OcxReader.OcxConceptModel.BarSectionLBarOF": the index of "BarSection" plus its 10
    /// characters points just past the marker, giving "LBarOF". UserDefinedBarSection keeps its
    /// full type name instead.
    /// </summary>
    private static void AddTypeEntry(IDictionary<string, string> list, System.Type sectionType)
    {
        var sectionName = sectionType.ToString();
        string typeName;
        if (sectionType == typeof(UserDefinedBarSection))
            typeName = sectionName;
        else
        {
            if (string.IsNullOrWhiteSpace(sectionName)) 
                return;
            var i = sectionName.IndexOf("BarSection", System.StringComparison.InvariantCulture) + 10;
            // A name that ends in "BarSection" leaves nothing after the marker, so no type entry
            // is added.
            if (i >= sectionName.Length) 
                return;
            typeName = sectionName.Substring(i);
        }
        list.Add("OCX type", typeName);
    }
    /// <summary>
    /// The out values are null and the result false for a null shape, which lets the || chain in
    /// GetPropertyList move on. Otherwise it hands back the object and its runtime type for
    /// reflection.
    /// </summary>
    private static bool TryToGetType(object sectionObject, out System.Type type, out object section)
    {
        type = null;
        section = null;

        if (sectionObject == null)
            return false;

        section = sectionObject;
        type = sectionObject.GetType();

        return true;
    }
}

public class BarSectionBulbFlat
{
    public double HeightInMm { get; set; }
    public double FlangeWidthInMm { get; set; }
    public double WebThicknessInMm { get; set; }
    public double BulbAngleInDeg { get; set; }                 // 1..1
    public double BulbOuterRadiusInMm { get; set; }            // 1..1
    public double BulbInnerRadiusInMm { get; set; }            // 1..1
    public double BulbTopRadiusInMm { get; set; }              // 1..1
    public double BulbBottomRadiusInMm { get; set; }           // 1..1
}

/// <summary>
/// Shared height, width and thickness values inherited by the I, L, T and U bar shapes and by both
/// overshoot L variants.
/// </summary>
public class BarSectionCommonWebFlange
{
    public double HeightInMm { get; set; }
    public double WidthInMm { get; set; }
    public double FlangeThicknessInMm { get; set; }
    public double WebThicknessInMm { get; set; }
}

public class BarSectionFlatBar
{
    public double HeightInMm { get; set; }
    public double WidthInMm { get; set; }
}

public class BarSectionHexagonBar
{
    public double HeightInMm { get; set; }
}

public class BarSectionIBar : BarSectionCommonWebFlange
{
}

public class BarSectionLBar : BarSectionCommonWebFlange
{
}

/// <summary>
/// Adds an overshoot to the shared web and flange dimensions, so it appears as an extra entry in
/// the property list.
/// </summary>
public class BarSectionLBarOF : BarSectionCommonWebFlange
{
    public double OvershootInMm { get; set; }
}

public class BarSectionLBarOW : BarSectionCommonWebFlange
{
    public double OvershootInMm { get; set; }
}

public class BarSectionOctagonBar
{
    public double HeightInMm { get; set; }
}

public class BarSectionRectangularTube
{
    public double HeightInMm { get; set; }
    public double WidthInMm { get; set; }
    public double ThicknessInMm { get; set; }
}

public class BarSectionRoundBar
{
    public double HeightInMm { get; set; }
}

public class BarSectionSquareBar
{
    public double HeightInMm { get; set; }
}

public class BarSectionTBar : BarSectionCommonWebFlange
{
}

public class BarSectionTube
{
    public double DiameterInMm { get; set; }
    public double ThicknessInMm { get; set; }
}

public class BarSectionUBar : BarSectionCommonWebFlange
{
}

/// <summary>
/// GetPropertyList does not reach these values, because they sit inside UserDefinedBarSection
/// rather than being double properties of a shape.
/// </summary>
public class SectionProperties   // Optional data
{
    public double AreaInMeters { get; set; }           // 0..1
    public Vector3D NeutralAxisU { get; set; }         // Vector3D 1..1
    public Vector3D NeutralAxisV { get; set; }         // Vector3D 1..1
    public double InertiaUInKgM2 { get; set; }         // 1..1
    public double InertiaVInKgM2 { get; set; }         // 1..1
    public double TorsionConstant { get; set; }        // 1..1
} // J: BarSectionProperties

/// <summary>
/// Free-form section given by parameter quantities, optional computed properties and outer and
/// inner curve lists.
/// </summary>
public class UserDefinedBarSection
{
    public int NumberOfParameters { get; set; }   // 1..1
    public List<Quantity> UserDefinedParameters { get; set; }   // 1..1
    public SectionProperties SectionProperties { get; set; }   // 0..1
    public List<OcxCurve> SectionOuterShape { get; set; }   // 0..1
    public List<OcxCurve> SectionInnerShape { get; set; }   // 0..loads
}
