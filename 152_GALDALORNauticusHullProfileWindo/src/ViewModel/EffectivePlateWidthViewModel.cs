using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel
{
    /// <summary>
    /// View model for the effective-flange dialog. Inputs are held by index in EffPltValueArray,
    /// and the chosen rule method is kept in lastUsedIndexType so that any later input change is
    /// recomputed with that same method.
    /// </summary>
    public class EffectivePlateWidthViewModel : INotifyPropertyChanged, IDisposable
    {
        private int lastUsedIndexType;
        public bool IsCancelled;

        /// <summary>
        /// Latest reduction factor written by CalcEffB. The effective width shown is this factor
        /// times PlWidth.
        /// </summary>
        public double EffBFactor;

        #region object Parent
        public IProfileSelectionParent EffWidthControlParent
        {
            get;
            set;
        }
        #endregion

        #region String LblHeadingText
        private string mLocationDescription;
        public string LblHeadingText
        {
            get;
            set;
        }
        public string LocationDescription
        {
            get { return mLocationDescription; }
            set
            {
                mLocationDescription = value;
                LblHeadingText = "Calculate "+mLocationDescription+ " according to: ";
                OnPropertyChanged("LblHeadingText");
            }
        }
        #endregion

        #region String[] EffPltLabelArray
        public string[] EffPltLabelArray
        {
            get;
            set;
        }
        #endregion

        #region double[] EffPltValueArray
        /// <summary>
        /// The named properties below read and write fixed slots of this array: 1 width/spacing, 2
        /// length, 3 thickness, 4 E, 5 yield, 6 sigma_y, 7 tau, 9 stiffener spacing, 10 b_m, 11 Cy.
        /// Slot 8 has a label and unit, but the point-load count itself lives in PointLoads.
        /// </summary>
        private double[] mValueArray;
        public double[] EffPltValueArray
        {
            get { return mValueArray; }
            set
            {
                mValueArray = value;
                OnPropertyChanged("EffPltValueArray");
            }
        }

        /// <summary>
        /// Setting these only notifies the array; it does not recompute. Results refresh when
        /// OnInputValueChanged is called.
        /// </summary>
        public double PlWidth
        {
            get { return EffPltValueArray[1]; }
            set
            {
               EffPltValueArray[1] = value;
               OnPropertyChanged("EffPltValueArray");
            }
        }

        public double Length
        {
            get { return EffPltValueArray[2]; }
            set
            {
               EffPltValueArray[2] = value;
               OnPropertyChanged("EffPltValueArray");
            }
        }
        public double Thickn
        {
            get { return EffPltValueArray[3]; }
            set
            {
               EffPltValueArray[3] = value;
               OnPropertyChanged("EffPltValueArray");
            }
        }
        public double EModule
        {
            get { return EffPltValueArray[4]; }
            set
            {
               EffPltValueArray[4] = value;
               OnPropertyChanged("EffPltValueArray");
            }
        }
        public double Yield
        {
            get { return EffPltValueArray[5]; }
            set
            {
               EffPltValueArray[5] = value;
               OnPropertyChanged("EffPltValueArray");
            }
        }
        public double SigY
        {
            get { return EffPltValueArray[6]; }
            set
            {
               EffPltValueArray[6] = value;
               OnPropertyChanged("EffPltValueArray");
            }
        }
        public double Tau
        {
            get { return EffPltValueArray[7]; }
            set
            {
               EffPltValueArray[7] = value;
               OnPropertyChanged("EffPltValueArray");
            }


        }

        /// <summary>
        /// Unlike the array-backed inputs, changing the point-load count recomputes at once with
        /// the current method.
        /// </summary>
        private int mPointLoads;
        public int PointLoads
        {
            get { return mPointLoads; }
            set
            {
                mPointLoads = value;
                CalcEffB(lastUsedIndexType);
                OnPropertyChanged("PointLoads");
            }
        }

        public double StiffSpacing
        {
            get { return EffPltValueArray[9]; }
            set
            {
                EffPltValueArray[9] = value;
                OnPropertyChanged("EffPltValueArray");
            }
        }

        public double StiffEffPltW
        {
            get { return EffPltValueArray[10]; }
            set
            {
                EffPltValueArray[10] = value;
                OnPropertyChanged("EffPltValueArray");
            }
        }

        public double RedFactorCy
        {
            get { return EffPltValueArray[11]; }
            set
            {
                EffPltValueArray[11] = value;
                OnPropertyChanged("EffPltValueArray");
            }
        }

        private bool[] mEnableArray;
        public bool[] EnableArray
        {
            get { return mEnableArray; }
            set
            {
                mEnableArray = value;
            }
        }

        public string[] EffPltUnitsArray
        {
            get;
            set;
        }
        #endregion

        #region Visibility[] EffPltDisplArray
        public Visibility[] EffPltDisplArray
        {
            get;
            set;
        }
        #endregion

        #region bool DisplPointLoadDescription
        public Visibility DisplPointLoadDescription
        {
            get;
            set;
        }
        #endregion

        #region String EffFactorResultLabel
        public string EffFactorResultLabel
        {
            get;
            set;
        }
        #endregion

        #region String EffbWidthResultLabel
        public string EffbWidthResultLabel
        {
            get;
            set;
        }
        #endregion

        #region property changed
        /// <summary>
        /// Starts with an empty handler so OnPropertyChanged can raise it without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        #endregion

        public EffectivePlateWidthViewModel()
        {
            initializeEffectivePlateWidthViewModel(0);
        }

        public EffectivePlateWidthViewModel(int optionIndex)
        {
            initializeEffectivePlateWidthViewModel(optionIndex);
        }
        private void initializeEffectivePlateWidthViewModel(int optionIndex)
        {

            lastUsedIndexType = optionIndex;

            // All arrays are 12 long so they can be indexed 1..11 to match the input rows. Index 0
            // is never set.
            EffPltLabelArray = new string[12];
            EffPltValueArray = new double[12];
            EffPltUnitsArray = new string[12];
            EffPltDisplArray = new Visibility[12];
            EnableArray = new bool[12];
            // Cy defaults to 1.0, so method 6 applies no plating reduction until the user enters a
            // value.
            EffPltValueArray[11] = 1.0;
            EffPltLabelArray[4] = "E-module,                 E =";
            EffPltLabelArray[5] = "Yield stress:            fy =";
            EffPltLabelArray[6] = "Transverse stress:  sigma_y =";
            EffPltLabelArray[7] = "Shear stress in plate:  tau =";
            EffPltUnitsArray[1] = "[mm]";
            EffPltUnitsArray[2] = "[mm]";
            EffPltUnitsArray[3] = "[mm]";
            EffPltUnitsArray[4] = "[MPa]";
            EffPltUnitsArray[5] = "[MPa]";
            EffPltUnitsArray[6] = "[MPa]";
            EffPltUnitsArray[7] = "[MPa]";

            EffPltUnitsArray[8] = "[ - ]";
            EffPltUnitsArray[9] = "[mm]";
            EffPltUnitsArray[10] = "[mm]";
            EffPltUnitsArray[11] = "[ - ]";



            for (int i = 1; i < 12; i++)//enable all
            {
                EnableArray[i] = true;
            }

            // LocationDescription is still null here and concatenates as empty. The heading is
            // rebuilt when LocationDescription is set.
            LblHeadingText = "Calculate "+ LocationDescription + "according to: ";

            // Sets labels and visibility for the start method and computes once. Every input
            // except Cy is still zero at this point.
            OptCriteriaCheckedChanged(lastUsedIndexType);

        }
     

        #region Event Handlers

        /// <summary>
        /// Recomputes before notifying the parent, so the parent sees the updated EffBFactor and
        /// labels.
        /// </summary>
        public void OnInputValueChanged()
        {
            CalcEffB(lastUsedIndexType);
            if (EffWidthControlParent != null)
            {
                EffWidthControlParent.OnInputDimensionChanged();
            }
        }

        public void OnOkButtonPressed()
        {
            // IsCancelled is set before the parent callback so the parent can read it there.
            IsCancelled = false;
            if (EffWidthControlParent != null)
            {
                EffWidthControlParent.OnOkButtonPressed();
            }
        }

        public void OnCancelButtonPressed()
        {
            IsCancelled = true;
            if (EffWidthControlParent != null)
            {
                EffWidthControlParent.OnCancelButtonPressed();
            }
        }

        #endregion

        #region Calculate Methods
        #region CalcEffB
        /// <summary>
        /// Dispatches on the method index. An index outside 0..6 leaves EffBFactor at its previous
        /// value, but the labels are still rewritten from it.
        /// </summary>
        private void CalcEffB(int optionIndex)
        {

            switch (optionIndex)
            {
                case 0:
                    EffBFactor = EffGirderFlangePt3Ch1Sec3C400(Length, PlWidth, PointLoads);
                    break;
                case 1:
                    EffBFactor = EffPlateFlangeClassNote301PlateInd(Length, PlWidth,Thickn,EModule,Yield,SigY,Tau);
                    break;
                case 2:
                    EffBFactor = EffPlateFlangeClassNote301StiffInd(PlWidth, Thickn, EModule, Yield);
                    break;
                case 3:
                    EffBFactor = OBBEBEX_RU_SHIP_Beff_Stiffeners(PlWidth, Length, Thickn);
                    break;
                case 4:
                    EffBFactor = OBBEBEX_RU_SHIP_Beff_PSM(PlWidth, Length);
                    break;
                case 5:
                    // PSM methods take S, l_bdg and b_m in metres. The stiffener spacing s stays
                    // in mm, because the method multiplies sp by 1000 before dividing by it. The
                    // factor is dimensionless, so the effective width below stays in the units of
                    // PlWidth.
                    EffBFactor = OBBEBEX_RU_SHIP_Beff_PSM_CargoArea(PlWidth * 0.001, Length * 0.001, StiffSpacing, StiffEffPltW * 0.001, 1.0, true);
                    break;
                case 6:
                    // Stiffener spacing and b_m are read only for parallel stiffening, so zeros
                    // are passed here.
                    EffBFactor = OBBEBEX_RU_SHIP_Beff_PSM_CargoArea(PlWidth * 0.001, Length * 0.001, 0.0, 0.0,RedFactorCy,false);
                    break;
            }

            // Shows 1 to 3 decimals for the factor, e.g. 0.75 gives "0.75", and 1 to 2 for the
            // width, e.g. 600 gives "600.0".
            EffFactorResultLabel = EffBFactor.ToString("#0.0##");
            EffbWidthResultLabel = (EffBFactor * PlWidth).ToString("#0.0#");
            OnPropertyChanged("EffFactorResultLabel");
            OnPropertyChanged("EffbWidthResultLabel");

        }
        #endregion
        #endregion
        #region OptCriteriaCheckedChanged
        internal void OptCriteriaCheckedChanged(int index)
        {


            // Resets every row to the default of only rows 1 and 2 visible, and restores
            // label/unit 4, so that rows shown by an earlier method do not persist.
            EffPltDisplArray[1] = Visibility.Visible;
            EffPltDisplArray[2] = Visibility.Visible;
            EffPltDisplArray[3] = Visibility.Collapsed;
            EffPltDisplArray[4] = Visibility.Collapsed;
            EffPltDisplArray[5] = Visibility.Collapsed;
            EffPltDisplArray[6] = Visibility.Collapsed;
            EffPltDisplArray[7] = Visibility.Collapsed;
            EffPltDisplArray[8] = Visibility.Collapsed;
            EffPltDisplArray[9] = Visibility.Collapsed;
            EffPltDisplArray[10] = Visibility.Collapsed;
            EffPltDisplArray[11] = Visibility.Collapsed;
            DisplPointLoadDescription = Visibility.Collapsed;
            

            EffPltLabelArray[4] = "E-module,                 E =";
          
            EffPltUnitsArray[4] = "[MPa]";


            // Stored before computing so later input changes reuse this method.
            lastUsedIndexType = index;
            switch (index)
            {
                case 0:
                    EffPltLabelArray[1] = "Sum of Plate flange width:  b =";
                    EffPltLabelArray[2] = "Distance between points of zero bending moment: a =";
                    EffPltLabelArray[8] = "Number of point-loads within above length:      r =";


                    EffPltDisplArray[3] = Visibility.Collapsed;
                    EffPltDisplArray[4] = Visibility.Collapsed;
                    EffPltDisplArray[8] = Visibility.Visible;

                    DisplPointLoadDescription = Visibility.Visible;

                    break;
                case 1:
                    EffPltDisplArray[3] = Visibility.Visible;
                    EffPltDisplArray[4] = Visibility.Visible;
                    EffPltDisplArray[5] = Visibility.Visible;
                    EffPltDisplArray[6] = Visibility.Visible;
                    EffPltDisplArray[7] = Visibility.Visible;

                    EffPltLabelArray[1] = "Spacing of stiffeners:      S =";
                    EffPltLabelArray[2] = "Length of stiffener:        l =";
                    EffPltLabelArray[3] = "Thickness of Plate:         t =";


                    break;
                case 2:
                    // Hidden rather than Collapsed keeps the row's layout space, so the rows below
                    // do not shift.
                    EffPltDisplArray[2] = Visibility.Hidden;
                    EffPltDisplArray[3] = Visibility.Visible;
                    EffPltDisplArray[4] = Visibility.Visible;
                    EffPltDisplArray[5] = Visibility.Visible;
                    EffPltLabelArray[1] = "Spacing of stiffeners:      S =";
                    EffPltLabelArray[3] = "Thickness of Plate:         t =";

                    break;
                case 3:


                    EffPltDisplArray[3] = Visibility.Visible;

                    EffPltLabelArray[1] = " Spacing of stiffeners,     s:";
                    EffPltLabelArray[2] = " Length of stiffener,       l:";
                    EffPltLabelArray[3] = " Thickness of Plate,        t:";
                    

                    break;
                case 4:
                    EffPltLabelArray[1] = "PSM spacing, S:";
                    EffPltLabelArray[2] = "Bending length of PSM, l_bdg:" ;

                    break;
                case 5:
                    EffPltDisplArray[9] = Visibility.Visible;
                    EffPltDisplArray[10] = Visibility.Visible;

                    EffPltLabelArray[1] = "PSM spacing, S:";
                    EffPltLabelArray[2] = "Bending length of PSM, l_bdg:";

                    EffPltLabelArray[9] = "stiffener spacing, s:";
                    EffPltLabelArray[10] = "effective width for stiffener, b_m";
                    break;

                case 6:
                    EffPltDisplArray[11] = Visibility.Visible;
                    EffPltLabelArray[1] = "PSM spacing, S:";
                    EffPltLabelArray[2] = "Bending length of PSM, l_bdg:";
                    EffPltLabelArray[11] = "Reduction factor for plating, Cy:";

                    EffPltUnitsArray[11] = "[ - ]";
                    break;

            }


            // The arrays were changed in place, so the array property names are raised to make
            // bindings re-read every element.
            OnPropertyChanged("EffPltLabelArray");
            OnPropertyChanged("EffPltUnitsArray");

            OnPropertyChanged("EffPltDisplArray");
            OnPropertyChanged("DisplPointLoadDescription");


            CalcEffB(index);


        }
        #endregion


        /// <summary>
        /// Girder flange factor from a table over a/b, selected by point-load count r. a is the
        /// length between zero-moment points and b the flange width. Any r of 3 or less uses the
        /// lowest row, and any r of 6 or more uses the top row.
        /// </summary>
        internal static double EffGirderFlangePt3Ch1Sec3C400(double a, double b, int r)
        {
            //Effective breadth for Girder flange

            double EffFact = 0;
            double effFact1 = 0;
            double effFact2 = 0;
            double effFact3 = 0;
            double effFact4 = 0;
            double effFact5 = 0;
            double effFact6 = 0;
            double effFact7 = 0;



            // The effFactN names do not follow a/b order. The positions used below are a/b=1
            // effFact1, 2 effFact3, 3 effFact2, 4 effFact4, 5 effFact6, 6 effFact5, 7 effFact7.
            if (r >= 6)
            {
                effFact1 = 0.38;
                effFact3 = 0.67;
                effFact2 = 0.84;
                effFact4 = 0.93;
                effFact6 = 0.97;
                effFact5 = 0.99;
                effFact7 = 1.00;

            }


            else if (r == 5)
            {
                effFact1 = 0.33;
                effFact3 = 0.58;
                effFact2 = 0.73;
                effFact4 = 0.84;
                effFact6 = 0.89;
                effFact5 = 0.92;
                effFact7 = 0.93;
            }
            else if (r == 4)
            {
                effFact1 = 0.27;
                effFact2 = 0.63;
                effFact3 = 0.49;
                effFact4 = 0.74;
                effFact5 = 0.85;
                effFact6 = 0.81;
                effFact7 = 0.87;
            }
            else if (r <= 3)
            {
                effFact1 = 0.22;
                effFact3 = 0.40;
                effFact2 = 0.52;
                effFact4 = 0.65;
                effFact6 = 0.73;
                effFact5 = 0.78;
                effFact7 = 0.80;
            }


            double Ratio = 0;
            // A width of near zero leaves Ratio at 0, which returns a factor of 0 without a
            // message.
            if (Math.Abs(b) > 0.00001)
            {
                Ratio = a / b;
            }




            double EffFact_Result;
            // Linear interpolation between table points. Example: r=6 and a/b=2.5 gives 0.67 +
            // 0.5*(0.84-0.67) = 0.755. From a/b=7 upward the factor is flat.
            if (Ratio >= 7.0)
            {
                EffFact_Result = effFact7;
            }
            else if (Ratio > 6.0)
            {
                //Interpolate y
                EffFact_Result = InterpolateY(6, effFact5, 7, effFact7, Ratio);
            }
            else if (Ratio > 5)
            {
                //Interpolate y
                EffFact_Result = InterpolateY(5, effFact6, 6, effFact5, Ratio);
            }
            else if (Ratio > 4)
            {
                //Interpolate y
                EffFact_Result = InterpolateY(4, effFact4, 5, effFact6, Ratio);
            }
            else if (Ratio > 3)
            {
                //Interpolate y
                EffFact_Result = InterpolateY(3, effFact2, 4, effFact4, Ratio);
            }
            else if (Ratio > 2)
            {
                //Interpolate y
                EffFact_Result = InterpolateY(2, effFact3, 3, effFact2, Ratio);
            }
            else if (Ratio > 1)
            {
                //Interpolate y
                EffFact_Result = InterpolateY(1, effFact1, 2, effFact3, Ratio);
            }
            else
            {
                // This branch is reached only for Ratio <= 1, so the message appears only for a
                // negative ratio.
                if (Ratio > 1 || Ratio < 0)
                {
                    MessageBox.Show("Check input values: " + Environment.NewLine + "Width = " + a.ToString() + Environment.NewLine + "Length = " + b.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }

                // Below a/b=1 the factor runs linearly from 0 at a/b=0 to effFact1.
                EffFact_Result = InterpolateY(0, EffFact, 1, effFact1, Ratio);
            }
            return EffFact_Result;
        }

        private static double InterpolateY(double x1, double y1, double x2, double y2, double x3)
        {
            try
            {
                // Straight-line value at x3. Every caller passes x2 - x1 = 1.
                double y_Interpolated = y1 + (((x3 - x1) / (x2 - x1)) * (y2 - y1));


                return y_Interpolated;
            }
            catch
            {

                return (y1 + y2) / 2.0;

            }
        }

        /// <summary>
        /// Plate-induced effective width factor: the product of the plate buckling,
        /// transverse-stress and shear factors. The call site passes Length first and PlWidth
        /// second, matching this parameter order.
        /// </summary>
        internal static double EffPlateFlangeClassNote301PlateInd(double length, double spacing, double thickn, double eModule, double sigF, double sigY, double tau)
        {
            //Assume uniform material thickness.
            //Buckling stress or membrane stress:  sigF = sigY (measured yield strength or minium specified value)

            //Plate 

            double eff;

            try
            {
                // Plate slenderness. Example: S=800, t=10, fy=235, E=206000 gives about 80*0.0338
                // = 2.70.
                double lambda_p = (spacing / thickn) * Math.Sqrt(sigF / eModule);
                //Buckling factor des--det, top--shear flow is equal to this.
                double ksiDetSq;
                // For slenderness 2, the factor is 1.8/2 - 0.8/4 = 0.7. For slenderness up to 1 it
                // is 1.0.
                if (lambda_p > 1.0) { ksiDetSq = 1.8 / lambda_p - 0.8 / Math.Pow(lambda_p, 2.0); } else { ksiDetSq = 1.0; };

                //Eff Width factor tran and long
                double ksiTranfact, ksiLongfact;

                // sigma_y of zero or below takes the interaction branch. A positive sigma_y uses
                // the closed form in the else branch, e.g. sigma_y/fy = 0.5 gives 0.5*(1.803-0.5),
                // about 0.651.
                if (sigY <= 0)
                {


                    double ksiLong1 = sigF * (spacing / length * ksiDetSq + 0.1 * (1 - spacing / length) * Math.Pow(1 + 1 / Math.Pow(lambda_p, 2.0), 2.0));
                    // Each reference stress is capped at fy.
                    if (ksiLong1 > sigF) { ksiLong1 = sigF; }

                    double ksiLong2 = sigF * (1.0 * ksiDetSq + 0.0);
                    if (ksiLong2 > sigF) { ksiLong2 = sigF; }

                    double ksiLong3 = sigF * (1d / 3 * ksiDetSq + 2d / 30 * Math.Pow(1 + 1 / Math.Pow(lambda_p, 2.0), 2.0));
                    if (ksiLong3 > sigF) { ksiLong3 = sigF; }

                    double alpha = 3.2 * Math.Exp(-0.35 * lambda_p) - 2;

                    double ksiTransA_Sig_y;
                    if (-sigY > ksiLong2)
                    {
                        ksiTransA_Sig_y = 0.5 * alpha;
                    }
                    else
                    {
                        // Eq. [6.3.2.3-4] of ABS ABYC-10-HP 2016
                        ksiTransA_Sig_y = 0.5 * alpha * (Math.Abs(-sigY) / ksiLong2) + Math.Sqrt(1 - (1 - 0.25 * Math.Pow(alpha, 2.0)) * Math.Pow(sigY / ksiLong2, 2.0));

                    }


                    double ksiTransB_Sig_y = (1 - Math.Pow((sigY / ksiLong3), 2.0)) / (1 - 0.25 * (-sigY / ksiLong3));



                    // l/S of 1 or less uses case A, 3 or more uses the long-plate formula, and in
                    // between the value moves linearly from A to B, reaching the midpoint at l/S =
                    // 2.
                    double ratio = length / spacing;
                    if (ratio <= 1.0)
                    {
                        ksiTranfact = ksiTransA_Sig_y;

                    }
                    else if (ratio >= 3)
                    {
                        ksiTranfact = (1 - Math.Pow((sigY / ksiLong1), 2.0)) / (1 - 0.25 * (-sigY / ksiLong1));

                    }
                    else if (Math.Abs(ksiTransA_Sig_y - ksiTransB_Sig_y) < 0.000001)
                    {
                        ksiTranfact = ksiTransA_Sig_y;
                    }
                    else
                    {
                        ksiTranfact = ksiTransA_Sig_y + (ratio - 1.0) / 2.0 * (ksiTransB_Sig_y - ksiTransA_Sig_y);
                
                    }
                }
                else
                {
                    // Eq. [6.3.2.3-5] of ABS ABYC-10-HP 2016
                    ksiTranfact = 0.5 * (Math.Sqrt(4 - 3 * Math.Pow(sigY / sigF, 2.0)) - sigY / sigF);


                }
                //Final check for ksitran requirement
                //6.3.2.2     1               |ksitran | ≤ 1.0.   ksitran is not given a value in the document.A value of 1.0 should be 
                //            used unless ksitran is calculated as specified at 400-6.3.2.3a).
                //Pg 245 Pdf I assume said coefficient is not to exceed 1.0 in this instance

                if (ksiTranfact > 1.0) { ksiTranfact = 1.0; }
                // The transverse factor is held in the range 0..1 before the product is formed.
                if (ksiTranfact < 0) { ksiTranfact = 0; }


                // For tau/fy above 1/sqrt(3) (about 0.577) the root argument is negative and
                // Math.Sqrt returns NaN rather than throwing.
                ksiLongfact = Math.Sqrt(1.0 - 3.0 * Math.Pow(tau / sigF, 2.0));
                //Note 6.3.2.4    1   For Lx / b ≥ 3.0, ksi det ≥ 1.0
                //                2   For Therefore ksi det ≥ 1.0



                eff = ksiDetSq * ksiTranfact * ksiLongfact;



            }
            catch
            {

                eff = 0;

           }
            return eff;

        }


        /// <summary>
        /// Stiffener-induced factor 1.1 - 0.1*beta, held in the range 0..1. It is 1.0 for beta up
        /// to 1 and 0 from beta 11 upward.
        /// </summary>
        internal static double EffPlateFlangeClassNote301StiffInd(double spacing, double thickn, double eModule, double sigF)
        {
            //Assume uniform material thickness.
            //Buckling stress or membrane stress:  sigF = sigY (measured yield strength or minium specified value)

            //Stiff

            double eff;

            try
            {
                double beta = (spacing / thickn) * Math.Sqrt(sigF / eModule);
                // Example: S=800, t=10, fy=235, E=206000 gives beta of about 2.70 and a factor of
                // about 0.83.
                double ksifact = 1.1 - 0.1 * beta;

                if (ksifact > 1) { ksifact = 1.0; }

                if (ksifact < 0) { ksifact = 0.0; }



                eff = ksifact;
            }
            catch
            {

                eff = 0;

            }
            return eff;




        }


        /// <summary>
        /// Effective breadth for stiffeners: 0.2 times the length, limited by the spacing and,
        /// below 8 mm thickness, by 600. The result can therefore never exceed 1.
        /// </summary>
        internal static double OBBEBEX_RU_SHIP_Beff_Stiffeners(double spacing, double length, double thickn)
        {
            //Stiff

            double eff;

            try
            {



                // Length and spacing must share units. 200/1000 makes this one fifth of the
                // length.
                double l_bdg = 200.0 * length / 1000.0;
                //1  For bottom longitudinals and stiffeners not attached to plating, e is not to be taken greater than s.
                if (spacing < l_bdg)
                {
                    l_bdg = spacing;
                }

                //2 If the plate net thickness is less than 8.0 mm, e is not to be taken greater than 600 mm
                //the length when plate thickness bearing load is greater than 8mm is unaffected
                if ((thickn < 8.0) && (l_bdg > 600.0))
                {
                    l_bdg = 600.0;
                }


                // Example: s=800 and l=3000 gives 600/800 = 0.75. With l=5000 the breadth is
                // capped to 800 (factor 1.0), or to 600 if t < 8.
                eff = l_bdg / spacing;
            }
            catch
            {

                eff = 0;

            }
            return eff;




        }

        /// <summary>
        /// PSM flange factor from a = l_bdg/(S*sqrt(3)). Inputs only need matching units.
        /// </summary>
        internal static double OBBEBEX_RU_SHIP_Beff_PSM(double spacing, double lbdg)
        {
            double eff;

            try
            {
                //For the plate flange of a PSM, the effective flange breadth sp and the bending length l bdg  of
                //each span between adjacent PSM may be determined in accordance with[2.3.2] and [2.3.3], with s being
                //taken equal to S.

                ////Then, the effective area of hull girder plate flange of the PSM(covering the PSM cross - section area and the plate
                ///area associated with the effective compressive flange of the span) is to be calculated as the sum of the 
                ///effective plate area of the PSM.Where effective area of the plate flange of a PSM is less than that of
                ///the unit span plate flange area(S * t), the difference is to be compensated by additional effective plate
                ///flange area at span mid - length.In this case, the design of the span plate flange is to be based on the 
                ///reduced plate area subject to compressive loads.


                double a = (lbdg) / (spacing * Math.Sqrt(3.0));

                double sp;// - effective flange breadth in the cargo hold area, in m;
                // The two branches meet at a=1. Here sp = 0.407*a*S, and Cs(1) = 1.12/2.75 =
                // 0.407.
                if (a < 1.0)
                {
                    sp = 0.407 * lbdg / Math.Sqrt(3.0);
                }
                else
                {
                    // Example: a=2 gives 1.12/(1+1.75/3.03), about 0.71. Cs reaches the cap of 1
                    // at roughly a = 5.3.
                    double Cs = 1.12 / (1 + 1.75 / Math.Pow(a, 1.6));

                    if (Cs > 1) { Cs = 1.0; }

                    sp = spacing * Cs;
                }

                //If Sp is greater than S, Cs = 1.0.



                eff = sp / spacing;
            }
            catch
            {

                eff = 0;

            }
            return eff;




        }

        /// <summary>
        /// Cargo-area PSM factor. The base sp is the same as in OBBEBEX_RU_SHIP_Beff_PSM, then it
        /// is adjusted for stiffening parallel or perpendicular to the PSM.
        /// </summary>
        internal static double OBBEBEX_RU_SHIP_Beff_PSM_CargoArea(double girderSpacing_S_in_m, double length_Lbdg_in_m, double stiffSpacing_s_in_mm, double stiffEffPlateWidth_bm_in_m,double redFact_Cy,bool parallelStiffening)
        {
            double eff;

            try
            {
                //For the plate flange of a PSM, the effective flange breadth sp and the bending length l bdg  of
                //each span between adjacent PSM may be determined in accordance with[2.3.2] and [2.3.3], with s being
                //taken equal to S.

                ////Then, the effective area of hull girder plate flange of the PSM(covering the PSM cross - section area and the plate
                ///area associated with the effective compressive flange of the span) is to be calculated as the sum of the 
                ///effective plate area of the PSM.Where effective area of the plate flange of a PSM is less than that of
                ///the unit span plate flange area(S * t), the difference is to be compensated by additional effective plate
                ///flange area at span mid - length.In this case, the design of the span plate flange is to be based on the 
                ///reduced plate area subject to compressive loads.


                double a = (length_Lbdg_in_m) / (girderSpacing_S_in_m * Math.Sqrt(3.0));

                double sp;// - effective flange breadth in the cargo hold area, in m;
                if (a < 1.0)
                {
                    sp = 0.407 * length_Lbdg_in_m / Math.Sqrt(3.0);
                }
                else
                {
                     
                    double Cs = 1.12 / (1 + 1.75 / Math.Pow(a, 1.6));

                    if (Cs > 1) { Cs = 1.0; }

                    sp = girderSpacing_S_in_m * Cs;
                }

                // The number of stiffeners within sp is rounded by Convert.ToInt32, which rounds
                // to the nearest whole number and sends .5 to the even one. Example: S=4 m and
                // l=12 m give sp of about 2.59 m. With s=800 mm that is 3.24, rounded to 3. With
                // b_m=0.7 m, sp = 2.1 m and the factor is 0.525.
                if (parallelStiffening)
                {
                    //2.3.5
                    int nStiff = Convert.ToInt32(1000.0 * sp / stiffSpacing_s_in_mm);


                    if (nStiff < 1)
                    {
                        //2.3.5 - non integer
                        sp = Math.Min(sp, stiffEffPlateWidth_bm_in_m);
                    }
                    else
                    {
                        sp = nStiff * stiffEffPlateWidth_bm_in_m;
                    }

                }
                else
                {
                    //2.3.6 perpendiular stiffening

                    double xStiffRed = 2.7 * sp / girderSpacing_S_in_m;
                    // Capped so the perpendicular reduction only ever lowers sp.
                    if (xStiffRed > 1.0) xStiffRed = 1.0;

                    // With Cy at its default of 1.0, sp is limited by 2.7*sp alone. The result
                    // never exceeds the base sp.
                    sp = Math.Min(xStiffRed * redFact_Cy * girderSpacing_S_in_m, sp);

                }


                //If Sp is greater than S, Cs = 1.0.



                eff = sp / girderSpacing_S_in_m;
            }
            catch
            {

                eff = 0;

            }
            return eff;




        }


        #region property changed methods
        private void OnPropertyChanged(string name)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion


        public void Dispose()
        {


        }

    }
}
