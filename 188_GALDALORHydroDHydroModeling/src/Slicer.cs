/*
 * Describes cutting planes for slicing geometry. CutPlaneInfo holds one plane as a position and a
 * normal. CutPlanesSlicerInfo holds a series of parallel planes given by start, end and step
 * lengths plus an orientation. Choosing an orientation sets the normal to the axis perpendicular
 * to the named coordinate plane. Custom zeroes the normal instead, and NormalOfPlane is editable
 * only in the Custom case.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Quantities;
using GALDALOR.Commons.ModelCore;
using PropertyTools.DataAnnotations;
using QuantityTypes;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling;

public class CutPlaneInfo : ObservableObject
{
    private Position3D positionOfPlane;
    [System.ComponentModel.Browsable(false)]
    [Scriptable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public Position3D PositionOfPlane
    {
        get { return positionOfPlane; }
        set { SetValue(ref positionOfPlane, value, nameof(PositionOfPlane)); }
    }

    private Vector3D normalOfPlane;
    [System.ComponentModel.Browsable(false)]
    [Scriptable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public Vector3D NormalOfPlane
    {
        get { return normalOfPlane; }
        set { SetValue(ref normalOfPlane, value, nameof(NormalOfPlane)); }
    }

    public CutPlaneInfo()
    {
        // The default plane passes through the origin with its normal along X.
        this.positionOfPlane = new Position3D(0 * Length.Metre, 0 * Length.Metre, 0 * Length.Metre);
        this.normalOfPlane = Vector3D.UnitX;
    }

}

public class CutPlanesSlicerInfo : RelationalObject
{
        
    private Length startPosition;
    [Browsable(false)]
    [Scriptable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public Length StartPosition
    {
        get { return startPosition; }
        set { SetValue(ref startPosition, value); }
    }

    private Length endPosition;
    [Browsable(false)]
    [Scriptable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public Length EndPosition
    {
        get { return endPosition; }
        set { SetValue(ref endPosition, value); }
    }

    private Length step;
    [Browsable(false)]
    [Scriptable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public Length Step
    {
        get { return step; }
        set { SetValue(ref step, value); }
    }

    private ParallelPlaneOrientation planeOrientation;
    [Browsable(false)]
    [Scriptable(false)]
    [SelectorStyle(SelectorStyle.ComboBox)]
    [System.Xml.Serialization.XmlIgnore]
    public ParallelPlaneOrientation PlaneOrientation
    {
        get { return planeOrientation; }
        set
        {
            // The normal is recomputed only when SetValue returns true. Re-selecting Custom
            // therefore keeps a normal the user already entered.
            if (SetValue(ref planeOrientation, value))
            {
                Vector3D newNormal;
                switch (value)
                {
                    // YZ planes are perpendicular to the X axis, hence UnitX; likewise XZ maps to
                    // UnitY and XY to UnitZ.
                    case ParallelPlaneOrientation.YZ:
                        newNormal = Vector3D.UnitX;
                        break;
                    case ParallelPlaneOrientation.XZ:
                        newNormal = Vector3D.UnitY;
                        break;
                    case ParallelPlaneOrientation.XY:
                        newNormal = Vector3D.UnitZ;
                        break;
                    case ParallelPlaneOrientation.Custom:
                        // Custom clears the normal to the zero vector, which has no direction,
                        // leaving the user to enter one through NormalOfPlane.
                        newNormal = new Vector3D(0, 0, 0);
                        break;
                    // Any other enum value falls back to UnitX, the same result as YZ.
                    default:
                        newNormal = Vector3D.UnitX;
                        break;
                }

                // Assigns through the property, so the new normal also goes through SetValue.
                NormalOfPlane = newNormal;
            }
        }
    }

    private Vector3D normalOfPlane;
    [Browsable(false)]
    [Scriptable(false)]
    [System.Xml.Serialization.XmlIgnore]
    [EnableBy(nameof(PlaneOrientation), ParallelPlaneOrientation.Custom)]
    public Vector3D NormalOfPlane
    {
        get { return normalOfPlane; }
        set { SetValue(ref normalOfPlane, value); }
    }

        /// <summary>
        /// The fields are set directly, so the orientation switch in the setter does not run. YZ
        /// orientation and the UnitX normal are therefore set consistently by hand, with start 0 m,
        /// end 100 m and step 10 m.
        /// </summary>
        public CutPlanesSlicerInfo()
        {
            this.startPosition = 0 * Length.Metre;
            this.endPosition = 100 * Length.Metre;
            this.step = 10 * Length.Metre;
            this.planeOrientation = ParallelPlaneOrientation.YZ;
            this.normalOfPlane = Vector3D.UnitX;

        }
    }
