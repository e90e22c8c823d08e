/*
 * Holds the state of a WPF window for a single-panel buckling check. The fields cover culture
 * settings for formatting numbers, handles for writing results to Excel, a session flag and file
 * path, fixed label strings, and references to the window's controls. The class only declares this
 * shared state and fixes the type and access level of each piece. The controls are grouped by
 * role. Suffixes 1 and 2 pair the inputs and results of two stiffeners, and suffixes 3 and 4 mark
 * a second pair of plate and stiffener inputs.
 */
using GALDALOR.Nauticus.Hull.ProfileWindows.ProfileSelector;
using GALDALOR.Nauticus.WpfBucklingWindows.UserControls;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;


namespace GALDALOR.Nauticus.WpfBucklingWindows
{
    /// <summary>
    /// This is a main window class for the single Panel Buckling check for MELVENIX and CSR
    /// </summary>
    public partial class BucklingWindow : Window
    {
        // Format providers
        private readonly IFormatProvider _displayCulture = new CultureInfo("en-US", false);    // Format used for displaying data with XML data etc
        /// <summary>
        /// Both providers are built as en-US with useUserOverride set to false, so the machine's
        /// regional settings never change the formatting. For example, one and a half is always
        /// written "1.5" and never "1,5". Because display and storage are separate fields, either
        /// one can be changed without affecting the other.
        /// </summary>
        private readonly IFormatProvider _storageCulture = new CultureInfo("en-US", false);    // Format used for writing data to XML file etc

        // Fields for excel programming:
        private Microsoft.Office.Interop.Excel.Application _excelApp;
        /// <summary>
        /// Like the application handle above, this Excel interop worksheet has no initializer, so
        /// it is null until assigned. Check for null before use.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Worksheet _bucklingSheet;
        /// <summary>
        /// Has no initializer, so it starts at zero until it is set.
        /// </summary>
        private long _nextRow;


        // Field used to identify when application is initializing and controls are populated.
        // Validation for numeric text boxes is disabled so no message pops up prematurely.
        private readonly bool _isInitializing;

        /// <summary>Full path of the input parameters XML file currently loaded into the UI, or null/empty for a fresh session.</summary>
        private string _currentlyOpenedInputFile;
      
        // Fields to distinguish MELVENIX and CSR ESR: 
        private const string WindowTitlePrefixCsrBt = "CSR Bulk Carriers and Oil Tankers, single Panel Buckling window: ";
        /// <summary>
        /// Ends in ": " just like the CSR prefix, so either prefix can come before the same
        /// trailing text in the window title.
        /// </summary>
        private const string WindowTitlePrefixObbeBex = "MELVENIX, single Panel Buckling window: ";


        //  Used as numbering of / reference to support conditions of stiffeners (at start and end of stiffener)
        private const string StiffenerSupportFixedFixedDisplayText = "Continuous or fixed at both ends";
        /// <summary>
        /// The three combined texts each describe the supports at both ends of one stiffener. The
        /// two texts below each describe a single end.
        /// </summary>
        private const string StiffenerSupportSimplyFixedDisplayText = "Fixed one end and simply supported at other end";
        private const string StiffenerSupportSimplySimplyDisplayText = "Simply supported at both ends";
        /// <summary>
        /// Single-end support texts. Each one is one of the two words of a combined text above, so
        /// the end-by-end view and the combined view use the same wording.
        /// </summary>
        private const string StiffenerSupportFixedEndText = "Continuous or fixed";
        private const string StiffenerSupportSimplyEndText = "Simply supported or sniped";
        /// <summary>
        /// Support text for a plate edge rather than a stiffener end. It matches the start of the
        /// simply supported stiffener texts.
        /// </summary>
        private const string PlateEdgeSimplySupportedText = "Simply supported";
        /// <summary>
        /// Starts false. Unlike _isInitializing, it is not readonly, so it can be switched on and
        /// off after construction.
        /// </summary>
        private bool IsUpdatingStiffenerSelectionFromTable = false;

