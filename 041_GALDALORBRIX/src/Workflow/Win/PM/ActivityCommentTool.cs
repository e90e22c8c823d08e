/*
 * A Windows Forms control that shows and edits one comment shared by a set of workflow activities,
 * identified by the GUIDs in ActivityOIDs. When the tool is entered while the desktop connection
 * is offline, it disables itself. Otherwise it fills the text box from the activities and, when
 * its parent form is modal, hooks that form's accept button. Clicking the button writes the text
 * through the controller to each found activity whose comment differs. If any write fails, the
 * dialog stays open.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.PLA;
using static GALDALOR.BRIX.Workflow.DSWorkflow;
using System.Diagnostics.CodeAnalysis;
using GALDALOR.BRIX.Security;
using System.Runtime.InteropServices;
using System.Windows.Forms.Design;

namespace GALDALOR.BRIX.Workflow.Win.PM {
	public class ActivityCommentTool : CtrlToolBase {
		#region Constructors and Destructor

		public ActivityCommentTool() {
			InitializeComponent();

            lblComment.Text = Config.ResolveActivityCommentName() + ":";
		} //end constructor

		#endregion Constructors and Destructor

		#region IController members
		PMActivityListController _ctrl;
		public override IController Controller {
			get {
				// Created lazily, so reading Controller before one is assigned yields a default
				// controller.
				if (_ctrl == null) _ctrl = new PMActivityListController();
				return _ctrl;
			}
			set {
				// Because of the "as" cast, a value of another type leaves _ctrl null, and the
				// next get creates a fresh default controller.
				_ctrl = value as PMActivityListController;
			}
		}

		#region Process control tool interface

		public override void EnterTool() {

			base.EnterTool();

            if (_ctrl.DesktopController.ConnectionType == BFConnectionType.Offline) {
                this.Enabled = false;
                if (ParentForm != null) ParentForm.Text += " - Unavailable when offline";
            }
            else {
                BindData();

                AddButtonEventHandlers();

                txtComment.Select(0, 0);
            }

		} //end EnterTool()

		public override void AfterLeave() {
			RemoveButtonEventHandlers();
			base.AfterLeave();
		}

		Guid[] _activityOIDs = null;
		public Guid[] ActivityOIDs {
			get { return _activityOIDs; }
			set { _activityOIDs = value; }
		}

		Button _okButton;
		private void AddButtonEventHandlers() {
			// Only modal parents are hooked, and an AcceptButton that is not a Button leaves
			// _okButton null.
			if(this.ParentForm == null || !this.ParentForm.Modal) return;

			_okButton = this.ParentForm.AcceptButton as Button;

			if(_okButton != null) _okButton.Click += new EventHandler(_okButton_Click);
		}
		private void RemoveButtonEventHandlers() {
			// Uses the same guard as AddButtonEventHandlers so the unhooking mirrors the hooking.
			if(this.ParentForm == null || !this.ParentForm.Modal) return;

			if(_okButton != null) _okButton.Click -= new EventHandler(_okButton_Click);
		}

		private void BindData() {
			string commentText = null;
			bool differentComments = false;

			if(_activityOIDs != null) {
				foreach(Guid oid in _activityOIDs) {
					CActivity activity = _ctrl.WorkflowDataSet.CActivityTable.FindByC_OID(oid);

					// Activities missing from the table are skipped in the comparison.
					if(activity == null) {
					}
					else if(commentText == null) commentText = activity.mComment;
					else if(string.Compare(commentText, activity.mComment) != 0) differentComments = true;
				}
			}

			// For comments "x", "x", "y" the flag is set and the box keeps its current text rather
			// than showing one activity's comment.
			if(!differentComments) txtComment.Text = commentText;
		}

		private bool UpdateComment() {
			// An empty selection counts as success, so the dialog can close.
			if(_activityOIDs == null || _activityOIDs.Length == 0) return true;

			bool retVal = true;

			foreach(Guid oid in _activityOIDs) {
				CActivity activity = _ctrl.WorkflowDataSet.CActivityTable.FindByC_OID(oid);

				if(activity == null) {
				}
				else {
					try {
						// Unchanged activities are not written, and a failure on one activity does
						// not stop the loop over the rest.
						if(txtComment.Text != activity.mComment) _ctrl.UpdateComment(activity, txtComment.Text);
					}
					catch(Exception ex) {
						MessageBox.Show("Update failed.  " + ex.Message, "Failed operation"
							, MessageBoxButtons.OK, MessageBoxIcon.Error);

						retVal = false;
					}
				}
			}

			return retVal;
		}

		private void _okButton_Click(object sender, EventArgs e) {
			// Disabled during the update to block a second click while writes are in progress.
			_okButton.Enabled = false;

			bool status = UpdateComment();

			_okButton.Enabled = true;

			// Setting DialogResult to None cancels the modal form's closing, so the user can retry
			// or edit.
			if(!status && this.ParentForm.Modal) this.ParentForm.DialogResult = DialogResult.None;
		}
		#endregion Process control tool interface
		#endregion IController members

		#region Member Variables

		private System.Windows.Forms.TextBox txtComment;
		private System.Windows.Forms.Label lblComment;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion Member Variables

		#region Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		override protected void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.txtComment = new System.Windows.Forms.TextBox();
			this.lblComment = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtComment
			// 
			this.txtComment.AcceptsReturn = true;
			this.txtComment.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtComment.Location = new System.Drawing.Point(76, 12);
			this.txtComment.MaxLength = 1024;
			this.txtComment.Multiline = true;
			this.txtComment.Name = "txtComment";
			this.txtComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtComment.Size = new System.Drawing.Size(501, 175);
			this.txtComment.TabIndex = 2;
			// 
			// lblComment
			// 
			this.lblComment.Location = new System.Drawing.Point(7, 8);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(84, 17);
			this.lblComment.TabIndex = 3;
			this.lblComment.Text = "Comment:";
			// 
			// ActivityCommentTool
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.lblComment);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "ActivityCommentTool";
			this.Size = new System.Drawing.Size(581, 190);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion Methods
	}


}
