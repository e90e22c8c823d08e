/*
 * Defines the contract a shaft-drawing control exposes. It covers view state such as pause, axis
 * display, drag offset and Z rotation, along with view commands. Methods add shaft, flange,
 * bearing, jack, support and propeller geometry, each tagged with a caller object. Further members
 * set loads and moments, handle selection, look up types, export images and register commands. The
 * enums below classify drawable objects, selection filters and propeller skew.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GALDALOR.NMCP.Common.Graphics
{
    public interface IGraphicControl
    {
        bool Pause { get; set; }
        bool DrawAxis { get; set; }

        /// <summary>
        /// Drag X in pixels.
        /// </summary>
        double DragX { get; set; }

        /// <summary>
        /// Rotation angle in radians around Z axis.
        /// </summary>
        double RotationAngleZ { get; set; }
        /// <summary>
        /// Held as a Guid, the same key type GetObjectType takes.
        /// </summary>
        Guid MeasureStart { get; set; }

        List<SelectedObject> SelectedObjectList { get; set; }
        /// <summary>
        /// Read-only property, while SelectedObjectsType below is a method with the same return
        /// type; implementations decide how the two relate.
        /// </summary>
        ShaftObjectType SelectedObjectType { get; }

        SelectFilterMode CurrentFilterMode { get; set; }

        void InitModeller();
        void Reset();
        void FitInWindow();
        void Zoom(int direction);
        void ClearSelection();
        void Set3DView();
        void SetSideView();
        void RefreshMeasureStart();

        /// <summary>
        /// Single-diameter overload; the ten-argument overload below takes separate aft and forward
        /// diameters.
        /// </summary>
        void AddShaft(double length, double outerDiameter, double innerDiameter, object tag, bool isWithMass, bool isWater, bool isOil, bool isShaftGenerator);
        /// <summary>
        /// Creating cylinder and parabola between end diameters
        /// </summary>
        /// <param name="length">Length of cylinder and parabola</param>
        /// <param name="outerDiameterAft">Shaft aft outerDiameter</param>
        /// <param name="innerDiameterAft">Shaft aft innerDiameter</param>
        /// <param name="outerDiameterFwd">Shaft fwd outerDiameter</param>
        /// <param name="innerDiameterFwd">Shaft fwd innerDiameter</param>
        /// <param name="tag">A shaft element</param>
        /// <param name="isWithMass">Calculate mass</param>
        /// <param name="isWater">Water</param>
        /// <param name="isOil">Oil</param>
        void AddShaft(double length, double outerDiameterAft, double innerDiameterAft, double outerDiameterFwd, double innerDiameterFwd, object tag, bool isWithMass, bool isWater, bool isOil, bool isShaftGenerator);
        /// <summary>
        /// Tag arguments are typed object, so the interface puts no constraint on what callers
        /// attach.
        /// </summary>
        void AddFlange(double length, double outerdiameter, double innerdiameter, object tag, bool isWithMass, bool isFlangeOpen);
        void AddJoint(double length, double diameter, object tag);
        void AddSpacerring(double length, double diameterOuter, double diameterInner, object tag);
        /// <summary>
        /// Unlike the other Add methods, this one takes an x position, aft and forward lengths and
        /// the previous shaft's outer diameter.
        /// </summary>
        void AddShrinkFit(double x, double outer, double inner, double len, double aftLen, double fwdLen, double previousShaftOuterDiameter, bool isOpen, object tag);
        void AddBearing(double x, double length, double outerdiameter, double innerdiameter, object tag, double reactionpoint, double reactionLineWidth);
        void AddBearingGroup(double x, double length, double outDiameter, double innerDiameter, object tag);
        void AddJack(double xpos, double shaftradius, object tag);
        void AddSupport(double xpos, double shaftradius, object tag);
        /// <summary>
        /// Takes an integer blade count and a PropellerSkew value from the enum below.
        /// </summary>
        void CreatePropeller(double xposition, double propdiameter, double hubdiameter, int bladecount, PropellerSkew skew, object tag, bool showPropeller);

        /// <summary>
        /// Load and moment setters take int magnitudes, each keyed by an object tag.
        /// </summary>
        void SetVerticalPointLoad(object tag, int pointLoad);
        void SetHorizontalPointLoad(object tag, int pointLoad);
        void SetVerticalBendingMoment(object tag, int bendingMoment);
        void SetHorizontalBendingMoment(object tag, int bendingMoment);
        void SetDistributedLoad(object tag, int distributedLoad);

        /// <summary>
        /// Takes a list of object ids together with the ShaftObjectType to select them as.
        /// </summary>
        void SelectObjectWithType(List<object> oids, ShaftObjectType type);
        ShaftObjectType SelectedObjectsType();
        ShaftObjectType GetObjectType(Guid oid);
        /// <summary>
        /// Returns a System.Drawing Image whose size is given by the width and height arguments.
        /// </summary>
        Image Get2DShaftImage(int width, int height);

        /// <summary>
        /// Registers a named command as an execute action plus a canExecute predicate.
        /// </summary>
        void RegisterCommand(string commandName, Action execute, Func<bool> canExecute);
    }

    /// <summary>
    /// Representation of the types that can be drawn in the shaft flange designer.
    /// </summary>
    public enum ShaftObjectType
    {
        /// <summary>
        /// Undefined and None are distinct members, so a check against one does not catch the
        /// other. Values run from 0 in declaration order.
        /// </summary>
        Undefined,
        Shaft,
        Flange,
        Bearing,
        Propeller,
        Nozzle,
        ShrinkFit,
        Jack,
        VerticalPointLoad,
        VerticalBendingMoment,
        HorizontalPointLoad,
        HorizontalBendingMoment,
        DistributedLoad,
        Support,
        Joint,
        Spacerring,
        BearingGroup,
        UnselectableObject,
        MeasureLine,
        None,
        TemporarySupport,
        CrankPin,
        CrankWeb,
        PinHole,
        Spacer,
    }

    public enum SelectFilterMode
    {
        /// <summary>
        /// Everything and All are separate values; inserting a member renumbers every later one.
        /// </summary>
        Everything,
        OnlyBearings,
        OnlyShafts,
        All,
        HullModel,
        Soft,
        Shaft,
    }

    public enum PropellerSkew
    {
        /// <summary>
        /// Members are numbered 0 to 8 in declaration order.
        /// </summary>
        High,
        Medium,
        Low,
        Normal,
        Generic,
        RotatoryPosNormal,
        RH,
        LH,
        Skewed
    }
}
