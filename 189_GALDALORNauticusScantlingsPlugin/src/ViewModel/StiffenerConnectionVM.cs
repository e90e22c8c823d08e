/*
 * Presents one or more stiffener end connections as a single set of editable rule-and-override
 * entries for a property grid. The constructor drops hidden connections, creates the entries,
 * fills their rule values from the model and builds a preview with position text for each
 * connection. RefreshAll and RefreshSlotDetails merge values across the set and show a dash or a
 * blank where the connections disagree. CalcRuleValues fills the connection lengths and stress
 * factors later, on a separate task, from the first connection alone. SetUserValue writes an
 * override to each connection inside one undo transaction and may first open a picker dialog. It
 * then refreshes the entries, spans and previews and publishes a model-changed message.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using GALDALOR.Nauticus.Libraries.Plugin.UserControls;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Nauticus.Scantlings.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileWindows;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.UserControls;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Commons.Plugin.Messages;
using EnumMultiUserAction = GALDALOR.Commons.Plugin.Messages.EnumMultiUserAction;
using GALDALOR.Commons.StructuralModel;
using static GALDALOR.Commons.StructuralModel.StiffenerConnectionConcept;
using System.Linq;
using Microsoft.Win32;
using System.Windows.Controls;
using GALDALOR.Nauticus.Libraries.Plugin;
using TextResources = GALDALOR.Nauticus.Libraries.Plugin.TextResources;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// A helper class wrapping a list of <see cref="StiffenerConnectionConcept"/>
    /// </summary>
    public class StiffenerConnectionVM : Observable, IOverrideValueParent<Overrideables>
    {
        //The view model this class is contained in: StiffenerPropertyViewModel. 
        internal StiffenerPropertyViewModel ParentVM { get; set; }

        /// <summary>
        /// Shown in place of a value when the connections in the set disagree, and returned by
        /// GetUserValue in the same case.
        /// </summary>
        private const string TXT_MultiVariants = "-";
        /// <summary>
        /// Rule description for the slot type and slot weld leg entries.
        /// </summary>
        private const string TXT_Default = "Default";
        /// <summary>
        /// Rule description for the three PSM entries, whose rule values are read straight from the
        /// model in RefreshAll.
        /// </summary>
        private const string TXT_AsModelled = "As modelled";

        //update this when entry is changed.
        private IEnumerable<StiffenerConnectionConcept> _connections;
        /// <summary>
        /// Resolved once in the constructor; SetUserValue wraps its writes in one transaction so
        /// that an edit across several connections forms a single undo step.
        /// </summary>
        private readonly IUndoRedoService _undoRedoService;
        /// <summary>
        /// Current ship data, read once at construction; its bracket templates feed the tripping
        /// bracket, toe and backing choices and the bracket picker dialog.
        /// </summary>
        private ShipData.Plugin.Model.ShipData _sd;

        /// <summary>
        /// Convenience overload for a single connection; it goes through the list constructor, so a
        /// hidden connection yields an empty view model.
        /// </summary>
        public StiffenerConnectionVM(StiffenerConnectionConcept cc)
            : this(new List<StiffenerConnectionConcept> { cc })
        { }

        public StiffenerConnectionVM(IEnumerable<StiffenerConnectionConcept> connections)
        {
            // A null or empty input is rejected, but a non-empty input whose connections are all
            // hidden is accepted and produces an empty view model, handled below.
            if (connections == null || !connections.Any())
                throw new ArgumentOutOfRangeException(nameof(connections));

            // Previews and DisplayName are set before the early return so they are not null even
            // for an empty view model.
            Previews = new List<StiffenerConnectionPreview>();
            DisplayName = string.Empty;

            _undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();

            _sd = ShipData.Plugin.Model.ShipData.CurrentInstance();
            // Hidden connections are dropped here and ToList fixes the set, so the many later
            // enumerations see the same items in the same order; all merging logic uses the first
            // item as the reference value.
            _connections = connections.Where(x => !x.IsHidden).ToList();

            // End
            if (!_connections.Any())
            {
                // With no visible connections the entries are never created and stay null, which
                // is why RefreshAll, InititializeProperties and RaisePropertyChanged return early
                // on an empty set and why IsEmpty reports true.
                ShowConnAsTerminated = false;
                ShowConnComplete = false;
                return;
            }

            // Entries must exist before RefreshAll runs, because RefreshAll assigns their rule
            // values, choice lists and visibility.
            InititializeProperties();
            RefreshAll();

            // Preview point
            foreach (StiffenerConnectionConcept conn in _connections)
                Previews.Add(new StiffenerConnectionPreview(conn));


            // Info text
            if (Previews.Count > 0)
            {
                // The info text shows only the coordinates that vary across the set. Example:
                // positions (10.0, 2.0, 5.0) and (10.0, 3.5, 5.0) differ only in Y, so only showY
                // is true and the previews read Y=2000 and Y=3500. A difference of 0.001 or less
                // counts as equal.
                var first = _connections.First().LogicalPosition;
                var othrs = _connections.Skip(1);
                bool showX = othrs.Any(c => Math.Abs(c.LogicalPosition.X - first.X) > 0.001);
                bool showY = othrs.Any(c => Math.Abs(c.LogicalPosition.Y - first.Y) > 0.001);
                bool showZ = othrs.Any(c => Math.Abs(c.LogicalPosition.Z - first.Z) > 0.001);
                // When all positions coincide, which includes the single-connection case, no axis
                // varies, so all three are shown instead of an empty text.
                if (!showX && !showY && !showZ)
                    showX = showY = showZ = true;

                // X is shown as a frame number, so it is skipped when no frame table is loaded;
                // the position is scaled by 1000 before that lookup, as are Y and Z before they
                // are rounded to whole numbers.
                FrameTable.Plugin.Model.FrameTable ft = FrameTable.Plugin.Model.FrameTable.CurrentInstance();
                foreach (var p in Previews)
                {
                    var txts = new List<string>(3);
                    if (showX && ft != null)
                        txts.Add(ft.GetFrameNoAtPos(p.Connection.LogicalPosition.X * 1000.0));
                    if (showY)
                        txts.Add("Y=" + Math.Round(p.Connection.LogicalPosition.Y * 1000, 0).ToString("F0"));
                    if (showZ)
                        txts.Add("Z=" + Math.Round(p.Connection.LogicalPosition.Z * 1000, 0).ToString("F0"));
                    // Slave connections get a dot as an extra part; the parts are joined with two
                    // spaces, so a slave showing only Y reads "Y=3500  .".
                    if (p.Connection.IsSlave)
                        txts.Add(".");
                    p.Info = string.Join("  ", txts);
                }
            }
        }

        public List<StiffenerConnectionPreview> Previews { get; }
        
        /// <summary>
        /// True when at least one connection in the set has no parent stiffener; CalcRuleValues
        /// likewise computes nothing when the first connection lacks one.
        /// </summary>
        public bool IsDetached => _connections.Any(c => c.ParentStiffener == null);
        /// <summary>
        /// Creates all editable VM properties
        /// </summary>
        private void InititializeProperties()
        {
            // Returns without creating any entry for an empty set, leaving every entry property
            // null.
            if (!_connections.Any())
                return;

            // Init
            PsmWebAngle = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.PsmWebAngle) { RuleValueDescription = TXT_AsModelled };
            // Each entry is keyed by its Overrideables value and receives this view model as its
            // parent; GetUserValue and SetUserValue below take the same key, and RefreshAll fills
            // the rule value afterwards.
            PsmThickness = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.PsmThickness) { RuleValueDescription = TXT_AsModelled };
            PsmMaterial = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.PsmMaterial) { RuleValueDescription = TXT_AsModelled };

            // PossibleItems provides the dropdown choices; for enum-backed entries the chosen
            // string is parsed back with Enum.TryParse in the per-connection SetUserValue.
            StiffenerAttachment = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.StiffenerAttachment)
            {
                RuleValueDescription = "Connection type attached to stiffener flange",
                PossibleItems = StaticEnumLists.ListOfStiffenerAttachmentTypes_AsString
            };

            WSTB_Orientation = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.WebStifTripBr_Orientation)
            {
                RuleValueDescription = "Web stiffener/TB orientation relative to the direction of the continuous stiffener.\nPositive: Web stiffener/TB oriented in same direction as the continuous stiffener.\nNegative: Web stiffener/TB oriented in opposite direction of the continuous stiffener.",
                PossibleItems = StaticEnumLists.ListOfAttachmentOrientatations_AsString,
            };
            // Profile and material get no choice list here; RefreshAll sets the profile choices
            // according to the attachment type of the set.
            WSTB_Profile = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.WebStifTripBr_Profile)
            {
                RuleValueDescription = "Web stiffener / TB profile",
            };
            WSTB_Material = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.WebStifTripBr_Material)
            {
                RuleValueDescription = "Web stiff / TB material",
            };

            // Brackets
            Bracket_Toe = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.Bracket_Toe)
            {
                RuleValueDescription = "Web stiffener /TB detail connection design"
            };
            // Toe and backing choices are filled in RefreshAll from the ship data bracket
            // templates, and their rule values are template names.
            Bracket_BackingBracket = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.Bracket_Backing)
            {
                RuleValueDescription = "Backing bracket detail design"
            }; 
            // The bracket weld leg rule value is a fixed 0.0 that neither RefreshAll nor
            // CalcRuleValues recalculates; only its visibility changes, in UpdateSlotProp.
            Bracket_WeldLegLength = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.Bracket_WeldLegLength)
            {
                RuleValueDescription = "Welding leg length iwo of connection lengths",
                RuleValue = "0.0"
                
            };

            //ConstructionType used to determine the default bending/shear span
            ConstructionType = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.ConstructionType)
            {
                RuleValueDescription = "Used to determine default bending/shear span",
                PossibleItems = StaticEnumLists.ListOfConstructionTypes_AsString
            };
            // The four connection-length entries start without a rule value; CalcRuleValues fills
            // them later from the first connection.
            ConLength_Dw = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.ConLength_Dw)
            {
                RuleValueDescription = "Minimum depth of web stiffener / TB"
            };
            ConLength_Dwc = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.ConLength_Dwc)
            {
                RuleValueDescription = "Welded connection length of web stiffener / TB"
            };
            ConLength_Dw_BackBr = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.ConLength_Dw_BackBr)
            {
                RuleValueDescription = "Minimum depth of backing bracket"
            };
            ConLength_Dwc_BackBr = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.ConLength_Dwc_BackBr)
            {
                RuleValueDescription = "Welded connection length backing bracket"
            };
            // Entries with suffix A receive the calculator's first Ka/Kb pair and those with
            // suffix B the second pair; see CalcRuleValues.
            GeoStressFactor_Ka_A = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.GeoStressFactor_Ka_A)
            {
                RuleValueDescription = "Geometrical stress concentration factor due to axial load"
            };
            GeoStressFactor_Kb_A = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.GeoStressFactor_Kb_A)
            {
                RuleValueDescription = "Geometrical stress concentration factor due to lateral pressure"
            }; 
            GeoStressFactor_Ka_B = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.GeoStressFactor_Ka_B)
            {
                RuleValueDescription = "Geometrical stress concentration factor due to axial load"
            };
            GeoStressFactor_Kb_B = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.GeoStressFactor_Kb_B)
            {
                RuleValueDescription = "Geometrical stress concentration factor due to lateral pressure"
            };

            // Slots
            SlotType = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.SlotType)
            {
                RuleValueDescription = TXT_Default,
                PossibleItems = StaticEnumLists.ListOfPrimarySlotTypes_AsString
            };
            // Like the bracket weld leg, the slot weld leg has a fixed 0.0 rule value;
            // UpdateSlotProp hides it when the slot type is unknown.
            Slot_WeldLegLength = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.Slot_WeldLegLength)
            {
                RuleValue = "0.0",
                RuleValueDescription = TXT_Default,
            };
            // D1 to D5 get no descriptions here; UpdateSlotProp assigns their meaning and
            // visibility from the slot template type, so the same entry stands for different
            // dimensions in different slot types.
            D1 = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.D1);
            D2 = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.D2);
            D3 = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.D3);
            D4 = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.D4);
            D5 = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.D5);
            // Lug entries are shown only for slot types ID3 to ID6, and their rule values come
            // from RefreshSlotDetails.
            LugThickness = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.LugThickness)
            {
                RuleValueDescription = "Lug thickness from PSM",
                UserValueDescription = "User defined lug thickness"
            };
            LugMaterial = new RuleAndOverrideValueEntry<Overrideables>(this, Overrideables.LugMaterial)
            {
                RuleValueDescription = "Lug material from PSM",
                UserValueDescription = "User defined lug material"
            };
        }

        #region RefreshPropertyGrid-like stuff

        /// <summary>
        /// Updates all the property values in this VM from the model.
        /// </summary>
        private void RefreshAll()
        {
            // Guard for the empty set, whose entries are null and where First would throw.
            if (!_connections.Any())
                return;

            // Both flags are true only when every connection agrees; a mixed set gives false,
            // which changes the toe bracket choices and the layout shown.
            IsAllBracket = _connections.All(x => x.IsTerminated);
            IsAllPenetration = _connections.All(x => x.IsPenetration);
            // For a non-empty set exactly one of the two layout flags is true: terminated when all
            // connections are terminated, complete otherwise.
            ShowConnAsTerminated = IsAllBracket && _connections.Any(x => !x.IsHidden);
            ShowConnComplete = !IsAllBracket && _connections.Any(x => !x.IsHidden);

            #region penetration/watertight
            // Each merged scalar below follows one pattern: take the first connection's value and
            // replace it with a dash if any other connection differs. Example: penetration flags
            // true, true, false give IsPenetration "-".
            var isPenetration = _connections.First().IsPenetration;
            if (_connections.Skip(1).Any(x => x.IsPenetration != isPenetration))
                IsPenetration = "-";
            else
                IsPenetration = isPenetration ? "Yes" : "No";

            // Only a watertight value equal to true maps to WT; anything else for an agreeing set
            // shows NON-WT.
            var isWatertight = _connections.First().IsWatertight;
            if (_connections.Skip(1).Any(x => x.IsWatertight != isWatertight))
                PsmPermeability = "-";
            else
                PsmPermeability = isWatertight == true ? "WT" : "NON-WT";

            // Continuity is assigned first and then serves as the comparison value, so the
            // property is overwritten with a dash when any connection differs.
            Continuity = _connections.First().Continuity;
            if (_connections.Skip(1).Any(x => x.Continuity != Continuity))
                Continuity = "-";
            #endregion
            #region PsmWebAngle, PsmThickness, PsmMaterial
            // Numeric PSM values that differ become null and then an empty string, not a dash.
            // Example: thicknesses 12 and 14 leave the rule value blank, while 12 and 12 give
            // "12".
            double? modelPsmWebAngle = _connections.First().PsmWebAngle;
            if (_connections.Skip(1).Any(cc => cc.PsmWebAngle != modelPsmWebAngle))
                modelPsmWebAngle = null;
            PsmWebAngle.RuleValue = modelPsmWebAngle.HasValue ? modelPsmWebAngle.Value.ToString() : string.Empty;

            double? modelPsmThickness = _connections.First().PsmThickness;
            if (_connections.Skip(1).Any(cc => cc.PsmThickness != modelPsmThickness))
                modelPsmThickness = null;
            PsmThickness.RuleValue = modelPsmThickness.HasValue ? modelPsmThickness.Value.ToString() : string.Empty;

            int? modelPsmMaterialId = _connections.First().PsmMaterialId;
            // The material name is looked up from the first id before the comparison; a mixed set
            // replaces it with the dash, and a missing id gives an empty name.
            string modelPsmMaterialStr = modelPsmMaterialId.HasValue ? Materials.GetNameFromId(modelPsmMaterialId.Value) : string.Empty;
            if (_connections.Skip(1).Any(cc => cc.PsmMaterialId != modelPsmMaterialId))
                modelPsmMaterialStr = TXT_MultiVariants;
            PsmMaterial.RuleValue = modelPsmMaterialStr;
            #endregion
            #region StiffenerAttachment
            // Mixing is judged on CurrentStiffenerAttachment, while the value shown for an
            // agreeing set is the name of the first connection's DefaultStiffenerAttachment.
            var ltmp = _connections.Select(x => x.CurrentStiffenerAttachment()).Distinct().ToList();
            StiffenerAttachment.RuleValue = (ltmp.Count > 1) ? TXT_MultiVariants : _connections.First().DefaultStiffenerAttachment().ToName();
            #endregion
            #region Web stiffener orientation
            // Orientation follows the same rule: a dash when the current orientations differ,
            // otherwise the name of the first connection's default orientation.
            var ltmp2 = _connections.Select(x => x.CurrentWSTBOrientation()).Distinct().ToList();
            WSTB_Orientation.RuleValue = (ltmp2.Count > 1) ? TXT_MultiVariants : _connections.First().DefaultStiffenerAttachmentOrientation().ToName();
            #endregion
            #region Web Stiffener Profile, Web Stiffener Material

            int? material = default(int?);
            string mat = string.Empty;
            // The attachment type found here selects the profile and material branch below and
            // later the toe bracket choices; a mixed set is reset to the enum's default value.
            var attachment = _connections.First().CurrentStiffenerAttachment();
            if (_connections.Skip(1).Any(x => x.CurrentStiffenerAttachment() != attachment))
                attachment = default;

            // Web stiffener branch: the profile name is read through a null-conditional chain, so
            // a connection without a web stiffener or profile entry gives null and counts as
            // different from one that has a name.
            if (attachment == StiffenerAttachmentTypes.WebStiff)
            {
                // Web Stiffener Profile
                var webStiffProfile = _connections.First().WebStiffener.Value?.ProfilePropertyEntries?.FirstOrDefault()?.Properties.ProfileName;
                if (_connections.Skip(1).Any(x => x.WebStiffener.Value?.ProfilePropertyEntries?.FirstOrDefault()?.Properties.ProfileName != webStiffProfile))
                    webStiffProfile = TXT_MultiVariants;

                    #region populate profile selection options
                // The choices are the stiffener profiles from StiffenerProfileUtils, each used as
                // both key and text, with a null-keyed empty entry first and a "Get more
                // profiles..." entry last; SetUserValue treats that last key as a request to pick
                // a new profile.
                List<KeyValuePair<string, string>> stiffenerProfileSelection = null;
                    stiffenerProfileSelection = StiffenerProfileUtils
                    .RetrieveStiffenerProfileSelection(out _, null, null, false)
                    .Select(s => new KeyValuePair<string, string>(s, s)).ToList();
                    stiffenerProfileSelection.Insert(0, new KeyValuePair<string, string>(null, string.Empty));
                    stiffenerProfileSelection.Add(new KeyValuePair<string, string>("Get more profiles...", "Get more profiles..."));
                    #endregion

                    WSTB_Profile.PossibleItems = stiffenerProfileSelection;
                WSTB_Profile.RuleValue = webStiffProfile;


                // Web Stiffener Material
                material = _connections.First().WebStiffener.Value?.MaterialId;
                    // Web stiffener material follows the same first-against-the-rest rule, with a
                    // dash when the materials differ.
                    mat = material.HasValue ? Materials.GetNameFromId(material.Value) : string.Empty;
                    if (_connections.Skip(1).Any(x => x.WebStiffener.Value?.MaterialId != material))
                        mat = TXT_MultiVariants;

                    // HaveAttachment is set in each branch and later controls the attachment
                    // entries, the bracket weld leg visibility and ShowConnectionLengths.
                    HaveAttachment = true;
                }
                else if (attachment == StiffenerAttachmentTypes.TripBracket)
                {
                    // TB Profile
                    var tbProfile = _connections.Select(x => x.CurrentTrippingBracket()).Distinct().ToList().Count > 1 ? TXT_MultiVariants : _connections.First().DefaultTrippingBracket()?.mName;
                    WSTB_Profile.RuleValue = tbProfile;

                    // TB Profile port
                    var tbProfilePossibles = _sd?.BracketTemplates.SelectionListStr_TrippingBrackets;
                    tbProfilePossibles.Add(new KeyValuePair<string, string>("Get more profiles...", "Get more profiles..."));
                    WSTB_Profile.PossibleItems = tbProfilePossibles;
                    WSTB_Profile.RaiseUserExpressionChanged();
                    
                    HaveAttachment = true;
                }
                else
                {
                    // Any other attachment, or a mixed set, shows the dash for profile and
                    // material and hides the attachment entries.
                    WSTB_Profile.RuleValue = TXT_MultiVariants;
                    mat = TXT_MultiVariants;

                    HaveAttachment = false;
                }

                // A blank material name, as left by the tripping bracket branch or by a web
                // stiffener without a material, is replaced by the name of material id 1.
                if (string.IsNullOrWhiteSpace(mat))
                    mat = Materials.GetNameFromId(1);

                WSTB_Material.RuleValue = mat;
            #endregion

            // Slot type follows the attachment rule: a dash when the current slot types differ,
            // otherwise the name of the first connection's default slot type.
            var tmp = _connections.Select(x => x.CurrentSlotType()).Distinct().ToList();
            SlotType.RuleValue = tmp.Count > 1 ? TXT_MultiVariants : _connections.First().DefaultSlotType().ToName();
            #region Brackets
            // Toe bracket rule value: a dash when the current toe brackets differ, otherwise the
            // default template name, which may be null.
            var toe = _connections.Select(x => x.CurrentToeBracket()).Distinct().ToList().Count > 1 ? TXT_MultiVariants : _connections.First().Default_ToeBracket()?.mName;
            Bracket_Toe.RuleValue = toe;

            List<KeyValuePair<string, string>> portToes = null;
            // Toe choices depend on the set: web stiffener toes when all connections are
            // terminated or the attachment is a web stiffener, tripping bracket toes for tripping
            // brackets, and no list otherwise. The appended entry has the key "Get more
            // profiles..." with the text "Get more connections...", so SetUserValue receives that
            // key and opens the bracket picker.
            if (IsAllBracket || attachment == StiffenerAttachmentTypes.WebStiff)
                portToes = _sd?.BracketTemplates.SelectionListStr_WebStiffToes;
            else if (attachment == StiffenerAttachmentTypes.TripBracket)
                portToes = _sd?.BracketTemplates.SelectionListStr_TrippingBracketToes;
            portToes?.Add(new KeyValuePair<string, string>("Get more profiles...", "Get more connections..."));
            Bracket_Toe.PossibleItems = portToes;
            Bracket_Toe.RaiseUserExpressionChanged();

            // Backing bracket: a dash when mixed, otherwise the default template name, or "None"
            // when there is no default; its choices come from the backing bracket templates
            // regardless of attachment.
            var backing = _connections.Select(x => x.CurrentBackingBracket()).Distinct().ToList().Count > 1 ? TXT_MultiVariants : _connections.First().Default_BackingBracket()?.mName ?? "None";
            Bracket_BackingBracket.RuleValue = backing;

            var portBacking = _sd?.BracketTemplates.SelectionListStr_BackingBrackets;
            portBacking?.Add(new KeyValuePair<string, string>("Get more profiles...", "Get more brackets..."));
            Bracket_BackingBracket.PossibleItems = portBacking;
            Bracket_BackingBracket.RaiseUserExpressionChanged();


            // When the default construction types differ, the value becomes the enum default, and
            // a zero value gives a null rule value instead of a name.
            var first = _connections.First().DefaultConstructionType();
            if (_connections.Skip(1).Any(x => x.DefaultConstructionType() != first))
                first = default;
            ConstructionType.RuleValue = first == 0 ? null : first.ToString(); 
            #endregion


            // Orientation, profile, material and both bracket entries share one visibility flag,
            // so they appear and disappear together with HaveAttachment.
            WSTB_Orientation.Visible = WSTB_Profile.Visible = WSTB_Material.Visible =
                Bracket_Toe.Visible = Bracket_BackingBracket.Visible =
                HaveAttachment;

            ConstructionType.Visible = Show_ConstructionType;

            // Order matters here: RefreshSlotDetails runs after HaveAttachment is set because
            // UpdateSlotProp reads it for the bracket weld leg. CalcRuleValuesAsync is started but
            // not awaited, so the lengths and stress factors arrive after this method returns.
            RefreshSlotDetails();
            CalcRuleValuesAsync();
            // The grid is notified for each entry and each computed flag; the Show... properties
            // are evaluated afresh on every read, so raising their names is enough.
            RaisePropertyChanged(nameof(IsAllPenetration));
            RaisePropertyChanged(nameof(Show_PenetratedObjectData));
            RaisePropertyChanged(nameof(WSTB_Orientation));
            RaisePropertyChanged(nameof(WSTB_Profile));
            RaisePropertyChanged(nameof(WSTB_Material));
            RaisePropertyChanged(nameof(HaveAttachment));
            RaisePropertyChanged(nameof(IsAllBracket));
            RaisePropertyChanged(nameof(ShowConnAsTerminated));
            RaisePropertyChanged(nameof(ShowConnComplete));
            RaisePropertyChanged(nameof(ShowSlots));
            RaisePropertyChanged(nameof(Slot_WeldLegLength));
            RaisePropertyChanged(nameof(ShowSlotsDetails));
            RaisePropertyChanged(nameof(ShowBrackets));
            RaisePropertyChanged(nameof(Show_ConstructionType));
            RaisePropertyChanged(nameof(ShowConnectionLengths));
            RaisePropertyChanged(nameof(Show_FatigueDetail));
            RaisePropertyChanged(nameof(Bracket_Toe));
            RaisePropertyChanged(nameof(Bracket_BackingBracket));
            RaisePropertyChanged(nameof(Bracket_WeldLegLength));
            RaisePropertyChanged(nameof(ConLength_Dw));
            RaisePropertyChanged(nameof(ConLength_Dwc));
            RaisePropertyChanged(nameof(ConLength_Dw_BackBr));
            RaisePropertyChanged(nameof(ConLength_Dwc_BackBr));
            RaisePropertyChanged(nameof(GeoStressFactor_Ka_A));
            RaisePropertyChanged(nameof(GeoStressFactor_Kb_A));
            RaisePropertyChanged(nameof(GeoStressFactor_Ka_B));
            RaisePropertyChanged(nameof(GeoStressFactor_Kb_B));
        }

        private void RefreshSlotDetails()
        {
            // One slot template is used only when all connections share it; otherwise template is
            // null, D1 to D5 become blank and the slot type is treated as unknown.
            var templates = _connections.Select(s => s.CurrentSlotTemplate()).Distinct().ToList();
            var template = templates.Count == 1 ? templates[0] : null;

            #region slot details
            D1.RuleValue = template?.mD1.ToString() ?? string.Empty;
            D2.RuleValue = template?.mD2.ToString() ?? string.Empty;
            D3.RuleValue = template?.mD3.ToString() ?? string.Empty;
            D4.RuleValue = template?.mD4.ToString() ?? string.Empty;
            D5.RuleValue = template?.mD5.ToString() ?? string.Empty;

            // The lug thickness rule value starts from the first connection's current PSM
            // thickness and is cleared when any other connection's current lug thickness differs
            // from it.
            var thicknesses = _connections.First().CurrentValueD(Overrideables.PsmThickness);
            if (_connections.Skip(1).Any(cc => cc.CurrentValueD(Overrideables.LugThickness) != thicknesses))
                thicknesses = default(double?);
            LugThickness.RuleValue = thicknesses.HasValue ? thicknesses.Value.ToString() : string.Empty;

            // The lug material rule value is the name of the first connection's current PSM
            // material, or blank when any other connection's current PSM material differs.
            var material = _connections.First().CurrentValueI(Overrideables.PsmMaterial);
            if (_connections.Skip(1).Any(cc => cc.CurrentValueI(Overrideables.PsmMaterial) != material))
                material = null;
            LugMaterial.RuleValue = material.HasValue ? Materials.GetNameFromId(material.Value) : string.Empty;
            #endregion

            // An unknown type, from a mixed set or a missing template, makes UpdateSlotProp hide
            // all slot dimension, lug and weld leg entries.
            UpdateSlotProp(template?.SlotType ?? SlotTypes.Unknown);

            RaisePropertyChanged(nameof(ShowSlots));
            RaisePropertyChanged(nameof(ShowSlotsDetails));
            RaisePropertyChanged(nameof(D1));
            RaisePropertyChanged(nameof(D2));
            RaisePropertyChanged(nameof(D3));
            RaisePropertyChanged(nameof(D4));
            RaisePropertyChanged(nameof(D5));
            RaisePropertyChanged(nameof(LugThickness));
            RaisePropertyChanged(nameof(LugMaterial));
            RaisePropertyChanged(nameof(IsAllPenetration));
        }

        private Task CalcRuleValuesAsync()
        {
            // Runs CalcRuleValues as a separate task created by Task.Factory.StartNew; the callers
            // in this class do not await the returned task.
            return Task.Factory.StartNew(() => CalcRuleValues());
        }
        /// <summary>
        /// Creates all rule values, previews etc. that must be completed later.
        /// </summary>
        private void CalcRuleValues()
        {
            // Only the first connection is evaluated, and its results are shown for the whole set.
            var conn = _connections.FirstOrDefault();

            // Temporary solution until we have a CsisUnknownStiffenerConnection object
            if (conn?.ParentStiffener != null) //this is not a valid endtype (a "general connection") as Csis does not understand those. This occurs for connections against inner bulkheads. Default connection values should be good enough.
            {
                // Any failure during conversion or calculation is swallowed, which leaves the
                // previous rule values in place.
                try
                {
                    // The same temporary connection container is passed to ToCEndConnection here
                    // and to GetEndConnection below.
                    TemporaryCsisConnections csisConnections = new TemporaryCsisConnections();
                    var csis = EndConnectionConverter.ToCEndConnection(conn, csisConnections);

                    // Orientation picks the side. Forward takes the Fwd depth and welded length
                    // for the web stiffener or tripping bracket and the Aft pair for the backing
                    // bracket; aft orientation takes the reverse. The "0" format rounds each value
                    // to a whole number.
                    bool ecIsForwardOrientation = EndConnectionConverter.IsEcForwardOrientation(conn);
                    if (csis != null)
                    {
                        var ws = ServiceContainer.Current.Resolve<IWorkspaceService>();
                        // Rule values are computed only while a workspace is open.
                        if (ws?.CurrentWorkspace != null)
                        {
                            //WSTB connection length is simply a value, thus do not need to be recalculated.
                            ConLength_Dw.RuleValue = (ecIsForwardOrientation ? csis.GetdwFwd() : csis.GetdwAft()).ToString("0");
                            ConLength_Dwc.RuleValue = (ecIsForwardOrientation ? csis.GetdwcFwd() : csis.GetdwcAft()).ToString("0");

                            ConLength_Dw_BackBr.RuleValue = (!ecIsForwardOrientation ? csis.GetdwFwd() : csis.GetdwAft()).ToString("0");
                            ConLength_Dwc_BackBr.RuleValue = (!ecIsForwardOrientation ? csis.GetdwcFwd() : csis.GetdwcAft()).ToString("0");

                            // The calculator writes the Ka/Kb pairs onto the end connection; pair
                            // 1 feeds the A entries and pair 2 the B entries, each shown with two
                            // decimals, so 1.234 becomes 1.23.
                            var endcon = EndConnectionConverter.GetEndConnection(csis.mId, -1, conn.ParentStiffener, csisConnections);
                            EndConRuleCalculator calculator = new EndConRuleCalculator();
                            calculator.SetRule_FatigueStressConsentrationFactorsKaKb(endcon);
                            GeoStressFactor_Ka_A.RuleValue = endcon.Ka_1.ToString("0.00");
                            GeoStressFactor_Kb_A.RuleValue = endcon.Kb_1.ToString("0.00");
                            GeoStressFactor_Ka_B.RuleValue = endcon.Ka_2.ToString("0.00");
                            GeoStressFactor_Kb_B.RuleValue = endcon.Kb_2.ToString("0.00");
                        }
                    }
                }
                catch
                {
                    //Ignored
                }
            }

        }

        /// <summary>
        /// Sets which slot entries are visible and what D1 to D5 mean for the given slot template
        /// type. ID1, ID2, ID7 and ID8 show only D1 and D2. ID5 shows D1 and D2 with the lug
        /// entries, and ID6 adds D3. ID3 shows D1 to D4 with the lug entries, and ID4 shows all
        /// five with the lug entries.
        /// </summary>
        private void UpdateSlotProp(SlotTypes typ)
        {
            // Both weld leg visibilities are set first and are hidden again only in the final
            // branch, for types without a layout; the bracket weld leg depends on HaveAttachment
            // from the last RefreshAll.
            Slot_WeldLegLength.Visible = true;
            Bracket_WeldLegLength.Visible = HaveAttachment;

            if (typ == SlotTypes.ID1)
            {
                D1.Visible = true;
                D2.Visible = true;
                D3.Visible = false;
                D4.Visible = false;
                D5.Visible = false;
                LugThickness.Visible = false;
                LugMaterial.Visible = false;

                // For ID1, D1 and D2 carry the bottom and top radius texts; the hidden D3 to D5
                // get empty descriptions so that texts from a previous type do not remain.
                D1.RuleValueDescription = TextResources.EndConTexts.Slot_mRBot;
                D1.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mRBot;
                D2.RuleValueDescription = TextResources.EndConTexts.Slot_mRTop;
                D2.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mRTop;
                D3.RuleValueDescription = D3.UserValueDescription = D4.RuleValueDescription = D4.UserValueDescription = D5.RuleValueDescription = D5.UserValueDescription = string.Empty;
            }
            else if (typ == SlotTypes.ID2)
            {
                D1.Visible = true;
                D2.Visible = true;
                D3.Visible = false;
                D4.Visible = false;
                D5.Visible = false;
                LugThickness.Visible = false;
                LugMaterial.Visible = false;

                D1.RuleValueDescription = TextResources.EndConTexts.Slot_mRBot;
                D1.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mRBot;
                D2.RuleValueDescription = TextResources.EndConTexts.Slot_mRTop;
                // ID2 differs from ID1 only in the user description of D2, which uses the
                // asymmetric top radius text.
                D2.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mRTopAsym;
                D3.RuleValueDescription = D3.UserValueDescription = D4.RuleValueDescription = D4.UserValueDescription = D5.RuleValueDescription = D5.UserValueDescription = string.Empty;
            }
            else if (typ == SlotTypes.ID3)
            {
                D1.Visible = true;
                D2.Visible = true;
                D3.Visible = true;
                D4.Visible = true;
                // ID3 keeps D5 hidden but still assigns its descriptions.
                D5.Visible = false;
                LugThickness.Visible = true;
                LugMaterial.Visible = true;

                D1.RuleValueDescription = TextResources.EndConTexts.Slot_mRBot;
                D1.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mRBot;
                D2.RuleValueDescription = TextResources.EndConTexts.Slot_mRTop;
                D2.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mRTop;
                D3.RuleValueDescription = TextResources.EndConTexts.Slot_mPos2HBot;
                D3.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mPos2HBot;
                D4.RuleValueDescription = TextResources.EndConTexts.Slot_mPos2HTop;
                D4.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mPos2HTop;
                D5.RuleValueDescription = TextResources.EndConTexts.Slot_mWidthCollarPlateMinusFlange;
                D5.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mWidthCollarPlateMinusFlange;
            }
            else if (typ == SlotTypes.ID4)
            {
                D1.Visible = true;
                D2.Visible = true;
                D3.Visible = true;
                D4.Visible = true;
                D5.Visible = true;
                LugThickness.Visible = true;
                LugMaterial.Visible = true;

                D1.RuleValueDescription = TextResources.EndConTexts.Slot_mRBot;
                D1.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mRBot;
                D2.RuleValueDescription = TextResources.EndConTexts.Slot_mRTopAsym;
                D2.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mRTopAsym;
                D3.RuleValueDescription = TextResources.EndConTexts.Slot_mPos2HBot;
                D3.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mPos2HBot;
                D4.RuleValueDescription = TextResources.EndConTexts.Slot_mPos2HTopAsym;
                D4.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mPos2HTopAsym;
                D5.RuleValueDescription = TextResources.EndConTexts.Slot_mWidthCollarPlateMinusFlange;
                D5.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mWidthCollarPlateMinusFlange;
            }
            else if (typ == SlotTypes.ID5)
            {
                D1.Visible = true;
                D2.Visible = true;
                D3.Visible = false;
                D4.Visible = false;
                D5.Visible = false;
                LugThickness.Visible = true;
                LugMaterial.Visible = true;

                // ID5 and ID6 use D1 and D2 for the position texts instead of radii, so the
                // meaning of a D entry depends on the slot type.
                D1.RuleValueDescription = TextResources.EndConTexts.Slot_mPos2HBot;
                D1.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mPos2HBot;
                D2.RuleValueDescription = TextResources.EndConTexts.Slot_mPos2HTop;
                D2.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mPos2HTop;
                D3.RuleValueDescription = D3.UserValueDescription = D4.RuleValueDescription = D4.UserValueDescription = D5.RuleValueDescription = D5.UserValueDescription = string.Empty;
            }
            else if (typ == SlotTypes.ID6)
            {
                D1.Visible = true;
                D2.Visible = true;
                D3.Visible = true;
                D4.Visible = false;
                D5.Visible = false;
                LugThickness.Visible = true;
                LugMaterial.Visible = true;

                D1.RuleValueDescription = TextResources.EndConTexts.Slot_mPos2HBot;
                D1.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mPos2HBot;
                D2.RuleValueDescription = TextResources.EndConTexts.Slot_mPos2HTopAsym;
                D2.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mPos2HTopAsym;
                D3.RuleValueDescription = TextResources.EndConTexts.Slot_mWidthCollarPlateMinusFlange;
                D3.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mWidthCollarPlateMinusFlange;
                D4.RuleValueDescription = D4.UserValueDescription = D5.RuleValueDescription = D5.UserValueDescription = string.Empty;
            }
            else if (typ == SlotTypes.ID7)
            {
                D1.Visible = true;
                D2.Visible = true;
                D3.Visible = false;
                D4.Visible = false;
                D5.Visible = false;
                LugThickness.Visible = false;
                LugMaterial.Visible = false;

                D1.RuleValueDescription = TextResources.EndConTexts.Slot_mRBot;
                D1.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mRBot;
                D2.RuleValueDescription = TextResources.EndConTexts.Slot_mRTop;
                D2.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mRTop;
                D3.RuleValueDescription = D3.UserValueDescription = D4.RuleValueDescription = D4.UserValueDescription = D5.RuleValueDescription = D5.UserValueDescription = string.Empty;
            }
            else if (typ == SlotTypes.ID8)
            {
                D1.Visible = true;
                D2.Visible = true;
                D3.Visible = false;
                D4.Visible = false;
                D5.Visible = false;
                LugThickness.Visible = false;
                LugMaterial.Visible = false;

                D1.RuleValueDescription = TextResources.EndConTexts.Slot_mRBot;
                D1.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mRBot;
                D2.RuleValueDescription = TextResources.EndConTexts.Slot_mRTopAsym;
                D2.UserValueDescription = "User override of " + TextResources.EndConTexts.Slot_mRTopAsym;
                D3.RuleValueDescription = D3.UserValueDescription = D4.RuleValueDescription = D4.UserValueDescription = D5.RuleValueDescription = D5.UserValueDescription = string.Empty;
            }
            else
            {
                // Unknown or unlisted types hide every slot entry and both weld legs; the
                // descriptions are left as they were.
                D1.Visible = false;
                D2.Visible = false;
                D3.Visible = false;
                D4.Visible = false;
                D5.Visible = false;
                LugThickness.Visible = false;
                LugMaterial.Visible = false;
                Slot_WeldLegLength.Visible = false;
                Bracket_WeldLegLength.Visible = false;
            }
        }
        #endregion


        /// <summary>
        /// The first visible connection, which is the reference for all merged values and the only
        /// one used in CalcRuleValues.
        /// </summary>
        internal StiffenerConnectionConcept MasterStiffenerConnectionConcept { get => _connections.FirstOrDefault(); }


        /// <summary>
        /// One or the dash to show "multivariants" is set in some fields
        /// </summary>

        public string DisplayName { get; set; }
        /// <summary>
        /// Merged text values, which show a dash when the connections differ; RefreshAll sets them.
        /// </summary>
        public string Continuity { get; private set; }
        public string IsPenetration { get; private set; }
        public string PsmPermeability { get; private set; }

        public bool IsAllPenetration { get; private set; }
        public bool IsAllBracket {get; private set;}
        /// <summary>
        /// True when every connection was hidden at construction, in which case the entry
        /// properties are null.
        /// </summary>
        public bool IsEmpty => !_connections.Any();
        public bool ShowConnAsTerminated { get; private set; }
        public bool ShowConnComplete { get; private set; }


        public bool HaveAttachment { get; private set; }

        #region Visibilities
        /// <summary>
        /// These flags are computed from the connections on each read, so RefreshAll only needs to
        /// raise change notifications for them.
        /// </summary>
        public bool ShowSlots => _connections.Any(x => x.IsPenetration);
        public bool ShowSlotsDetails => _connections.Any(x => x.CurrentPrimarySlotType() > PrimarySlotTypes.None);
        public bool ShowBrackets => _connections.Any(x => x.IsPenetration || x.IsTerminated);

        /// <summary>
        /// Connection lengths are shown only with an attachment and only when no connection in the
        /// set is terminated.
        /// </summary>
        public bool ShowConnectionLengths
        {
            get
            {
                if (!HaveAttachment) return false;
                return _connections.All(x => !x.IsTerminated);
            }
        }
       

        /// <summary>
        /// Fatigue factors are shown when at least one connection belongs to a longitudinal
        /// stiffener and is not terminated.
        /// </summary>
        public bool Show_FatigueDetail => _connections.Any(s => s.ParentStiffener?.IsLongitudinal == true && !s.IsTerminated);

        /// <summary>
        /// Construction type is shown only when every connection has a web stiffener attachment and
        /// none is terminated.
        /// </summary>
        public bool Show_ConstructionType => _connections.All(c => c.CurrentStiffenerAttachment() == StiffenerAttachmentTypes.WebStiff && !c.IsTerminated);

        /// <summary>
        /// Reads ParentVM, so the parent must be assigned before this property is read.
        /// </summary>
        public bool Show_PenetratedObjectData { get => !ParentVM.IsOnCrossSection_Gen2; }
        #endregion

        #region properties with user/rule bindings
        public RuleAndOverrideValueEntry<Overrideables> PsmWebAngle { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> PsmThickness { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> PsmMaterial { get; private set; }

        //Welded connection

        public RuleAndOverrideValueEntry<Overrideables> StiffenerAttachment { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> WSTB_Orientation { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> WSTB_Profile { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> WSTB_Material { get; private set; }

        // Slots
        public RuleAndOverrideValueEntry<Overrideables> SlotType { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> D1 { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> D2 { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> D3 { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> D4 { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> D5 { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> LugThickness { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> LugMaterial { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> Slot_WeldLegLength { get; private set; }

        // Brackets
        public RuleAndOverrideValueEntry<Overrideables> Bracket_Toe { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> Bracket_BackingBracket { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> Bracket_WeldLegLength { get; private set; }

        public RuleAndOverrideValueEntry<Overrideables> ConstructionType { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> ConLength_Dw { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> ConLength_Dwc { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> ConLength_Dw_BackBr { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> ConLength_Dwc_BackBr { get; private set; }

        //Fatigue
        public RuleAndOverrideValueEntry<Overrideables> GeoStressFactor_Ka_A { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> GeoStressFactor_Kb_A { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> GeoStressFactor_Ka_B { get; private set; }
        public RuleAndOverrideValueEntry<Overrideables> GeoStressFactor_Kb_B { get; private set; }

        #endregion
        #region PropertyUpdate
        /// <summary>
        /// Refreshes all values on a task started by Task.Run instead of on the calling thread.
        /// </summary>
        internal Task UpdateAsync()
        {
            return Task.Run(() =>
            {
                if (_connections != null)
                    RefreshAll();
            });
        }

        private bool _selected = false;
        public bool Selected
        {
            get => _selected;
            set
            {
                // A selection change calls the parameterless RaisePropertyChanged below, which
                // runs a full RefreshAll and re-notifies every entry.
                _selected = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// Full refresh: recomputes the rule values with RefreshAll, then tells each entry to
        /// re-read its user value so that both sides in the grid are current. Returns at once for
        /// an empty set, whose entries are null.
        /// </summary>
        public void RaisePropertyChanged()
        {
            if (!_connections.Any())
                return;

            RefreshAll();
            RaisePropertyChanged(nameof(PsmThickness));
            RaisePropertyChanged(nameof(PsmMaterial));
            // These signals what needs to be updated in the property grid
            PsmWebAngle.RaiseUserExpressionChanged();
            PsmThickness.RaiseUserExpressionChanged();
            PsmMaterial.RaiseUserExpressionChanged();

            SlotType.RaiseUserExpressionChanged();
            Slot_WeldLegLength.RaiseUserExpressionChanged();
            D1.RaiseUserExpressionChanged();
            D2.RaiseUserExpressionChanged();
            D3.RaiseUserExpressionChanged();
            D4.RaiseUserExpressionChanged();
            D5.RaiseUserExpressionChanged();
            LugThickness.RaiseUserExpressionChanged();
            LugMaterial.RaiseUserExpressionChanged();
            ConstructionType.RaiseUserExpressionChanged();

            StiffenerAttachment.RaiseUserExpressionChanged();
            WSTB_Orientation.RaiseUserExpressionChanged();
            WSTB_Profile.RaiseUserExpressionChanged();
            WSTB_Material.RaiseUserExpressionChanged();
            Bracket_Toe.RaiseUserExpressionChanged();
            Bracket_BackingBracket.RaiseUserExpressionChanged();
            Bracket_WeldLegLength.RaiseUserExpressionChanged();
            ConLength_Dw.RaiseUserExpressionChanged();
            ConLength_Dwc.RaiseUserExpressionChanged();
            ConLength_Dw_BackBr.RaiseUserExpressionChanged();
            ConLength_Dwc_BackBr.RaiseUserExpressionChanged();
            GeoStressFactor_Ka_A.RaiseUserExpressionChanged();
            GeoStressFactor_Kb_A.RaiseUserExpressionChanged();
            GeoStressFactor_Ka_B.RaiseUserExpressionChanged();
            GeoStressFactor_Kb_B.RaiseUserExpressionChanged();
        }


      

        #endregion

        #region user override handling
        /// <summary>
        /// Get the user modified value of the provided type, or "-" if multiple values
        /// </summary>
        public string GetUserValue(Overrideables propertyType)
        {
            // Take first as "-" when it is different from the other ones.
            string val = _connections.First().GetUserOverride(propertyType);
            // Example: overrides 12, 12 and null give the dash; 12, 12, 12 give "12"; no overrides
            // on any connection give null.
            if (_connections.Skip(1).Any(x => x.GetUserOverride(propertyType) != val))
                return TXT_MultiVariants;

            return val;
        }

        /// <summary>
        /// Sets the provided value as user override for all connections for the provided type.
        /// </summary>
        /// <remarks>Undo-supported function</remarks>
        public void SetUserValue(Overrideables propertyType, string value)
        {
            // The transaction opens before journaling is suspended, and the finally block resumes
            // journaling and resets the cursor on every exit. That covers the early returns after
            // the picker dialogs, which end or cancel the transaction themselves.
            _undoRedoService.BeginUndoTransaction();
            NauticusHullUndoRedoService.BeginIntermediateJournalingSuspend();
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                switch (propertyType)
                {
                    // Changing the attachment type first clears the overrides that depend on it on
                    // every connection, because each attachment type has its own defaults for
                    // profile, material, brackets, weld leg and construction type.
                    case Overrideables.StiffenerAttachment:
                        //reset, because the different attachment types have differnt default values for attributes
                        foreach (var c in _connections)
                        {
                            c.User_WSTBProfile = null;
                            c.User_WSTBMaterial = null;
                            c.User_Bracket_Toe = null;
                            c.User_Bracket_Backing = null;
                            c.User_Bracket_WeldLegLength = null;
                            c.User_ConstructionType = null;
                        }
                        ClearUserValues_ToeBrackets();
                        ClearUserValues_BackingBrackets();
                        break;
                    case Overrideables.WebStifTripBr_Profile:
                        #region add new profile
                        // The "Get more profiles..." key from the choice list opens a picker
                        // instead of being stored. Web stiffener or terminated sets get the
                        // stiffener profile picker, all-tripping-bracket sets get the bracket
                        // dialog for tripping brackets, and a mixed set gets null, which cancels.
                        if (value == "Get more profiles...")
                        {
                            var oldValue = WSTB_Profile.UserValueExpression;
                            Mouse.OverrideCursor = null;

                            if (_connections.All(
                                    s => s.CurrentStiffenerAttachment() == StiffenerAttachmentTypes.WebStiff || s.IsTerminated))
                            {
                            	var newEntry = StiffenerProfileUtils.GetNewProfile();
								value = newEntry;
                            }
                            else if (_connections.All(s => s.CurrentStiffenerAttachment() == StiffenerAttachmentTypes.TripBracket))
                            {
                                value = GetNewBracket(StiffenerAttachmentTypes.TripBracket, BracketTypes.TrippingBracket);
                            }
                            else
                            {
                                value = null;
                            }

                            // A full refresh is queued at idle priority whatever the outcome, so
                            // the choice lists are rebuilt after the picker closes.
                            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => RefreshAll()), DispatcherPriority.ApplicationIdle);

                            // Picking the value that is already set ends the transaction without a
                            // change; null or the "_Cancel_" result of GetNewBracket cancels it.
                            if (value == oldValue)
                            {
                                _undoRedoService?.EndUndoTransaction();
                                return;
                            }
                            else if (value == null || value == "_Cancel_")
                            {
                                _undoRedoService?.CancelUndoTransaction();
                                return;
                            }
                        }
                        #endregion
                        #region clear user values
                        // A new profile clears the material, toe, backing and weld leg overrides,
                        // while orientation and construction type keep theirs.
                        foreach (var c in _connections)
                        {
                            c.User_WSTBMaterial = null;
                            c.User_Bracket_Toe = null;
                            c.User_Bracket_Backing = null;
                            c.User_Bracket_WeldLegLength = null;
                        }
                        ClearUserValues_ToeBrackets();
                        ClearUserValues_BackingBrackets();
                        #endregion
                        break;
                    case Overrideables.Bracket_Toe:
                        #region Add new brackets
                        // Same picker flow as for profiles, but the bracket dialog opens on toe
                        // brackets for web stiffener or tripping bracket sets; a mixed set
                        // cancels.
                        if (value == "Get more profiles...")
                        {
                            var oldValue = Bracket_Toe.UserValueExpression;
                            Mouse.OverrideCursor = null;

                            if (_connections.All(
                                    s => s.CurrentStiffenerAttachment() == StiffenerAttachmentTypes.WebStiff ||
                                         s.IsTerminated))
                            {
                                value = GetNewBracket(StiffenerAttachmentTypes.WebStiff, BracketTypes.StiffenerToe);
                            }
                            else if (_connections.All(s =>
                                            s.CurrentStiffenerAttachment() == StiffenerAttachmentTypes.TripBracket))
                            {
                                value = GetNewBracket(StiffenerAttachmentTypes.TripBracket, BracketTypes.StiffenerToe);
                            }
                            else
                            {
                                value = null;
                            }

                            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => RefreshAll()), DispatcherPriority.ApplicationIdle);

                            if (value == oldValue)
                            {
                                _undoRedoService?.EndUndoTransaction();
                                return;
                            }
                            else if (value == null || value == "_Cancel_")
                            {
                                _undoRedoService?.CancelUndoTransaction();
                                return;
                            }
                        }
                        #endregion
                        ClearUserValues_ToeBrackets();
                        break;
                    case Overrideables.Bracket_Backing:
                        #region Add new brackets
                        // Backing brackets use one dialog setup, whatever the attachment type.
                        if (value == "Get more profiles...")
                        {
                            var oldValue = Bracket_BackingBracket.UserValueExpression;
                            Mouse.OverrideCursor = null;

                            value = GetNewBracket(StiffenerAttachmentTypes.BackingBracket, BracketTypes.StiffenerToe);

                            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => RefreshAll()), DispatcherPriority.ApplicationIdle);

                            if (value == oldValue)
                            {
                                _undoRedoService?.EndUndoTransaction();
                                return;
                            }
                            else if (value == null || value == "_Cancel_")
                            {
                                _undoRedoService?.CancelUndoTransaction();
                                return;
                            }
                        }
                        #endregion
                        ClearUserValues_BackingBrackets();
                        break;
                    // A new slot type clears the slot dimension and lug overrides so that they
                    // fall back to the rule values of the new template.
                    case Overrideables.SlotType:
                        ClearUserValues_Slots();
                        break;
                    case Overrideables.WebStifTripBr_Orientation:
                    case Overrideables.WebStifTripBr_Material:
                    default:
                        break;
                }


                // The value is written to every connection, so an edit across a multi-selection
                // gives them all the same override.
                foreach (var cc in _connections)
                    SetUserValue(cc, propertyType, value);

                _undoRedoService?.EndUndoTransaction();
            }
            catch (Exception e)
            {
                // Any exception, including the ArgumentOutOfRangeException thrown for
                // Overrideables.Undefined, is logged to the console and cancels the undo
                // transaction.
                Console.WriteLine("Input failed: " + e.Message);
                _undoRedoService?.CancelUndoTransaction();
            }
            finally
            {
                NauticusHullUndoRedoService.EndIntermediateJournalingSuspend();
                Mouse.OverrideCursor = null;
            }

            // The second phase runs after the transaction has closed: it refreshes entries,
            // updates spans and previews and publishes the change, and its failures are only
            // logged.
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Attachment, PSM material and profile changes need a full refresh; slot type,
                // bracket and PSM thickness changes need only the slot details and a new rule
                // calculation. Both paths raise CategoryAffected, and other types take neither
                // path.
                if (propertyType is Overrideables.StiffenerAttachment or Overrideables.PsmMaterial or Overrideables.WebStifTripBr_Profile)
                {
                    RefreshAll();
                    RefreshConnectionProperties();
                }
                else if (propertyType is Overrideables.SlotType or Overrideables.StiffenerAttachment or Overrideables.Bracket_Toe or Overrideables.Bracket_Backing or Overrideables.PsmThickness)
                {
                    RefreshSlotDetails();
                    RefreshConnectionProperties();
                    CalcRuleValuesAsync();
                }

                if (ParentVM != null)
                {
                    // Overrides that can change the connection geometry update the effective spans
                    // on both sides of every connection in the parent view model.
                    if (propertyType is Overrideables.StiffenerAttachment or Overrideables.WebStifTripBr_Profile or Overrideables.Bracket_Toe or Overrideables.Bracket_Backing or Overrideables.WebStifTripBr_Orientation or Overrideables.ConstructionType)
                    {
                        foreach (var c in _connections)
                        {
                            ParentVM.UpdateEffectiveSpans(c.SpanBehind);
                            ParentVM.UpdateEffectiveSpans(c.SpanFront);
                        }
                    }
                }
                // Previews are redrawn, and a model-changed message is published with the flag
                // false.
                UpdatePreviewGraphics();
                PublishModelModified(false);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Update of stiffener connection property '{propertyType}' failed: " + ex.Message);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Raised by RefreshConnectionProperties after overrides that can change which property
        /// categories apply; HideCategory gives the answer per category name.
        /// </summary>
        public event EventHandler CategoryAffected;
        private void RefreshConnectionProperties()
        {
            CategoryAffected?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Redraws each preview; SetUserValue calls this after each override it applies.
        /// </summary>
        public void UpdatePreviewGraphics()
        {
            foreach (var p in Previews)
                p.UpdateGraphics(0.9);
        }

        /// <summary>
        /// Opens a modal bracket picker filtered by attachment and bracket type and returns the
        /// IdStr of the chosen template, or "_Cancel_" when the dialog is cancelled or nothing is
        /// selected. Example: TripBracket with TrippingBracket shows the tripping brackets, while
        /// TripBracket with StiffenerToe shows the tripping details.
        /// </summary>
        private string GetNewBracket(StiffenerAttachmentTypes attType, BracketTypes brType)
        {
            var workspace = GALDALOR.Commons.Plugin.Model.PluginWorkspace.CurrentInstance();
            // Editing is possible when ship data and libraries are not shared, or when the shared
            // ship data is checked out to the current user.
            var isUnlocked = !workspace.UseSharedShipDataAndLibraries || workspace.IsCheckedOutToCurrentUser(_sd, out _);
            BracketsViewModel bracketsViewModel = new BracketsViewModel
            {
                ShowBackingBrackets = attType == StiffenerAttachmentTypes.BackingBracket,
                ShowTrippingBrackets = attType == StiffenerAttachmentTypes.TripBracket && brType == BracketTypes.TrippingBracket,
                ShowTrippingDetails = attType == StiffenerAttachmentTypes.TripBracket && brType != BracketTypes.TrippingBracket,
                ShowWebStiffBrackets = attType == StiffenerAttachmentTypes.WebStiff,

                Brackets = _sd.BracketTemplates,
            };
            var bracketView = new BracketsView
            {
                DataContext = bracketsViewModel,
            };

            Thickness margin = new Thickness(0, 3, 10, 5);
            Window win = new Window
            {
                WindowStyle = WindowStyle.ToolWindow,
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                SizeToContent = SizeToContent.WidthAndHeight,
                Height = 600,
            };
            win.Owner = Application.Current.MainWindow;
            var okCancelPanel = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Right,
                Orientation = Orientation.Horizontal,
            };
            DockPanel panel = new DockPanel();
            // The button row is docked at the bottom, and bracketView, added last, fills the rest
            // of the dock panel.
            DockPanel.SetDock(okCancelPanel, Dock.Bottom);

            var btnCancel = new Button
            {
                Content = "Cancel",
                IsCancel = true,
                Width = 100,
                Margin = margin,
            };
            btnCancel.Click += (c, e) =>
            {
                win.Close();
            };

            var btnOk = new Button
            {
                Content = "OK",
                Width = 100,
                Margin = margin,
            };

            // Setting DialogResult to true closes the modal window and makes ShowDialog return
            // true; the Cancel button closes it without a result, so ShowDialog does not return
            // true.
            btnOk.Click += (c, e) =>
            {
                win.DialogResult = true;
            };

            // When the shared data is locked, an unlock button is added before OK and Cancel, so
            // it sits leftmost in the right-aligned row.
            if (!isUnlocked)
            {
                var btnUnlock = new Button
                {
                    Content = "Unlock shared data",
                    Margin = margin,
                    ToolTip = "Unlock shared ship data to enable modification of end connections.",
                };
                btnUnlock.Click += (c, e) =>
                {
                    // Unlocking stops with a message when the workspace refuses or when the
                    // unlocked items do not include this ship data. On success the view becomes
                    // editable, the button is disabled and a checked-out message is published for
                    // the unlocked items.
                    if (!workspace.CanUnlockSharedShipData(out string reason))
                    {
                        MessageBox.Show(win, $"Can't edit end connections.\n{reason}", "Shared ship data");
                        return;
                    }
                    var sharedItems = workspace.UnlockSharedShipData();
                    if (!sharedItems.Contains(_sd))
                    {
                        MessageBox.Show(win, $"Could not unlock end connections.", "Shared ship data");
                        return;
                    }
                    bracketView.SetReadOnly(false);
                    btnUnlock.IsEnabled = false;
                    var aggregator = ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>();
                    aggregator.Publish(new MultiUserMessage { Action = EnumMultiUserAction.CheckedOut, ItemGroup = sharedItems });
                };
                okCancelPanel.Children.Add(btnUnlock);
            }
            
            panel.Children.Add(okCancelPanel);
            panel.Children.Add(bracketView);
            okCancelPanel.Children.Add(btnOk);
            okCancelPanel.Children.Add(btnCancel);
            win.Content = panel;

            // Blocks until the dialog closes.
            var result = win.ShowDialog();
            if (result == true)
            {
                var newval = bracketView.Selected?.IdStr;
                if (newval != null)
                    return newval;
            }
            return "_Cancel_";
        }

        /// <summary>
        /// Users can click the reset button next to a value to revert to default
        /// </summary>
        private void ClearUserValues_Slots()
        {
            // Removes each slot dimension and lug override from every connection in the set.
            foreach(var cc in _connections)
            {
                cc.User_D1 = null;
                cc.User_D2 = null;
                cc.User_D3 = null;
                cc.User_D4 = null;
                cc.User_D5 = null;
                cc.User_LugThickness = null;
                cc.User_LugMaterial = null;
            }
        }

        private void ClearUserValues_ToeBrackets()
        {
        }

        private void ClearUserValues_BackingBrackets()
        {
        }

        /// <summary>
        /// Writes one override to one connection. Lengths go through StringToDoubleLengthMm, enums
        /// through Enum.TryParse and material ids through int.TryParse; a failed parse clears the
        /// override.
        /// </summary>
        private void SetUserValue(StiffenerConnectionConcept conn, Overrideables propertyType, string value)
        {
            switch (propertyType)
            {
                case Overrideables.PsmThickness:
                    conn.User_PsmThickness = StringToDoubleLengthMm(value);
                    break;
                case Overrideables.PsmMaterial:
                    // A non-numeric material clears the override, while a number that is not a
                    // defined material id leaves the previous override unchanged.
                    if (int.TryParse(value, out var material_psm_p))
                    {
                        if (Materials.IsMaterialIdDefined(material_psm_p))
                            conn.User_PsmMaterial = material_psm_p;
                    }
                    else
                    {
                        conn.User_PsmMaterial = null;
                        return;
                    }
                    break;
                case Overrideables.PsmWebAngle:
                    conn.User_PsmWebAngle = StringToDoubleLengthMm(value);
                    break;

                //WeldedConnection
                case Overrideables.StiffenerAttachment:
                    // A valid attachment type also publishes a model change that asks the parent
                    // to update connection values, once for each connection in the set.
                    if (Enum.TryParse<StiffenerAttachmentTypes>(value, out var atp))
                    {   
                        conn.User_StiffenerAttachment = atp;
                        PublishModelModified(true);
                    }
                    else
                        conn.User_StiffenerAttachment = null;
                    break;

                case Overrideables.WebStifTripBr_Orientation:
                    if (Enum.TryParse<StiffenerAttachmentOrientatations>(value, out var atpo))
                        conn.User_WSTBOrientation = atpo;
                    else
                        conn.User_WSTBOrientation = null;
                    break;
                case Overrideables.WebStifTripBr_Profile:
                    // Profile, toe and backing overrides are stored as given, including null.
                    conn.User_WSTBProfile = value;
                    break;
                case Overrideables.WebStifTripBr_Material:
                    if (int.TryParse(value, out var material_wstb_p))
                    {
                        if (Materials.IsMaterialIdDefined(material_wstb_p))
                            conn.User_WSTBMaterial = material_wstb_p;
                    }
                    else
                    {
                        conn.User_WSTBMaterial = null;
                        return;
                    }
                    break;

                case Overrideables.SlotType:
                    if (Enum.TryParse<PrimarySlotTypes>(value, out var slotType))
                        conn.User_SlotType = slotType;
                    else
                        conn.User_SlotType = null;
                    break;
                case Overrideables.D1:
                    conn.User_D1 = StringToDoubleLengthMm(value);
                    break;
                case Overrideables.D2:
                    conn.User_D2 = StringToDoubleLengthMm(value);
                    break;
                case Overrideables.D3:
                    conn.User_D3 = StringToDoubleLengthMm(value);
                    break;
                case Overrideables.D4:
                    conn.User_D4 = StringToDoubleLengthMm(value);
                    break;
                case Overrideables.D5:
                    conn.User_D5 = StringToDoubleLengthMm(value);
                    break;
                case Overrideables.LugThickness:
                    conn.User_LugThickness = StringToDoubleLengthMm(value);
                    break;
                case Overrideables.LugMaterial:
                    if (int.TryParse(value, out var material_lug_p))
                    {
                        if (Materials.IsMaterialIdDefined(material_lug_p))
                            conn.User_LugMaterial = material_lug_p;
                    }
                    else
                    {
                        conn.User_LugMaterial = null;
                        return;
                    }
                    break;
                case Overrideables.Slot_WeldLegLength:
                        conn.User_Slot_WeldLegLength = StringToDoubleLengthMm(value);
                    break;
                case Overrideables.Bracket_Toe:
                    conn.User_Bracket_Toe = value;
                    break;
                case Overrideables.Bracket_Backing:
                    conn.User_Bracket_Backing = value;
                    break;
                case Overrideables.Bracket_WeldLegLength:
                    conn.User_Bracket_WeldLegLength = StringToDoubleLengthMm(value);
                    break;

                // Undefined throws; the public SetUserValue catches the exception and cancels the
                // transaction.
                case Overrideables.Undefined:
                    throw new ArgumentOutOfRangeException(nameof(propertyType));
                default:
                    #region general properties
                    // Some properties directly on the StifferConnectionConcept class
                    var prop = typeof(StiffenerConnectionConcept).GetProperty("User_" + propertyType.ToString());
                    if (prop != null)
                    {
                        if (prop.PropertyType == typeof(double?))
                        {
                            prop.SetValue(conn, StringToDoubleLengthMm(value));
                        }
                        else if (prop.PropertyType == typeof(int?) && int.TryParse(value, out var intVal))
                        {
                            prop.SetValue(conn, intVal);
                        }
                        else
                        {
                            prop.SetValue(conn, value);
                        }
                    }
                    else // General override
                    {
                        conn.SetUserOverride(propertyType, value);
                    }
                    #endregion
                    break;
            }
        }

        /// <summary>
        /// Parses a string value to a number (of type double?) without a unit, assuming it is in millimeter
        /// </summary>
        private static double? StringToDoubleLengthMm(string value)
        {
            // Examples: a blank string gives null, and "12.5" parses directly to 12.5 through
            // double.TryParse with the current culture; a string with a unit goes to
            // LengthParameter, and one that it cannot read gives null.
            if (string.IsNullOrWhiteSpace(value))
                return null;

            if (double.TryParse(value, out var val))
                return val;


            var vp = new LengthParameter(value);
            if (vp.HasErrors()) return null;
            return vp.ValueInMillimeter;
        }

        /// <summary>
        /// Announces to the hull plugin that the cross section needs to be updated. 
        /// Replacement for the old cross section specific data flow channel.
        /// </summary>
        /// <param name="updateConnectionsInParentVM">if true, update connection rule values in parent vm if it is available</param>
        private void PublishModelModified(bool updateConnectionsInParentVM)
        {
            var aggregator = ServiceContainer.Current?.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>();
            var info = new StiffenerConnectionVM_WorkspaceChangedDetails() { ShouldUpdateConnections = updateConnectionsInParentVM };

            // When the first connection lies in a cross section part, the change is published as a
            // property change of that part, and otherwise as a custom workspace change. Either way
            // the flag travels in the details object, and nothing is published when no event
            // aggregator is resolved.
            if (_connections?.FirstOrDefault()?.GetAncestor<ICrossSectionPart>() is { } csPart)
            {
                if (aggregator != null)
                {
                    var msg = new CrossSectionChanged(CrossSectionChangeAction.PartChanged, CrossSectionChangeMode.Property, csPart, info);
                    aggregator.Publish(msg);
                }
            }
            else
            {
                if (aggregator != null)
                {
                    var msg = new WorkspaceChanged(WorkspaceChangeAction.Changed, GALDALOR.Commons.Plugin.Model.PluginWorkspace.CurrentInstance(), EnumWorkspaceChangedItem.None, ChangeIncidents.Custom, info);
                    aggregator.Publish(msg);
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns true if the section with the given name should be hidden.
        /// </summary>
        internal bool HideCategory(string name)
        {   
            // Only these three category names map to visibility flags; every other category stays
            // shown.
            if (name == "Details for slot")
                return !ShowSlotsDetails;
            if (name == "Connection lengths")
                return !ShowConnectionLengths;
            if (name == "Geometrical stress concentration factors")
                return !Show_FatigueDetail;
            return false;
        }
    }
}
