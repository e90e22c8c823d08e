/*
 * Property-grid view model for general panels inside general cross sections. It shows the panel's
 * nodes and segments as read-only grid entries and hides the HDF5 name, parameters, help image,
 * position and watertight fields and regeneration. It raises change notices for both lists on
 * type-specific refreshes and after actions, but for only the list that changed on collection
 * events. It applies when every selected object, or one of its ancestors, is a GeneralPanel3DBase
 * and none is a girder/stringer or a transformed panel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.ViewModels
{
    public class GeneralPanelPropertiesViewModel_GeneralCrossSection : GeneralPanelPropertiesViewModelBase
    {
        public GeneralPanelPropertiesViewModel_GeneralCrossSection()
        {
            ShouldShowHDF5Name = false;
        }

        [Category("Geometry")]
        [Description("The panel nodes.")]
        [TypeConverter(typeof(CustomNodeListConverter))]
        [ReadOnly(true)]
        [DisplayName("Nodes")]
        [Browsable(true)]
        public ICollection<UVNode> UVNodes
        {
            get
            {
                if (GeneralPanel == null)
                {
                    // With no panel, each call returns a new empty collection.
                    return new ObservableCollection<UVNode>();
                }

                // Under a CrossSectionCalculationPart the nodes are wrapped read-only; otherwise
                // the panel's own collection is returned, so edits made through it reach the
                // panel.
                return GeneralPanel.ParentPart is CrossSectionCalculationPart
                    ? new ReadOnlyObservableCollection<UVNode>(GeneralPanel.UVNodes)
                    : GeneralPanel.UVNodes;
            }
        }

        [Category("Geometry")]
        [Description("The panel segments.")]
        [TypeConverter(typeof(ExpandableCollectionConverter))]
        [ReadOnly(true)]
        [DisplayName("Segments")]
        [Browsable(true)]
        public ReadOnlyCollection<UVSegment> UVSegments
        {
            get
            {
                if (GeneralPanel == null)
                {
                    return new ReadOnlyCollection<UVSegment>(Array.Empty<UVSegment>());
                }

                // The wrapper is a read-only view over the panel's list, so later segment changes
                // show through but writes through it are refused.
                return new ReadOnlyCollection<UVSegment>(GeneralPanel.UVSegments);
            }
        }

        public Visibility ParametersVisibility => Visibility.Collapsed;

        protected override void RaiseTypeSpecificPropertiesChanged()
        {
            RaisePropertyChanged("UVNodes");
            RaisePropertyChanged("UVSegments");
        }

        /// <summary>
        /// A node-list change raises only UVNodes, unlike the refresh methods, which raise both.
        /// </summary>
        protected override void UVNodes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged("UVNodes");
        }

        protected override void UVSegments_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged("UVSegments");
        }

        public Visibility HelpImageVisibility => Visibility.Collapsed;

        protected override void OnPerformAction()
        {
            RaisePropertyChanged("UVNodes");
            RaisePropertyChanged("UVSegments");
        }

        protected override bool IsMatchingSelection(ICollection<IRelationalObject> obj)
        {
            // For example, a selection holding a GeneralPanel3DBase that sits under a
            // GirderStringer3D does not match.
            return AllObjectOrAncestorIsOfType<GeneralPanel3DBase>(obj) &&
                    !AnyObjectOrAncestorIsOfType<GirderStringer3D>(obj) &&
                    !AnyObjectOrAncestorIsOfType<IGeneralPanel3DTransformed>(obj);
        }

        public bool IsRegenerateEnabled => false;

        /// <summary>
        /// Undo and redo trigger no extra refresh in this view model.
        /// </summary>
        protected override void OnUndoAndRedo()
        {
        }

        public override bool ShowPositionAndWatertight => false;
    }
}
