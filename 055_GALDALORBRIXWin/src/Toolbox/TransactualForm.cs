/*
 * Wraps a tool session in a dataset transaction on top of ToolForm. After the tool activates, a
 * controller that implements iDataSetTransaction gets a transaction under a new Guid id. When the
 * form closes, a Cancel result rolls it back and any other result commits it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// TransactualForm correctly handles Transactional tools.
	/// </summary>
	public class TransactualForm : ToolForm
	{
        /// <summary>
        /// A non-null value marks an open transaction. It is cleared after a commit or rollback, so
        /// neither runs twice.
        /// </summary>
        private string transID;
        private System.ComponentModel.IContainer components;

		public TransactualForm(GALDALOR.BRIX.Win.PLA.IDesktopController desktopController)
            : base(desktopController)
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            //
            // TransactualForm
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(488, 467);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "TransactualForm";
            this.Text = "TransactualForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TransactualForm_Closing);
            this.ResumeLayout(false);
		}

		private void StartTransaction()
		{
            if (this.ActiveTool != null)
            {
                iDataSetTransaction transact =
                    this.ActiveTool.Controller as iDataSetTransaction;
                if (transact != null)
                {
                    // The id is set before the call, so a controller without the interface leaves
                    // transID null and nothing is later committed.
                    this.transID = Guid.NewGuid().ToString();
                    transact.StartTransaction(this.transID);
                }
            }
		}
		private void AbortTransaction()
		{
			if (this.ActiveTool != null && this.transID != null)
			{
                iDataSetTransaction transact =
                    this.ActiveTool.Controller as iDataSetTransaction;

				if (transact != null)
				{
					transact.RollbackTransaction(this.transID);
					this.transID = null;
				}
			}
		}

		private void CompleteTransaction()
		{
			if (this.ActiveTool != null && this.transID != null)
			{
				iDataSetTransaction transact =
					this.ActiveTool.Controller as iDataSetTransaction;

				if (transact != null)
				{
					transact.CommitTransaction(this.transID);
					this.transID = null;
				}
			}
		}

		/// <summary>
		/// Null when the tool is not an ICtrlTool, in which case no transaction is started.
		/// </summary>
		private ICtrlTool ActiveTool
		{
			get {return this.Tool as ICtrlTool;}
		}

		/// <summary>
		/// Subscribed after the base constructor's Closing handler, so it runs after
		/// ToolForm_Closing.
		/// </summary>
		private void TransactualForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (DialogResult == DialogResult.Cancel)
			{
				AbortTransaction();				
				// Clears any cancel set by an earlier handler, so a rolled-back form always
				// closes.
				e.Cancel=false;
			}
			else 
				CompleteTransaction();
		}

		#region Forms

		protected override void AfterActivateTool()
		{
			// Load calls this only after a successful activation, so a transaction never starts
			// for a tool that failed to activate.
			StartTransaction();
			base.AfterActivateTool ();
		}

		#endregion
	}
}
