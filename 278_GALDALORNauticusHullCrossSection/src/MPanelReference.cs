/*
 * Records a reference to a panel together with a segment side, a position, a frame number, a
 * mirror flag and a cross-section. The collection creates references from a panel script ID and a
 * short side code, looked up through the cross-section it was given.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	[RuleInterfaceVisible("PanelReference", "object", false, "PanelReference")]
    public class MPanelReference: MPilotObject
	{
		private MPanel _panel;
		private MEnumSegmentSide _side;
		private MCrossSection _crossSection;
		private string _sFrameNo;
		private double _fPos;
		private bool _mirror;

		/// <summary>
		/// Side, FrameNo, CrossSection and Mirror keep their defaults here.
		/// </summary>
		public MPanelReference(MPanel panel, double pos)
		{
			_panel = panel;
			_fPos = pos;
		}

		public MPanelReference()
		{}

		public string FrameNo
        {
			get { return _sFrameNo; }
			set { _sFrameNo = value; }
        }
		
		public MPanel Panel
		{
			get { return _panel; }
			set { _panel = value; }
		}

		public MEnumSegmentSide Side
		{
			get { return _side;	}
			set { _side = value; }
		}

		public double Pos
		{
			get { return _fPos; }
			set { _fPos = value; }
		}

		public MCrossSection CrossSection
        {
			get { return _crossSection; }
			set { _crossSection = value; }
        }

		public bool Mirror
		{
			get { return _mirror; }
			set { _mirror = value; }
		}
	}

	public class MPanelReferenceCollection : MList<MPanelReference>
    {
		private MCrossSection _crossSection;

		public MCrossSection CrossSection
        {
			get { return _crossSection; }
			set { _crossSection = value; }
        }

		public MPanelReferenceCollection()
		{}

        public MPanelReferenceCollection(MCrossSection crossSection)
        {
			_crossSection = crossSection;
        }

        /// <summary>
        /// Needs the cross-section passed to the constructor, since the panel is looked up through
        /// _crossSection.Panel(ScriptID); the side is parsed from its short text by EnumFacade, and
        /// Pos, FrameNo and Mirror keep their defaults.
        /// </summary>
        public void AddPanelReference(string ScriptID, string SideCode)
		{
			MPanelReference panelRef = new MPanelReference();
			panelRef.Panel = _crossSection.Panel(ScriptID);
			EnumFacade<MEnumSegmentSide> side = new EnumFacade<MEnumSegmentSide>();
			panelRef.Side = side.GetEnumFromShortText(SideCode);
			Add(panelRef);
        }
    }
}
