/*
 * Lets the user pick one end connection layout from a gallery, optionally mirrored by a flip check
 * box, and hands a preset EndConnection to the view model supplied at construction. Selecting a
 * gallery item or toggling the flip box rebuilds a proposed name such as "EC4f" and parses the
 * matching EndConTypes value into _currentEndConnection. Pressing OK, double-clicking an image or
 * pressing Enter creates a new EndConnection, names it, fills its fields with fixed defaults
 * chosen per type in one large switch, passes it to UpdateFromEndConnection and closes the dialog
 * with a true result. Cancel and Escape close it with a false result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for EndConnectionsWizard.xaml
    /// </summary>
    public partial class EndConnectionsWizard
    {

        /// <summary>
        /// Type chosen by EndConnectionGallery_SelectedItemChanged and read by the switch in
        /// OkButton_Click. It only changes when the gallery selection or the flip box changes, and
        /// it holds EndConTypes.Unknown until a selection parses into a known type.
        /// </summary>
        EndConTypes _currentEndConnection;
        /// <summary>
        /// View model that receives the finished EndConnection through UpdateFromEndConnection. It
        /// stays null when the constructor was given null, and in that case OkButton_Click builds
        /// nothing and leaves the dialog open.
        /// </summary>
        TemplateEndConnectionViewModel _tmpEndConnectionViewModel;

        /// <summary>
        /// Value written to every length, radius, height, thickness and bracket dimension that the
        /// presets zero, so changing it shifts the starting value of all presets at once.
        /// </summary>
        private const double defaultDouble = 0.0;
        /// <summary>
        /// Integer given to every bracket and web stiffener material field in the presets; the
        /// dimension fields take defaultDouble instead.
        /// </summary>
        private const int defaultMaterial = 1;

        /// <summary>
        /// Builds the dialog for the given view model, centres it on its owner window and starts
        /// with no type chosen. With a null argument it returns before any XAML content is created
        /// and before the view model is stored.
        /// </summary>
        public EndConnectionsWizard(TemplateEndConnectionViewModel endConViewModel)
        {
            try
            {
                // Returning here skips InitializeComponent as well, so the window gets none of its
                // XAML controls and _tmpEndConnectionViewModel stays null, which later makes
                // OkButton_Click do nothing.
                if (endConViewModel == null)
                    return;
                // Must run before anything touches the named controls, because it creates
                // EndConnectionGallery, CheckBoxFlip, EndConnectionNameTextbox and OkButton from
                // the XAML.
                InitializeComponent();
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                // Until the gallery reports a selection the type stays Unknown, which has no case
                // in the OK switch and falls to its default branch.
                _currentEndConnection = EndConTypes.Unknown;
                _tmpEndConnectionViewModel = endConViewModel;
            }
            catch (Exception e)
            {
                // Any exception raised while loading the XAML or setting up the window is logged
                // with its message and swallowed, so the caller still receives a window object.
                GALDALOR.Commons.Plugin.Service.LogService.Error("Error on loading end connection wizard: " + e.Message, true);
            }

        }

        /// <summary>
        /// Lets the flip box re-derive the name and type from the current gallery selection, so
        /// checking it after choosing an item switches to the flipped type without reselecting.
        /// </summary>
        private void CheckBoxFlip_Checked(object sender, RoutedEventArgs e)
        {
            // Passing nulls works because the selection handler reads only the controls and never
            // its sender or event arguments.
            EndConnectionGallery_SelectedItemChanged(null, null);
        }

        /// <summary>
        /// Turns the gallery position and the flip box into a proposed name and an EndConTypes
        /// value. The item at zero-based index n maps to type ID(n+1), with an F suffix when
        /// flipped, so the order of the gallery items must match the numbering of the enum names.
        /// With no selection it only disables the OK button.
        /// </summary>
        private void EndConnectionGallery_SelectedItemChanged(object sender, ActiproSoftware.Windows.ObjectPropertyChangedRoutedEventArgs e)
        {
            // When nothing is selected IndexOf finds no match and returns -1, so adding one gives
            // 0; the first item gives 1, matching the one-based numbering of the enum names.
            var idx = EndConnectionGallery.Items.IndexOf(EndConnectionGallery.SelectedItem) + 1;
            // A value of 0 means no selection, which sends control to the branch that disables the
            // OK button and leaves the name and stored type as they were.
            if (idx > 0)
            {
                // Example: the fourth item (index 3) with the flip box checked gives idx 4 and
                // configName "4f"; unchecked it gives "4". A null IsChecked counts as unchecked
                // because of the comparison with true.
                string configName = idx.ToString() + (CheckBoxFlip.IsChecked == true ? "f" : "");
                // The proposed name uses the same suffix as the type, e.g. "EC4f"; OkButton_Click
                // later makes it unique before it is stored.
                EndConnectionNameTextbox.Text = "EC" + configName;
                // OK is enabled before the parse, so it stays enabled whether or not the parse
                // below succeeds.
                OkButton.IsEnabled = true;
                // The parse ignores case, so "ID4f" matches EndConTypes.ID4F and "ID4" matches
                // ID4. A gallery position with no matching enum name makes the parse fail.
                if (!Enum.TryParse<EndConTypes>("ID" + configName, true, out _currentEndConnection))
                {
                    // TryParse already writes the default value on failure; this replaces it with
                    // Unknown so the OK switch takes its default branch.
                    _currentEndConnection = EndConTypes.Unknown;
                    return;
                }
            }
            else
                OkButton.IsEnabled = false;
        }

        /// <summary>
        /// Builds a new EndConnection for the stored type, gives it a unique name from the text
        /// box, applies the preset values for that type and pushes it into the view model before
        /// closing with a true result. The double-click and Enter handlers call it directly with
        /// null arguments, which it never reads.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no view model, as after a null constructor argument, nothing is built and
                // DialogResult is not set, so the window stays open.
                if (_tmpEndConnectionViewModel != null)
                {
                    var endcon = new EndConnection();
                    // The type is assigned before the name is generated and before initialisation,
                    // so both calls below see the chosen type. Only ID31F and ID32F change it
                    // again afterwards.
                    endcon.EndConType = _currentEndConnection;
                    // The candidate is whatever the text box holds at this moment, normally the
                    // "EC" name proposed by the selection handler, and GetUniqueName turns it into
                    // the name that is actually used.
                    var newName = endcon.GetUniqueName(EndConnectionNameTextbox.Text);
                    // Every assignment in the switch below runs after this call, so for any field
                    // that both touch, the switch's value is the one passed to the view model.
                    endcon.SetmNameAndInit(newName);
                    // Each IDn case has a flipped IDnF twin. Every preset sets
                    // mDistStiffEdgeAndFaceEnd to 8.0 except ID31, ID32 and their twins, which set
                    // 0. The twins differ from their base type in the support stiffener number and
                    // by swapping the aft and forward bracket type values.
                    switch (_currentEndConnection)
                    {
                        #region 2) All new EndConTypes

                        //ID1
                        case EndConTypes.ID1:
                            // Baseline double-skin preset: double skin on, support stiffener 1, a
                            // toe with no scallop, heel and both bracket types 0, and every
                            // dimension 0.0 with material 1. Most later cases are variations of
                            // this block, so comparing a case with it shows what distinguishes
                            // that type.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            // Double skin is true for ID1 to ID12, ID25 to ID27 and ID31 to ID32,
                            // flipped or not, and false for ID13 to ID24 and ID28 to ID30.
                            endcon.mDoubleSkin = true;
                            // In each double-skin pair the unflipped type stores 1 here and its
                            // flipped twin stores 2. For ID1 and ID1F this is the only field whose
                            // value differs.
                            endcon.mSupportStiffener = 1;       //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            // Cases with a NoScallop toe do not assign mSoftToeHeight, while the
                            // Plain and ScallopAllRound cases do. For NoScallop types that field
                            // keeps the value it had after SetmNameAndInit.
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            // Heel type 0 here and 1 in ID2 is the only difference between the ID1
                            // and ID2 presets.
                            endcon.mHeelType = 0;           //Not selected
                            endcon.mBracketTypeAft = 0;     //Not selected
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;     //Not selected
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            // Material fields take defaultMaterial, the integer 1, while the
                            // lengths, radii, heights and thicknesses around them take
                            // defaultDouble.
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID1c
                        case EndConTypes.ID1F:

                            // Flipped twin of ID1, reached when the flip box is checked while the
                            // first gallery item is selected. Every assignment matches ID1 except
                            // support stiffener 2. Like all double-skin twins, it would also swap
                            // the bracket types if ID1 had any.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 2;       //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;           //Not selected
                            endcon.mBracketTypeAft = 0;     //Not selected
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;     //Not selected
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID2
                        case EndConTypes.ID2:
                            // ID1 with heel type 1: support stiffener 1, a toe with no scallop and
                            // no brackets on either side. It is chosen by the second gallery item
                            // with the flip box clear, because the handler builds "ID2" from index
                            // 1 plus one.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 1;       //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            // Heel type 1 appears only in ID2, ID4, ID6, ID14, ID18 and ID22 and
                            // their flipped twins; every other preset stores 0.
                            endcon.mHeelType = 1;       //Scallop
                            endcon.mBracketTypeAft = 0;     //Not selected
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;     //Not selected
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID2c
                        case EndConTypes.ID2F:
                            // Flipped twin of ID2. The heel scallop, toe type and the absence of
                            // brackets are unchanged, so the pair differs only in support
                            // stiffener 2 instead of 1.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 2;       //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 1;       //Scallop
                            endcon.mBracketTypeAft = 0;     //Not selected
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;     //Not selected
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID3
                        case EndConTypes.ID3:
                            // First preset with a Plain toe. Otherwise it matches ID1 (support 1,
                            // heel 0, no brackets), and it also zeroes mSoftToeHeight, which the
                            // NoScallop cases leave untouched.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 1;       //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            // The Plain toe is used by ID3, ID4, ID5, ID11, ID17 to ID20, ID26 and
                            // ID29, and by their twins.
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            // This field is assigned only where the toe type is Plain or
                            // ScallopAllRound.
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;           //Not selected
                            endcon.mBracketTypeAft = 0;     //Not selected
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;     //Not selected
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID3c
                        case EndConTypes.ID3F:
                            // Flipped twin of ID3: every assignment, including the Plain toe and
                            // the zeroed mSoftToeHeight, matches ID3 except support stiffener 2.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 2;       //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;           //Not selected
                            endcon.mBracketTypeAft = 0;     //Not selected
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;     //Not selected
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID4
                        case EndConTypes.ID4:
                            // Combines the Plain toe of ID3 with the heel scallop of ID2: support
                            // stiffener 1, heel type 1 and no bracket on either side.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 1;       //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 1;       //Scallop
                            endcon.mBracketTypeAft = 0;     //Not selected
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;     //Not selected
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID4c
                        case EndConTypes.ID4F:
                            // ID4 mirrored with support stiffener 2. ID4 has no brackets, so there
                            // are no bracket types to swap, and the heel scallop and Plain toe
                            // carry over unchanged.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 2;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 1;       //Scallop
                            endcon.mBracketTypeAft = 0;     //Not selected
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;     //Not selected
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID5
                        case EndConTypes.ID5:
                            // Plain-toe double-skin preset with a forward bracket of type 2 and no
                            // aft bracket. Because the forward side has a bracket, six forward
                            // fields are zeroed as well: heel height, heel radius, height, toe
                            // height, material and thickness.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 1;       //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;       //Not selected
                            endcon.mBracketTypeAft = 0;     //Not selected
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            // When a side's bracket type is not 0, the case also fills that side's
                            // mFwd or mAft bracket fields. When it is 0, those fields are not
                            // assigned and keep their initial values.
                            endcon.mBracketTypeFwd = 2;      // Tapered flange
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeightHeel = defaultDouble;
                            endcon.mFwdBracketRadiusHeel = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID5c
                        case EndConTypes.ID5F:
                            // Mirror of ID5: the type 2 bracket moves from the forward side to the
                            // aft side, so the six matching mAft fields are zeroed instead of the
                            // mFwd ones, and the forward type becomes 0. The support stiffener is
                            // 2, as in every double-skin twin.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 2;       //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;       //Not selected
                            // Aft type 2 here matches the forward type 2 of ID5; every flipped
                            // twin swaps its base type's aft and forward type values in this way.
                            endcon.mBracketTypeAft = 2;      // Tapered flange
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeightHeel = defaultDouble;
                            endcon.mAftBracketRadiusHeel = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 0;     //Not selected
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID6
                        case EndConTypes.ID6:
                            // Heel scallop plus an aft bracket of type 1 and no forward bracket,
                            // with a NoScallop toe. This aft bracket sets only four aft fields
                            // (height, toe height, material, thickness), not the heel height and
                            // radius that the type 2 cases also zero.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 1;       //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 1;        // Scallop
                            // Type 1 sits on the aft side in the unflipped ID6, ID7 and ID27 and
                            // on the forward side in their twins; in the other single-bracket
                            // pairs the unflipped type carries its bracket forward.
                            endcon.mBracketTypeAft = 1;         // Flat Bar
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 0;     //Not selected
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID6c
                        case EndConTypes.ID6F:
                            // Mirror of ID6: the type 1 bracket moves to the forward side with the
                            // same four fields, now under mFwd. The aft type becomes 0, the heel
                            // scallop stays, and the support stiffener becomes 2.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 2;       //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 1;        // Scallop
                            endcon.mBracketTypeAft = 0;         // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 1;     // flat bar
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID7
                        case EndConTypes.ID7:
                            // ID6 without the heel scallop: heel type 0, a type 1 aft bracket with
                            // four aft fields, no forward bracket and a NoScallop toe.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 1;       //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;       //Not selected
                            endcon.mBracketTypeAft = 1;         // Flat Bar
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 0;     //Not selected
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID7c
                        case EndConTypes.ID7F:
                            // ID7 mirrored: a type 1 forward bracket with four mFwd fields, aft
                            // type 0 and support stiffener 2. All other assignments match ID7.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 2;       //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;       //Not selected
                            endcon.mBracketTypeAft = 0;         // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 1;                 // flat bar
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;



                        //ID8
                        case EndConTypes.ID8:
                            // Type 1 brackets on both sides, no heel scallop and a NoScallop toe.
                            // The aft side sets four fields, while the forward side also sets heel
                            // radius and heel height, six in total.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 1;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 1;         // Flat Bar
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 1;         // Flat Bar
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketRadiusHeel = defaultDouble;
                            endcon.mFwdBracketHeightHeel = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID8c
                        case EndConTypes.ID8F:
                            // ID8 mirrored. Both bracket types stay 1 because swapping equal
                            // values changes nothing, but the six-field set now sits on the aft
                            // side and the four-field set on the forward side. The support
                            // stiffener is 2.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 2;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 1;         // Flat Bar
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketRadiusHeel = defaultDouble;
                            endcon.mAftBracketHeightHeel = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 1;         // Flat Bar
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID9
                        case EndConTypes.ID9:
                            // No aft bracket and a type 2 forward bracket with six forward fields,
                            // heel 0 and support 1. It differs from ID5 only in its NoScallop toe,
                            // so mSoftToeHeight is not assigned here.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 1;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 2;      // Tapered flange
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketHeightHeel = defaultDouble;
                            endcon.mFwdBracketRadiusHeel = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID9c
                        case EndConTypes.ID9F:
                            // Mirror of ID9: the type 2 bracket moves aft with its six aft fields,
                            // the forward type becomes 0 and the support stiffener becomes 2. The
                            // toe stays NoScallop.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 2;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 2;           // Tapered flange
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketRadiusHeel = defaultDouble;
                            endcon.mAftBracketHeightHeel = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID10
                        case EndConTypes.ID10:
                            // A type 1 forward bracket that sets six forward fields, heel radius
                            // and height included, with no aft bracket, a NoScallop toe and heel
                            // 0.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 1;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 1;         // Flat Bar
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketRadiusHeel = defaultDouble;
                            endcon.mFwdBracketHeightHeel = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID10c
                        case EndConTypes.ID10F:
                            // ID10 mirrored: a type 1 aft bracket with six aft fields, forward
                            // type 0 and support stiffener 2. All other assignments match ID10.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 2;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 1;           // Flat Bar
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketRadiusHeel = defaultDouble;
                            endcon.mAftBracketHeightHeel = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID11
                        case EndConTypes.ID11:
                            // ID10 with a Plain toe: the same type 1 forward bracket with six
                            // fields and no aft bracket. Because of the Plain toe, mSoftToeHeight
                            // is zeroed as well.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 1;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 1;         // Flat Bar
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketRadiusHeel = defaultDouble;
                            endcon.mFwdBracketHeightHeel = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID11c
                        case EndConTypes.ID11F:
                            // Mirror of ID11: the type 1 bracket with its six fields moves aft,
                            // the forward type becomes 0, the Plain toe stays and the support
                            // stiffener becomes 2.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 2;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 1;           // Flat Bar
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketRadiusHeel = defaultDouble;
                            endcon.mAftBracketHeightHeel = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID12
                        case EndConTypes.ID12:
                            // Brackets of different types on the two sides: type 1 aft with four
                            // fields and type 2 forward with six, a NoScallop toe and heel 0.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 1;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 1;         // Flat Bar
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 2;           // Tapered flange
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketRadiusHeel = defaultDouble;
                            endcon.mFwdBracketHeightHeel = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID12c
                        case EndConTypes.ID12F:
                            // Mirror of ID12: type 2 moves aft with six aft fields and type 1
                            // moves forward with four forward fields. The support stiffener
                            // becomes 2 and the toe and heel are unchanged.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 2;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 2;           // Tapered flange
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketRadiusHeel = defaultDouble;
                            endcon.mAftBracketHeightHeel = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 1;           // Flat Bar
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID13
                        case EndConTypes.ID13:
                            // First single-skin preset: double skin off and support stiffener 3,
                            // with a NoScallop toe, heel 0 and no brackets. The single-skin types
                            // ID13 to ID24 and ID28 to ID30 store 3 in this field when unflipped
                            // and 4 when flipped.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 3;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID13c
                        case EndConTypes.ID13F:
                            // Flipped twin of ID13: support stiffener 4, with the rest identical.
                            // Here mSuppStiffHeight is written as the literal 0, which equals
                            // defaultDouble, so the stored value matches ID13.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 4;           //None, Shared/Continous, Split with connection unit, Split with offset unit
                            endcon.mSuppStiffHeight = 0;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID14
                        case EndConTypes.ID14:
                            // Single-skin counterpart of ID2: double skin off, support 3, heel
                            // type 1, a NoScallop toe and neither bracket.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 3;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 1;        // Scallop
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID14c
                        case EndConTypes.ID14F:
                            // ID14 mirrored with support stiffener 4. Like ID13F it writes
                            // mSuppStiffHeight as the literal 0, the same value the other cases
                            // take from defaultDouble, and it keeps the heel scallop.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 4;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = 0;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 1;        // Scallop
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID15
                        case EndConTypes.ID15:
                            // Single-skin counterpart of ID10: a type 1 forward bracket with six
                            // forward fields, no aft bracket, a NoScallop toe and heel 0.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 3;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 1;           // Flat bar
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketRadiusHeel = defaultDouble;
                            endcon.mFwdBracketHeightHeel = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID15c
                        case EndConTypes.ID15F:
                            // Mirror of ID15: the type 1 bracket moves aft with six aft fields,
                            // the forward type becomes 0 and the support stiffener becomes 4.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 4;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 1;           // Flat bar
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketRadiusHeel = defaultDouble;
                            endcon.mAftBracketHeightHeel = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID16
                        case EndConTypes.ID16:
                            // Single-skin counterpart of ID9: a type 2 forward bracket with six
                            // forward fields, no aft bracket, a NoScallop toe, heel 0 and support
                            // 3.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 3;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 2;           // Tapered flange
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketRadiusHeel = defaultDouble;
                            endcon.mFwdBracketHeightHeel = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID16c
                        case EndConTypes.ID16F:
                            // Mirror of ID16: the type 2 bracket moves aft with its six aft
                            // fields, the forward type becomes 0 and the support stiffener becomes
                            // 4.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 4;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 2;           // Tapered flange
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketRadiusHeel = defaultDouble;
                            endcon.mAftBracketHeightHeel = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID17
                        case EndConTypes.ID17:
                            // Single-skin counterpart of ID3: a Plain toe with mSoftToeHeight
                            // zeroed, heel 0, support 3 and no brackets.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 3;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID17c
                        case EndConTypes.ID17F:
                            // ID17 mirrored: support stiffener 4 with every other assignment
                            // unchanged, since there are no bracket types to swap.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 4;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID18
                        case EndConTypes.ID18:
                            // Single-skin counterpart of ID4: a Plain toe with heel type 1,
                            // support 3 and no brackets.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 3;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 1;        // Scallop
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID18c
                        case EndConTypes.ID18F:
                            // Flipped twin of ID18: support stiffener 4, with the Plain toe and
                            // heel scallop kept and no brackets on either side.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 4;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 1;        // Scallop
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID19
                        case EndConTypes.ID19:
                            // Single-skin counterpart of ID5: a Plain toe and a type 2 forward
                            // bracket with six forward fields, no aft bracket, heel 0 and support
                            // 3.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 3;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 2;           // Tapered flange
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketRadiusHeel = defaultDouble;
                            endcon.mFwdBracketHeightHeel = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID19c
                        case EndConTypes.ID19F:
                            // Mirror of ID19: the type 2 bracket and its six fields move aft, the
                            // forward type becomes 0, the Plain toe stays and the support
                            // stiffener becomes 4.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 4;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 2;           // Tapered flange
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketRadiusHeel = defaultDouble;
                            endcon.mAftBracketHeightHeel = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID20
                        case EndConTypes.ID20:
                            // Single-skin counterpart of ID11: a Plain toe and a type 1 forward
                            // bracket with six forward fields, no aft bracket, heel 0 and support
                            // 3.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 3;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 1;           // Flat Bar
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketRadiusHeel = defaultDouble;
                            endcon.mFwdBracketHeightHeel = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID20c
                        case EndConTypes.ID20F:
                            // Mirror of ID20: the type 1 bracket moves aft with six aft fields,
                            // the forward type becomes 0 and the support stiffener becomes 4.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 4;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 1;           // Flat Bar
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketRadiusHeel = defaultDouble;
                            endcon.mAftBracketHeightHeel = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID21
                        case EndConTypes.ID21:
                            // First preset with a ScallopAllRound toe, a value used only by ID21
                            // to ID24, ID30 and their twins. Single skin, support 3, heel 0 and no
                            // brackets; mSoftToeHeight is zeroed as in the Plain cases.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 3;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.ScallopAllRound;      // All round scallop
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID21c
                        case EndConTypes.ID21F:
                            // Flipped twin of ID21: support stiffener 4 and otherwise the same
                            // ScallopAllRound toe with no brackets and heel 0.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 4;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.ScallopAllRound;      // All round scallop
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID22
                        case EndConTypes.ID22:
                            // ID21 with heel type 1: a ScallopAllRound toe, single skin, support 3
                            // and no brackets.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 3;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.ScallopAllRound;      // All round scallop
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 1;        // Scallop
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID22c
                        case EndConTypes.ID22F:
                            // Flipped twin of ID22: support stiffener 4, with the ScallopAllRound
                            // toe and heel type 1 kept.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 4;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.ScallopAllRound;      // All round scallop
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 1;        // Scallop
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID23
                        case EndConTypes.ID23:
                            // A ScallopAllRound toe with a type 2 forward bracket and its six
                            // forward fields, no aft bracket, heel 0, single skin and support 3.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 3;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.ScallopAllRound;      // All round scallop
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 2;           // Tapered flange
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketRadiusHeel = defaultDouble;
                            endcon.mFwdBracketHeightHeel = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID23c
                        case EndConTypes.ID23F:
                            // Mirror of ID23: the type 2 bracket moves aft with six aft fields,
                            // the forward type becomes 0 and the support stiffener becomes 4.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 4;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.ScallopAllRound;      // All round scallop
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 2;           // Tapered flange
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketRadiusHeel = defaultDouble;
                            endcon.mAftBracketHeightHeel = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID24
                        case EndConTypes.ID24:
                            // A ScallopAllRound toe with a type 1 forward bracket setting six
                            // forward fields, no aft bracket, heel 0 and support 3.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 3;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.ScallopAllRound;      // All round scallop
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 1;           // Flat Bar
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketRadiusHeel = defaultDouble;
                            endcon.mFwdBracketHeightHeel = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID24c
                        case EndConTypes.ID24F:
                            // Mirror of ID24: the type 1 bracket moves aft with six aft fields,
                            // the forward type becomes 0 and the support stiffener becomes 4.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 4;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.ScallopAllRound;      // All round scallop
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mBracketTypeAft = 1;           // Flat Bar
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketRadiusHeel = defaultDouble;
                            endcon.mAftBracketHeightHeel = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID25
                        case EndConTypes.ID25:
                            // ID1 with mCollarPlate set to true: double skin, support 1, a
                            // NoScallop toe, heel 0 and no brackets.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 1;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            // Only ID25 and the later presets assign mCollarPlate; every case
                            // before this one leaves it at the value it had after SetmNameAndInit.
                            endcon.mCollarPlate = true;
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID25c
                        case EndConTypes.ID25F:
                            // Flipped twin of ID25: support stiffener 2, with the collar plate,
                            // NoScallop toe and lack of brackets unchanged.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 2;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mCollarPlate = true;
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID26
                        case EndConTypes.ID26:
                            // ID3 with the collar plate set to true: a Plain toe with
                            // mSoftToeHeight zeroed, double skin, support 1, heel 0 and no
                            // brackets.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 1;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mCollarPlate = true;
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID26c
                        case EndConTypes.ID26F:
                            // Flipped twin of ID26: support stiffener 2, with the Plain toe and
                            // collar plate kept.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 2;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mCollarPlate = true;
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID27
                        case EndConTypes.ID27:
                            // ID7 with the collar plate set to true: a type 1 aft bracket with
                            // four aft fields, no forward bracket, heel 0 and a NoScallop toe.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 1;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mCollarPlate = true;
                            endcon.mBracketTypeAft = 1;           // Flat Bar
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mAftBracketHeight = defaultDouble;
                            endcon.mAftBracketHeightToe = defaultDouble;
                            endcon.mAftBracketMaterial = defaultMaterial;
                            endcon.mAftBracketThickness = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID27c
                        case EndConTypes.ID27F:
                            // Mirror of ID27: the type 1 bracket moves forward with four mFwd
                            // fields, the aft type becomes 0 and the support stiffener becomes 2;
                            // the collar plate stays true.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 2;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mCollarPlate = true;
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 1;           // Flat Bar
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mFwdBracketHeight = defaultDouble;
                            endcon.mFwdBracketHeightToe = defaultDouble;
                            endcon.mFwdBracketMaterial = defaultMaterial;
                            endcon.mFwdBracketThickness = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID28
                        case EndConTypes.ID28:
                            // ID13 with the collar plate set to true: single skin, support 3, a
                            // NoScallop toe, heel 0 and no brackets.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 3;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mCollarPlate = true;
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID28c
                        case EndConTypes.ID28F:
                            // Flipped twin of ID28: support stiffener 4, with the collar plate
                            // kept. It takes mSuppStiffHeight from defaultDouble, which gives the
                            // same 0 as ID13F's literal.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 4;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mCollarPlate = true;
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID29
                        case EndConTypes.ID29:
                            // ID17 with the collar plate set to true: a Plain toe with
                            // mSoftToeHeight zeroed, single skin, support 3, heel 0 and no
                            // brackets.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 3;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mCollarPlate = true;
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID29c
                        case EndConTypes.ID29F:
                            // Flipped twin of ID29: support stiffener 4, with the Plain toe and
                            // collar plate unchanged.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 4;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.Plain;      // Plain
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mCollarPlate = true;
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID30
                        case EndConTypes.ID30:
                            // ID21 with the collar plate set to true: a ScallopAllRound toe,
                            // single skin, support 3, heel 0 and no brackets.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 3;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.ScallopAllRound;      // All round scallop
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mCollarPlate = true;
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID30c
                        case EndConTypes.ID30F:
                            // Flipped twin of ID30: support stiffener 4, with the ScallopAllRound
                            // toe and collar plate kept.
                            endcon.mDistStiffEdgeAndFaceEnd = 8.0;
                            endcon.mDoubleSkin = false;
                            endcon.mSupportStiffener = 4;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.ScallopAllRound;      // All round scallop
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mSoftToeHeight = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mCollarPlate = true;
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            endcon.mWebStiffenerRadiusHeel = defaultDouble;
                            endcon.mWebStiffenerHeightHeel = defaultDouble;
                            endcon.mWebStiffenerThickness = defaultDouble;
                            endcon.mWebStiffenerMaterial = defaultMaterial;
                            break;

                        //ID31
                        case EndConTypes.ID31:
                            // Unlike every earlier preset, this one sets 0 here instead of 8.0 and
                            // also stores support stiffener 0, with double skin, the collar plate
                            // on and no brackets.
                            endcon.mDistStiffEdgeAndFaceEnd = 0;      // None
                            endcon.mDoubleSkin = true;
                            // ID31, ID32 and their twins are the only presets that store 0 here,
                            // and flipping does not change it.
                            endcon.mSupportStiffener = 0;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mCollarPlate = true;
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            // The block ends after the mMh_HS fields, so ID31 does not assign the
                            // four web stiffener fields, which keep their values from
                            // SetmNameAndInit.
                            endcon.mMh_HS_Fwd = defaultDouble;
                            break;


                        //ID31c
                        case EndConTypes.ID31F:
                            // Rewrites the type to ID31 after naming and initialisation, so the
                            // object passed on carries the unflipped type while its name still
                            // comes from the text box, e.g. "EC31f". The assignments that follow
                            // match ID31's, so both choices yield the same settings.
                            endcon.EndConType = EndConTypes.ID31;
                            endcon.mDistStiffEdgeAndFaceEnd = 0;      // None
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 0;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mCollarPlate = true;
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            break;

                        //ID32
                        case EndConTypes.ID32:
                            // Same as ID31 except mCollarPlate false: distance 0, support
                            // stiffener 0, double skin, no brackets and no web stiffener fields
                            // assigned.
                            endcon.mDistStiffEdgeAndFaceEnd = 0;      // None
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 0;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            // ID32 and its twin are the only presets that set the collar plate
                            // explicitly to false.
                            endcon.mCollarPlate = false;
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            break;

                        //ID32c
                        case EndConTypes.ID32F:
                            // Like ID31F, this reverts the stored type to ID32 after the name was
                            // made from the flipped text, e.g. "EC32f", and then repeats ID32's
                            // settings unchanged.
                            endcon.EndConType = EndConTypes.ID32;
                            endcon.mDistStiffEdgeAndFaceEnd = 0;      // None
                            endcon.mDoubleSkin = true;
                            endcon.mSupportStiffener = 0;           //Symmetrical, asymmetrical, none, flatbar
                            endcon.mSuppStiffHeight = defaultDouble;
                            endcon.mTriBracketBottom = defaultDouble;
                            endcon.mTriBracketHeight = defaultDouble;
                            endcon.mTriBracketTop = defaultDouble;
                            endcon.mTriBracketToeScallopType = EndConnection.ToeType.NoScallop;
                            endcon.mSoftToeLength = defaultDouble;
                            endcon.mSoftToeRadius = defaultDouble;
                            endcon.mHeelType = 0;        // Not selected
                            endcon.mCollarPlate = false;
                            endcon.mBracketTypeAft = 0;           // None
                            endcon.mBracketLengthAft = defaultDouble;
                            endcon.mBracketRadiusAft = defaultDouble;
                            endcon.mBracketTypeFwd = 0;           // None
                            endcon.mBracketLengthFwd = defaultDouble;
                            endcon.mBracketRadiusFwd = defaultDouble;
                            endcon.mMh_HS_Aft = defaultDouble;
                            endcon.mMh_HS_Fwd = defaultDouble;
                            break;

                        // Unknown and any type without a case leave the fields as SetmNameAndInit
                        // set them, yet still reach UpdateFromEndConnection and close the dialog
                        // with a true result.
                        default:
                            break;

                            #endregion 2) All new EndConTypes
                    }

                    // Runs only after the switch, so the view model receives the fully preset
                    // object, including the type rewrites for ID31F and ID32F.
                    _tmpEndConnectionViewModel.UpdateFromEndConnection(endcon);
                    // For a window opened with ShowDialog, setting DialogResult closes it and
                    // returns true to the caller.
                    this.DialogResult = true;
                }
            }
            catch (Exception exp)
            {
                // Failures from naming, initialising or updating the view model are written to the
                // console with their message only.
                Console.WriteLine("Unexpected error on End Connection Wizard: " + exp.Message);
                // A false result closes the dialog, so the caller treats the wizard as not
                // completed.
                this.DialogResult = false;
            }
        }


        /// <summary>
        /// Returns a constant 8, independent of any field, control or selected type.
        /// </summary>
        private double GetClearanceInMillimeters()
        {
            //Default clearance (in mm)
            return 8;
        }


        /// <summary>
        /// Closes the wizard without building an EndConnection, so the view model is left as it
        /// was.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // The false result is what tells the caller that no end connection was applied.
            this.DialogResult = false;
            // Also reached through the Escape key, which calls this handler with null arguments
            // that it never reads.
            Close();
        }

        /// <summary>
        /// Lets a double-click on a gallery image confirm the choice without using the OK button.
        /// </summary>
        private void Image_DoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The second click of a double-click reports a ClickCount of 2, so single clicks pass
            // through unhandled and only change the selection.
            if (e.ClickCount > 1)
            {
                // Marks the click as handled so the mouse event does not travel further up the
                // visual tree.
                e.Handled = true;
                // Calls OkButton_Click directly without checking OkButton.IsEnabled, so the result
                // is built from whatever _currentEndConnection holds at that moment.
                OkButton_Click(this, null);
            }
        }

        /// <summary>
        /// Maps Enter to OK and Escape to Cancel for the whole window; other keys pass through
        /// untouched.
        /// </summary>
        private void EndConnectionsWizardWindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //Ok
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                // Enter confirms only when the gallery's selected item is a BitmapImage and the OK
                // button is enabled; otherwise the key is left unhandled.
                if (EndConnectionGallery.SelectedItem is BitmapImage && OkButton.IsEnabled == true)
                {
                    // Passes null arguments, which OkButton_Click never reads.
                    OkButton_Click(this, null);
                    // Marks Enter as handled so the key is not routed further after the dialog
                    // result has been set.
                    e.Handled = true;
                }
            }
            //Cancel
            else if (e.Key == System.Windows.Input.Key.Escape)
            {
                // Escape follows the same path as the Cancel button, setting a false result and
                // closing the window.
                CancelButton_Click(this, null);
                // Marks Escape as handled so no other element processes the same key press.
                e.Handled = true;
            }
        }


    }
}
