/*
 * Presents the welding defaults of whichever Weldings object is currently selected, guarding every
 * property against there being no selection. SelectionChanged swaps in the selection and re-raises
 * all bound property names. A WorkspaceChanged message of kind Other does the same, so values that
 * depend on the rules refresh. Rule-set checks read the first ShipData child of the current
 * workspace, and under CSR-H the gap default is forced to 2 mm when it is read. Lookup tables for
 * panel, structural and welding types are built from their enums on each read.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Nauticus.Libraries.Plugin.ViewModels
{
    using ShipData = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData;

    public class WeldingViewModel : Observable, IEditSelectedViewModel
    {
        private readonly IWorkspaceService _workspaceService;
        private Weldings _weldings;
        /// <summary>
        /// Null when there is no current workspace or it is not a PluginWorkspace, which makes both
        /// rule checks below return false.
        /// </summary>
        private PluginWorkspace Workspace => _workspaceService.CurrentWorkspace as PluginWorkspace;
        public WeldingViewModel()
        {
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // Without an event aggregator the view model still works, but it never reacts to
            // workspace changes.
            if (eventAggregator != null)
                eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
        }

        public Weldings Weldings
        {
            get { return _weldings; }
            set { _weldings = value; }
        }

        public string tgapDefaultExpression
        {
            get
            {
                if (Weldings == null)
                {
                    return "";
                }
                else if (IsCSRH)
                {
                    // Reading under CSR-H writes back to the model: any gap other than 2.0 mm is
                    // replaced by the expression "2mm" before it is returned.
                    if (Weldings.tgapDefault.ValueInMillimeter != 2.0)
                    {
                        Weldings.tgapDefaultExpression = "2mm";
                    }
                }
                return Weldings.tgapDefaultExpression;
            }
            set
            {
                if (Weldings != null)
                {
                    if (Weldings.tgapDefaultExpression != value)
                    {
                        // The text is parsed as a length and accepted only when it is positive and
                        // differs from the current expression; "0mm" or a negative value is
                        // dropped without notice and the old expression is kept.
                        var value_set = new LengthParameter(value);
                        if (value_set != null)
                        {
                            if (value_set.ValueInMillimeter > 0)
                            {
                                Weldings.tgapDefaultExpression = value;
                            }
                        }
                    }
                }
            }
        }


        public bool ReducedWeldSizeDefault
        {
            get
            {
                if (Weldings == null)
                {
                    return false;
                }
                return Weldings.ReducedWeldSizeDefault;
            }
            set
            {
                if (Weldings != null)
                {
                    Weldings.ReducedWeldSizeDefault = value;
                }
            }
        }

        public ObservableCollection<WeldingsYieldDefault> YieldDefaultList
        {
            get
            {
                if (Weldings == null)
                {
                    // A new empty collection is returned on each read when nothing is selected, so
                    // items added to it are not kept.
                    return new ObservableCollection<WeldingsYieldDefault>();
                }
                return Weldings.WeldingYieldDefaults;
            }
        }

        public string InfoText
        {
            get
            {
                // Rule reference shown to the user, chosen by whether the CSR-H rules apply.
                if (IsCSRH)
                    return "Pt.1 Ch.12 Sec.3 [2.5.12]";
                else
                    return "Pt.3 Ch.13 [2.5.10]";
            }
        }

        public bool IsCSRH
        {
            get
            {
                var sd = Workspace?.Children.OfType<ShipData>().FirstOrDefault();
                // False when the workspace holds no ShipData; otherwise the applicable rules
                // decide.
                return sd is not null && sd.ApplicableRules.CsisShipData.IsCSR_H();
            }
        }

        public bool IsOBBEBEX
        {
            get
            {
                var sd = Workspace?.Children.OfType<ShipData>().FirstOrDefault();
                return sd is not null && (sd.ApplicableRules.CsisShipData.IsGALRETO() || sd.ApplicableRules.CsisShipData.IsOBBEBEX_Offshore());
            }
        }
        /// <summary>
        /// Raises every bound property so the view re-reads them; this also re-runs the CSR-H
        /// correction in the tgapDefaultExpression getter.
        /// </summary>
        private void propertiesChanged()
        {
            RaisePropertyChanged("Weldings");
            RaisePropertyChanged("tgapDefaultExpression");
            RaisePropertyChanged("ReducedWeldSizeDefault");
            RaisePropertyChanged("YieldDefaultList");
            RaisePropertyChanged("InfoText");
            RaisePropertyChanged("IsCSRH");
            RaisePropertyChanged("IsOBBEBEX");
        }
        public void WorkspaceChanged(WorkspaceChanged message)
        {
            if (message.ChangeInfo == ChangeIncidents.Other)
            {
                propertiesChanged();
            }
        }
        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            // A selection that is not a Weldings sets the property to null, and all getters then
            // fall back to empty or false values.
            Weldings = selectionChanged.Selected as Weldings;
            propertiesChanged();
        }

        /// <summary>
        /// The private setter is empty, so this dictionary and the two below are rebuilt from their
        /// enum types on every read.
        /// </summary>
        public IDictionary<string, int> PanelNames
        {
            get { return EnumExtensions.ToDictionary(typeof(GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType)); }
            private set { }
        }

        public IDictionary<string, int> StructuralTypes
        {
            get { return EnumExtensions.ToDictionary(typeof(GALDALOR.Nauticus.ShipData.Plugin.Model.Welding.EStructuralType)); }
            private set { }
        }

        public IDictionary<string, int> WeldingTypes
        {
            get { return EnumExtensions.ToDictionary(typeof(GALDALOR.Nauticus.ShipData.Plugin.Model.Welding.EWeldingType)); }
            private set { }
        }
    }
}
