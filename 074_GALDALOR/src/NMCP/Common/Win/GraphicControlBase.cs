/*
 * Abstract WinForms UserControl that implements IGraphicControl. Its view state (pause, axis,
 * drag, rotation, measure start, selection, filter mode) is held in virtual auto-properties.
 * Drawing, camera, selection and model-building work is left to abstract methods that a concrete
 * control must supply. Code holding an IGraphicControl reference can therefore drive any subclass.
 * The base class has no drawing logic; its only behaviour is starting SelectedObjectType at
 * Undefined.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.Common.Win
{
    public abstract class GraphicControlBase : UserControl, IGraphicControl
    {        
        protected GraphicControlBase()
        {           
            // Subclasses see Undefined until they assign a type through the protected setter. No
            // other property gets a starting value here, so SelectedObjectList stays null until
            // something sets it.
            SelectedObjectType = ShaftObjectType.Undefined;
        }

        public virtual bool Pause { get; set; }

        public virtual bool DrawAxis { get; set; }
        /// <summary>
        /// Z ekseninde sürükleme hareketi
        /// </summary>
        public virtual double DragX { get; set; }
        /// <summary>
        /// Dönüş hareketi
        /// </summary>
        public virtual double RotationAngleZ { get; set; }
        /// <summary>
        /// Çentik çizgisinin oid'i
        /// </summary>
        public virtual Guid MeasureStart { get; set; }
        /// <summary>
        /// Aks sistemi
        /// </summary>
        public virtual bool ShowCoordinateSystem { get; set; }
        /// <summary>
        /// Üzerine fareyle gelince infobox ın çıkmasını ayarlar
        /// </summary>
        public virtual bool IsShowToolTip { get; set; }

        public virtual List<SelectedObject> SelectedObjectList { get; set; }

        /// <summary>
        /// The interface exposes only a getter, so outside code can read this value but only
        /// derived controls can change it.
        /// </summary>
        public ShaftObjectType SelectedObjectType { get; protected set; }

        public virtual SelectFilterMode CurrentFilterMode { get; set; }

        public abstract void InitModeller();
        public abstract void Reset();
        public abstract void FitInWindow();
        public abstract void Zoom(int direction);
        public abstract void ClearSelection();
        public abstract void Set3DView();
        public abstract void SetSideView();
        public abstract void RefreshMeasureStart();
        /// <summary>
        /// Each Add method identifies its element by an object tag, and the load and moment setters
        /// below locate their target the same way.
        /// </summary>
        public abstract void AddShaft(double length, double outerdiameter, double innerdiameter, object tag,
            bool isWithMass, bool isWater, bool isOil);
        /// <summary>
        /// This overload takes two outer/inner diameter pairs instead of one. Both overloads are
        /// abstract, so a subclass must implement each of them.
        /// </summary>
        public abstract void AddShaft(double length, double outerdiameter1, double innerdiameter1, double outerdiameter2, double innerdiameter2, object tag, bool isWithMass, bool isWater, bool isOil);
        public abstract void AddFlange(double length, double outerdiameter, double innerdiameter, object tag,
            bool isWithMass, bool isFlangeOpen);
        public abstract void AddJoint(double length, double diameter, object tag);
        public abstract void AddSpacerring(double length, double diameterOuter, double diameterInner, object tag);
        public abstract void AddShrinkFit(double x, double outer, double inner, double len, double aftLen,
            double fwdLen, double previousShaftOuterDiameter, bool isOpen, object tag);
        public abstract void AddBearing(double x, double length, double outerdiameter, double innerdiameter, object tag,
            double reactionpoint, double reactionLineWidth);
        public abstract void AddBearingGroup(double x, double length, double outDiameter, double innerDiameter,
            object tag);
        public abstract void AddJack(double xpos, double shaftradius, object tag);
        public abstract void AddSupport(double xpos, double shaftradius, object tag);
        public abstract void CreatePropeller(double xposition, double propdiameter, double hubdiameter, int bladecount,
                double power, PropellerSkew skew, object tag, bool showPropeller);
        /// <summary>
        /// Load and moment values are ints, unlike the double geometry of the Add methods.
        /// </summary>
        public abstract void SetVerticalPointLoad(object tag, int pointLoad);
        public abstract void SetHorizontalPointLoad(object tag, int pointLoad);
        public abstract void SetVerticalBendingMoment(object tag, int bendingMoment);
        public abstract void SetHorizontalBendingMoment(object tag, int bendingMoment);
        public abstract void SetDistributedLoad(object tag, int distributedLoad);
        public abstract void SelectObjectWithType(List<object> oids, ShaftObjectType type);
        public abstract ShaftObjectType SelectedObjectsType();
        public abstract ShaftObjectType GetObjectType(Guid oid);
        public abstract Image Get2DShaftImage(int width, int height);
        public abstract void RegisterCommand(string commandName, Action execute, Func<bool> canExecute);
        /// <summary>
        /// This method and the three properties below are absent from IGraphicControl, so callers
        /// need a GraphicControlBase reference to reach them.
        /// </summary>
        public abstract void StartDragDrop();
        
        public abstract string ToolTipContent { get; set; }       

        public abstract string CompositeModelPosition { get; set; }
        public abstract List<int> JackOrTempsupportConditionsList { get; set; }
    }

    /// <summary>
    /// Pairs an element's tag object with its ShaftObjectType; SelectedObjectList holds these.
    /// </summary>
    public class SelectedObject
    {
        public object Tag { get; set; }
        public ShaftObjectType ObjectType { get; set; }
    }
}
