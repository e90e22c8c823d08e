/*
 * Shows read-only properties of the plate seams selected in the plugin workspace, for display in a
 * property grid. The constructor subscribes to selection-changed messages. Each message rebuilds
 * the seam list from the selection, taking either the selected seams themselves or the seams that
 * own selected UV nodes. It then raises change notifications for Name, ScriptableName and Points
 * so that the getters are read again. IsMatchingSelection decides whether a selection fits this
 * view, and FilterPropertiesForPosition picks property names based on the current workspace item.
 */
extern alias SurfaceGeometryGraphics;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using OBBEBEX.One.Geometry;
using SurfaceGeometryGraphics::GALDALOR.Commons.SurfaceGeometry.Graphics;
using System.Collections.ObjectModel;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// Plate seam properties view model
    /// </summary>
    public class PlateSeamPropertiesViewModel : ParentControlSubItemViewModelBase
    {
        private readonly IWorkspaceService workspaceService;
        private readonly IEventAggregator eventAggregator;
        private readonly SubscriptionToken _selectionChangedToken;

        private PluginWorkspace Workspace
        {
            // Null when no workspace service was resolved or when the current workspace is not a
            // PluginWorkspace.
            get { return workspaceService?.CurrentWorkspace as PluginWorkspace; }
        }

        /// <summary>
        /// Currently selected plate seams
        /// </summary>
        private List<PlateSeam> _selectedPlateSeams = new List<PlateSeam>();

        /// <summary>
        /// The constructor
        /// </summary>
        public PlateSeamPropertiesViewModel() : base()
        {
            eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // The subscription is made only when an event aggregator is registered; otherwise the
            // token stays null and selection changes never reach this view.
            if (eventAggregator != null)
            {
                _selectionChangedToken = eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
            }
            workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        }

        [CategoryAttribute("General")]
        [ReadOnlyAttribute(true)]
        [DescriptionAttribute("Name of Seam")]
        [DisplayName("Name")]
        public string Name
        {
            get
            {
                // Several seams give their names joined with a comma and a space, a null entry
                // adding an empty slot; one seam gives its own name; no seams give an empty
                // string.
                if (_selectedPlateSeams.Count > 1)
                    return string.Join(", ", _selectedPlateSeams.Select(s => s!=null? s.Name : string.Empty));
                else if (_selectedPlateSeams?.Count == 1)
                    return _selectedPlateSeams[0].Name;
                else
                    return string.Empty;
            }
        }

        [CategoryAttribute("General")]
        [ReadOnlyAttribute(true)]
        [DescriptionAttribute("Script name of Seam")]
        [DisplayName("ScriptableName")]
        public string ScriptableName
        {
            get
            {
                // Follows the same one, several and none rules as Name, using the script name
                // instead.
                if (_selectedPlateSeams.Count > 1)
                    return string.Join(", ", _selectedPlateSeams.Select(s => s != null ? s.ScriptableName : string.Empty));
                else if (_selectedPlateSeams?.Count == 1)
                    return _selectedPlateSeams[0].ScriptableName;
                else
                    return string.Empty;
            }
        }

        [CategoryAttribute("Geometry")]
        [ReadOnlyAttribute(true)]
        [TypeConverterAttribute(typeof(CustomStringListConverter))]
        [DescriptionAttribute("The points defining the seam")]
        public ReadOnlyCollection<string> Points
        {
            get
            {
                // The list is empty when no seam is selected and otherwise holds exactly two
                // entries, start text then end text; with two seams the first entry joins both
                // start points and the second joins both end points.
                List<string> strList = new List<string>();
                if (_selectedPlateSeams.Count > 0)
                {
                    string startPoints, endPoints;
                    if (_selectedPlateSeams.Count > 1)
                    {
                        startPoints = string.Join(", ", _selectedPlateSeams.Select(s => s != null ? GetPointString(s.StartPoint) : string.Empty));
                        endPoints = string.Join(", ", _selectedPlateSeams.Select(s => s != null ? GetPointString(s.EndPoint) : string.Empty));
                    }
                    else
                    {
                        var platePath = _selectedPlateSeams.First();
                        startPoints = GetPointString(platePath.StartPoint);
                        endPoints = GetPointString(platePath.EndPoint);
                    }
                    strList.Add(startPoints);
                    strList.Add(endPoints);
                }
                return strList.AsReadOnly();
            }
        }

        private string GetPointString(Point3D point)
        {
            // X is turned into a frame-number label rather than printed as a coordinate, while Y
            // and Z use three decimals and the invariant culture, so a Y of 1.5 becomes 1.500 on
            // any locale.
            string frameNo = Primitive3D.GetFrameNoLabeltext(point.X);
            string y = string.Format(CultureInfo.InvariantCulture, "{0:0.000}", point.Y);
            string z = string.Format(CultureInfo.InvariantCulture, "{0:0.000}", point.Z);
            return frameNo + ", " + y + ", " + z;
        }

        /// <summary>
        /// Gets the list of selected objects.
        /// </summary>
        /// <param name="selMessage">Selection changed raised</param>
        public void SelectionChanged(SelectionChanged selMessage)
        {
            // Clearing first means a selection without seams leaves the list empty, and in that
            // case the early return below skips the change notifications.
            _selectedPlateSeams.Clear();

            List<PlateSeam> platesInSelection = SelectionHelper.GetObjectsOfTypeInSelection<PlateSeam>(Workspace.SelectionContext.SelectedObjects);

            // Each selected UV node is mapped to its nearest PlateSeam ancestor, and nodes with no
            // such ancestor are dropped.
            if (platesInSelection == null || platesInSelection.Count == 0)
            {
                //could be that a UVNode is selected
                platesInSelection = SelectionHelper.GetObjectsOfTypeInSelection<UVNode>(Workspace.SelectionContext.SelectedObjects).Select(n => n.GetAncestor<PlateSeam>(false)).Where(s => s != null).ToList();
            }

            if (platesInSelection.Any())
            {
                // Stores a copy of the list found in the selection.
                _selectedPlateSeams = platesInSelection.ToList<PlateSeam>();

            }

            if (_selectedPlateSeams?.Count <= 0)
                return;

            RaisePropertyChange();
        }

        private void RaisePropertyChange()
        {
            RaisePropertyChanged("ScriptableName");
            RaisePropertyChanged("Name");
            RaisePropertyChanged("Points");
        }

        /// <summary>
        /// Returns true as soon as one non-null seam is in the list while the workspace's current
        /// item is an ITransverseBulkheadPart; the seam is not inspected beyond the null check, and
        /// an empty list gives false.
        /// </summary>
        private bool IsTransverse()
        {
            foreach (PlateSeam plate in _selectedPlateSeams)
            {
                if (null != plate && Workspace.CurrentItem is ITransverseBulkheadPart)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Returns true for Dispatcher in every case, for ScriptableName only when IsTransverse
        /// holds, and for Name only when the current plugin workspace item is the global model; any
        /// other name gives false.
        /// </summary>
        public bool FilterPropertiesForPosition(string name)
        {
            if (string.Equals(name, "Dispatcher", StringComparison.Ordinal))
            {
                return true;
            }
            if (IsTransverse() && string.Equals(name, "ScriptableName", StringComparison.Ordinal))
            {
                return true;
            }
            if (PluginWorkspace.CurrentInstance()?.CurrentItemIsGlobalModel() == true && string.Equals(name, "Name", StringComparison.Ordinal))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null collection never matches. A single object matches when it or an ancestor is a
        /// PlateSeam whose path is not a GeneralUVPath. For several objects, suppose the first
        /// resolves to a seam with a GeneralUVPath and every object resolves to that same seam, for
        /// example three UV nodes of one such seam; that selection is rejected. Any other selection
        /// of several objects matches only when each of them resolves to some PlateSeam.
        /// </summary>
        protected override bool IsMatchingSelection(ICollection<IRelationalObject> obj)
        {
            if (null == obj)
            {
                return false;
            }

            PlateSeam seam;
            if (obj.Count == 1)
            {
                return ObjectOrAncestorIsOfType<PlateSeam>(obj.First(), out seam)
                    && !HasGeneralPanel(seam);
            }

            if (obj.Count > 1
                && ObjectOrAncestorIsOfType<PlateSeam>(obj.First(), out seam)
                && HasGeneralPanel(seam))
            {
                if (obj.All(oo => ObjectOrAncestorIsOfType<PlateSeam>(oo, out PlateSeam s) && s == seam))
                {
                    return false;
                }
            }
            return AllObjectOrAncestorIsOfType<PlateSeam>(obj);
        }

        private static bool HasGeneralPanel(PlateSeam seam)
        {
            // A null seam gives false, because the null-conditional yields null and null is not a
            // GeneralUVPath.
            return seam?.Path is GeneralUVPath;
        }
    }
}
