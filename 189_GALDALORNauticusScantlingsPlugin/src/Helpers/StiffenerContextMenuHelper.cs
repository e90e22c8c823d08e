using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.StructuralModel.Model;
using Panel = GALDALOR.Commons.StructuralModel.Model.Panel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Helpers
{
    /// <summary>
    /// The context menus of the start and end positions of one or more stiffeners on a panel: each menu item runs the
    /// matching Set method, which a derived helper gives its meaning.
    /// </summary>
    public abstract class StiffenerContextMenuHelper
    {
        protected StiffenerContextMenuHelper(Stiffener stiffener, Panel panel) : this(new List<Stiffener> { stiffener }, panel)
        {
        }

        protected StiffenerContextMenuHelper(List<Stiffener> stiffeners, Panel panel)
        {
            Stiffeners = stiffeners;
            Panel = panel;
            StiffenerEndPosEndPanelCommand = new RelayCommand(_ => SetStiffenerEndPosEndPanel());
            StiffenerEndPosPositionCommand = new RelayCommand(_ => SetStiffenerEndPosPosition());
        }

        public List<Stiffener> Stiffeners { get; }

        public Panel Panel { get; }

        public ICommand StiffenerEndPosEndPanelCommand { get; }

        public ICommand StiffenerEndPosPositionCommand { get; }

        /// <summary>
        /// A new item on each read, so each menu gets its own.
        /// </summary>
        public MenuItem EndPosPositionMenuItem => new MenuItem { Header = "Set Position", Command = StiffenerEndPosPositionCommand };

        /// <summary>
        /// The X coordinate of the (first) stiffener's end point.
        /// </summary>
        public double StiffenerEndPosX => Stiffeners.First().Path.EndPoint.X;

        /// <summary>
        /// The definition of the (first) stiffener's end position (reference, distance and reference object).
        /// </summary>
        public string StiffenerEndPosDescription => (Stiffeners.First().Path as PathPositions)?.EndPosition?.Text;

        public abstract ContextMenu EndPosContextMenu { get; }

        public abstract void SetStiffenerStartPosStartPanel();

        public abstract void SetStiffenerStartPosPosition();

        public abstract void SetStiffenerStartPos(object o);

        public abstract void SetStiffenerEndPosEndPanel();

        public abstract void SetStiffenerEndPosPosition();

        public abstract void SetStiffenerEndPos(object o);
    }
}
