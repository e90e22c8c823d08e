/*
 * Holds the state of the simple cut-out dialog: a target panel, one of its segments, a breadth,
 * and a placement mode. The mode is centred on the segment, measured from a node, or measured from
 * a stiffener. Setting the panel or the segment clears the node and stiffener picks that depend on
 * it. Each index setter resolves its object at once through CheckOrFindNode or
 * CheckOrFindStiffener. The three mode flags act as a radio group that also sets Mode and clears
 * the index the new mode does not use, and Validate decides whether the current choice is
 * complete.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using System;
using System.Linq;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class AddCutOutViewModel : Observable
    {
        /// <summary>
        /// Position of the chosen node in the node list of the selected segment's parent panel, not
        /// of Panel; null means no node.
        /// </summary>
        private int? _selNodeIndex;
        /// <summary>
        /// Holds a stiffener IdNo rather than a list position, because CheckOrFindStiffener matches
        /// it against IdNo.
        /// </summary>
        private int? _selStiffIndex;
        /// <summary>
        /// The setters write all three mode fields directly, so exactly one ends up true and no
        /// flag setter re-enters another.
        /// </summary>
        private bool _isCenteredOnSegment;
        private bool _isDistanceFromNode;
        private bool _isDistanceFromStiffener;
        private UVSegment _selectedSegment;
        
        private Panel _panel;

        public AddCutOutViewModel()
        {
            Breadth = new LengthParameter(1);
            DistanceFromNode = new LengthParameter();
            DistanceFromStiffener = new LengthParameter();
            Type = CutOutType.Simplified;
            // Assigning true here already sets Mode to SegmentCentered and clears both indices, so
            // the dialog opens in centred mode with nothing picked.
            IsCenteredOnSegment = true;
            Mode = OpeningMode.SegmentCentered;
            SelectedNodeIndex = null;
            SelectedStiffenerIndex = null;
        }

        public Panel Panel
        {
            get
            {
                return _panel;
            }
            set
            {
                // A different panel invalidates every pick made on the old one; these resets run
                // while _panel still holds the old panel, so PrepareSegmentName and
                // CheckOrFindStiffener still see the previous value.
                if (_panel != value)
                {
                    SelectedNode = null;
                    SelectedNodeIndex = null;
                    SelectedStiffener = null;
                    SelectedStiffenerIndex = null;
                    SelectedSegment = null;
                    RaisePropertyChanged(nameof(SelectedNodeIndex));
                    RaisePropertyChanged(nameof(SelectedStiffenerIndex));
                }
                _panel = value;
                RaisePropertyChanged(nameof(Panel));
                RaisePropertyChanged(nameof(IsSegmentPanelSelected));
                // Clearing the segment again after the assignment lets PrepareSegmentName see the
                // null panel, so SegmentName becomes "-".
                if (_panel == null)
                {
                    SelectedSegment = null;
                }
                RaisePropertyChanged(nameof(PanelName));
            }
        }

        public string PanelName => Panel is null ? "-" : Panel.Name;

        public CutOutType Type { get; set; }

        public GeneralUVPath Path { get; set; }
        
        public LengthParameter Breadth { get; }

        public bool IsCenteredOnSegment
        {
            get { return _isCenteredOnSegment; }
            set
            {
                // Only a true value acts; a false from the view is ignored, since selecting
                // another flag is what turns this one off.
                if (value)
                {
                    _isDistanceFromStiffener = false;
                    _isDistanceFromNode = false;
                    _isCenteredOnSegment = true;
                    RaisePropertyChanged(nameof(IsDistanceFromStiffener));
                    RaisePropertyChanged(nameof(IsDistanceFromNode));
                    RaisePropertyChanged(nameof(IsCenteredOnSegment));

                    SelectedNodeIndex = null;
                    SelectedStiffenerIndex = null;
                    RaisePropertyChanged(nameof(SelectedNodeIndex));
                    RaisePropertyChanged(nameof(SelectedStiffenerIndex));
                    Mode = OpeningMode.SegmentCentered;
                }
            }
        }

        public bool IsDistanceFromNode
        {
            get { return _isDistanceFromNode; }
            set
            {
                if (value)
                {
                    _isDistanceFromStiffener = false;
                    _isDistanceFromNode = true;
                    _isCenteredOnSegment = false;
                    RaisePropertyChanged(nameof(IsDistanceFromStiffener));
                    RaisePropertyChanged(nameof(IsDistanceFromNode));
                    RaisePropertyChanged(nameof(IsCenteredOnSegment));

                    SelectedStiffenerIndex = null;
                    RaisePropertyChanged(nameof(SelectedStiffenerIndex));
                    Mode = OpeningMode.DistanceFromNode;
                    // With a segment that has a parent panel, node 0 is preselected, so
                    // CheckOrFindNode fills SelectedNode and Validate can pass without a click.
                    if (SelectedSegment?.ParentPanel != null)
                    {
                        SelectedNodeIndex = 0;
                        RaisePropertyChanged(nameof(SelectedNodeIndex));
                    }
                }
            }
        }

        public bool IsDistanceFromStiffener
        {
            get { return _isDistanceFromStiffener; }
            set
            {
                if (value)
                {
                    _isDistanceFromStiffener = true;
                    _isDistanceFromNode = false;
                    _isCenteredOnSegment = false;
                    RaisePropertyChanged(nameof(IsDistanceFromStiffener));
                    RaisePropertyChanged(nameof(IsDistanceFromNode));
                    RaisePropertyChanged(nameof(IsCenteredOnSegment));

                    // No stiffener is preselected, so Validate stays false until a stiffener index
                    // is set or one is clicked.
                    SelectedNodeIndex = null;
                    RaisePropertyChanged(nameof(SelectedNodeIndex));
                    Mode = OpeningMode.DistanceFromStiffener;
                }
            }
        }

        public bool IsSegmentPanelSelected => SelectedSegment != null && Panel != null;

        public OpeningMode Mode { get; set; }

        public UVSegment SelectedSegment
        {
            get
            {
                return _selectedSegment;
            }
            set
            {
                // Only a different segment clears the node and stiffener picks; reassigning the
                // same segment keeps them, although the node index below is reset either way.
                if (_selectedSegment != value)
                {
                    SelectedNode = null;
                    SelectedStiffener = null;
                    SelectedStiffenerIndex = null;
                    RaisePropertyChanged(nameof(SelectedStiffenerIndex));
                }
                _selectedSegment = value;
                SegmentName = PrepareSegmentName();
                RaisePropertyChanged(nameof(SegmentName));
                RaisePropertyChanged(nameof(IsSegmentPanelSelected));
                // In node mode a non-null segment always restarts at node 0 of its parent panel;
                // in any other mode, or with no segment, the node index is cleared.
                if (_selectedSegment != null && IsDistanceFromNode)
                {
                    SelectedNodeIndex = 0;
                }else
                {
                    SelectedNodeIndex = null;
                }
                RaisePropertyChanged(nameof(SelectedNodeIndex));
            }
        }

        public string SegmentName { get; set; }

        public LengthParameter DistanceFromNode { get; }

        public LengthParameter DistanceFromStiffener { get; }

        public UVNode SelectedNode { get; set; }

        public Stiffener SelectedStiffener { get; set; }

        public int? SelectedNodeIndex
        {
            get
            {
                return _selNodeIndex;
            }
            set
            {
                _selNodeIndex = value;
                CheckOrFindNode();
                RaisePropertyChanged(nameof(SelectedNodeIndex));
            }
        }

        public int? SelectedStiffenerIndex
        {
            get
            {
                return _selStiffIndex;
            }
            set
            {
                _selStiffIndex = value;
                CheckOrFindStiffener();
                RaisePropertyChanged(nameof(SelectedStiffenerIndex));
            }
        }

        public bool Validate()
        {
            // Needs a segment on a panel, a positive breadth, and whatever the current mode refers
            // to: nothing more for centred placement, a resolved node in node mode, a resolved
            // stiffener in stiffener mode.
            if (IsSegmentPanelSelected && Breadth.ValueInMeter > 0)
            {
                return (IsCenteredOnSegment || (IsDistanceFromNode && SelectedNode != null) || (IsDistanceFromStiffener && SelectedStiffener != null));
            }
            return false;
        }

        private void CheckOrFindNode()
        {
            // With no segment or no parent panel there is no node list to look in, so the node is
            // cleared whatever the index holds.
            if (SelectedSegment?.ParentPanel == null)
            {
                SelectedNode = null;
                return;
            }
            if (SelectedNodeIndex.HasValue)
            {
                // Example: with 4 nodes, index 3 selects UVNodes[3] and index 4 gives null.
                if (SelectedNodeIndex.Value<SelectedSegment.ParentPanel.UVNodes.Count)
                    SelectedNode = SelectedSegment.ParentPanel.UVNodes[(int)SelectedNodeIndex];
                else
                    SelectedNode = null;
            }
            else
            {
                SelectedNode = null;
            }
        }

        private void CheckOrFindStiffener()
        {
            if(Panel == null)
            {
                SelectedStiffener = null;
                return;
            }
            if (SelectedStiffenerIndex.HasValue)
            {
                // Only longitudinal stiffeners are candidates, matched by IdNo: index 5 picks the
                // first longitudinal stiffener whose IdNo is 5, wherever it sits in the list, or
                // null if none has it.
                var stiffs = Panel.GetAllStiffeners().Where(s => s.Type == StiffenerType.Longitudinal).ToList();
                SelectedStiffener = stiffs.FirstOrDefault(s => s.IdNo == (int)SelectedStiffenerIndex);
            }
            else
            {
                SelectedStiffener = null;
            }
        }

        public void SelectNodeAndIndexFromClick(Panel panel, UVNode node, string index)
        {
            // Every branch writes the backing field directly, so CheckOrFindNode does not run and
            // the clicked node is kept as given.
            if (Panel == null)
            {
                _selNodeIndex = null;
                SelectedNode = null;
            }
            else if (Panel.Name == panel.Name)
            {
                // The index arrives as text from the view and is read with int.Parse, which throws
                // on non-numeric text.
                _selNodeIndex = int.Parse(index);
                SelectedNode = node;
            }else
            {
                _selNodeIndex = null;
                SelectedNode = null;
                // For a click on another panel, this takes the first slave or closest node whose
                // 3D parent panel maps to a scantlings panel with this panel's name. Its index
                // comes from its own parent panel's node list; if none matches, the selection
                // stays cleared.
                foreach (var slaveNode in node.GetSlavesOrClosestNodes())
                { 
                    if((Panel.StructuralPart as GALDALOR.Commons.StructuralModel.StructuralPartModel)?.GetScantlingsPanel(slaveNode.ParentPanel3D)?.Name == Panel.Name)
                    {
                        _selNodeIndex = slaveNode.ParentPanel.UVNodes.IndexOf(slaveNode);
                        SelectedNode = slaveNode;
                        break;
                    }
                }
            }
            RaisePropertyChanged(nameof(SelectedNodeIndex));
            RaisePropertyChanged(nameof(SelectedNode));
        }

        /// <summary>
        /// A stiffener clicked on a panel with a different name leaves the previous selection
        /// unchanged, while both properties are still re-raised.
        /// </summary>
        public void SelectStiffenerFromClick(Stiffener stiffener)
        {
            if (Panel == null || stiffener==null)
            {
                _selStiffIndex = null;
                SelectedStiffener = null;
            }
            else if (Panel.Name == stiffener.Panel.Name)
            {
                _selStiffIndex = stiffener.IdNo;
                SelectedStiffener = stiffener;
            }
            RaisePropertyChanged(nameof(SelectedStiffenerIndex));
            RaisePropertyChanged(nameof(SelectedStiffener));
        }

        public string PrepareSegmentName()
        {
            // Side effect: without a panel the segment field is cleared, so the name falls back to
            // "-" and no segment outlives its panel.
            if (Panel == null)
            {
                _selectedSegment = null;
            }
            if (_selectedSegment == null)
                return "-";
            // For example, the segment at position 2 whose start and end nodes sit at positions 2
            // and 3 in the parent panel's lists gives "2, between nodes 2 and 3".
            return $"{SelectedSegment.ParentPanel.UVSegments.IndexOf(SelectedSegment)}, " +
                $"between nodes {SelectedSegment.ParentPanel.UVNodes.IndexOf(SelectedSegment.StartNode.Value)} and " +
                $"{SelectedSegment.ParentPanel.UVNodes.IndexOf(SelectedSegment.EndNode.Value)}";
        }

        /// <summary>
        /// Re-raises the bound mode flags, Breadth and IsSegmentPanelSelected, for changes made
        /// without notification, such as edits inside the Breadth object, which has no setter.
        /// </summary>
        public void UpdateView()
        {
            RaisePropertyChanged(nameof(IsCenteredOnSegment));
            RaisePropertyChanged(nameof(IsDistanceFromNode));
            RaisePropertyChanged(nameof(IsDistanceFromStiffener));
            RaisePropertyChanged(nameof(Breadth));
            RaisePropertyChanged(nameof(IsSegmentPanelSelected));
        }
    }
}