        // Window controls
        internal StackPanel MainStack;
        /// <summary>
        /// Control references below are mostly internal, so the whole assembly can reach them. The
        /// few declared private can be used only inside this class.
        /// </summary>
        internal Border InputsBorder;
        internal TextBlock HeaderMainTitle;
        internal TextBlock HeaderRuleTitle;
        internal StackPanel CommandStack;
        /// <summary>
        /// Private, unlike the neighbouring header and command controls.
        /// </summary>
        private StackPanel InfoItems;
        internal TextBox Description;
        internal TextBox PanelName;
        internal TextBox LoadCaseName;
        internal TextBlock LoadTypeTitle;
        /// <summary>
        /// A ComboBox with two named items. Any other items it holds have no field here.
        /// </summary>
        internal ComboBox LoadType;
        internal ComboBoxItem OtherOrNa;
        internal ComboBoxItem AC_III;
        /// <summary>
        /// No item fields are declared for this ComboBox.
        /// </summary>
        internal ComboBox RuleVersion;
        internal Image InfoPlot;
        private StackPanel StiffenerInput;
        /// <summary>
        /// This is the fullest of the four stiffener selections, with ten named items. Its item
        /// names carry the suffix 1 that ties them to this box.
        /// </summary>
        internal ComboBox StiffenerSelection1;
        internal ComboBoxItem No_stiffener1;
        internal ComboBoxItem Un_stiffened1;
        internal ComboBoxItem SelFromTable1;
        internal ComboBoxItem FBarSelected1;
        internal ComboBoxItem BulbSelected1;
        internal ComboBoxItem LBarSelected1;
        internal ComboBoxItem TBarSelected1;
        internal ComboBoxItem GirderSelect1;
        internal ComboBoxItem L2ProfSelect1;
        internal ComboBoxItem L3ProfSelect1;
        internal ComboBoxItem U_ProfSelect1;
        internal TextBlock StiffComboTitle2;
        /// <summary>
        /// Mirrors StiffenerSelection1 item for item with the suffix 2. A change to one list of
        /// items usually needs the same change in the other.
        /// </summary>
        internal ComboBox StiffenerSelection2;
        internal ComboBoxItem No_stiffener2;
        internal ComboBoxItem Un_stiffened2;
        internal ComboBoxItem SelFromTable2;
        internal ComboBoxItem FBarSelected2;
        internal ComboBoxItem BulbSelected2;
        internal ComboBoxItem LBarSelected2;
        internal ComboBoxItem TBarSelected2;
        internal ComboBoxItem GirderSelect2;
        internal ComboBoxItem L2ProfSelect2;
        internal ComboBoxItem L3ProfSelect2;
        internal ComboBoxItem U_ProfSelect2;
        internal TextBlock StiffTypeTitle;
        internal StackPanel Stiff1Stack;
        /// <summary>
        /// Geometry inputs for stiffener 1, all TextBoxes. The two thickness inputs each have their
        /// own TextBlock label field, so the code can reach those labels.
        /// </summary>
        internal TextBox TotH1;
        internal TextBox WebH1;
        internal TextBox FlangeB1;
        internal TextBlock WebThickLbl1;
        internal TextBox WebT1;
        internal TextBlock FlangeThickLbl1;
        internal TextBox FlangeT1;
        internal StackPanel Stiff2Stack;
        /// <summary>
        /// Same layout as the stiffener 1 geometry inputs, with suffix 2.
        /// </summary>
        internal TextBox TotH2;
        internal TextBox WebH2;
        internal TextBox FlangeB2;
        internal TextBlock WebThickLbl2;
        internal TextBox WebT2;
        internal TextBlock FlangeThickLbl2;
        internal TextBox FlangeT2;
        internal StackPanel PlateInput;
        /// <summary>
        /// Plate inputs are all TextBoxes, so every value here is entered as text and must be
        /// parsed with a culture.
        /// </summary>
        internal TextBox PlateL;
        internal TextBox PlateW;
        internal TextBox PlateT;
        internal TextBox SafetyF;
        /// <summary>
        /// Declared as a Button rather than a TextBlock, so this title can raise Click events and
        /// not just show text.
        /// </summary>
        internal Button StiffSafetyFactTitle;
        internal TextBox StiffSafetyFact;
        internal TextBox PlateDa;
        internal TextBox PlateDb;
        /// <summary>
        /// Five named items, each naming a combination of modelled or not modelled with or without
        /// edge reinforcement, plus one item for other cases.
        /// </summary>
        internal ComboBox PsmOpeningOptions;
        internal ComboBoxItem OtherThanPsm;
        internal ComboBoxItem OpeningModelledNoEdgeReinf;
        internal ComboBoxItem OpeningModelledWithEdgeReinf;
        internal ComboBoxItem OpeningNotModelledNoEdgeReinf;
        internal ComboBoxItem OpeningNotModelledWithEdgeReinf;
        /// <summary>
        /// Each shear input has a TextBlock title field, so the title text can be changed along
        /// with the box.
        /// </summary>
        internal TextBlock TitleShearL;
        internal TextBox ShearL;
        internal TextBlock TitleShearW;
        internal TextBox ShearW;
        internal StackPanel HoleDetailStack;
        /// <summary>
        /// Inputs inside HoleDetailStack. The stack field lets the whole group be shown or hidden
        /// at once.
        /// </summary>
        internal TextBox HoleEccentricityX;
        internal TextBox HoleEccentricityY;
        internal TextBox HoleRadius;
        internal StackPanel PrescriptAdjPlate1;
        /// <summary>
        /// Inputs for a plate with suffix 3. They are grouped in PrescriptAdjPlate1, next to their
        /// own stiffener selection.
        /// </summary>
        internal TextBox PlateW3;
        internal TextBox PlateT3;
        /// <summary>
        /// Unlike selections 1 and 2, this box has no fields for a no-stiffener item, a
        /// table-selection item or a U-profile item. Code that looks for those items by field name
        /// works only on boxes 1 and 2.
        /// </summary>
        internal ComboBox StiffenerSelection3;
        internal ComboBoxItem Un_stiffened3;
        internal ComboBoxItem FBarSelected3;
        internal ComboBoxItem BulbSelected3;
        internal ComboBoxItem LBarSelected3;
        internal ComboBoxItem TBarSelected3;
        internal ComboBoxItem GirderSelect3;
        internal ComboBoxItem L2ProfSelect3;
        internal ComboBoxItem L3ProfSelect3;
        internal TextBox WebT3;
        internal TextBlock X0SubTitle;
        internal TextBox StiffStrX0;
        internal StackPanel PrescriptAdjPlate2;
        internal TextBox PlateW4;
        internal TextBox PlateT4;
        /// <summary>
        /// Same item set as StiffenerSelection3, with suffix 4. It also lacks the no-stiffener,
        /// table and U-profile items.
        /// </summary>
        internal ComboBox StiffenerSelection4;
        internal ComboBoxItem Un_stiffened4;
        internal ComboBoxItem FBarSelected4;
        internal ComboBoxItem BulbSelected4;
        internal ComboBoxItem LBarSelected4;
        internal ComboBoxItem TBarSelected4;
        internal ComboBoxItem GirderSelect4;
        internal ComboBoxItem L2ProfSelect4;
        internal ComboBoxItem L3ProfSelect4;
        internal TextBox WebT4;
        internal TextBlock X3SubTitle;
        internal TextBox StiffStrX3;
        internal StackPanel MaterialInput;
        /// <summary>
        /// Another Button used as a title, like StiffSafetyFactTitle. YieldStiff1Title and
        /// YieldStiff2Title below follow the same pattern.
        /// </summary>
        internal Button PlateMaterial;
        internal TextBox Yield;
        internal TextBox Contraction;
        internal TextBox EModule;
        internal Button YieldStiff1Title;
        internal TextBox YieldStiff1;
        internal Button YieldStiff2Title;
        internal TextBox YieldStiff2;
        internal StackPanel LoadInput;
        /// <summary>
        /// Six column title TextBlocks. Their text can be set from code to match what each column
        /// holds.
        /// </summary>
        internal TextBlock P1Title;
        internal TextBlock P2Title;
        internal TextBlock P3Title;
        internal TextBlock P4Title;
        internal TextBlock P5Title;
        internal TextBlock P6Title;
        internal StackPanel X1Stack;
        internal TextBlock X1SubTitle;
        /// <summary>
        /// In this row, every stress field is a TextBox, so every value can be typed in.
        /// </summary>
        internal TextBox P1StressX1;
        internal TextBox P2StressX1;
        internal TextBox P3StressX1;
        internal TextBox StiffStrX1;
        internal TextBox Stiff1StrX1;
        internal TextBox Stiff2StrX1;
        internal StackPanel X2Stack;
        internal TextBlock X2SubTitle;
        internal TextBox P1StressX2;
        /// <summary>
        /// In the X2 row only the P1 value is a TextBox. The P2 and P3 values are TextBlocks, which
        /// can be shown but not typed into.
        /// </summary>
        internal TextBlock P2StressX2;
        internal TextBlock P3StressX2;
        internal StackPanel PsiXStack;
        /// <summary>
        /// The psi rows hold only TextBlocks, so their values are set from code and never typed.
        /// </summary>
        internal TextBlock P1PsiX;
        internal TextBlock P2PsiX;
        internal TextBlock P3PsiX;
        internal TextBlock Y1SubTitle;
        internal TextBox P1StressY1;
        internal TextBox P2StressY1;
        internal TextBox P3StressY1;
        /// <summary>
        /// StiffStrY1 is a TextBlock, while the two stiffener values next to it are TextBoxes. The
        /// same split appears in the Y2 row.
        /// </summary>
        internal TextBlock StiffStrY1;
        internal TextBox Stiff1StrY1;
        internal TextBox Stiff2StrY1;
        internal StackPanel SigmaY2Stack;
        internal TextBlock Y2SubTitle;
        internal TextBox P1StressY2;
        internal TextBlock P2StressY2;
        internal TextBlock P3StressY2;
        internal TextBlock StiffStrY2;
        internal TextBox Stiff1StrY2;
        internal TextBox Stiff2StrY2;
        internal StackPanel PsiYStack;
        internal TextBlock P1PsiY;
        internal TextBlock P2PsiY;
        internal TextBlock P3PsiY;
        internal TextBlock P4PsiY;
        internal TextBlock P5PsiY;
        internal TextBlock P6PsiY;
        internal StackPanel TauStack;
        internal TextBox P1ShearTau;
        internal TextBox P2ShearTau;
        internal TextBox P3ShearTau;
        /// <summary>
        /// The fourth shear value is a TextBlock, unlike the first three TextBoxes.
        /// </summary>
        internal TextBlock P4ShearTau;
        internal TextBox Stiff1Shear;
        internal TextBox Stiff2Shear;
        internal StackPanel PlateThicknStack;
        /// <summary>
        /// In this stack, values 0, 1 and 4 are TextBlocks and only 2 and 3 are TextBoxes. The
        /// editable ones sit in the middle.
        /// </summary>
        internal TextBlock P0PlateThickn;
        internal TextBlock P1PlateThickn;
        internal TextBox P2PlateThickn;
        internal TextBox P3PlateThickn;
        internal TextBlock P4PlateThickn;
        internal StackPanel GrillageCorHullStrStack;
        /// <summary>
        /// The only CheckBox among the grillage inputs. The grillage X and Y stress values below
        /// are all TextBlocks.
        /// </summary>
        internal CheckBox CorHullStrCheck;
        internal StackPanel GrillageXStack;
        internal TextBlock GStressX;
        internal TextBlock G2StressX;
        internal TextBlock G3StressX;
        internal StackPanel GrillageYStack;
        internal TextBlock GStressY;
        internal TextBlock G2StressY;
        internal TextBlock G3StressY;
        internal TextBox AllowUF;
        internal TextBlock PressureTitle;
        internal TextBox Pressure;
        internal TextBlock Pressure2Title;
        internal TextBox Pressure2;
        internal TextBlock PressureDescription;
        /// <summary>
        /// The named items give three sources for the stresses.
        /// </summary>
        internal ComboBox StressesFrom;
        internal ComboBoxItem GrillageStress;
        internal ComboBoxItem PrescriptiveStress;
        internal ComboBoxItem FEAStress;
        internal ComboBox SpecialCases;
        internal ComboBoxItem GeneralOrOther;
        internal ComboBoxItem SingelSideBulk;
        internal ComboBoxItem CorrugatedBlkh;
        internal ComboBox AssessmentM;
        internal ComboBoxItem MethodA;
        internal ComboBoxItem MethodB;
        internal ComboBox TrippingBrackets;
        internal ComboBoxItem NoBrackets;
        internal ComboBoxItem OneBrackets;
        internal ComboBoxItem TwoBrackets;
        internal StackPanel BoundaryInput;
        /// <summary>
        /// Each of the four edge boxes has a Simply, Fixed and Free item, and the suffixes tie each
        /// item to its box.
        /// </summary>
        internal ComboBox LongSide1;
        internal ComboBoxItem SimplyLongSide1;
        internal ComboBoxItem FixedLongSide1;
        internal ComboBoxItem FreeLongSide1;
        internal ComboBox LongSide2;
        internal ComboBoxItem SimplyLongSide2;
        internal ComboBoxItem FixedLongSide2;
        internal ComboBoxItem FreeLongSide2;
        internal ComboBox ShortSide1;
        internal ComboBoxItem SimplyShortSide1;
        internal ComboBoxItem FixedShortSide1;
        internal ComboBoxItem FreeShortSide1;
        internal ComboBox ShortSide2;
        internal ComboBoxItem SimplyShortSide2;
        internal ComboBoxItem FixedShortSide2;
        internal ComboBoxItem FreeShortSide2;
        internal TextBlock PicTab;
        internal Image PlateBoundaryPicture;
        internal TextBlock Stiff1EndTitle;
        /// <summary>
        /// Three named items, one for each of the three combined stiffener support texts. Each has
        /// its own pair of end images below.
        /// </summary>
        internal ComboBox Stiff1End;
        internal ComboBoxItem FixedFixed1;
        internal ComboBoxItem SimplyFixed1;
        internal ComboBoxItem SimplySimply1;
        internal TextBlock Stiff1PicTab;
        internal Image Stiff1BoundaryEnd1;
        internal Image Stiff1BoundaryEnd2;
        internal TextBlock LTorTitle;
        internal TextBox StiffLTor;
        internal TextBlock Stiff2EndTitle;
        internal ComboBox Stiff2End;
        internal ComboBoxItem FixedFixed2;
        internal ComboBoxItem SimplyFixed2;
        internal ComboBoxItem SimplySimply2;
        internal TextBlock Stiff2PicTab;
        internal Image Stiff2BoundaryEnd1;
        internal Image Stiff2BoundaryEnd2;
        /// <summary>
        /// The corrosion inputs are three TextBoxes, one for the plate and one for each stiffener.
        /// They sit next to the CheckBox that controls them.
        /// </summary>
        internal CheckBox AddCorrosion;
        internal TextBox CorrPla;
        internal TextBox CorrStiff1;
        internal TextBox CorrStiff2;
        /// <summary>
        /// Rotation inputs come in pairs. The unsuffixed fields belong to stiffener 1 and the
        /// fields with suffix 2 to stiffener 2.
        /// </summary>
        internal CheckBox RotatePlateandStiff;
        internal TextBox StiffSlope;
        internal TextBox WebToFlAng;
        internal TextBox StiffSlope2;
        internal TextBox WebToFlAng2;
        /// <summary>
        /// Curved plate inputs: two radius TextBoxes and a separate bilge plate CheckBox.
        /// </summary>
        internal CheckBox CurvedPlateCheck;
        internal TextBox LongEdgeRadius;
        internal TextBox ShortEdgeRadius;
        internal CheckBox IsBilgePlate;
        internal Border ResultBorder;
        internal StackPanel Results;
        internal StackPanel RunCalcStack;
        /// <summary>
        /// The only Button in the results area.
        /// </summary>
        internal Button RunCalc;
        internal TextBlock PlateRes1Title;
        internal TextBlock PlateRes2Title;
        internal TextBlock PlateRes3Title;
        internal TextBlock PlateRes4Title;
        /// <summary>
        /// The four plate results are TextBoxes paired by number with their title TextBlocks and
        /// required-thickness TextBoxes.
        /// </summary>
        internal TextBox PlateUF;
        internal TextBox PlateUF2;
        internal TextBox PlateUF3;
        internal TextBox PlateUF4;
        internal TextBox ReqPlate1Thick;
        internal TextBox ReqPlate2Thick;
        internal TextBox ReqPlate3Thick;
        internal TextBox ReqPlate4Thick;
        internal StackPanel PlateSlenderness;
        /// <summary>
        /// There are two slenderness coefficient boxes, one with two items and one with four items
        /// named with Rv5.
        /// </summary>
        internal ComboBox PlateSlenderCoeff;
        internal ComboBoxItem HullAndTank;
        internal ComboBoxItem OtherStruct;
        internal ComboBox Rv5PlateSlenderCoeff;
        internal ComboBoxItem Rv5HullAndTankLlessThan90;
        internal ComboBoxItem Rv5HullAndTankLgreaterT90;
        internal ComboBoxItem Rv5InternalDck;
        internal ComboBoxItem Rv5OtherStruct;
        internal TextBlock PlateSlenderTitle;
        /// <summary>
        /// Private, like the other slenderness requirement and status TextBlocks below.
        /// </summary>
        private TextBlock PlateSlenderRequirement;
        private TextBlock PlateSlenderOk;
        internal TextBlock SubPanelResultTitle;
        /// <summary>
        /// Typed as the SubPanelResults user control from the UserControls namespace, not as a
        /// built-in WPF control.
        /// </summary>
        internal SubPanelResults CtrlSubPanelResults;
        internal StackPanel StiffenerResults;
        internal TextBlock StiffTitle1;
        internal TextBlock StiffTitle2;
        /// <summary>
        /// Stiffener results: fields with suffix 1 and suffix 2 hold the same quantity for
        /// stiffener 1 and stiffener 2.
        /// </summary>
        internal TextBox StiffUsageF1;
        internal TextBox StiffUsageF2;
        internal TextBox BucMode1;
        internal TextBox BucMode2;
        internal TextBox EffectiveW1;
        internal TextBox EffectiveW2;
        internal TextBlock ReqStiffWebH1Title;
        internal TextBox ReqStiffWebH1;
        internal TextBox ReqStiffWebH2;
        internal TextBlock ReqStiffWebThickTitle;
        internal TextBox ReqStiffWebT1;
        internal TextBox ReqStiffWebT2;
        internal TextBlock ReqStiffFlangeBTitle;
        internal TextBox ReqFlangeB1;
        internal TextBox ReqFlangeB2;
        internal TextBlock ReqStiffFlangeThicknTitle;
        internal TextBox ReqFlangeT1;
        internal TextBox ReqFlangeT2;
        internal TextBlock ReqStiffSecModTitle;
        internal TextBox ReqStiffSecMod1;
        internal TextBox ReqStiffSecMod2;
        internal TextBlock ReqStiffPlateThicknTitle;
        internal TextBox ReqStiff1PlateThick;
        internal TextBox ReqStiff2PlateThick;
        internal TextBlock ReqStiffToolTipTitle1;
        internal TextBlock ReqStiffToolTipTitle2;
        internal TextBlock ReqStiffToolTipTitle3;
        internal StackPanel Stiff1Slenderness;
        /// <summary>
        /// Two named items per stiffener coefficient box. The matching Stiff2SlenderCoeff repeats
        /// them with suffix 2.
        /// </summary>
        internal ComboBox Stiff1SlenderCoeff;
        internal ComboBoxItem Long1Stiff;
        internal ComboBoxItem Other1Stiff;
        internal TextBlock Stiff1SlenderTwTxt;
        /// <summary>
        /// Requirement and status TextBlocks are private, while their caption TextBlocks are
        /// internal.
        /// </summary>
        private TextBlock Stiff1SlenderTwReq;
        internal TextBlock Stiff1SlenderTfTxt;
        private TextBlock Stiff1SlenderTfReq;
        internal TextBlock Stiff1SlenderBfTxt;
        private TextBlock Stiff1SlenderBfReq;
        internal TextBlock Stiff1SlenderIsTxt;
        private TextBlock Stiff1SlenderIsReq;
        private TextBlock Stiff1SlenderOk;
        internal StackPanel Stiff2Slenderness;
        internal ComboBox Stiff2SlenderCoeff;
        internal ComboBoxItem Long2Stiff;
        internal ComboBoxItem Other2Stiff;
        internal TextBlock Stiff2SlenderTwTxt;
        private TextBlock Stiff2SlenderTwReq;
        internal TextBlock Stiff2SlenderTfTxt;
        private TextBlock Stiff2SlenderTfReq;
        internal TextBlock Stiff2SlenderBfTxt;
        private TextBlock Stiff2SlenderBfReq;
        internal TextBlock Stiff2SlenderIsTxt;
        private TextBlock Stiff2SlenderIsReq;
        private TextBlock Stiff2SlenderOk;
        internal Border ButtonBorder;
        internal StackPanel ButtonsStack;
        /// <summary>
        /// Command buttons for Excel, saving, opening and printing.
        /// </summary>
        internal Button BtnOpenExcel;
        internal Button SaveXml;
        internal Button SaveNew;
        internal Button OpenXml;
        internal Button PrintBtn;
        internal Border InfoBorder;
        internal TextBlock ProgrVersion;
        /// <summary>
        /// This field and ErrorMessages below differ only by a trailing "s" and are separate
        /// TextBlocks. Check which one a change should target.
        /// </summary>
        internal TextBlock ErrorMessage;
        internal StackPanel PanelPlot;
        internal ProfileGeometryPlotControl ProfGeomControl;
        /// <summary>
        /// Declared last, after the profile plot control. It is a separate TextBlock from
        /// ErrorMessage.
        /// </summary>
        internal TextBlock ErrorMessages;
    }
}
