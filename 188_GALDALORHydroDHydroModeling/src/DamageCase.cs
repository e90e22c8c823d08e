/*
 * Keeps a list of Damage entries, one per compartment load case number in the first
 * CompartmentModel under the enclosing HydroModel, and draws those compartments in the 3D view.
 * Initialize calls UpdateDamages, which rebuilds the list whenever its load case numbers differ
 * from the model's. ValidateDamages and VerifyDamages report unknown, missing or unflooded
 * entries. Render colours and labels each compartment that has a Damage entry. Selection is synced
 * both ways through event messages: the suppressSelectionIn3DView flag stops a selection that
 * arrives from the view from being published back to it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using Color = GALDALOR.Sesam.Commons.ConceptCore.Color;

namespace GALDALOR.HydroD.HydroModeling
{
    using DataMemberAttribute = System.Runtime.Serialization.DataMemberAttribute;

    [RequiredParent(typeof(DamageCases))]
    public class DamageCase : Concept, IDamageCaseProvider, IRenderable
    {
        /// <summary>
        /// True only while HandleSelectedModelsChanged rewrites IsSelected flags; while it is set,
        /// TrySelectDamagesIn3DView returns without publishing.
        /// </summary>
        private bool suppressSelectionIn3DView;
        /// <summary>
        /// Created on first read of Damages, so other code should always go through that property
        /// and never read this field directly.
        /// </summary>
        private RelationalList<Damage> damages;
        private Color color;
        private bool showPanels;
        private bool shrinkPanels;
        private bool showPanelEdges;
        private bool showSolids;
        private bool shrinkSolids;
        private bool showSolidEdges;
        private DamageCaseLabelType labelType;
        private CompartmentLabelPlacement labelPlacement;
        private DamageCaseColorCoding colorCoding;

        /// <summary>
        /// The names of these members are used as keys for the localized validation and warning
        /// texts.
        /// </summary>
        private enum LocalizationKeys
        {
            NoFloodedCompartments,
            UnknownCompartments,
            MissingCompartments,
            CompartmentModelMissing
        }

        /// <summary>
        /// Leaves every field at its default: all display flags false, Color unset and each enum at
        /// its zero value.
        /// </summary>
        public DamageCase()
        {
        }

        /// <summary>
        /// Defaults: panels and solids are shown with edges and not shrunk, labels show the load
        /// case number at the centre of volume, and colouring follows damage state. Color keeps its
        /// default.
        /// </summary>
        public DamageCase(CompositeConcept parent, string name) : base(parent, name)
        {
            showPanels = true;
            showPanelEdges = true;
            labelType = DamageCaseLabelType.LoadCaseNumber;
            labelPlacement = CompartmentLabelPlacement.CenterOfVolume;
            colorCoding = DamageCaseColorCoding.Damage;
            showSolids = true;
            showSolidEdges = true;
        }


        /// <summary>
        /// Face colour of flooded compartments when ColorCoding is Damage; the other codings ignore
        /// it.
        /// </summary>
        [DataMember]
        [Scriptable]
        public Color Color
        {
            get => color;
            set => SetValue(ref color, value);
        }

        [DataMember]
        [Scriptable]
        public bool ShowPanels
        {
            get => showPanels;
            set => SetValue(ref showPanels, value);
        }

        [DataMember]
        [Scriptable]
        [EnableBy(nameof(ShowPanels))]
        public bool ShrinkPanels
        {
            get => shrinkPanels;
            set => SetValue(ref shrinkPanels, value);
        }

        [DataMember]
        [Scriptable]
        public bool ShowPanelEdges
        {
            get => showPanelEdges;
            set => SetValue(ref showPanelEdges, value);
        }

        [DataMember]
        [Scriptable]
        public bool ShowSolids
        {
            get => showSolids;
            set => SetValue(ref showSolids, value);
        }

        [DataMember]
        [Scriptable]
        [EnableBy(nameof(ShowSolids))]
        public bool ShrinkSolids
        {
            get => shrinkSolids;
            set => SetValue(ref shrinkSolids, value);
        }

        [DataMember]
        [Scriptable]
        public bool ShowSolidEdges
        {
            get => showSolidEdges;
            set => SetValue(ref showSolidEdges, value);
        }

        [DataMember]
        [Scriptable]
        public DamageCaseLabelType LabelType
        {
            get => labelType;
            set => SetValue(ref labelType, value);
        }

        [DataMember]
        [Scriptable]
        public CompartmentLabelPlacement LabelPlacement
        {
            get => labelPlacement;
            set => SetValue(ref labelPlacement, value);
        }

        [DataMember]
        [Scriptable]
        public DamageCaseColorCoding ColorCoding
        {
            get => colorCoding;
            set => SetValue(ref colorCoding, value);
        }


        /// <summary>
        /// Checked by ValidateDamages against the compartment model's load case numbers.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateDamages))]
        public RelationalList<Damage> Damages =>
            damages ?? (damages = new RelationalList<Damage>(this, nameof(Damages), true));


        /// <summary>
        /// Brings the damage list into line with the current compartment model once the base
        /// initialization has run.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            UpdateDamages();
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure is returned. With model cases {1,2,3}
        /// and damages {1,2,4}, entry 4 yields UnknownCompartments, and the missing 3 is not
        /// reported. With damages {1,2}, the result is MissingCompartments with "3". Duplicate
        /// entries with valid numbers pass. An empty model with an empty list succeeds.
        /// </summary>
        private ValidationResult ValidateDamages(string propertyName, object value)
        {
            var model = GetCompartmentModel();
            if (model == null)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.CompartmentModelMissing);
            }

            var validLoadCaseNumbers = model.GetCompartmentLoadCases().ToArray();
            // Entries whose number matches none of the model's load cases.
            var unknownCompartments = Damages.Where(content => validLoadCaseNumbers.All(lc => lc != content.LoadCaseNumber)).ToArray();
            if (unknownCompartments.Any())
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.UnknownCompartments);
            }

            // Model load cases with no entry, joined as text such as "3, 7" for the message.
            var missingCases = validLoadCaseNumbers.Where(lc => Damages.All(c => c.LoadCaseNumber != lc)).ToArray();
            if (missingCases.Any())
            {
                var missingNames = string.Join(", ", missingCases);
                return this.CreateLocalizedValidationResult(LocalizationKeys.MissingCompartments, missingNames);
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Searches again on every call: takes the nearest HydroModel ancestor and returns the
        /// first CompartmentModel found under it, ignoring any others. Returns null when there is
        /// no ancestor or no model.
        /// </summary>
        public CompartmentModel GetCompartmentModel()
        {
            var hydroModel = FindParent(typeof(HydroModel));
            if (hydroModel != null)
            {
                var compartmentModels = hydroModel.FindAll(typeof(CompartmentModel)).ToList();
                if (compartmentModels.Count > 0)
                {
                    return compartmentModels[0] as CompartmentModel;
                }
            }
            return null;
        }

        /// <summary>
        /// A single damage case yields only itself.
        /// </summary>
        public IEnumerable<DamageCase> GetDamageCases()
        {
            yield return this;
        }

        /// <summary>
        /// Draws nothing if there is no compartment model or if its element model has no value.
        /// Compartments without a matching Damage entry are skipped, so a partly synced list shows
        /// only part of the model.
        /// </summary>
        void IRenderable.Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            var compartmentModel = GetCompartmentModel();
            if (compartmentModel == null)
            {
                return;
            }

            if (!compartmentModel.ElementModel.HasValue)
            {
                return;
            }

            Dictionary<string, GALDALOR.Commons.Graphics.Color> groupMap = null;
            // Each distinct group name gets its own colour. A null group counts as the empty
            // string, so all ungrouped compartments share one colour. The rainbow is interpolated
            // to exactly the group count and desaturated to 0.4. For example, groups "A", "B" and
            // null give three colours, assigned in first-seen order.
            if (ColorCoding == DamageCaseColorCoding.Group)
            {
                var groups = compartmentModel.Compartments.Select(c => c.Group ?? string.Empty).Distinct().ToArray();
                groupMap = new Dictionary<string, GALDALOR.Commons.Graphics.Color>();
                var colors = ColorScheme.Rainbow.ToColors().Interpolate(groups.Length).Select(c => c.ChangeSaturation(0.4)).ToArray();
                for (var i = 0; i < groups.Length; i++)
                {
                    groupMap.Add(groups[i], colors[i]);
                }
            }

            var billboardItems = new List<BillboardTextItem>();

            foreach (var compartment in compartmentModel.Compartments)
            {
                // If two entries share a load case number, only the first is used.
                var selected = Damages.FirstOrDefault(d => d.LoadCaseNumber == compartment.LoadCaseNumber);
                if (selected == null)
                {
                    continue;
                }

                var flooded = selected.IsDamaged;

                // Both colours start from the view-setting defaults, and the coding below may
                // override them for this compartment only.
                var arePanelsVisible = ShowPanels || ShowSolids;
                var plateColor = options.GetHydroViewSetting(v => v.CompartmentPlateColor,
                    HydroViewSetting.DefaultCompartmentPlateColor);
                var backPlateColor = options.GetHydroViewSetting(v => v.CompartmentPlateBackColor,
                    HydroViewSetting.DefaultCompartmentPlateBackColor);
                // Group colours every compartment. Damage recolours only flooded ones, using
                // Color. IsDeckTank recolours only deck tanks. The others keep the defaults.
                switch (ColorCoding)
                {
                    case DamageCaseColorCoding.Group:
                        if (groupMap != null)
                        {
                            plateColor = (Color)groupMap[compartment.Group ?? string.Empty];
                            backPlateColor = plateColor;
                        }
                        break;
                    case DamageCaseColorCoding.Damage:
                        if (flooded)
                        {
                            plateColor = Color;
                            backPlateColor = plateColor;
                            arePanelsVisible = true;
                        }
                        break;
                    case DamageCaseColorCoding.IsDeckTank:
                        if (compartment.IsDeckTank)
                        {
                            plateColor = options.GetHydroViewSetting(v => v.CompartmentDeckTankColor,
                                HydroViewSetting.DefaultCompartmentDeckTankColor);
                            backPlateColor = plateColor;
                            arePanelsVisible = true;
                        }
                        break;
                }

                // One renderer per compartment, created under its load case number and shifted by
                // the model's translation, read in metres. Beams and point masses are hidden.
                var elementRenderer = context.Create<ElementModelRenderer>(factory, compartment.LoadCaseNumber);
                elementRenderer.Transform = compartmentModel.Translation.ToTranslationMatrix3D(Length.Metre);
                elementRenderer.ShowBeams = false;
                elementRenderer.ShowPointMasses = false;
                elementRenderer.ShowPlates = true;
                elementRenderer.ShowSolids = true;

                // Faces are drawn only when ShowPanels is on, while edges follow ShowPanelEdges on
                // their own. The view setting's style is used, with the default style passed as
                // the fallback. The solid style below repeats this with the solid flags.
                elementRenderer.PlateStyle = options.GetHydroViewSetting(v => v.GetCompartmentStyle(arePanelsVisible && ShowPanels, ShowPanelEdges, true, ShrinkPanels, plateColor, backPlateColor),
                    HydroViewSetting.GetDefaultCompartmentStyle(options.ViewSettings, arePanelsVisible && ShowPanels, ShowPanelEdges, true, ShrinkPanels, plateColor, backPlateColor));
                elementRenderer.SetLoadCase(compartment.LoadCaseNumber);

                elementRenderer.SolidStyle = options.GetHydroViewSetting(v => v.GetCompartmentStyle(arePanelsVisible && ShowSolids, ShowSolidEdges, true, ShrinkSolids, plateColor, backPlateColor),
                    HydroViewSetting.GetDefaultCompartmentStyle(options.ViewSettings, arePanelsVisible && ShowSolids, ShowSolidEdges, true, ShrinkSolids, plateColor, backPlateColor));

                string label = null;
                // Group labels are null for ungrouped compartments. Damage labels are "X" for
                // flooded and empty otherwise. Both null and empty mean no label is drawn.
                switch (LabelType)
                {
                    case DamageCaseLabelType.Name:
                        label = compartment.CompartmentName;
                        break;
                    case DamageCaseLabelType.Group:
                        label = compartment.Group;
                        break;
                    case DamageCaseLabelType.LoadCaseNumber:
                        label = compartment.LoadCaseNumber.ToString(CultureInfo.InvariantCulture);
                        break;
                    case DamageCaseLabelType.Damage:
                        label = flooded ? "X" : string.Empty;
                        break;
                }

                if (!string.IsNullOrEmpty(label))
                {
                    // Centre-of-volume labels are collected and drawn together after the loop;
                    // compartments without geometry get none. Any other placement attaches the
                    // label to the plate style instead.
                    if (LabelPlacement == CompartmentLabelPlacement.CenterOfVolume)
                    {
                        var geometry = compartment.GetGeometry();
                        if (geometry != null)
                        {
                            var centerOfVolume = geometry.GetCenterOfVolume();
                            billboardItems.Add(new BillboardTextItem(label, centerOfVolume));
                        }
                    }
                    else
                    {
                        // label is declared inside the loop, so each renderer's function captures
                        // its own compartment's text and returns it for every element.
                        elementRenderer.PlateStyle.LabelFunction = (SuperElementHierarchyNode hn, SuperElement se,
                            Element e, int i) => label;
                        elementRenderer.PlateStyle.LabelStyle = options.ViewSettings.GetLabelStyle(false);
                        // The label offset from the view settings is reversed for these element
                        // labels.
                        elementRenderer.PlateStyle.LabelStyle.Offset *= -1;
                    }
                }

                // The model is assigned after both styles are set up. The face colour passed to
                // AddModel is read from the finished plate style.
                elementRenderer.Model = compartmentModel.ElementModel.Value.GetModel();
                elementRenderer.Tag = selected;
                context.AddModel(elementRenderer, elementRenderer.PlateStyle.FaceColor);
            }

            // All centre-of-volume labels share one billboard model, shifted by the same
            // translation as the compartments so that they line up.
            if (billboardItems.Count > 0)
            {
                var billboardModel = context.Create<BillboardTextModel>(factory, 1);
                billboardModel.Transform = compartmentModel.Translation.ToTranslationMatrix3D(Length.Metre);
                var labelColor = options.ViewSettings.SetLabelStyle(true, billboardModel);
                billboardModel.Items = billboardItems;
                context.AddModel(billboardModel, labelColor);
            }

            // After drawing, a low-priority background task waits 200 ms and then publishes the
            // current selection. It runs apart from the caller's thread, so Render returns before
            // the publish.
            Task.Run(() =>
            {
                Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
                Thread.CurrentThread.IsBackground = true;

                Thread.Sleep(200);
                TrySelectDamagesIn3DView();
            });
        }

        /// <summary>
        /// Sets Warning to the no-flooded text when no entry IsDamaged, including when the list is
        /// empty, and clears it otherwise. The change is made between BeginSuspend and EndSuspend
        /// when an undo/redo service exists.
        /// </summary>
        internal void VerifyDamages()
        {
            var unitOfWork = this.GetUndoRedoService();
            unitOfWork?.BeginSuspend();

            var damaged = Damages.Any(d => d.IsDamaged);
            Warning = damaged ? string.Empty : this.GetLocalizedString(LocalizationKeys.NoFloodedCompartments);

            unitOfWork?.EndSuspend();
        }

        /// <summary>
        /// Sends the Damage entries marked IsSelected to the view, unless an incoming selection is
        /// being applied.
        /// </summary>
        internal void TrySelectDamagesIn3DView()
        {
            if (suppressSelectionIn3DView)
            {
                return;
            }

            EventAggregator.Publish(new SetSelectedModelsMessage(this, Damages.Where(d => d.IsSelected)));
        }

        /// <summary>
        /// Listens for selection changes from the view once the concept is attached.
        /// </summary>
        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();

            Subscribe<SelectedModelsChangedMessage>(HandleSelectedModelsChanged);
        }

        /// <summary>
        /// Returns true for changes to a Compartment's Permeability or ActualPermeability and for
        /// any Permeability object. All other upstream changes return false.
        /// </summary>
        protected override bool Ignore(object upstreamDependency, string propertyName)
        {
            if (upstreamDependency is Compartment && (propertyName == nameof(Compartment.ActualPermeability) || propertyName == nameof(Compartment.Permeability)))
            {
                return true;
            }
            if (upstreamDependency is Permeability)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The compartment model, which may be null, comes first, followed by each Damage entry.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            yield return GetCompartmentModel();

            foreach (var d in Damages)
            {
                yield return d;
            }
        }

        /// <summary>
        /// Rebuilds the list only when its set of numbers differs from the model's in either
        /// direction. Model {1,2,5} with damages {1,2,3} needs an update, while equal sets return
        /// early and keep the flags. On an update, every matching entry has IsDamaged reset to
        /// false, so the flooding choices are cleared and VerifyDamages then sets the warning.
        /// </summary>
        internal void UpdateDamages()
        {
            var compartmentModel = GetCompartmentModel();
            if (compartmentModel == null)
            {
                return;
            }

            var compartmentLoadCases = compartmentModel.GetCompartmentLoadCases().ToList();
            var removed = Damages.Select(c => c.LoadCaseNumber).Except(compartmentLoadCases).ToList();
            var needsUpdate = compartmentLoadCases.Except(Damages.Select(c => c.LoadCaseNumber)).Any() || removed.Any();
            if (!needsUpdate)
            {
                return;
            }

            foreach (var compartment in compartmentModel.Compartments)
            {
                if (Damages.Any(a => a.LoadCaseNumber == compartment.LoadCaseNumber))
                {
                    // Single expects at most one entry for this number and throws if there are
                    // several.
                    Damages.Single(a => a.LoadCaseNumber == compartment.LoadCaseNumber).IsDamaged = false;
                }
                else
                {
                    // Inserts before the first entry with an equal or larger number, so a list
                    // sorted in ascending order stays sorted. With [1,4], adding 3 finds 4 at
                    // index 1 and gives [1,3,4]. Adding 7 finds nothing, so the index is -1 and it
                    // is appended. The number is set after the entry is added.
                    var existing = Damages.FirstOrDefault(a => a.LoadCaseNumber >= compartment.LoadCaseNumber);
                    var index = Damages.IndexOf(existing);
                    var content = new Damage();
                    if (index == -1)
                    {
                        Damages.Add(content);
                    }
                    else
                    {
                        Damages.Insert(index, content);
                    }

                    content.LoadCaseNumber = compartment.LoadCaseNumber;
                }
            }

            // Removes entries whose number no compartment has. The matches are copied to an array
            // first, so the list is not changed while it is being enumerated.
            foreach (var c in Damages.Where(_ => compartmentModel.Compartments.All(c => c.LoadCaseNumber != _.LoadCaseNumber)).ToArray())
            {
                Damages.Remove(c);
            }

            VerifyDamages();
        }

        /// <summary>
        /// If this case is the only selected concept, each Damage listed in the message parts is
        /// marked selected and every other entry is cleared. If it was the only previous concept
        /// and the new selection has no parts, all entries are cleared. The flag is held while this
        /// runs, so these changes are not published back.
        /// </summary>
        private void HandleSelectedModelsChanged(SelectedModelsChangedMessage message)
        {
            if (message.Concepts.ExactlyOneOrDefault() == this)
            {
                suppressSelectionIn3DView = true;
                var selectedCompartments = new HashSet<Damage>(message.Parts.OfType<Damage>());
                Damages.ForEach(d => d.IsSelected = selectedCompartments.Contains(d));
                suppressSelectionIn3DView = false;
            }
            else if (message.OldConcepts.ExactlyOneOrDefault() == this && !message.Parts.Any())
            {
                suppressSelectionIn3DView = true;
                Damages.ForEach(d => d.IsSelected = false);
                suppressSelectionIn3DView = false;
            }
        }
    }
}
