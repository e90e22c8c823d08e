/*
 * Creates a transverse plate: Execute builds a new transverse panel holding one transverse plate
 * and asks CreateTransFace for a cell bounded by the referenced panels. The panel is added to the
 * current cross section only if such a cell was found. Journalize writes script lines that rebuild
 * the panel reference list and then repeat the call.
 */
using GALDALOR.Common;
namespace GALDALOR.Nauticus.Hull.CrossSection;

public class CreatePlateTransverse : GeometryBase
{
	private double _breadth;
	private double _thickness;
	private double _sigmaF;
	private double _f1;

	#region GeometryBase Members

	public override string ToString()
	{
		return "Create Plate " + _breadth.ToString() + ", " + _thickness.ToString();
	}

	/// <summary>
	/// Scantling thickness of plate
	/// </summary>
	public double Thickness
	{
		get { return _thickness; }
		set { _thickness = value; }
	}
	/// <summary>
	/// Allowable yield 
	/// </summary>
	public double SigmaF
	{
		get { return _sigmaF; }
		set { _sigmaF = value; }
	}
	public double f1
	{
		get { return _f1; }
		set { _f1 = value; }
	}

	/// <summary>
	/// A list with the references to the panels on this transverse panel 
	/// </summary>
	private MList<MPanelReference> _panelReferences = new MList<MPanelReference>();
	public MList<MPanelReference> PanelReferences
	{
		get { return _panelReferences; }
		set { _panelReferences = value; }
	}
	#endregion


	/// <summary>
	/// Must be public for serialization
	/// </summary>
	public CreatePlateTransverse()
	{
	}

	#region Command members

	/// <summary>
	/// Execute this command
	/// </summary>
	public override bool Execute()
	{
		MTransversePanel transvpanel = new();
		MTransversePlate transvplate = new();
		transvpanel.TransversePlates.Add(transvplate);
		bool retValue = CreateTransFace(CsComponent!.Commands.CurrentCrossSection, ref transvplate, _panelReferences);
		// When no cell matches, the new panel is simply dropped and the cross section is left
		// unchanged.
		if (retValue) CsComponent.Commands.CurrentCrossSection.TransversePanels.Add(transvpanel);
		return retValue;
	}



	/// <summary>
	/// Test if the command can be executed or not
	/// </summary>
	public override bool CanExecute()
	{
		if (CrossSection == null) return false;
		// At least one panel reference is needed, since the cell is identified by them.
		if (_panelReferences.Count <= 0) return false;
		return true;
	}



	/// <summary>
	/// Journal this command
	/// </summary>
	/// <param name="journalFile">File to write to</param>
	public override void Journalize(string? journalFile)
	{
		// The reference list is journalled before the command, because the command line refers to
		// it by the variable name panelReferences.
		JournalFileWrite(journalFile, "var panelReferences = CrossSection.Commands.CreatePanelReferenceCollection(" + CrossSection.ScriptId + ");");
		foreach (MPanelReference panelRef in this._panelReferences)
		{
			JournalFileWrite(journalFile, "panelReferences.AddPanelReference(\"" + panelRef.Panel.ScriptId + "\", \"" + Basis.EnumFacade<MEnumSegmentSide>.GetShortText(panelRef.Side) + "\");");
		}
		JournalFileWrite(journalFile, "CrossSection.Commands.CreatePlateTransverse(" + CsComponent!.Commands.CurrentCrossSection.ScriptId + ", panelReferences);");
	}
	#endregion

	private bool CreateTransFace(MCrossSection? currentCrossSection, ref MTransversePlate theTransPlate, MList<MPanelReference> panels)
	{
		bool found = false;
		if (currentCrossSection == null) return found;

		// Create needded compratements in cross section
		CreateCompartments createCompartments = new CreateCompartments()
		{
			CsComponent = CsComponent,
			Ship = Ship,
		};
		// Compartments and cells are rebuilt from scratch on each call, sharing this command's
		// component and ship.
		createCompartments.CreateCSCompartments();
		MContainerIterator<MCell> i = createCompartments.Cells.InitIterator();
		int nItems = createCompartments.Cells.GetItemsInContainer();
		int j = 0;
		// The loop stops at the first cell whose boundary matches the references; a matching
		// symmetric cell aborts with a warning instead.
		while ((j < nItems) && (found == false))
		{
			MCell curCell = i.Current();
			if (curCell.MatchPanelReferences(panels) == true)
			{
				if (curCell.IsSymmetric)
				{
					throw new Common.MelvenixException("Please close segment loop, and try again!", null, null, MessageType.Warning);
				}
				MFace newFace = new MFace();
				newFace.Cell = curCell;
				theTransPlate.Faces.Add(newFace);
				// Face and cell are linked both ways before the cell's segments are told their
				// left or right face.
				curCell.Face = newFace;
				curCell.UpdateSegmentLeftRightFace(newFace);
				found = true;
			}
			j++;
			i++;
		}
		return found;
	}
}
