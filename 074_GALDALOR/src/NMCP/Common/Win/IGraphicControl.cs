#region

using System;
using System.Collections.Generic;
using System.Drawing;

#endregion

namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// The interface of graphic controls that can be used in the shaftline module.
    /// </summary>
    public interface IGraphicControl
    {
        /// <summary>
        /// Contract shared by every graphic control used in the shaftline module; callers depend on
        /// this and not on a concrete view.
        /// </summary>
        bool Pause { get; set; }

        bool DrawAxis { get; set; }
        /// <summary>
        /// Drag hareketinde Z ekseninde meydan gelen hareket
        /// </summary>
        double DragX { get; set; }
        /// <summary>
        /// Dönüş hareketi
        /// </summary>
        double RotationAngleZ { get; set; }
        /// <summary>
        /// Çentik noktasının oid'i
        /// </summary>
        Guid MeasureStart { get; set; }
        /// <summary>
        /// Seçili objeler listesi
        /// </summary>
        List<SelectedObject> SelectedObjectList { get; set; }
        /// <summary>
        /// Read-only here; only the control itself changes it.
        /// </summary>
        ShaftObjectType SelectedObjectType { get; }

        SelectFilterMode CurrentFilterMode { get; set; }

        void InitModeller();

        /// <summary>
        /// Reset positon and size of viewport.
        /// </summary>
        void Reset();

        /// <summary>
        /// Fit shaft line to viewport.
        /// </summary>
        void FitInWindow();

        void Zoom(int direction);

        void ClearSelection();

        /// <summary>
        /// Set the camera to 3d perspective position.
        /// </summary>
        void Set3DView();

        /// <summary>
        /// Set the camera to a position for specific drawing.
        /// </summary>
        void SetSideView();
        /// <summary>
        /// Çentik başlangıcı refresh edilirken kullanılır
        /// start of the measurement
        /// </summary>
        void RefreshMeasureStart();

        /// <summary>
        /// Shafts, flanges, joints and spacer rings take no position, whereas shrink fits,
        /// bearings, jacks, supports and propellers take an explicit x.
        /// </summary>
        void AddShaft(double length, double outerdiameter, double innerdiameter, object tag, bool isWithMass, bool isWater, bool isOil);
        void AddShaft(double length, double outerdiameter1, double innerdiameter1, double outerdiameter2, double innerdiameter2, object tag, bool isWithMass, bool isWater, bool isOil);
        void AddFlange(double length, double outerdiameter, double innerdiameter, object tag, bool isWithMass, bool isFlangeOpen);
        void AddJoint(double length, double diameter, object tag);
        void AddSpacerring(double length, double diameterOuter, double diameterInner, object tag);
        void AddShrinkFit(double x, double outer, double inner, double len, double aftLen, double fwdLen, double previousShaftOuterDiameter, bool isOpen, object tag);
        void AddBearing(double x, double length, double outerdiameter, double innerdiameter, object tag, double reactionpoint, double reactionLineWidth);
        void AddBearingGroup(double x, double length, double outDiameter, double innerDiameter, object tag);
        void AddJack(double xpos, double shaftradius, object tag);
        void AddSupport(double xpos, double shaftradius, object tag);
        void CreatePropeller(double xposition, double propdiameter, double hubdiameter, int bladecount,
                double power, PropellerSkew skew, object tag, bool showPropeller);

        /// <summary>
        /// Loads and moments are attached to an object already added, found by its tag, and are
        /// passed as whole numbers.
        /// </summary>
        void SetVerticalPointLoad(object tag, int pointLoad);
        void SetHorizontalPointLoad(object tag, int pointLoad);
        void SetVerticalBendingMoment(object tag, int bendingMoment);
        void SetHorizontalBendingMoment(object tag, int bendingMoment);
        void SetDistributedLoad(object tag, int distributedLoad);

        /// <summary>
        /// Selects the given objects as one type, so a mixed selection is not made through this
        /// call.
        /// </summary>
        void SelectObjectWithType(List<object> oids, ShaftObjectType type);
        ShaftObjectType SelectedObjectsType();
        ShaftObjectType GetObjectType(Guid oid);
        /// <summary>
        /// Returns a drawn image of the shaft line at the requested pixel size.
        /// </summary>
        Image Get2DShaftImage(int width, int height);
        void RegisterCommand(string commandName, Action execute, Func<bool> canExecute);
    }
}
