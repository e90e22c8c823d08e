/*
 * Builds the buckling window's whole visual tree in code. InitializeComponent creates the input
 * sections, the results, the button row, the info area and the profile plot, stacks them in
 * MainStack, and makes a DockPanel holding that stack the window Content. Each element is stored
 * in its field inside the same expression that places it in its parent, so the fields and the tree
 * refer to the same objects once this runs. The static helpers at the end create each element, set
 * its Name when one is given and attach the handlers passed in. BindRuleVersion has to run after
 * CreateInfoItems has created RuleVersion, and it reads _viewModel, so that field must already be
 * set. The info grid gets GridInitialized before its BeginInit/EndInit pair, so EndInit raises
 * Initialized and that handler runs inside InitializeComponent, before the grid joins InfoBorder.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using GALDALOR.Nauticus.Hull.ProfileWindows.ProfileSelector;
using GALDALOR.Nauticus.WpfBucklingWindows.UserControls;

namespace GALDALOR.Nauticus.WpfBucklingWindows
{
    public partial class BucklingWindow : Window
    {
        #region Layout

        /// <summary>
        /// Builds the window layout and connects the event handlers.
        /// </summary>
        public void InitializeComponent()
        {
            InputsBorder = NewBorder(nameof(InputsBorder), NewStack(null,
                HeaderMainTitle = NewTextBlock(nameof(HeaderMainTitle)),
                HeaderRuleTitle = NewTextBlock(nameof(HeaderRuleTitle)),
                CommandStack = NewStack(nameof(CommandStack),
                    NewToggle(ViewInfoPlot),
                    NewToggle(ViewPlateInput),
                    NewToggle(ViewStiffenerInput),
                    NewToggle(ViewMaterialInput),
                    NewToggle(ViewLoadInput),
                    NewToggle(ViewBoundaryInput),
                    NewToggle(ViewPanelPlot),
                    NewToggle(ViewResults)),
                CreateInfoItems(),
                CreateStiffenerInput(),
                CreatePlateInput(),
                CreateMaterialInput(),
                CreateLoadInput(),
                CreateBoundaryInput()));

            BindRuleVersion();

            ResultBorder = NewBorder(nameof(ResultBorder), CreateResults());

            ButtonBorder = NewBorder(nameof(ButtonBorder),
                ButtonsStack = NewStack(nameof(ButtonsStack),
                    BtnOpenExcel = NewButton(nameof(BtnOpenExcel), OpenInExcel),
                    SaveXml = NewButton(nameof(SaveXml), SaveFileCommand),
                    SaveNew = NewButton(nameof(SaveNew), SaveAsFileCommand),
                    OpenXml = NewButton(nameof(OpenXml), ReadFileCommand),
                    PrintBtn = NewButton(nameof(PrintBtn), PrintFormCommand),
                    NewButton(null, CloseForm)));

            var infoGrid = new Grid();
            infoGrid.Initialized += GridInitialized;
            infoGrid.BeginInit();
            infoGrid.EndInit();
            InfoBorder = NewBorder(nameof(InfoBorder), NewStack(null,
                ProgrVersion = NewTextBlock(nameof(ProgrVersion)),
                ErrorMessage = NewTextBlock(nameof(ErrorMessage)),
                infoGrid));

            PanelPlot = NewStack(nameof(PanelPlot),
                ProfGeomControl = new ProfileGeometryPlotControl { Name = nameof(ProfGeomControl) },
                ErrorMessages = NewTextBlock(nameof(ErrorMessages)));

            MainStack = NewStack(nameof(MainStack), InputsBorder, ResultBorder, ButtonBorder, InfoBorder, PanelPlot);

            var dockPanel = new DockPanel();
            dockPanel.Unloaded += DockPanelUnloaded;
            dockPanel.Loaded += DockPanelLoaded;
            dockPanel.Children.Add(MainStack);
            Content = dockPanel;
        }

        /// <summary>
        /// Builds the panel description block: the names, the load type and the rule version
        /// selector.
        /// </summary>
        private StackPanel CreateInfoItems()
        {
            // Each assignment inside the argument list stores the new element in its field and
            // places it in the stack in a single step. The stack order is the order on screen.
            return InfoItems = NewStack(nameof(InfoItems),
                Description = NewTextBox(nameof(Description)),
                PanelName = NewTextBox(nameof(PanelName)),
                LoadCaseName = NewTextBox(nameof(LoadCaseName)),
                LoadTypeTitle = NewTextBlock(nameof(LoadTypeTitle)),
                LoadType = NewComboBox(nameof(LoadType), RuleVersion_SelectionChanged,
                    OtherOrNa = NewItem(nameof(OtherOrNa)),
                    AC_III = NewItem(nameof(AC_III))),
                RuleVersion = NewComboBox(nameof(RuleVersion), RuleVersion_SelectionChanged),
                InfoPlot = NewImage(nameof(InfoPlot)));
        }

        /// <summary>
        /// The rule version selector lists the view model's rule editions by name, and its selection is the edition the
        /// calculation uses (BucklingViewModel.SelectedRuleEdition).
        /// </summary>
        private void BindRuleVersion()
        {
            // The path is resolved on each item at run time. Text appears only if the items in
            // AllRuleEditions really have a Name property, and nameof just keeps this string in
            // step with RuleEditionComboBoxValue.
            RuleVersion.DisplayMemberPath = nameof(RuleEditionComboBoxValue.Name);
            // The source is taken from _viewModel as it is now, not from DataContext, so a
            // different object assigned to that field later leaves the list bound to the old one.
            // The binding only works because NewComboBox gave RuleVersion no items. An
            // ItemsControl whose Items collection already holds elements throws when ItemsSource
            // is set. ItemsSource binds one way, so the list follows the view model and never
            // writes back.
            RuleVersion.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(BucklingViewModel.AllRuleEditions)) { Source = _viewModel });
            // SelectedItem binds two ways by default. A pick in the list writes that item into
            // SelectedRuleEdition, and a new SelectedRuleEdition value moves the selection. The
            // selection shows only when that value equals one of the items in AllRuleEditions.
            // RuleVersion_SelectionChanged was attached when the box was created, so a selection
            // pushed in from the view model, here or later, runs it just as a user pick does.
            // LoadType shares that same handler.
            RuleVersion.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(BucklingViewModel.SelectedRuleEdition)) { Source = _viewModel });
        }

        /// <summary>
        /// Builds the two stiffener type selectors and the dimension fields for stiffener 1 and
        /// stiffener 2. The two halves are built the same way, so a change to one usually needs the
        /// same change in the other.
        /// </summary>
        private StackPanel CreateStiffenerInput()
        {
            // The selectors are built before the stack is assembled because DropDownClosed has to
            // be attached separately. NewComboBox only takes a SelectionChanged handler.
            StiffenerSelection1 = NewComboBox(nameof(StiffenerSelection1), StiffenerSelection1SelectionChanged,
                No_stiffener1 = NewItem(nameof(No_stiffener1)),
                Un_stiffened1 = NewItem(nameof(Un_stiffened1)),
                SelFromTable1 = NewItem(nameof(SelFromTable1)),
                FBarSelected1 = NewItem(nameof(FBarSelected1)),
                BulbSelected1 = NewItem(nameof(BulbSelected1)),
                LBarSelected1 = NewItem(nameof(LBarSelected1)),
                TBarSelected1 = NewItem(nameof(TBarSelected1)),
                GirderSelect1 = NewItem(nameof(GirderSelect1)),
                L2ProfSelect1 = NewItem(nameof(L2ProfSelect1)),
                L3ProfSelect1 = NewItem(nameof(L3ProfSelect1)),
                U_ProfSelect1 = NewItem(nameof(U_ProfSelect1)));
            // Closing the drop-down is handled apart from changing the selection. This way the
            // handler also runs when the user closes the list without picking a different item.
            StiffenerSelection1.DropDownClosed += StiffenerSelection1OnDropDownClosed;

            // The label is made on its own so the stack below can place it between the two
            // selectors, directly above StiffenerSelection2 on screen.
            StiffComboTitle2 = NewTextBlock(nameof(StiffComboTitle2));

            // This mirrors StiffenerSelection1, with the same item order, for the second
            // stiffener.
            StiffenerSelection2 = NewComboBox(nameof(StiffenerSelection2), StiffenerSelection2SelectionChanged,
                No_stiffener2 = NewItem(nameof(No_stiffener2)),
                Un_stiffened2 = NewItem(nameof(Un_stiffened2)),
                SelFromTable2 = NewItem(nameof(SelFromTable2)),
                FBarSelected2 = NewItem(nameof(FBarSelected2)),
                BulbSelected2 = NewItem(nameof(BulbSelected2)),
                LBarSelected2 = NewItem(nameof(LBarSelected2)),
                TBarSelected2 = NewItem(nameof(TBarSelected2)),
                GirderSelect2 = NewItem(nameof(GirderSelect2)),
                L2ProfSelect2 = NewItem(nameof(L2ProfSelect2)),
                L3ProfSelect2 = NewItem(nameof(L3ProfSelect2)),
                U_ProfSelect2 = NewItem(nameof(U_ProfSelect2)));
            // Item positions match selector 1 exactly, so an index means the same thing in both
            // lists: 0 is No_stiffener, 2 is SelFromTable and 10 is U_ProfSelect. The
            // adjacent-plate selectors StiffenerSelection3 and 4 in CreatePlateInput have a
            // shorter list that starts at Un_stiffened and has no U profile. Index 1 there is
            // FBarSelected, while here it is Un_stiffened, so an index cannot be copied between
            // the two groups.
            StiffenerSelection2.DropDownClosed += StiffenerSelection2OnDropDownClosed;

            // TotH and FlangeT use StiffenerWebHInputChanged, while WebH has no TextChanged
            // handler. Edits to total height or flange thickness go through a different handler
            // than the one used for the other lengths.
            return StiffenerInput = NewStack(nameof(StiffenerInput),
                StiffenerSelection1,
                StiffComboTitle2,
                StiffenerSelection2,
                StiffTypeTitle = NewTextBlock(nameof(StiffTypeTitle)),
                Stiff1Stack = NewStack(nameof(Stiff1Stack),
                    TotH1 = NewTextBox(nameof(TotH1), StiffenerWebHInputChanged, Length_OnLostFocus),
                    WebH1 = NewTextBox(nameof(WebH1), null, Length_OnLostFocus),
                    FlangeB1 = NewTextBox(nameof(FlangeB1), LengthInputChanged, Length_OnLostFocus),
                    WebThickLbl1 = NewTextBlock(nameof(WebThickLbl1)),
                    WebT1 = NewTextBox(nameof(WebT1), LengthInputChanged, Length_OnLostFocus),
                    FlangeThickLbl1 = NewTextBlock(nameof(FlangeThickLbl1)),
                    FlangeT1 = NewTextBox(nameof(FlangeT1), StiffenerWebHInputChanged, Length_OnLostFocus)),
                Stiff2Stack = NewStack(nameof(Stiff2Stack),
                    TotH2 = NewTextBox(nameof(TotH2), StiffenerWebHInputChanged, Length_OnLostFocus),
                    WebH2 = NewTextBox(nameof(WebH2), null, Length_OnLostFocus),
                    FlangeB2 = NewTextBox(nameof(FlangeB2), LengthInputChanged, Length_OnLostFocus),
                    WebThickLbl2 = NewTextBlock(nameof(WebThickLbl2)),
                    WebT2 = NewTextBox(nameof(WebT2), LengthInputChanged, Length_OnLostFocus),
                    FlangeThickLbl2 = NewTextBlock(nameof(FlangeThickLbl2)),
                    FlangeT2 = NewTextBox(nameof(FlangeT2), StiffenerWebHInputChanged, Length_OnLostFocus)));
        }

        /// <summary>
        /// Builds the plate dimensions, the safety factors, the opening (hole) inputs and the
        /// inputs for the two adjacent plates.
        /// </summary>
        private StackPanel CreatePlateInput()
        {
            // ShearL, ShearW, PlateW3/T3 and PlateW4/T4 use the AllowEmpty variant, so leaving
            // them blank goes through a separate handler from the required lengths.
            return PlateInput = NewStack(nameof(PlateInput),
                PlateL = NewTextBox(nameof(PlateL), LengthInputChanged, Length_OnLostFocus),
                PlateW = NewTextBox(nameof(PlateW), LengthInputChanged, Length_OnLostFocus),
                PlateT = NewTextBox(nameof(PlateT), LengthInputChanged, Length_OnLostFocus),
                NewButton(null, SafetyFactorPlate_Click),
                SafetyF = NewTextBox(nameof(SafetyF), NumberInputChanged, Number_OnLostFocus),
                StiffSafetyFactTitle = NewButton(nameof(StiffSafetyFactTitle), SafetyFactorStiff_Click),
                StiffSafetyFact = NewTextBox(nameof(StiffSafetyFact), NumberInputChanged, Number_OnLostFocus),
                PlateDa = NewTextBox(nameof(PlateDa), HoleDimInputChanged, Length_OnLostFocus),
                PlateDb = NewTextBox(nameof(PlateDb), HoleDimInputChanged, Length_OnLostFocus),
                PsmOpeningOptions = NewComboBox(nameof(PsmOpeningOptions), PsmOpeningOptionSelectionChanged,
                    OtherThanPsm = NewItem(nameof(OtherThanPsm)),
                    OpeningModelledNoEdgeReinf = NewItem(nameof(OpeningModelledNoEdgeReinf)),
                    OpeningModelledWithEdgeReinf = NewItem(nameof(OpeningModelledWithEdgeReinf)),
                    OpeningNotModelledNoEdgeReinf = NewItem(nameof(OpeningNotModelledNoEdgeReinf)),
                    OpeningNotModelledWithEdgeReinf = NewItem(nameof(OpeningNotModelledWithEdgeReinf))),
                TitleShearL = NewTextBlock(nameof(TitleShearL)),
                ShearL = NewTextBox(nameof(ShearL), LengthInputChangedAllowEmpty, Length_OnLostFocus),
                TitleShearW = NewTextBlock(nameof(TitleShearW)),
                ShearW = NewTextBox(nameof(ShearW), LengthInputChangedAllowEmpty, Length_OnLostFocus),
                HoleDetailStack = NewStack(nameof(HoleDetailStack),
                    HoleEccentricityX = NewTextBox(nameof(HoleEccentricityX), null, Length_OnLostFocus),
                    HoleEccentricityY = NewTextBox(nameof(HoleEccentricityY), null, Length_OnLostFocus),
                    HoleRadius = NewTextBox(nameof(HoleRadius), null, Length_OnLostFocus)),
                PrescriptAdjPlate1 = NewStack(nameof(PrescriptAdjPlate1),
                    PlateW3 = NewTextBox(nameof(PlateW3), LengthInputChangedAllowEmpty, Length_OnLostFocus),
                    PlateT3 = NewTextBox(nameof(PlateT3), LengthInputChangedAllowEmpty, Length_OnLostFocus),
                    StiffenerSelection3 = NewComboBox(nameof(StiffenerSelection3), null,
                        Un_stiffened3 = NewItem(nameof(Un_stiffened3)),
                        FBarSelected3 = NewItem(nameof(FBarSelected3)),
                        BulbSelected3 = NewItem(nameof(BulbSelected3)),
                        LBarSelected3 = NewItem(nameof(LBarSelected3)),
                        TBarSelected3 = NewItem(nameof(TBarSelected3)),
                        GirderSelect3 = NewItem(nameof(GirderSelect3)),
                        L2ProfSelect3 = NewItem(nameof(L2ProfSelect3)),
                        L3ProfSelect3 = NewItem(nameof(L3ProfSelect3))),
                    WebT3 = NewTextBox(nameof(WebT3), LengthInputChangedAllowEmpty, Length_OnLostFocus),
                    X0SubTitle = NewTextBlock(nameof(X0SubTitle)),
                    StiffStrX0 = NewTextBox(nameof(StiffStrX0), StressInputChanged, Stress_OnLostFocus)),
                PrescriptAdjPlate2 = NewStack(nameof(PrescriptAdjPlate2),
                    PlateW4 = NewTextBox(nameof(PlateW4), LengthInputChangedAllowEmpty, Length_OnLostFocus),
                    PlateT4 = NewTextBox(nameof(PlateT4), LengthInputChangedAllowEmpty, Length_OnLostFocus),
                    StiffenerSelection4 = NewComboBox(nameof(StiffenerSelection4), null,
                        Un_stiffened4 = NewItem(nameof(Un_stiffened4)),
                        FBarSelected4 = NewItem(nameof(FBarSelected4)),
                        BulbSelected4 = NewItem(nameof(BulbSelected4)),
                        LBarSelected4 = NewItem(nameof(LBarSelected4)),
                        TBarSelected4 = NewItem(nameof(TBarSelected4)),
                        GirderSelect4 = NewItem(nameof(GirderSelect4)),
                        L2ProfSelect4 = NewItem(nameof(L2ProfSelect4)),
                        L3ProfSelect4 = NewItem(nameof(L3ProfSelect4))),
                    WebT4 = NewTextBox(nameof(WebT4), LengthInputChangedAllowEmpty, Length_OnLostFocus),
                    X3SubTitle = NewTextBlock(nameof(X3SubTitle)),
                    StiffStrX3 = NewTextBox(nameof(StiffStrX3), StressInputChanged, Stress_OnLostFocus)));
        }

        /// <summary>
        /// Builds the material block. The plate and each stiffener have their own yield field, and
        /// each can be filled through its own button.
        /// </summary>
        private StackPanel CreateMaterialInput()
        {
            // Contraction uses the zero-decimal formatter on lost focus, unlike Yield and EModule,
            // which use the stress formatter.
            return MaterialInput = NewStack(nameof(MaterialInput),
                PlateMaterial = NewButton(nameof(PlateMaterial), PlateMaterial_Click),
                Yield = NewTextBox(nameof(Yield), StressInputChanged, Stress_OnLostFocus),
                Contraction = NewTextBox(nameof(Contraction), NumberInputChanged, Number0Decimals_OnLostFocus),
                EModule = NewTextBox(nameof(EModule), StressInputChanged, Stress_OnLostFocus),
                YieldStiff1Title = NewButton(nameof(YieldStiff1Title), YieldStiff1Title_Click),
                YieldStiff1 = NewTextBox(nameof(YieldStiff1), StressInputChanged, Stress_OnLostFocus),
                YieldStiff2Title = NewButton(nameof(YieldStiff2Title), YieldStiff2Title_Click),
                YieldStiff2 = NewTextBox(nameof(YieldStiff2), StressInputChanged, Stress_OnLostFocus));
        }

        /// <summary>
        /// Builds the load block: stresses in the x and y directions at several points, their psi
        /// values, shear, plate thickness, grillage stresses, pressures, and the choice of stress
        /// source and special case.
        /// </summary>
        private StackPanel CreateLoadInput()
        {
            // The P1 fields in each direction use StressPsiChanged, while the others use
            // StressInputChanged. Editing a P1 value goes through a different path from the other
            // stress fields.
            return LoadInput = NewStack(nameof(LoadInput),
                P1Title = NewTextBlock(nameof(P1Title)),
                P2Title = NewTextBlock(nameof(P2Title)),
                P3Title = NewTextBlock(nameof(P3Title)),
                P4Title = NewTextBlock(nameof(P4Title)),
                P5Title = NewTextBlock(nameof(P5Title)),
                P6Title = NewTextBlock(nameof(P6Title)),
                X1Stack = NewStack(nameof(X1Stack),
                    X1SubTitle = NewTextBlock(nameof(X1SubTitle)),
                    P1StressX1 = NewTextBox(nameof(P1StressX1), StressPsiChanged, Stress_OnLostFocus),
                    P2StressX1 = NewTextBox(nameof(P2StressX1), StressInputChanged, Stress_OnLostFocus),
                    P3StressX1 = NewTextBox(nameof(P3StressX1), StressInputChanged, Stress_OnLostFocus),
                    StiffStrX1 = NewTextBox(nameof(StiffStrX1), StressInputChanged, Stress_OnLostFocus),
                    Stiff1StrX1 = NewTextBox(nameof(Stiff1StrX1), StressInputChanged, Stress_OnLostFocus),
                    Stiff2StrX1 = NewTextBox(nameof(Stiff2StrX1), StressInputChanged, Stress_OnLostFocus)),
                X2Stack = NewStack(nameof(X2Stack),
                    X2SubTitle = NewTextBlock(nameof(X2SubTitle)),
                    P1StressX2 = NewTextBox(nameof(P1StressX2), StressPsiChanged, Stress_OnLostFocus),
                    P2StressX2 = NewTextBlock(nameof(P2StressX2)),
                    P3StressX2 = NewTextBlock(nameof(P3StressX2))),
                PsiXStack = NewStack(nameof(PsiXStack),
                    P1PsiX = NewTextBlock(nameof(P1PsiX)),
                    P2PsiX = NewTextBlock(nameof(P2PsiX)),
                    P3PsiX = NewTextBlock(nameof(P3PsiX))),
                Y1SubTitle = NewTextBlock(nameof(Y1SubTitle)),
                P1StressY1 = NewTextBox(nameof(P1StressY1), StressPsiChanged, Stress_OnLostFocus),
                P2StressY1 = NewTextBox(nameof(P2StressY1), StressInputChanged, Stress_OnLostFocus),
                P3StressY1 = NewTextBox(nameof(P3StressY1), StressInputChanged, Stress_OnLostFocus),
                StiffStrY1 = NewTextBlock(nameof(StiffStrY1)),
                Stiff1StrY1 = NewTextBox(nameof(Stiff1StrY1), StressInputChanged, Stress_OnLostFocus),
                Stiff2StrY1 = NewTextBox(nameof(Stiff2StrY1), StressInputChanged, Stress_OnLostFocus),
                SigmaY2Stack = NewStack(nameof(SigmaY2Stack),
                    Y2SubTitle = NewTextBlock(nameof(Y2SubTitle)),
                    P1StressY2 = NewTextBox(nameof(P1StressY2), StressPsiChanged, Stress_OnLostFocus),
                    P2StressY2 = NewTextBlock(nameof(P2StressY2)),
                    P3StressY2 = NewTextBlock(nameof(P3StressY2)),
                    StiffStrY2 = NewTextBlock(nameof(StiffStrY2)),
                    Stiff1StrY2 = NewTextBox(nameof(Stiff1StrY2), StressInputChanged, Stress_OnLostFocus),
                    Stiff2StrY2 = NewTextBox(nameof(Stiff2StrY2), StressInputChanged, Stress_OnLostFocus)),
                PsiYStack = NewStack(nameof(PsiYStack),
                    P1PsiY = NewTextBlock(nameof(P1PsiY)),
                    P2PsiY = NewTextBlock(nameof(P2PsiY)),
                    P3PsiY = NewTextBlock(nameof(P3PsiY)),
                    P4PsiY = NewTextBlock(nameof(P4PsiY)),
                    P5PsiY = NewTextBlock(nameof(P5PsiY)),
                    P6PsiY = NewTextBlock(nameof(P6PsiY))),
                TauStack = NewStack(nameof(TauStack),
                    P1ShearTau = NewTextBox(nameof(P1ShearTau), StressPsiChanged, Stress_OnLostFocus),
                    P2ShearTau = NewTextBox(nameof(P2ShearTau), StressInputChanged, Stress_OnLostFocus),
                    P3ShearTau = NewTextBox(nameof(P3ShearTau), StressInputChanged, Stress_OnLostFocus),
                    P4ShearTau = NewTextBlock(nameof(P4ShearTau)),
                    Stiff1Shear = NewTextBox(nameof(Stiff1Shear), StressInputChanged, Stress_OnLostFocus),
                    Stiff2Shear = NewTextBox(nameof(Stiff2Shear), StressInputChanged, Stress_OnLostFocus)),
                PlateThicknStack = NewStack(nameof(PlateThicknStack),
                    P0PlateThickn = NewTextBlock(nameof(P0PlateThickn)),
                    P1PlateThickn = NewTextBlock(nameof(P1PlateThickn)),
                    P2PlateThickn = NewTextBox(nameof(P2PlateThickn), LengthInputChanged, Length_OnLostFocus),
                    P3PlateThickn = NewTextBox(nameof(P3PlateThickn), LengthInputChanged, Length_OnLostFocus),
                    P4PlateThickn = NewTextBlock(nameof(P4PlateThickn))),
                GrillageCorHullStrStack = NewStack(nameof(GrillageCorHullStrStack),
                    CorHullStrCheck = NewCheckBox(nameof(CorHullStrCheck), CorHullStrCheck_OnClick)),
                GrillageXStack = NewStack(nameof(GrillageXStack),
                    GStressX = NewTextBlock(nameof(GStressX)),
                    G2StressX = NewTextBlock(nameof(G2StressX)),
                    G3StressX = NewTextBlock(nameof(G3StressX))),
                GrillageYStack = NewStack(nameof(GrillageYStack),
                    GStressY = NewTextBlock(nameof(GStressY)),
                    G2StressY = NewTextBlock(nameof(G2StressY)),
                    G3StressY = NewTextBlock(nameof(G3StressY))),
                NewButton(null, AllowUF_Click),
                AllowUF = NewTextBox(nameof(AllowUF), NumberInputChanged, Number_OnLostFocus),
                PressureTitle = NewTextBlock(nameof(PressureTitle)),
                Pressure = NewTextBox(nameof(Pressure), PressureInputChanged, Pressure_OnLostFocus),
                Pressure2Title = NewTextBlock(nameof(Pressure2Title)),
                Pressure2 = NewTextBox(nameof(Pressure2), PressureInputChanged, Pressure_OnLostFocus),
                PressureDescription = NewTextBlock(nameof(PressureDescription)),
                StressesFrom = NewComboBox(nameof(StressesFrom), SpecialCasesSelectionChanged,
                    GrillageStress = NewItem(nameof(GrillageStress)),
                    PrescriptiveStress = NewItem(nameof(PrescriptiveStress)),
                    FEAStress = NewItem(nameof(FEAStress))),
                SpecialCases = NewComboBox(nameof(SpecialCases), SpecialCasesSelectionChanged,
                    GeneralOrOther = NewItem(nameof(GeneralOrOther)),
                    SingelSideBulk = NewItem(nameof(SingelSideBulk)),
                    CorrugatedBlkh = NewItem(nameof(CorrugatedBlkh))),
                AssessmentM = NewComboBox(nameof(AssessmentM), null,
                    MethodA = NewItem(nameof(MethodA)),
                    MethodB = NewItem(nameof(MethodB))),
                TrippingBrackets = NewComboBox(nameof(TrippingBrackets), null,
                    NoBrackets = NewItem(nameof(NoBrackets)),
                    OneBrackets = NewItem(nameof(OneBrackets)),
                    TwoBrackets = NewItem(nameof(TwoBrackets))));
        }

        /// <summary>
        /// Builds the boundary block: the four plate edges, the end conditions of the two
        /// stiffeners with their figures, corrosion additions, rotation and slope, and curvature.
        /// </summary>
        private StackPanel CreateBoundaryInput()
        {
            // Each edge selector has its items in the order simply, fixed, free. All four
            // selectors use this order and share the handler UpdatePlateBoundaryFigure.
            return BoundaryInput = NewStack(nameof(BoundaryInput),
                LongSide1 = NewComboBox(nameof(LongSide1), UpdatePlateBoundaryFigure,
                    SimplyLongSide1 = NewItem(nameof(SimplyLongSide1)),
                    FixedLongSide1 = NewItem(nameof(FixedLongSide1)),
                    FreeLongSide1 = NewItem(nameof(FreeLongSide1))),
                LongSide2 = NewComboBox(nameof(LongSide2), UpdatePlateBoundaryFigure,
                    SimplyLongSide2 = NewItem(nameof(SimplyLongSide2)),
                    FixedLongSide2 = NewItem(nameof(FixedLongSide2)),
                    FreeLongSide2 = NewItem(nameof(FreeLongSide2))),
                ShortSide1 = NewComboBox(nameof(ShortSide1), UpdatePlateBoundaryFigure,
                    SimplyShortSide1 = NewItem(nameof(SimplyShortSide1)),
                    FixedShortSide1 = NewItem(nameof(FixedShortSide1)),
                    FreeShortSide1 = NewItem(nameof(FreeShortSide1))),
                ShortSide2 = NewComboBox(nameof(ShortSide2), UpdatePlateBoundaryFigure,
                    SimplyShortSide2 = NewItem(nameof(SimplyShortSide2)),
                    FixedShortSide2 = NewItem(nameof(FixedShortSide2)),
                    FreeShortSide2 = NewItem(nameof(FreeShortSide2))),
                PicTab = NewTextBlock(nameof(PicTab)),
                PlateBoundaryPicture = NewImage(nameof(PlateBoundaryPicture)),
                Stiff1EndTitle = NewTextBlock(nameof(Stiff1EndTitle)),
                Stiff1End = NewComboBox(nameof(Stiff1End), UpdateStiffenerBoundaryFigures,
                    FixedFixed1 = NewItem(nameof(FixedFixed1)),
                    SimplyFixed1 = NewItem(nameof(SimplyFixed1)),
                    SimplySimply1 = NewItem(nameof(SimplySimply1))),
                Stiff1PicTab = NewTextBlock(nameof(Stiff1PicTab)),
                Stiff1BoundaryEnd1 = NewImage(nameof(Stiff1BoundaryEnd1)),
                Stiff1BoundaryEnd2 = NewImage(nameof(Stiff1BoundaryEnd2)),
                LTorTitle = NewTextBlock(nameof(LTorTitle)),
                StiffLTor = NewTextBox(nameof(StiffLTor), LengthInputChanged, Length_OnLostFocus),
                Stiff2EndTitle = NewTextBlock(nameof(Stiff2EndTitle)),
                Stiff2End = NewComboBox(nameof(Stiff2End), UpdateStiffenerBoundaryFigures,
                    FixedFixed2 = NewItem(nameof(FixedFixed2)),
                    SimplyFixed2 = NewItem(nameof(SimplyFixed2)),
                    SimplySimply2 = NewItem(nameof(SimplySimply2))),
                Stiff2PicTab = NewTextBlock(nameof(Stiff2PicTab)),
                Stiff2BoundaryEnd1 = NewImage(nameof(Stiff2BoundaryEnd1)),
                Stiff2BoundaryEnd2 = NewImage(nameof(Stiff2BoundaryEnd2)),
                AddCorrosion = NewCheckBox(nameof(AddCorrosion), null, AddCorrosionChecked, AddCorrosionUnchecked),
                CorrPla = NewTextBox(nameof(CorrPla), LengthInputChanged, Length_OnLostFocus),
                CorrStiff1 = NewTextBox(nameof(CorrStiff1), LengthInputChanged, Length_OnLostFocus),
                CorrStiff2 = NewTextBox(nameof(CorrStiff2), LengthInputChanged, Length_OnLostFocus),
                RotatePlateandStiff = NewCheckBox(nameof(RotatePlateandStiff), null, RotatePlateChecked, RotatePlateUnchecked),
                StiffSlope = NewTextBox(nameof(StiffSlope), NumberInputChanged, Number0Decimals_OnLostFocus),
                WebToFlAng = NewTextBox(nameof(WebToFlAng), NumberInputChanged, Number0Decimals_OnLostFocus),
                StiffSlope2 = NewTextBox(nameof(StiffSlope2), NumberInputChanged, Number0Decimals_OnLostFocus),
                WebToFlAng2 = NewTextBox(nameof(WebToFlAng2), NumberInputChanged, Number0Decimals_OnLostFocus),
                CurvedPlateCheck = NewCheckBox(nameof(CurvedPlateCheck), null, RotatePlateChecked, RotatePlateUnchecked),
                LongEdgeRadius = NewTextBox(nameof(LongEdgeRadius), LengthInputChanged, Length_OnLostFocus),
                ShortEdgeRadius = NewTextBox(nameof(ShortEdgeRadius), LengthInputChanged, Length_OnLostFocus),
                IsBilgePlate = NewCheckBox(nameof(IsBilgePlate)));
        }

        /// <summary>
        /// Builds the results block: the run button, the four plate results, the plate slenderness,
        /// the sub-panel results, the stiffener results and the slenderness of each stiffener.
        /// </summary>
        private StackPanel CreateResults()
        {
            // The result TextBoxes get no handlers, so writing results into them triggers nothing
            // in this window.
            return Results = NewStack(nameof(Results),
                RunCalcStack = NewStack(nameof(RunCalcStack),
                    RunCalc = NewButton(nameof(RunCalc), RunCalcClick)),
                PlateRes1Title = NewTextBlock(nameof(PlateRes1Title)),
                PlateRes2Title = NewTextBlock(nameof(PlateRes2Title)),
                PlateRes3Title = NewTextBlock(nameof(PlateRes3Title)),
                PlateRes4Title = NewTextBlock(nameof(PlateRes4Title)),
                PlateUF = NewTextBox(nameof(PlateUF)),
                PlateUF2 = NewTextBox(nameof(PlateUF2)),
                PlateUF3 = NewTextBox(nameof(PlateUF3)),
                PlateUF4 = NewTextBox(nameof(PlateUF4)),
                ReqPlate1Thick = NewTextBox(nameof(ReqPlate1Thick)),
                ReqPlate2Thick = NewTextBox(nameof(ReqPlate2Thick)),
                ReqPlate3Thick = NewTextBox(nameof(ReqPlate3Thick)),
                ReqPlate4Thick = NewTextBox(nameof(ReqPlate4Thick)),
                PlateSlenderness = NewStack(nameof(PlateSlenderness),
                    PlateSlenderCoeff = NewComboBox(nameof(PlateSlenderCoeff), UpdatePlateSlenderness,
                        HullAndTank = NewItem(nameof(HullAndTank)),
                        OtherStruct = NewItem(nameof(OtherStruct))),
                    Rv5PlateSlenderCoeff = NewComboBox(nameof(Rv5PlateSlenderCoeff), UpdatePlateSlenderness,
                        Rv5HullAndTankLlessThan90 = NewItem(nameof(Rv5HullAndTankLlessThan90)),
                        Rv5HullAndTankLgreaterT90 = NewItem(nameof(Rv5HullAndTankLgreaterT90)),
                        Rv5InternalDck = NewItem(nameof(Rv5InternalDck)),
                        Rv5OtherStruct = NewItem(nameof(Rv5OtherStruct))),
                    PlateSlenderTitle = NewTextBlock(nameof(PlateSlenderTitle)),
                    PlateSlenderRequirement = NewTextBlock(nameof(PlateSlenderRequirement)),
                    PlateSlenderOk = NewTextBlock(nameof(PlateSlenderOk))),
                SubPanelResultTitle = NewTextBlock(nameof(SubPanelResultTitle)),
                CtrlSubPanelResults = new SubPanelResults { Name = nameof(CtrlSubPanelResults) },
                StiffenerResults = NewStack(nameof(StiffenerResults),
                    StiffTitle1 = NewTextBlock(nameof(StiffTitle1)),
                    StiffTitle2 = NewTextBlock(nameof(StiffTitle2)),
                    StiffUsageF1 = NewTextBox(nameof(StiffUsageF1)),
                    StiffUsageF2 = NewTextBox(nameof(StiffUsageF2)),
                    BucMode1 = NewTextBox(nameof(BucMode1)),
                    BucMode2 = NewTextBox(nameof(BucMode2)),
                    EffectiveW1 = NewTextBox(nameof(EffectiveW1)),
                    EffectiveW2 = NewTextBox(nameof(EffectiveW2)),
                    ReqStiffWebH1Title = NewTextBlock(nameof(ReqStiffWebH1Title)),
                    ReqStiffWebH1 = NewTextBox(nameof(ReqStiffWebH1)),
                    ReqStiffWebH2 = NewTextBox(nameof(ReqStiffWebH2)),
                    ReqStiffWebThickTitle = NewTextBlock(nameof(ReqStiffWebThickTitle)),
                    ReqStiffWebT1 = NewTextBox(nameof(ReqStiffWebT1)),
                    ReqStiffWebT2 = NewTextBox(nameof(ReqStiffWebT2)),
                    ReqStiffFlangeBTitle = NewTextBlock(nameof(ReqStiffFlangeBTitle)),
                    ReqFlangeB1 = NewTextBox(nameof(ReqFlangeB1)),
                    ReqFlangeB2 = NewTextBox(nameof(ReqFlangeB2)),
                    ReqStiffFlangeThicknTitle = NewTextBlock(nameof(ReqStiffFlangeThicknTitle)),
                    ReqFlangeT1 = NewTextBox(nameof(ReqFlangeT1)),
                    ReqFlangeT2 = NewTextBox(nameof(ReqFlangeT2)),
                    ReqStiffSecModTitle = NewTextBlock(nameof(ReqStiffSecModTitle)),
                    ReqStiffSecMod1 = NewTextBox(nameof(ReqStiffSecMod1)),
                    ReqStiffSecMod2 = NewTextBox(nameof(ReqStiffSecMod2)),
                    ReqStiffPlateThicknTitle = NewTextBlock(nameof(ReqStiffPlateThicknTitle)),
                    ReqStiff1PlateThick = NewTextBox(nameof(ReqStiff1PlateThick)),
                    ReqStiff2PlateThick = NewTextBox(nameof(ReqStiff2PlateThick)),
                    ReqStiffToolTipTitle1 = NewTextBlock(nameof(ReqStiffToolTipTitle1)),
                    ReqStiffToolTipTitle2 = NewTextBlock(nameof(ReqStiffToolTipTitle2)),
                    ReqStiffToolTipTitle3 = NewTextBlock(nameof(ReqStiffToolTipTitle3))),
                Stiff1Slenderness = NewStack(nameof(Stiff1Slenderness),
                    Stiff1SlenderCoeff = NewComboBox(nameof(Stiff1SlenderCoeff), UpdateStiffSlenderness,
                        Long1Stiff = NewItem(nameof(Long1Stiff)),
                        Other1Stiff = NewItem(nameof(Other1Stiff))),
                    Stiff1SlenderTwTxt = NewTextBlock(nameof(Stiff1SlenderTwTxt)),
                    Stiff1SlenderTwReq = NewTextBlock(nameof(Stiff1SlenderTwReq)),
                    Stiff1SlenderTfTxt = NewTextBlock(nameof(Stiff1SlenderTfTxt)),
                    Stiff1SlenderTfReq = NewTextBlock(nameof(Stiff1SlenderTfReq)),
                    Stiff1SlenderBfTxt = NewTextBlock(nameof(Stiff1SlenderBfTxt)),
                    Stiff1SlenderBfReq = NewTextBlock(nameof(Stiff1SlenderBfReq)),
                    Stiff1SlenderIsTxt = NewTextBlock(nameof(Stiff1SlenderIsTxt)),
                    Stiff1SlenderIsReq = NewTextBlock(nameof(Stiff1SlenderIsReq)),
                    Stiff1SlenderOk = NewTextBlock(nameof(Stiff1SlenderOk))),
                Stiff2Slenderness = NewStack(nameof(Stiff2Slenderness),
                    Stiff2SlenderCoeff = NewComboBox(nameof(Stiff2SlenderCoeff), UpdateStiffSlenderness,
                        Long2Stiff = NewItem(nameof(Long2Stiff)),
                        Other2Stiff = NewItem(nameof(Other2Stiff))),
                    Stiff2SlenderTwTxt = NewTextBlock(nameof(Stiff2SlenderTwTxt)),
                    Stiff2SlenderTwReq = NewTextBlock(nameof(Stiff2SlenderTwReq)),
                    Stiff2SlenderTfTxt = NewTextBlock(nameof(Stiff2SlenderTfTxt)),
                    Stiff2SlenderTfReq = NewTextBlock(nameof(Stiff2SlenderTfReq)),
                    Stiff2SlenderBfTxt = NewTextBlock(nameof(Stiff2SlenderBfTxt)),
                    Stiff2SlenderBfReq = NewTextBlock(nameof(Stiff2SlenderBfReq)),
                    Stiff2SlenderIsTxt = NewTextBlock(nameof(Stiff2SlenderIsTxt)),
                    Stiff2SlenderIsReq = NewTextBlock(nameof(Stiff2SlenderIsReq)),
                    Stiff2SlenderOk = NewTextBlock(nameof(Stiff2SlenderOk))));
        }

        #endregion

        #region Element helpers

        /// <summary>
        /// Creates a StackPanel and adds the children in argument order. A null or empty name
        /// leaves the panel unnamed.
        /// </summary>
        private static StackPanel NewStack(string name, params UIElement[] children)
        {
            // A new StackPanel lays its children out top to bottom, and nothing here changes
            // Orientation.
            var stack = new StackPanel();
            // A name is set only when one is given, so layout-only stacks built with a null name
            // stay anonymous.
            if (!string.IsNullOrEmpty(name)) stack.Name = name;
            // Children are added in the order given, which is also the order on screen.
            foreach (var child in children)
                stack.Children.Add(child);
            // The panel is returned without a parent, and the caller places it. A WPF element can
            // sit under only one parent, and adding an element that already has one throws. Each
            // child passed here must therefore be fresh, which the inline construction in the
            // builders ensures.
            return stack;
        }

        /// <summary>
        /// Wraps exactly one child. The name is always set, so callers here always pass a non-empty
        /// name.
        /// </summary>
        private static Border NewBorder(string name, UIElement child)
        {
            // A Border holds a single Child, which is why the inputs, the buttons and the info
            // part are each wrapped in one StackPanel first. Setting Name in code, here and in the
            // other helpers, does not register the element in a name scope. FindName will not find
            // it by that name unless it is also registered.
            return new Border { Name = name, Child = child };
        }

        /// <summary>
        /// Only the name is set. The block shows nothing until its Text is assigned, which is the
        /// case for all the titles and the computed values such as the psi and grillage blocks.
        /// </summary>
        private static TextBlock NewTextBlock(string name)
        {
            return new TextBlock { Name = name };
        }

        /// <summary>
        /// Both handlers are optional. A null handler is skipped, so fields used only for display,
        /// such as the result boxes, get no event wiring.
        /// </summary>
        private static TextBox NewTextBox(string name, TextChangedEventHandler textChanged = null,
            RoutedEventHandler lostFocus = null)
        {
            // The box starts with empty Text, and no handler is attached yet, so creating it
            // raises nothing.
            var textBox = new TextBox { Name = name };
            // TextChanged also fires when code assigns Text, not only when the user types. Loading
            // values into these fields runs the attached handlers.
            if (textChanged != null) textBox.TextChanged += textChanged;
            // The LostFocus handler matches the kind of value: lengths use Length_OnLostFocus,
            // stresses Stress_OnLostFocus, pressures Pressure_OnLostFocus, and plain numbers
            // Number_OnLostFocus or Number0Decimals_OnLostFocus. Boxes such as WebH1 and the hole
            // eccentricity and radius fields pass null for textChanged and get only this handler.
            if (lostFocus != null) textBox.LostFocus += lostFocus;
            // Boxes built without handlers, such as PlateUF or ReqFlangeT1, are still ordinary
            // TextBoxes. Nothing here sets IsReadOnly on them.
            return textBox;
        }

        /// <summary>
        /// Only the name is set. The item shows no text until its Content is assigned.
        /// </summary>
        private static ComboBoxItem NewItem(string name)
        {
            return new ComboBoxItem { Name = name };
        }

        /// <summary>
        /// The SelectionChanged handler is attached before the items are added. No item is marked
        /// as selected, so adding the items does not raise the event while the window is being
        /// built.
        /// </summary>
        private static ComboBox NewComboBox(string name, SelectionChangedEventHandler selectionChanged,
            params ComboBoxItem[] items)
        {
            // A new ComboBox has SelectedIndex -1 and shows nothing until an item is selected, so
            // a handler reading its selection before that sees -1 and a null SelectedItem.
            var comboBox = new ComboBox { Name = name };
            // Some selectors pass null, such as StiffenerSelection3 and 4, AssessmentM and
            // TrippingBrackets, so changing them runs no handler in this window. Shared handlers
            // are common. StressesFrom and SpecialCases both use SpecialCasesSelectionChanged, the
            // four edge selectors use UpdatePlateBoundaryFigure, and the two slenderness selectors
            // in each group share one. In those handlers, sender is what tells which box changed.
            if (selectionChanged != null) comboBox.SelectionChanged += selectionChanged;
            // Items are added in the order given, so an item's SelectedIndex is its position in
            // the argument list.
            foreach (var item in items)
                comboBox.Items.Add(item);
            // The items are the ComboBoxItem objects themselves rather than data, so SelectedItem
            // returns the very object held in the item field. When the flat-bar row of the first
            // selector is picked, SelectedItem is FBarSelected1 and SelectedIndex is 3.
            return comboBox;
        }

        /// <summary>
        /// Source stays null, so the image measures to zero size and draws nothing until a source
        /// is assigned. This applies to InfoPlot and to the boundary figures.
        /// </summary>
        private static Image NewImage(string name)
        {
            return new Image { Name = name };
        }

        /// <summary>
        /// Creates a button that is always wired to the given click handler. A null or empty name
        /// leaves the button unnamed, as with the close and safety-factor buttons.
        /// </summary>
        private static Button NewButton(string name, RoutedEventHandler click)
        {
            // The button has no content, so its caption must be set after construction.
            var button = new Button();
            // Unnamed buttons are also not stored in any field. These are the close button and the
            // two buttons before SafetyF and AllowUF, and they can be reached only through the
            // children of their parent stack.
            if (!string.IsNullOrEmpty(name)) button.Name = name;
            // Each call in this layout passes a handler. Buttons named as titles, such as
            // StiffSafetyFactTitle, PlateMaterial and YieldStiff1Title, sit directly before a text
            // box in their stack and run their own click handler.
            button.Click += click;
            // Only Click is wired; no Command is set, so enabling and disabling these buttons is
            // not driven by a command here.
            return button;
        }

        /// <summary>
        /// The view toggles have no names, so they can only be reached through CommandStack. Their
        /// click handlers decide which input sections are shown.
        /// </summary>
        private static ToggleButton NewToggle(RoutedEventHandler click)
        {
            // ToggleButton flips IsChecked before it raises Click. Inside the view handlers,
            // IsChecked already holds the new state, so the first click on an unchecked toggle
            // sees true.
            var toggle = new ToggleButton();
            // Only Click is wired, not Checked or Unchecked. Setting IsChecked from code changes
            // the toggle's look without running its view handler.
            toggle.Click += click;
            // The toggles have no names and no fields, so the only way to reach them is by
            // position in CommandStack.Children. In argument order, index 0 is the ViewInfoPlot
            // toggle and index 7 is the ViewResults toggle.
            return toggle;
        }

        /// <summary>
        /// Creates a check box with optional Click, Checked and Unchecked handlers. Checked and
        /// Unchecked fire whenever IsChecked changes, including changes made from code, while Click
        /// fires only on user action.
        /// </summary>
        private static CheckBox NewCheckBox(string name, RoutedEventHandler click = null,
            RoutedEventHandler isChecked = null, RoutedEventHandler isUnchecked = null)
        {
            // IsChecked starts as false, so no Checked or Unchecked event runs until the value
            // changes.
            var checkBox = new CheckBox { Name = name };
            // Only CorHullStrCheck passes a Click handler. The other check boxes rely on Checked
            // and Unchecked, or on nothing.
            if (click != null) checkBox.Click += click;
            // On a user click, Checked or Unchecked runs first and Click runs after it, because
            // the box changes IsChecked before raising Click. RotatePlateandStiff and
            // CurvedPlateCheck attach the same RotatePlateChecked and RotatePlateUnchecked
            // methods, so one method serves both boxes and sender tells which box raised the
            // event.
            if (isChecked != null) checkBox.Checked += isChecked;
            // These events also run when code assigns IsChecked, not only on a user click.
            // Assigning the value the box already has raises nothing, since the property does not
            // change.
            if (isUnchecked != null) checkBox.Unchecked += isUnchecked;
            // IsBilgePlate gets no handlers at all. Ticking it changes only its IsChecked value,
            // which other code has to read.
            return checkBox;
        }

        #endregion
    }
}
