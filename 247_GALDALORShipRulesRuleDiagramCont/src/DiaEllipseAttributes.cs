/*
 * Describes how a task's start or completion port ellipse looks on the diagram. Its name, size,
 * fill and visibility are all computed from IsStart and from the breakpoint flags of the attached
 * TaskItem. One static field, shared by every instance, records the active debug port.
 * SetActiveDebugPort moves the previous active port into OldDebugPort.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using GALDALOR.ShipRules.RuleDiagram.Model;
using System.Xml.Serialization;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    [Serializable()] // ignored if xml serializer is used to serialize diagram
    public class DiaEllipseAttributes : INotifyPropertyChanged
    {
        public bool _isPortVisible;
        private TaskItem _taskItem;
        public string Name
        {
            get
            {
                string tName = "";
                // Without a TaskItem, tName stays empty, so the name is only "EllipseStart" or
                // "EllipseComplete".
                if (_taskItem != null)
                    tName = _taskItem.Name + _taskItem.GetOidAsString();

                string portType = "Complete";

                if (IsStart)
                    portType = "Start";

                return "Ellipse" + portType + tName;
            }
        }

        public bool IsPortVisible
        {
            get { return _isPortVisible; }
            set { _isPortVisible = value; }
        }

        [NonSerialized] // ignored if xml serializer is used to serialize diagram
        static DiaEllipseAttributes _activeDebugPort = null;

        [NonSerialized]
        SolidColorBrush _red = new SolidColorBrush(Colors.Red);

        [NonSerialized]
        SolidColorBrush _transparent = new SolidColorBrush(Colors.Transparent);

        [NonSerialized]
        SolidColorBrush _orange = new SolidColorBrush(Colors.Orange);

        public static DiaEllipseAttributes OldDebugPort
        {
            get;
            set;
        }

        public void SetActiveDebugPort()
        {
            // The previous port must be saved before _activeDebugPort is overwritten, or
            // OldDebugPort would end up equal to this port.
            OldDebugPort = _activeDebugPort;
            _activeDebugPort = this;
        }

        public bool IsActiveDebugPort
        {
            get 
            {
                // The match is by Name, not by reference, so a separate instance with the same
                // name also counts as active.
                if (_activeDebugPort == null)
                    return false;
                else
                    return (_activeDebugPort.Name==Name);
            }
        }

        public static void ResetActiveDebugPort()
        {
            // OldDebugPort keeps its value after a reset.
            _activeDebugPort = null; 
        }

        public DiaEllipseAttributes()
        {
            // Default constructor for deserialization
        }

        public bool IsStart { get; set; }
        public bool IsComplete
        {
            get
            {
                // Because this is just the negation of IsStart, every port is either a start or a
                // completion port, never both.
                return !IsStart;
            }
        }
        public TaskItem TaskItem
        {
            get
            {
                return _taskItem;
            }
            set
            {
                _taskItem = value;
            }
        }

        static double _normalSize = 7;
        static double _debugSize = 9;
        public double Size
        {
            get
            {
                // A start port checks the breakpoint before its task and a completion port checks
                // the one after. For example, a completion port whose task has HasBreakpointAfter
                // gets size 9, and otherwise 7.
                if (IsStart && TaskItem != null && TaskItem.HasBreakpointBefore)
                    return _debugSize;
                else if (IsComplete && TaskItem != null && TaskItem.HasBreakpointAfter)
                    return _debugSize;
                else
                    return _normalSize;
            }
        }

        public System.Windows.Media.Brush Fill
        {
            get
            {
                // The active debug port is checked first, so it shows red even when it also has a
                // breakpoint.
                if (IsActiveDebugPort)
                    return _red;
                else if (IsStart && TaskItem != null && TaskItem.HasBreakpointBefore)
                    return _orange;
                else if (IsComplete && TaskItem != null && TaskItem.HasBreakpointAfter)
                    return _orange;
                else
                    return _transparent;
            }
        }

        public bool IsVisible
        {
            get
            {
                // A port with a breakpoint on its own side is shown regardless of _isPortVisible.
                if (IsStart && TaskItem != null && TaskItem.HasBreakpointBefore)
                    return true;
                else if (IsComplete && TaskItem != null && TaskItem.HasBreakpointAfter)
                    return true;
                else if (_isPortVisible)
                    return true;
                else
                    return false;
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }

    
}
