/*
 * Builds a read-only snapshot of one compartment by pairing its compartment model's heel, trim and
 * rotation-axis angles with the volumes, filling fraction, fluid centre of gravity and
 * free-surface data from a computed result. Every stored value is set once in the constructor and
 * has a private setter. The remaining properties are computed on each read: two masses from the
 * fluid volume and fixed densities, and X, Y and Z components of the two positions. Most
 * properties are kept out of XML serialization and property browsing, and carry short Description
 * captions.
 */
using GALDALOR.Sesam.Commons.Quantities;
using QT = QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling;

public class CompartmentModelData
{
    /// <summary>
    /// GetCompartmentModel is called once and its result reused for all three angles, so they come
    /// from the same model object.
    /// </summary>
    public CompartmentModelData(Compartment c, Sesam.Commons.Hydro.ExecutionModel.CompartmentResult result)
    {
        var compartmentModel = c.GetCompartmentModel();
        HeelAngle = compartmentModel.HeelAngle;
        RotationAxisAzimuthAngle = compartmentModel.RotationAxisAzimuthAngle;
        TrimAngle = compartmentModel.TrimAngle;
        Name = c.CompartmentName;
        // The result's filling fraction is multiplied by the Frac unit to make a Fraction
        // quantity, so a value of 0.4 reads as 40 %.
        ActualFillingFraction = (result.FillingFraction * QT.Fraction.Frac);
        CompartmentVolume = result.Volume;
        FluidVolume = result.FluidVolume;
        CenterOfGravity = result.FluidCenterOfGravity;
        FreeSurfaceMoment = result.FreeSurfaceMoment;
        FreeSurfaceCenter = result.FreeSurfaceCenter;
    }

    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    public string Name { get; private set; }
    
    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    public QT.Angle RotationAxisAzimuthAngle { get; private set; }

    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    public QT.Angle HeelAngle { get; private set; }

    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    public QT.Angle TrimAngle { get; private set; }

    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Description("FillFrac")]
    public QT.Fraction ActualFillingFraction { get; private set; }

    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Description("VOL")]
    public QT.Volume CompartmentVolume { get; private set; }

    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Description("VOL Fluid")]
    public QT.Volume FluidVolume { get; private set; }
    
    /// <summary>
    /// Uses a fixed 900 kg/m³, not any Fluid density, so a fluid volume of 10 m³ gives 9000 kg.
    /// </summary>
    public QT.Mass OilMass => FluidVolume * 900.0 * QT.Density.KilogramPerCubicMetre;

    /// <summary>
    /// Uses a fixed 1025 kg/m³, so 10 m³ of fluid gives 10250 kg.
    /// </summary>
    public QT.Mass SeaWaterMass => FluidVolume * 1025.0 * QT.Density.KilogramPerCubicMetre;

    /// <summary>
    /// Hidden from the data source as a whole position; the X, Y and Z properties below expose its
    /// components.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Description("COG")]
    [Sesam.Commons.ConceptCore.IgnoreInDataSource]
    public Position3D CenterOfGravity { get; private set; }

    /// <summary>
    /// Read through CenterOfGravity on each access, so it always matches the stored position.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Description("COG X")]
    public QT.Length CenterOfGravityX => CenterOfGravity.X;

    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Description("COG Y")]
    public QT.Length CenterOfGravityY => CenterOfGravity.Y;

    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Description("COG Z")]
    public QT.Length CenterOfGravityZ => CenterOfGravity.Z;

    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Description("I")]
    public QT.SecondMomentOfArea FreeSurfaceMoment { get; private set; }

    /// <summary>
    /// Like CenterOfGravity, this position is hidden from the data source and exposed through the
    /// three component properties that follow.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Description("COF")]
    [Sesam.Commons.ConceptCore.IgnoreInDataSource]
    public Position3D FreeSurfaceCenter { get; private set; }

    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Description("COF X")]
    public QT.Length FreeSurfaceCenterX => FreeSurfaceCenter.X;

    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Description("COF Y")]
    public QT.Length FreeSurfaceCenterY => FreeSurfaceCenter.Y;

    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Description("COF Z")]
    public QT.Length FreeSurfaceCenterZ => FreeSurfaceCenter.Z;
}
