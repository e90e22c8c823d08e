/*
 * Hosts a ContainerArrangementCtrl in a modal tool window for editing containers either in a hold
 * or on a hatch or deck, and undoes the edits if the user leaves without OK. Either Initialise
 * method must run before the form is shown, because it builds the control, wires a controller to
 * the caller's ship and takes a snapshot of the ship's container table. On closing, that snapshot
 * is merged back when the result is not OK and the table has changed. Window height, width and
 * splitter position are saved to a per-user XML file on close and read back at initialisation and
 * again when the form is shown.
 */
using System;
using System.IO;
using System.Xml;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisCompWinControlsNEO;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	public class ContainersDlg : ToolForm
	{
        /// <summary>
        /// Controller owned by the hosted control, not the one passed in; the closing handler reads
        /// the ship's container table through it.
        /// </summary>
        EditCompartmentController _ctrl;
        ContainerArrangementCtrl _containerControl;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Snapshot of the container table taken at initialisation; it stays null until an
        /// Initialise method succeeds, which turns off the rollback on close.
        /// </summary>
        private System.Data.DataTable _originalContainerDataTable;
		public ContainersDlg() : base(null)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		    _ctrl = null;
		    _containerControl = null;
		    _originalContainerDataTable = null;
		}

	    /// <summary>
	    /// Returns false and builds nothing when ctrl is null; containerArr and containerBay are
	    /// read without a null check, so both must be supplied.
	    /// </summary>
	    public bool InitialiseInHold(EditCompartmentController ctrl, CompAndLoadsDS.CContainerArr containerArr, 
	        CompAndLoadsDS.CContainerBay containerBay)
	    {
            if (ctrl == null) return false;
	        
            _containerControl = new ContainerArrangementCtrl(ctrl);
            _containerControl.ContainerArrangementType = ContainerArrangementTypeEnum.InHold;
            _containerControl.ContainerArrangementId = containerArr.C_OID;
            _containerControl.ContainerBayId = containerBay.C_OID;
            // Copies ship, cross-section component and analysis path from the caller's controller
            // into the control's own controller, so both work on the same ship data.
            _ctrl = (EditCompartmentController)_containerControl.Controller;
            _ctrl.SelectedShip = ctrl.Ship;
            _ctrl.CrossSectionComponent = ctrl.CrossSectionComponent;
            _ctrl.SkipLoadCSComponent = true;
            _ctrl.NEOAnalaysisPath = ctrl.NEOAnalaysisPath;
            // DataTable.Copy duplicates structure and rows, so later edits to the live table leave
            // this snapshot untouched.
            _originalContainerDataTable = _ctrl.Ship.CompAndLoads.DataSet.CContainerTable.Copy(); 
            this.ShowButtons = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Container arrangement";
            this.SetToolChild(_containerControl, null, _ctrl);
            // Sizes the window to fit the control; a saved width read on the next line overrides
            // this.
            this.Width = _containerControl.Width + 50;
            ReadWindowLayout();
            return true;
	    }

        /// <summary>
        /// Unlike the in-hold variant, null arrangement or hatch cover rows are tolerated and give
        /// null ids.
        /// </summary>
        public bool InitialiseOnHatch(EditCompartmentController ctrl, CompAndLoadsDS.CContainerArr containerArr,
            CompAndLoadsDS.CHatchCoverArr hatchCoverArr)
        {
            if (ctrl == null) return false;

            _containerControl = new ContainerArrangementCtrl(ctrl);
            
            _containerControl.ContainerArrangementType = ContainerArrangementTypeEnum.OnHatch;
            // Switches to OnDeck only when the hatch cover count is set and equals zero; a null
            // row or an unset count keeps OnHatch.
            if (hatchCoverArr != null && !hatchCoverArr.IsmNoOfHatchCoversNull() && hatchCoverArr.mNoOfHatchCovers == 0)
            {
                _containerControl.ContainerArrangementType = ContainerArrangementTypeEnum.OnDeck;
            }

            _containerControl.ContainerArrangementId = containerArr?.C_OID;
            _containerControl.HatchCoverArrId = hatchCoverArr?.C_OID;
            _ctrl = (EditCompartmentController)_containerControl.Controller;
            _ctrl.SelectedShip = ctrl.Ship;
            _ctrl.CrossSectionComponent = ctrl.CrossSectionComponent;
            _ctrl.SkipLoadCSComponent = true; 
            _ctrl.NEOAnalaysisPath = ctrl.NEOAnalaysisPath;
            _originalContainerDataTable = _ctrl.Ship.CompAndLoads.DataSet.CContainerTable.Copy();
            this.ShowButtons = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Container arrangement";
            this.SetToolChild(_containerControl, null, _ctrl);
            this.Width = _containerControl.Width + 50;
            ReadWindowLayout();
            return true;
        }

        private void ContainersDlg_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Cancel and any other non-OK close both restore the snapshot; nothing is done when no
            // Initialise method has run.
            if (DialogResult != System.Windows.Forms.DialogResult.OK && _originalContainerDataTable != null)
            {
                var tableChanges = _ctrl.Ship.CompAndLoads.DataSet.CContainerTable.GetChanges();
                // GetChanges returns null when there are no pending changes. The row count check
                // catches edits already accepted, e.g. 10 rows in the snapshot and 12 accepted
                // rows now gives no changes but a count mismatch, so the table is still restored.
                if ((tableChanges != null && tableChanges.Rows.Count > 0) 
                    || _originalContainerDataTable.Rows.Count != _ctrl.Ship.CompAndLoads.DataSet.CContainerTable.Rows.Count)
                {
                    // Clearing first keeps rows added during editing from surviving the merge.
                    _ctrl.Ship.CompAndLoads.DataSet.CContainerTable.Clear();
                    _ctrl.Ship.CompAndLoads.DataSet.CContainerTable.Merge(_originalContainerDataTable);
                }
            }
            // The layout is saved whatever the dialog result.
            WriteWindowLayout();
        }

        private void ContainersDlg_Shown(object sender, System.EventArgs e)
        {
            ReadWindowLayout();
        }

        private string GetLayoutFileName()
        {
            return Path.Combine(HullPath.AppDataUserHullConfigPath(), "Containers_personallayout.xml");
        }

        private void WriteWindowLayout()
        {
            string filename = GetLayoutFileName();
            string str = "";
            // Overwrites any earlier file; the element and attribute names written here must match
            // those ReadWindowLayout looks for.
            StreamWriter sw = new System.IO.StreamWriter(filename);
            if (sw != null)
            {
                sw.WriteLine("<ContainersDlg>");
                str = "\t<Layout";
                str += " Height=\"" + this.Height.ToString() + "\"";
                str += " Width=\"" + this.Width.ToString() + "\"";
                str += " SplitterDistance=\"" + _containerControl.SplitterDistance.ToString() + "\"";
                str += "></Layout>";
                sw.WriteLine(str);
                sw.WriteLine("</ContainersDlg>");
                sw.Close();
            }
        }

        private void ReadWindowLayout()
        {
            string filename = GetLayoutFileName();
            // A missing file, missing element or missing attribute leaves the current size and
            // splitter unchanged, so each value is applied on its own.
            if (File.Exists(filename))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filename);
                XmlNode toolslayout = null;
                toolslayout = doc.SelectSingleNode("ContainersDlg");
                if (toolslayout != null)
                {
                    XmlNode toollayout = toolslayout.SelectSingleNode("Layout");
                    if (toollayout != null)
                    {
                        XmlNode height = toollayout.Attributes.GetNamedItem("Height");
                        if (height != null) this.Height = ConvertString.ToInt(height.Value);
                        XmlNode width = toollayout.Attributes.GetNamedItem("Width");
                        if (width != null) this.Width = ConvertString.ToInt(width.Value);
                        XmlNode splitterDistance = toollayout.Attributes.GetNamedItem("SplitterDistance");
                        if (splitterDistance != null)
                        {
                            _containerControl.SplitterDistance = ConvertString.ToInt(splitterDistance.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
			    components?.Dispose();
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // ContainersDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 430);
            this.Name = "ContainersDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ContainersDlg";
            this.Shown += new System.EventHandler(this.ContainersDlg_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ContainersDlg_FormClosing);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
