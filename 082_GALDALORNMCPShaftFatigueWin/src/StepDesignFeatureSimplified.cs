/*
 * Lets the user pick the design features for the simplified method and shows or edits the
 * resulting K factors stored on WizardModel. OnLoad fills the combo boxes from the model's lists
 * and current selections, lays out the factor rows, and copies the model's factors into the text
 * boxes. After that, choosing a feature writes it to the model, asks the model to recompute
 * factors, displays them and saves them back. Editing a factor writes the boxes straight to the
 * model. SimplifiedCriteria1 or 2 use three factors (K1..K3), while criterion 3 uses only K and
 * CK, shown in txtK1 and txtK3.
 */
using System;
using System.Windows.Forms;
using GALDALOR.NMCP.ShaftFatigue.Data;
using GALDALOR.NMCP.Common.Win;


namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public partial class StepDesignFeatureSimplified : WizardStep
    {
        public StepDesignFeatureSimplified()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the OnLoad event of the StepDesignFeatureSimplified control.
        /// </summary>  
        public override void OnLoad()
        {
            base.OnLoad();
            // Handlers are detached while the combos are filled and their Text is set, so loading
            // does not run the selection handlers, which would overwrite model selections and
            // recompute factors. Removing an unattached handler does nothing, so detaching here
            // and reattaching at the end keeps one subscription per event across repeated loads.
            cmbShaftType.SelectedIndexChanged -= new System.EventHandler(this.cmbShaftType_SelectedIndexChanged); 
            cmbDesignFeature1.SelectedIndexChanged -= new System.EventHandler(this.cmbDesignFeature1_SelectedIndexChanged);
            cmbDesignFeature2.SelectedIndexChanged -= new System.EventHandler(this.cmbDesignFeature2_SelectedIndexChanged);
            cmbDesignFeature3.SelectedIndexChanged -= new System.EventHandler(this.cmbDesignFeature3_SelectedIndexChanged);
            if (WizardModel != null)
            {
                cmbDesignFeature1.Items.Clear();
                foreach (string item in WizardModel.ListDesignFeature1)
                {
                    cmbDesignFeature1.Items.Add(item);
                }
                cmbDesignFeature1.Text = WizardModel.DesignFeature1;

                cmbDesignFeature2.Items.Clear();
                foreach (string item in WizardModel.ListDesignFeature2)
                {
                    cmbDesignFeature2.Items.Add(item);
                }
                cmbDesignFeature2.Text = WizardModel.DesignFeature2;

                cmbShaftType.Items.Clear();
                foreach (string item in WizardModel.ListShaftTypeSimplified)
                {
                    cmbShaftType.Items.Add(item);
                }
                // The shaft type must be set before FillComboboxDesignFeature3, which picks its
                // items from cmbShaftType.Text.
                cmbShaftType.Text = WizardModel.ShaftTypeSimplified3;

                cmbDesignFeature3.Items.Clear();
                FillComboboxDesignFeature3();
                cmbDesignFeature3.Text = WizardModel.DesignFeature3;
            }

            // Layout is set before the factors are loaded, and handlers are reattached only after
            // both.
            VisibleControlOfSimplifiedMethod();
            LoadDesignFeatureFacotrsFromData();
            cmbShaftType.SelectedIndexChanged += new System.EventHandler(this.cmbShaftType_SelectedIndexChanged);
            cmbDesignFeature1.SelectedIndexChanged += new System.EventHandler(this.cmbDesignFeature1_SelectedIndexChanged);
            cmbDesignFeature2.SelectedIndexChanged+= new System.EventHandler(this.cmbDesignFeature2_SelectedIndexChanged);
            cmbDesignFeature3.SelectedIndexChanged+= new System.EventHandler(this.cmbDesignFeature3_SelectedIndexChanged);
        }

        public override string GetHead()
        {
            return "Select design feature for simplified method";
        }

        /// <summary>
        /// Shows the label and combo for each enabled criterion, then lays out and labels the
        /// factor rows for the first enabled criterion, checked in the order 1, 2, 3.
        /// </summary>
        private void VisibleControlOfSimplifiedMethod()
        {
            lblSelectdesignfeature1.Visible = WizardModel.SimplifiedCriteria1;
            lblSelectdesignfeature2.Visible = WizardModel.SimplifiedCriteria2;
            lblSelectshafttypeanddesignfeature.Visible = WizardModel.SimplifiedCriteria3;

            cmbDesignFeature1.Visible = WizardModel.SimplifiedCriteria1;
            cmbDesignFeature2.Visible= WizardModel.SimplifiedCriteria2;
            cmbDesignFeature3.Visible = WizardModel.SimplifiedCriteria3;
            cmbShaftType.Visible = WizardModel.SimplifiedCriteria3;

            // Rows are recomputed from lblK1 on every call, so a later call (for example after
            // DesignFeature2 changes) undoes an earlier move of K3 into row two. Each row sits one
            // text box height plus a scaled gap below the previous one; with y = 38, height 21 and
            // a gap of 6, rows land at 38, 65 and 92.
            int x = lblK1.Location.X;
            int y = lblK1.Location.Y;
            int height = txtK1.Height;
            int textX = txtK1.Location.X;
            int extraheight = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(6);
            lblK1.Location = new System.Drawing.Point(x, y);
            txtK1.Location = new System.Drawing.Point(textX, y);
            lblK2.Location = new System.Drawing.Point(x, y + height + extraheight);
            txtK2.Location = new System.Drawing.Point(textX, y + height + extraheight);
            lblK3.Location = new System.Drawing.Point(x, y + 2 * (height + extraheight));
            txtK3.Location = new System.Drawing.Point(textX, y + 2 * (height + extraheight));

            if (WizardModel.SimplifiedCriteria1)
            {
                txtK1.Visible = true;
                txtK2.Visible = true;
                txtK3.Visible = true;
                lblK1.Visible = true;
                lblK2.Visible = true;
                lblK3.Visible = true;
                // The K1 and K3 labels are reset because the criterion 3 branch renames them; no
                // branch changes the K2 label.
                this.lblK1.String = @"K|31|1 =";
                this.lblK3.String = @"K|33|1 =";
                return;
            }

            if (WizardModel.SimplifiedCriteria2)
            {
                txtK1.Visible = true;
                txtK2.Visible = true;
                txtK3.Visible = true;
                lblK1.Visible = true;
                lblK2.Visible = true;
                lblK3.Visible = true;
                this.lblK1.String = @"K|31|1 =";
                this.lblK3.String = @"K|33|1 =";
                // Only the "Shrink fit edge,keyless" feature shows the second factor; for any
                // other value row two is hidden and K3 moves up into its place.
                if (WizardModel.DesignFeature2 != "Shrink fit edge,keyless")
                {
                    txtK2.Visible = false;
                    lblK2.Visible = false;
                    lblK3.Location = lblK2.Location;
                    txtK3.Location = txtK2.Location;
                }
                return;
            }

            // Criterion 3 shows two values: K in the first row and the C factor, moved up into row
            // two.
            if (WizardModel.SimplifiedCriteria3)
            {
                txtK1.Visible = true;
                txtK2.Visible = false;
                txtK3.Visible = true;
                lblK1.Visible = true;
                lblK2.Visible = false;
                lblK3.Visible = true;
                this.lblK1.String = @"K = ";
                this.lblK3.String = @"C|3k|1 = ";
                lblK3.Location = lblK2.Location;    //move lblK3 to below label of K
                txtK3.Location = txtK2.Location;    //move txtK3 to below value textbox of K
                return;
            }
        }

        /// <summary>
        /// Resets the chosen design feature 3 in the model, because the old choice may not exist
        /// for the new shaft type, and rebuilds its list only under criterion 3. The model's shaft
        /// type is stored after the rebuild.
        /// </summary>
        private void cmbShaftType_SelectedIndexChanged(object sender, EventArgs e)
        {
            WizardModel.DesignFeature3 = null;

            if (WizardModel.SimplifiedCriteria3)
            {
                cmbDesignFeature3.Items.Clear();            
                cmbDesignFeature3.Text = null;
                FillComboboxDesignFeature3();    
            }            
            WizardModel.ShaftTypeSimplified3 = cmbShaftType.Text;
        }
        /// <summary>
        /// fill design feature 3's combobox
        /// </summary>
        private void FillComboboxDesignFeature3()
        {
            // A shaft type not listed here, including empty text, leaves the list empty.
            string type = cmbShaftType.Text;
            switch (type)
            {
                case "Intermediate shafts":
                case "Propeller shafts (fwd of inboard seal)":
                    {
                        cmbDesignFeature3.Items.Add("Integral coupling flange and straight sections");
                        cmbDesignFeature3.Items.Add("Shrink fit coupling");
                        cmbDesignFeature3.Items.Add("Keyway, tapered connection");
                        cmbDesignFeature3.Items.Add("Keyway, cylindrical connection");
                        cmbDesignFeature3.Items.Add("Radial hole");
                        cmbDesignFeature3.Items.Add("Longitudinal slot");
                        return;
                    }
                case "Thrust shafts external to engines":
                    {
                        cmbDesignFeature3.Items.Add("On both sides of thrust collar");
                        cmbDesignFeature3.Items.Add("In way of bearing when a roller bearing is used");
                        return;
                    }
                case "Propeller shafts (aft of inboard seal)":
                    {
                        cmbDesignFeature3.Items.Add("Flange mounted or keyless taper fitted propellers");
                        cmbDesignFeature3.Items.Add("Key fitted propellers");
                        cmbDesignFeature3.Items.Add("Between forward end of aft most bearing and forward stern tube seal");
                        return;
                    }
            }
        }

        /// <summary>
        /// The model recomputes its factors first and the text boxes are refreshed from it; the
        /// selection handlers then save the boxes back.
        /// </summary>
        private void GetDesignFeatureFacotrs()
        {
            WizardModel.GetDesignFeatureFacotrsSimplified();
            LoadDesignFeatureFacotrsFromData();
        }

        /// <summary>
        /// Under criterion 1 or 2 the three boxes map to K1..K3; otherwise txtK1 holds K, txtK3
        /// holds CK and txtK2 is not used.
        /// </summary>
        private void LoadDesignFeatureFacotrsFromData()
        {
            if (WizardModel.SimplifiedCriteria1 || WizardModel.SimplifiedCriteria2)
            {
                this.txtK1.Value = WizardModel.K1_Simplified;
                this.txtK2.Value = WizardModel.K2_Simplified;
                this.txtK3.Value = WizardModel.K3_Simplified;
            }
            else
            {
                this.txtK1.Value = WizardModel.K_Simplified;                
                this.txtK3.Value = WizardModel.CK_Simplified; 
            }
        }

        /// <summary>
        /// Uses the same box-to-field mapping as LoadDesignFeatureFacotrsFromData, so changes to
        /// one must be matched in the other.
        /// </summary>
        private void SaveDesignFeatureFacotrsToData()
        {
            if (WizardModel.SimplifiedCriteria1 || WizardModel.SimplifiedCriteria2)
            {
                WizardModel.K1_Simplified = this.txtK1.Value;
                WizardModel.K2_Simplified = this.txtK2.Value;
                WizardModel.K3_Simplified = this.txtK3.Value;
            }
            else
            {
                WizardModel.K_Simplified = this.txtK1.Value;
                WizardModel.CK_Simplified = this.txtK3.Value;
            }
        }

        /// <summary>
        /// Any single edit writes every mapped box back to the model, not only the changed one.
        /// </summary>
        private void txtK1_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            SaveDesignFeatureFacotrsToData();
        }

        private void txtK2_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            SaveDesignFeatureFacotrsToData();
        }

        private void txtK3_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            SaveDesignFeatureFacotrsToData();
        }

        private void cmbDesignFeature1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The new selection is stored on the model before the factors are recomputed.
            WizardModel.DesignFeature1 = cmbDesignFeature1.Text;
            GetDesignFeatureFacotrs();
            SaveDesignFeatureFacotrsToData();
        }

        private void cmbDesignFeature2_SelectedIndexChanged(object sender, EventArgs e)
        {
            WizardModel.DesignFeature2 = cmbDesignFeature2.Text;
            // Layout is refreshed because whether the K2 row shows depends on DesignFeature2.
            VisibleControlOfSimplifiedMethod();
            GetDesignFeatureFacotrs();
            SaveDesignFeatureFacotrsToData();
        }

        private void cmbDesignFeature3_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same sequence as the other feature handlers: store the selection, recompute and
            // display the factors, then write the boxes back.
            WizardModel.DesignFeature3 = cmbDesignFeature3.Text;            
            GetDesignFeatureFacotrs();
            SaveDesignFeatureFacotrsToData();
        }
    }
}
