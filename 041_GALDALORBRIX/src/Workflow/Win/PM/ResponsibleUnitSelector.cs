/*
 * Windows Forms selector for responsible units: each time the tool is entered, it asks Config for
 * the searcher type, passing the tool context and whether security users are enabled.
 */
using System.Windows.Forms;
using System.ComponentModel;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.Toolbox;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow.Win.PM {
	public class ResponsibleUnitSelector : Selector {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private bool _useSearcher = true;

		public ResponsibleUnitSelector() : base() {
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			// 
			// ResponsibleUnitSelector
			// 
			this.InputFieldsLeftPosition = 120;
			this.Name = "ResponsibleUnitSelector";
			this.Size = new System.Drawing.Size(472, 64);
		}

		public override void EnterTool() {
			base.EnterTool();

			// Called after base.EnterTool, so the searcher type is resolved again on every entry.
			InitialiseSearcherCLRType();
		}

		private void InitialiseSearcherCLRType() {
			bool useSecurity = BasisCommon.UseBrixSecurityUsers;
			if (UseSearcher)
				SearcherCLRType = Config.ResolveResponsibleUnitSearcherCLRType(ToolContext, useSecurity);
		}

		/// <summary>
		/// Defaults to true; when false, EnterTool leaves SearcherCLRType unchanged so it can be
		/// set by hand.
		/// </summary>
		public bool UseSearcher {
			get { return _useSearcher; }
			set { _useSearcher = value; }
		}

	}

}
