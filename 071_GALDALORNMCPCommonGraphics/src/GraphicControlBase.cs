using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Graphics.Interface;

namespace GALDALOR.NMCP.Common.Graphics
{
    /// <summary>
    /// Abstract base class for the graphic control.
    /// It inherits from UserControl and implements IGraphicControl.
    /// </summary>
    public abstract class GraphicControlBase : UserControl, IGraphicControl
    {
        /// <summary>
        /// Initializes a new instance of the GraphicControlBase class.
        /// </summary>
        protected GraphicControlBase() 
        {
            // The type starts as Undefined so that, before any selection, callers read no part
            // type. Only derived classes can change it, because the setter is protected.
            SelectedObjectType = ShaftObjectType.Undefined;
        }

        #region public virtual properties

        /// <summary>
        /// Gets or sets a value indicating whether the control is paused.
        /// </summary>
        public virtual bool Pause { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control should draw the axis.
        /// </summary>
        public virtual bool DrawAxis { get; set; }

        /// <summary>
        /// Gets or sets the X coordinate of the drag.
        /// </summary>
        public virtual double DragX { get; set; }

        /// <summary>
        /// Gets or sets the rotation angle around the Z axis.
        /// </summary>
        public virtual double RotationAngleZ { get; set; }

        /// <summary>
        /// Gets or sets the start of the measure.
        /// </summary>
        public virtual Guid MeasureStart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control should show the coordinate system.
        /// </summary>
        public virtual bool ShowCoordinateSystem { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control should show the tooltip.
        /// </summary>
        public virtual bool IsShowToolTip { get; set; }

        /// <summary>
        /// Gets or sets the list of selected objects.
        /// </summary>
        public virtual List<SelectedObject> SelectedObjectList { get; set; }

        /// <summary>
        /// Gets the type of the selected object.
        /// </summary>
        public ShaftObjectType SelectedObjectType { get; protected set; }

        /// <summary>
        /// Gets or sets the current filter mode.
        /// </summary>
        public virtual SelectFilterMode CurrentFilterMode { get; set; }

        #endregion public virtual properties

        #region public abstract methods

        /// <summary>
        /// Initializes the modeller.
        /// </summary>
        public abstract void InitModeller();

        /// <summary>
        /// Resets the modeller.
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// Fits the model in the window.
        /// </summary>
        public abstract void FitInWindow();

        /// <summary>
        /// Zooms in or out of the model.
        /// </summary>
        /// <param name="direction">The direction to zoom.</param>
        public abstract void Zoom(int direction);

        /// <summary>
        /// Clears the selection in the 3D model.
        /// </summary>
        public abstract void ClearSelection();

        /// <summary>
        /// Sets the view to 3D.
        /// </summary>
        public abstract void Set3DView();

        /// <summary>
        /// Sets the view to the side view.
        /// </summary>
        public abstract void SetSideView();

        /// <summary>
        /// Refreshes the measure start.
        /// </summary>
        public abstract void RefreshMeasureStart();

        #region add elements

        /// <summary>
        /// Adds a shaft to the model.
        /// </summary>
        /// <param name="length">The length of the shaft.</param>
        /// <param name="outerdiameter">The outer diameter of the shaft.</param>
        /// <param name="innerdiameter">The inner diameter of the shaft.</param>
        /// <param name="tag">The tag of the shaft.</param>
        /// <param name="isWithMass">Specifies if the shaft has mass.</param>
        /// <param name="isWater">Specifies if the shaft has water.</param>
        /// <param name="isOil">Specifies if the shaft has oil.</param>
        /// <param name="isShaftGenerator">Specifies if the shaft has a generator.</param>
        public abstract void AddShaft(double length, double outerdiameter, double innerdiameter, object tag, bool isWithMass, bool isWater, bool isOil, bool isShaftGenerator);

        /// <summary>
        /// Adds a shaft to the model with different inner and outer diameter1 and diameter2.
        /// </summary>
        /// <param name="length">The length of the shaft.</param>
        /// <param name="outerdiameter1">The outer diameter to start of the shaft.</param>
        /// <param name="innerdiameter1">The inner diameter to start of the shaft.</param>
        /// <param name="outerdiameter2">The outer diameter to end of the shaft.</param>
        /// <param name="innerdiameter2">The inner diameter to end of the shaft.</param>
        /// <param name="tag">The tag of the shaft.</param>
        /// <param name="isWithMass">Specifies if the shaft has mass.</param>
        /// <param name="isWater">Specifies if the shaft has water.</param>
        /// <param name="isOil">Specifies if the shaft has oil.</param>
        /// <param name="isShaftGenerator">Specifies if the shaft has a generator.</param>
        public abstract void AddShaft(double length, double outerdiameter1, double innerdiameter1, double outerdiameter2, double innerdiameter2, object tag, bool isWithMass, bool isWater, bool isOil, bool isShaftGenerator);

        /// <summary>
        /// Adds a flange to the model.
        /// </summary>
        /// <param name="length">The length of the flange.</param>
        /// <param name="outerdiameter">The outer diameter of the flange.</param>
        /// <param name="innerdiameter">The inner diameter of the flange.</param>
        /// <param name="tag">The tag of the flange.</param>
        /// <param name="isWithMass">Specifies if the flange has mass.</param>
        /// <param name="isFlangeOpen">Specifies if the flange is open.</param>
        public abstract void AddFlange(double length, double outerdiameter, double innerdiameter, object tag, bool isWithMass, bool isFlangeOpen);

        /// <summary>
        /// Adds a joint to the model.
        /// </summary>
        /// <param name="length">The length of the joint.</param>
        /// <param name="diameter">The diameter of the joint.</param>
        /// <param name="tag">The tag of the joint.</param>
        public abstract void AddJoint(double length, double diameter, object tag);

        /// <summary>
        /// Adds a spacer ring to the model.
        /// </summary>
        /// <param name="length">The length of the spacer ring.</param>
        /// <param name="diameterOuter">The outer diameter of the spacer ring.</param>
        /// <param name="diameterInner">The inner diameter of the spacer ring.</param>
        /// <param name="tag">The tag of the spacer ring.</param>
        public abstract void AddSpacerring(double length, double diameterOuter, double diameterInner, object tag);

        /// <summary>
        /// Adds a shrink fit to the model.
        /// </summary>
        /// <param name="x">The x-coordinate of the shrink fit.</param>
        /// <param name="outer">The outer diameter of the shrink fit.</param>
        /// <param name="inner">The inner diameter of the shrink fit.</param>
        /// <param name="len">The length of the shrink fit.</param>
        /// <param name="aftLen">The length of the shrink fit after 50%.</param>
        /// <param name="fwdLen">The length of the shrink fit in front of 50%.</param>
        /// <param name="previousShaftOuterDiameter">The outer diameter of the shaft diameter previous to the shrink fit.</param>
        /// <param name="isOpen">Specifies if the shrink fit is open.</param>
        /// <param name="tag">The tag of the shrink fit.</param>
        public abstract void AddShrinkFit(double x, double outer, double inner, double len, double aftLen, double fwdLen, double previousShaftOuterDiameter, bool isOpen, object tag);

        /// <summary>
        /// Adds a bearing to the model.
        /// </summary>
        /// <param name="x">The x-coordinate of the bearing.</param>
        /// <param name="length">The length of the bearing.</param>
        /// <param name="outerdiameter">The outer diameter of the bearing.</param>
        /// <param name="innerdiameter">The inner diameter of the bearing.</param>
        /// <param name="tag">The tag of the bearing.</param>
        /// <param name="reactionpoint">The reaction point of the bearing.</param>
        /// <param name="reactionLineWidth">The width of the reaction line of the bearing.</param>
        public abstract void AddBearing(double x, double length, double outerdiameter, double innerdiameter, object tag, double reactionpoint, double reactionLineWidth);

        /// <summary>
        /// Adds a bearing group to the model.
        /// </summary>
        /// <param name="x">The x-coordinate of the bearing group.</param>
        /// <param name="length">The length of the bearing group.</param>
        /// <param name="outDiameter">The outer diameter of the bearing group.</param>
        /// <param name="innerDiameter">The inner diameter of the bearing group.</param>
        /// <param name="tag">The tag of the bearing group.</param>
        public abstract void AddBearingGroup(double x, double length, double outDiameter, double innerDiameter, object tag);

        /// <summary>
        /// Adds a jack to the model.
        /// </summary>
        /// <param name="xpos">The x-coordinate of the jack.</param>
        /// <param name="shaftradius">The radius of the shaft.</param>
        /// <param name="tag">The tag of the jack.</param>
        public abstract void AddJack(double xpos, double shaftradius, object tag);

        /// <summary>
        /// Adds a support to the model.
        /// </summary>
        /// <param name="xpos">The x-coordinate of the support.</param>
        /// <param name="shaftradius">The radius of the shaft.</param>
        /// <param name="tag">The tag of the support.</param>
        public abstract void AddSupport(double xpos, double shaftradius, object tag);

        /// <summary>
        /// Creates a propeller in the model.
        /// </summary>
        /// <param name="xposition">The x-coordinate of the propeller.</param>
        /// <param name="propdiameter">The diameter of the propeller.</param>
        /// <param name="hubdiameter">The diameter of the hub.</param>
        /// <param name="bladecount">The number of blades.</param>
        /// <param name="skew">The skew of the propeller.</param>
        /// <param name="tag">The tag of the propeller.</param>
        /// <param name="showPropeller">Specifies if the propeller should be shown.</param>
        public abstract void CreatePropeller(double xposition, double propdiameter, double hubdiameter, int bladecount, PropellerSkew skew, object tag, bool showPropeller);

        #endregion add elements

        #region loads and moments

        /// <summary>
        /// Sets the vertical point load on an object.
        /// </summary>
        /// <param name="tag">The tag of the object.</param>
        /// <param name="pointLoad">The point load.</param>
        public abstract void SetVerticalPointLoad(object tag, int pointLoad);

        /// <summary>
        /// Sets the horizontal point load on an object.
        /// </summary>
        /// <param name="tag">The tag of the object.</param>
        /// <param name="pointLoad">The point load.</param>
        public abstract void SetHorizontalPointLoad(object tag, int pointLoad);

        /// <summary>
        /// Sets the vertical bending moment on an object.
        /// </summary>
        /// <param name="tag">The tag of the object.</param>
        /// <param name="bendingMoment">The bending moment.</param>
        public abstract void SetVerticalBendingMoment(object tag, int bendingMoment);

        /// <summary>
        /// Sets the horizontal bending moment on an object.
        /// </summary>
        /// <param name="tag">The tag of the object.</param>
        /// <param name="bendingMoment">The bending moment.</param>
        public abstract void SetHorizontalBendingMoment(object tag, int bendingMoment);


        /// <summary>
        /// Sets the distributed load on an object.
        /// </summary>
        /// <param name="tag">The tag of the object.</param>
        /// <param name="distributedLoad">The distributed load.</param>
        public abstract void SetDistributedLoad(object tag, int distributedLoad);

        #endregion loads and moments

        #region selection

        /// <summary>
        /// Suspends the selection change notifier.
        /// </summary>
        public abstract void SuspendSelectionChangeNotifier();

        /// <summary>
        /// Resumes the selection change notifier.
        /// </summary>
        public abstract void ResumeSelectionChangeNotifier();

        /// <summary>
        /// Selects an object with a specific type.
        /// </summary>
        /// <param name="oids">The list of object IDs.</param>
        /// <param name="type">The type of the object.</param>
        public abstract void SelectObjectWithType(List<object> oids, ShaftObjectType type);

        /// <summary>
        /// Gets the type of the selected objects.
        /// </summary>
        /// <returns>The type of the selected objects.</returns>
        public abstract ShaftObjectType SelectedObjectsType();

        /// <summary>
        /// Gets the type of an object by its ID.
        /// </summary>
        /// <param name="oid">The ID of the object.</param>
        /// <returns>The type of the object.</returns>
        public abstract ShaftObjectType GetObjectType(Guid oid);

        #endregion selection

        #region export

        /// <summary>
        /// Gets the 2D image of the shaft.
        /// </summary>
        /// <param name="width">The width of the image.</param>
        /// <param name="height">The height of the image.</param>
        /// <returns>The 2D image of the shaft.</returns>
        public abstract Image Get2DShaftImage(int width, int height);

        #endregion export

        #region others
        /// <summary>
        /// Registers a command.
        /// </summary>
        /// <param name="commandName">The name of the command.</param>
        /// <param name="execute">The action to execute when the command is invoked.</param>
        /// <param name="canExecute">The function to determine whether the command can be executed.</param>
        public abstract void RegisterCommand(string commandName, Action execute, Func<bool> canExecute);

        /// <summary>
        /// Returns the string content to display in the tooltip window and a setter function to set the tooltip content.
        /// </summary>
        public abstract string ToolTipContent { get; set; }

        /// <summary>
        /// Returns the string content to display in the model position window and a setter function to set the model position content.
        /// </summary>
        public abstract string CompositeModelPosition { get; set; }

        /// <summary>
        /// List containing the jack or temp support positions.
        /// </summary>
        public abstract List<int> JackOrTempsupportConditionsList { get; set; }

        /// <summary>
        /// Starts a drag-and-drop operation.
        /// </summary>
        /// <param name="modelType">The type of the model being dragged.</param>
        public abstract void StartDragDrop(string modelType);
        #endregion others
        #endregion public abstract methods
    }
}
