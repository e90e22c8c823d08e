/*
 * Property-panel view model for the transverse bulkhead currently selected in the workspace. Its
 * constructor subscribes to workspace, selection and cross-section messages. Selection messages
 * and modified cross-section messages replace the part being shown. Every handled message ends by
 * re-raising notifications for all displayed properties. Display properties read through to the
 * part and tolerate a null part, while setters write to it directly.
 */
using System.Globalization;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Commands;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.ViewModels
{
    public class TransverseBulkheadPropertiesViewModel : Observable
    {
        private readonly IEventAggregator _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
        private readonly IGlobalGeometryAndRoomsService _roomService = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();

        [XmlIgnore]
        private TransverseBulkheadPart TransverseBulkheadPart { get; set; }

        /// <summary>
        /// Reads Name through the GeometryPartConceptModel type; null while no bulkhead has been
        /// selected.
        /// </summary>
        public string TransverseBulkheadName => ((GALDALOR.Commons.SurfaceConcepts.GeometryPartConceptModel)TransverseBulkheadPart)?.Name;

        public string Position => TransverseBulkheadPart?.Position.Expression;
        public bool Intersect3D => TransverseBulkheadPart?.IsDefinedByIntersection() ?? false;

        /// <summary>
        /// Shows "Undefined" when no part is shown or the origin is not one of the three listed
        /// values.
        /// </summary>
        public string TbOriginText
        {
            get
            {
                var tbOriginText = "Undefined";
                if (TransverseBulkheadPart != null)
                {
                    switch (TransverseBulkheadPart.TbOrigin)
                    {
                        case Model.TransverseBulkheadPart.TBOrigin.CrossSection:
                            tbOriginText = "Cross section";
                            break;
                        case Model.TransverseBulkheadPart.TBOrigin.GlobalModel:
                            tbOriginText = "3D model";
                            break;
                        case Model.TransverseBulkheadPart.TBOrigin.GlobalModelObjects:
                            tbOriginText = "3D geometry model";
                            break;
                        default:
                            break;
                    }
                }

                return tbOriginText;
            }
        }

        /// <summary>
        /// Transom and collision bulkhead share the single BulkheadType value, so setting one true
        /// overwrites the other. Clearing the set one resets the type to Default. Both
        /// notifications are raised because both flags read that value.
        /// </summary>
        public bool IsTransom
        {
            get => TransverseBulkheadPart?.BulkheadType == Model.TransverseBulkheadTypes.Transom;
            set
            {
                if (IsTransom == value)
                {
                    return;
                }
                if (value)
                {
                    TransverseBulkheadPart.BulkheadType = Model.TransverseBulkheadTypes.Transom;
                    RaisePropertyChanged(nameof(IsTransom));
                    RaisePropertyChanged(nameof(IsCollisionBulkhead));
                }
                else
                {
                    if (!IsCollisionBulkhead)
                    {
                        TransverseBulkheadPart.BulkheadType = Model.TransverseBulkheadTypes.Default;
                        RaisePropertyChanged(nameof(IsTransom));
                        RaisePropertyChanged(nameof(IsCollisionBulkhead));
                    }
                }
            }
        }

        public bool IsCollisionBulkhead
        {
            get => TransverseBulkheadPart?.BulkheadType == Model.TransverseBulkheadTypes.CollisionBulkhead;
            set
            {
                if (IsCollisionBulkhead == value)
                {
                    return;
                }
                if (value)
                {
                    TransverseBulkheadPart.BulkheadType = Model.TransverseBulkheadTypes.CollisionBulkhead;
                    RaisePropertyChanged(nameof(IsCollisionBulkhead));
                    RaisePropertyChanged(nameof(IsTransom));
                }
                else
                {
                    if (!IsTransom)
                    {
                        TransverseBulkheadPart.BulkheadType = Model.TransverseBulkheadTypes.Default;
                        RaisePropertyChanged(nameof(IsTransom));
                        RaisePropertyChanged(nameof(IsCollisionBulkhead));
                    }
                }
            }
        }
        /// <summary>
        /// Shows up to four decimals, e.g. 12.34567 becomes "12.3457 m"; with no part the text is
        /// just " m". The setter stores the raw text as the position expression.
        /// </summary>
        public string PositionDistanceFromAp
        {
            get => TransverseBulkheadPart?.Position.ValueInMeter.ToString("0.####", CultureInfo.InvariantCulture) + " m";
            set => TransverseBulkheadPart.Position.Expression = value;
        }

        public void EditTransverseBulkhead()
        {
            TransverseBulkheadCommands.EditTransverseBulkhead(TransverseBulkheadPart, false);
        }

        /// <summary>
        /// Publishes an Updated action, which this class's own CrossSectionChanged handler ignores
        /// because it reacts only to Modified.
        /// </summary>
        public void UpdateOuterShellFromHullform()
        {
            CrossSection.Plugin.CrossSectionCommands.UpdateOuterShellFromHullForm(TransverseBulkheadPart);
            _eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Updated, CrossSectionChangeMode.Update, TransverseBulkheadPart));
            RaisePropertyChanged(nameof(Intersect3D));
        }

        public TransverseBulkheadPropertiesViewModel()
        {
            _eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
            _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
            _eventAggregator.Subscribe<CrossSectionChanged>(CrossSectionChanged);
        }

        /// <summary>
        /// Other selections are ignored, so the previously shown bulkhead stays displayed.
        /// </summary>
        private void SelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is TransverseBulkheadPart selTransverseBulkheadPart)
            {
                TransverseBulkheadPart = selTransverseBulkheadPart;
                RaiseAllPropertyChanged();
            }
        }

        private void CrossSectionChanged(CrossSectionChanged crossSectionMessage)
        {
            if (crossSectionMessage.Action == CrossSectionChangeAction.Modified &&
                crossSectionMessage.CrossSectionPart is TransverseBulkheadPart ilbdPart)
            {
                TransverseBulkheadPart = ilbdPart;
                RaiseAllPropertyChanged();
            }
        }

        /// <summary>
        /// Acts only on transaction changes and looks at the workspace's current item, not the part
        /// on display. It copies the position expression into the first analysis. If that changes
        /// the position string, it renames the analysis, e.g. "TB_Fr12", and publishes a Modified
        /// message, which this class's handler receives and shows that part. Notifications are
        /// re-raised after every transaction, even when the item is not a bulkhead.
        /// </summary>
        private void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            if (workspaceChanged.ChangeInfo == ChangeIncidents.Transactions)
            {
                if (workspaceChanged.Workspace.CurrentItem is TransverseBulkheadPart tbhd &&
                    tbhd.LongitudinalStructure != null && tbhd.LongitudinalStructure.Analyses.Count > 0)
                {
                    if (tbhd.LongitudinalStructure.Analyses[0] is TransverseBulkheadAnalyses trvBhdAnalyses)
                    {
                        var currentPos = trvBhdAnalyses.PositionString;
                        trvBhdAnalyses.PositionString = tbhd.Position.Expression;
                        if (trvBhdAnalyses.PositionString != currentPos)
                        {
                            trvBhdAnalyses.Name = "TB_" + tbhd.Position.Expression;
                            ServiceContainer.Current.Resolve<IEventAggregator>().Publish(new CrossSectionChanged(CrossSectionChangeAction.Modified, CrossSectionChangeMode.NameChanged, tbhd));
                        }
                    }
                }
                RaiseAllPropertyChanged();
            }
        }

        /// <summary>
        /// Raises notifications for every display property, so the panel refreshes fully whenever
        /// the shown part or its data change.
        /// </summary>
        private void RaiseAllPropertyChanged()
        {
            RaisePropertyChanged(nameof(TransverseBulkheadName));
            RaisePropertyChanged(nameof(Position));
            RaisePropertyChanged(nameof(Intersect3D));
            RaisePropertyChanged(nameof(PositionDistanceFromAp));
            RaisePropertyChanged(nameof(TbOriginText));
            RaisePropertyChanged(nameof(IsCollisionBulkhead));
            RaisePropertyChanged(nameof(IsTransom));
            RaisePropertyChanged(nameof(CanUpdateHullForm));
        }

        /// <summary>
        /// Queries the hull-form service with the same point twice, at the part's X position with Y
        /// 0 and Z 2; false while no part is shown.
        /// </summary>
        [XmlIgnore]
        public bool CanUpdateHullForm => TransverseBulkheadPart != null && _roomService.HullFormExists(new Point3D(TransverseBulkheadPart.XPositionInMeter, 0, 2), new Point3D(TransverseBulkheadPart.XPositionInMeter, 0, 2));
    }
}
