using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	/// <summary>The hatch cover reaction forces in a grid with New and Delete; in dialog mode also OK and Cancel for the form around it.
	/// The grid shows the forces' positions as they hold them, so the frame table passed in is not needed.</summary>
	public class HatchCoverReactionForcesView : UserControl, IHatchCoverReactionForcesView
	{
		private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = true };
		private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };

		public HatchCoverReactionForcesPresenter Presenter { get; }

		public HatchCoverReactionForcesView(CsisFrameTable frameTable)
		{
			Presenter = new HatchCoverReactionForcesPresenter(this);
			Size = new System.Drawing.Size(600, 300);
			AddButton("New", (s, e) => Presenter.NewHatchCoverReactionForceHandler(s, e));
			AddButton("Delete", (s, e) => Presenter.DeleteSelectedHatchCoverReactionForcesHandler(s, e));
			Controls.Add(_grid);
			Controls.Add(_buttons);
		}

		private Button AddButton(string text, System.EventHandler click)
		{
			var button = new Button { Text = text };
			if (click != null)
				button.Click += click;
			_buttons.Controls.Add(button);
			return button;
		}

		public void SetDialogMode()
		{
			AddButton("OK", null).DialogResult = DialogResult.OK;
			AddButton("Cancel", null).DialogResult = DialogResult.Cancel;
		}

		public IEnumerable<IHatchCoverReactionForce> GetSelectedItems() =>
			_grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem).OfType<IHatchCoverReactionForce>();

		public void SetDataSource(List<IHatchCoverReactionForce> reactionForces) => _grid.DataSource = reactionForces;
	}
}
