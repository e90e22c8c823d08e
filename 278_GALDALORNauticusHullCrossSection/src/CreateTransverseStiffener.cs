/*
 * Creates a transverse stiffener on the panel that holds both of its set points, and journals it
 * as a script call with those coordinates.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	internal class CreateTransverseStiffener : GeometryBase
	{
		private MPoint startPoint;

		public MPoint EndPoint
		{
			get
			{
				return endPoint;
			}
			set
			{
				endPoint = value;
			}
		}

		public MPoint StartPoint
		{
			get
			{
				return startPoint;
			}
			set
			{
				startPoint = value;
			}
		}

		public override void Journalize(string journalFile)
		{

			if (_transverseStiff != null)
			{
				// Coordinates use the invariant culture, so decimals are written with a point in
				// any locale.
				JournalFileWrite(journalFile, "var " + _transverseStiff.ScriptId + " = CreateTransverseStiffener(" + _transverseStiff.StartPoint.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " + _transverseStiff.StartPoint.Z.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " + _transverseStiff.EndPoint.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " + _transverseStiff.EndPoint.Z.ToString(System.Globalization.CultureInfo.InvariantCulture) + ");");
			}
		}

		/// <summary>
		/// Every panel is checked, and the last one holding both points wins. A point counts as on
		/// a panel when curLen is positive or when it equals the panel's start point exactly.
		/// </summary>
		private bool findBelongingPanel()
		{

			foreach (MPanel p in this.CrossSection.Panels)
			{
				if ((p.curLen(startPoint) > 0) || ((startPoint.Y == p.StartPoint.Y) && (startPoint.Z == p.StartPoint.Z)))
				{
					if ((p.curLen(endPoint) > 0) || ((endPoint.Y == p.StartPoint.Y) && (endPoint.Z == p.StartPoint.Z)))
						currentPanel = p;
				}
			}
			if (currentPanel != null)
				return true;
			return false;
		}



		private MPoint endPoint;
		private MTransverseStiffener _transverseStiff;
		private MPanel currentPanel;
		public CreateTransverseStiffener()
		{
			startPoint = new MPoint();
			endPoint = new MPoint();
		}

		/// <summary>
		/// Returns true even when no panel holds both points. In that case no stiffener is made and
		/// Journalize writes nothing.
		/// </summary>
		public override bool Execute()
		{
			return this.CreateTransverseStiffenerobject(this.CsComponent.Commands.CurrentCrossSection);
		}


		private bool CreateTransverseStiffenerobject(MCrossSection currentCrossSection)
		{
			if (findBelongingPanel())
			{
				_transverseStiff = new MTransverseStiffener(currentPanel, startPoint, endPoint);
			}

			return true;
		}


	}
}
