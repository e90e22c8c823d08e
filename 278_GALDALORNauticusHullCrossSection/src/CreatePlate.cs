using System;
namespace GALDALOR.Nauticus.Hull.CrossSection;

/// <summary>
/// Command for creating plates in cross sections. 
/// </summary>
public class CreatePlate : GeometryBase
{

	/// <summary>plate to insert structure in front of</summary>
	private MPlate? _currentPlate = null;
	/// <summary>
	/// The plate that is created by this command
	/// </summary>
	public MPlate? PlateCreated;
	/// <summary>Panel that plate is created in</summary>
	private string? panelScriptId;
	/// <summary>Panel that plate is created in</summary>
	public string? PanelScriptId
	{
		get { return panelScriptId; }
		set { panelScriptId = value; }
	}
	public MEnumSteelType SteelType
	{
		get { return _steelType; }
		set { _steelType = value; }
	}

	/// <summary>Horiz distance defined to where plate ends</summary>
	private double _breadth;
	/// <summary>Scantling thickness of plate</summary>
	private double _thickness;
	/// <summary>Allowable yield</summary>
	private double _sigmaF;
	/// <summary>Material factor on yield</summary>
	private double _f1;
	private MEnumSteelType _steelType = MEnumSteelType.STDSTEEL;
	private MEnumDistRef _distRef = MEnumDistRef.DISTCURVE;
	private double dist2Plate, panelLen;
	/// <summary>Measure reference</summary>
	public MEnumDistRef Distref
	{
		get
		{ return _distRef; }
		set
		{ _distRef = value; }
	}
	/// <summary>plate to insert structure in front of</summary>
	public MPlate? CurrentPlate
	{
		get { return _currentPlate; }
		set { _currentPlate = value; }
	}

	#region GeometryBase 
	/// <summary>
	/// returns the description of the command
	/// </summary>
	public override string ToString()
	{
		return "Create Plate " + _breadth.ToString() + ", " + _thickness.ToString();
	}
	#endregion

	#region Get and Set methods for variables
	/// <summary>Horiz distance defined to where plate ends</summary>
	public double Breadth
	{
		get { return _breadth; }
		set { _breadth = value; }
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
	/// <summary>
	/// Material factor on yield
	/// </summary>
	public double f1
	{
		get { return _f1; }
		set { _f1 = value; }
	}

	#endregion

	public bool UnExecute()
	{
		try
		{
			// Journalling and the command list are switched off so the delete is not recorded as a
			// separate step. They are switched back on even if the delete throws.
			CsComponent!.Commands.DoJournalize = false;
			CsComponent.Commands.AddToCommandList = false;
			try
			{
				// Steel type is read back before deleting so that a redo recreates the plate with the
				// type it had.
				foreach (MPlate p in PlateCreated!.Panel!.Plates)
				{
					if (p.ScriptId == PlateCreated.ScriptId)
					{
						SteelType = p.SteelType;
						break;
					}
				}
				CsComponent.Commands.DeletePlate(PlateCreated.ScriptId, PlateCreated.Panel.ScriptId);
			}
			finally
			{
				CsComponent.Commands.AddToCommandList = true;
				CsComponent.Commands.DoJournalize = true;
			}
		}
		catch
		{
			return false;
		}
		return true;
	}

	public bool CanUnExecute()
	{
		return true;
	}

	/// <summary>
	/// Must be public for serialization
	/// </summary>
	public CreatePlate()
	{
	}

	public override bool Execute()
	{
		foreach (MPanel p in CrossSection.Panels)
		{
			// Case-insensitive match. The last matching panel wins, and if none matches the
			// previous CurrentPanel is kept.
			if (p.ScriptId.ToLower() == panelScriptId!.ToLower())
			{
				CsComponent!.Commands.CurrentPanel = p;
			}
		}

		return CreatePlateObject(CsComponent!.Commands.CurrentCrossSection, CsComponent.Commands.CurrentPanel);
	}
	public override bool CanExecute()
	{
		if (CrossSection == null)
		{
			return false;
		}
		if (CsComponent!.Commands.CurrentPanel == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Journal this command
	/// </summary>
	public override void Journalize(string? journalFile)
	{
		//If breadth is set then journalize!
		if (null == CsComponent!.Commands.CurrentPanel)
			return;

		double halfBeam = _breadth;
		double svv = _thickness;
		double sigmaF = _sigmaF;
		double f1 = _f1;
		string platePosition = "false";
		if (CurrentPlate != null)
		{
			platePosition = CurrentPlate.ScriptId;
		}

		// Nothing is journalled when breadth is 0, when CreatePlateObject never set dist2Plate, or when no plate was created.
		if ((Breadth == 0) || (dist2Plate == 0) || (PlateCreated == null))
		{
			return;
		}
		JournalFileWrite(journalFile, "var " + PlateCreated!.ScriptId + " = CreatePlate(\"" + panelScriptId + "\", " +
			halfBeam.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " +
			svv.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " +
			sigmaF.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " +
			f1.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", MEnumDistRef." + _distRef.ToString()
			+ ", \"" + platePosition + "\");");
	}
	/// <summary>
	/// CreatePlateInOuterShell 
	/// </summary>
	private bool CreatePlateObject(MCrossSection currentCrossSection, MPanel currentPanel)
	{
		bool endSegmentFound, found;
		int nItems;

		double deckCorner = 0;

		MPanel panel = currentPanel;
		MPoint endPoint = panel.EndPoint;
		panelLen = panel.curLen(endPoint);

		MNode? deckCornerPoint = null;
		if (panel.getDeckCorner(out deckCornerPoint))
		{
			deckCorner = panel.curLen(deckCornerPoint);
		}

		nItems = panel.Plates.GetItemsInContainer();

		MContainerIterator<MPlate> cntIt = panel.Plates.InitIterator();
		MPlate plate;
		if (null != _currentPlate)
		{
			//Get position for starting to insert 
			plate = _currentPlate;
			// Inserting after an existing plate pushes the next plate's start 0.1 past its curve
			// distance, capped at the panel length.
			for (int i = 1; i <= nItems; i++)
			{
				if ((cntIt.Current() == plate) && (i < nItems))
				{
					cntIt++;
					MPlate nextPlate = cntIt.Current();

					//If previous plate end segment is curve (casco in Equal Extent), 
					//then changes the position of new plate to end of the curve 
					//(i.e. current plate curve distance + small tolerance).
					double currentPlateEnd = Math.Min(nextPlate.CurveDistance + 0.1, panelLen);
					nextPlate.move(currentPlateEnd);
					break;
				}
				cntIt++;
			}
		}
		else
		{
			// With no current plate the iterator is advanced to the last plate, so the new plate
			// is appended after it.
			for (int j = 1; j < currentPanel.Plates.GetItemsInContainer(); j++)
			{
				cntIt++;
			}
			plate = cntIt.Current();
		}
		MPoint startPoint = new();
		// An empty panel starts the plate at the panel start; otherwise it starts at the selected
		// plate's end.
		if (currentPanel.Plates.GetItemsInContainer() > 0)
		{
			startPoint = plate.getEndPoint(ref startPoint);
		}
		else
			startPoint = currentPanel.StartPoint;

		double sigmaF = _sigmaF;
		double f1 = _f1;
		double halfBeam = _breadth;
		double svv = _thickness;
		MEnumSteelType steelType = _steelType;
		MPoint endPos = new();
		int segmNo = -1;	// New unknown Segment No
		double breadth = halfBeam;
		MEnumDistRef dRef = _distRef;
		int nr = panel.curNewPoint(startPoint, halfBeam, dRef, endPos, ref segmNo);
		// Results 1 to 3 snap to the panel end point, results above 4 abort, and so does a plate
		// of zero length.
		if (nr > 0 && nr <= 3)		// If Plate in existing panel, use bottom, side or deck corner endPoint calculated from MPanel.curNewPoint 
			endPos = endPoint;

		if (nr > 4 || (System.Math.Abs(endPos.Y - startPoint.Y) < MConst.TOLERANCE && System.Math.Abs(endPos.Z - startPoint.Z) < MConst.TOLERANCE))
			return false;

		double distEnd = panel.curLen(startPoint);
		dist2Plate = panel.curLen(endPos);

		// The end is snapped to the deck corner when the plate would cross it, or when it stops
		// short of it by less than 100.
		if (deckCorner > 0.1)
		{
			if ((distEnd < (deckCorner - MConst.TOLERANCE)) && (dist2Plate > deckCorner))
			{
				endPos = deckCornerPoint;
				dist2Plate = panel.curLen(endPos);
			}
			else if ((deckCorner > (dist2Plate + MConst.TOLERANCE)) &&
					(deckCorner < (dist2Plate + 100)))
			{
				endPos = deckCornerPoint;
				dist2Plate = panel.curLen(endPos);
			}
		}
		MContainerIterator<MSegment> segIt = panel.Segments.InitIterator();
		endSegmentFound = false;
		found = false;
		// If the end-marked segment is reached before a segment beyond dist2Plate, no plate is
		// created and the method returns false.
		while ((segIt.Current() != null) && !found)
		{
			MSegment s = segIt.Current();

			if (s.CurveDistance > dist2Plate)
				found = true;
			else if (s.Level1Position == MEnumLevel1.FB_End)
			{
				endSegmentFound = true;
				found = true;
				break;
			}
			segIt++;
		}
		if (!endSegmentFound)
		{
			MPlate newPlate = new(ref panel, ref startPoint, ref endPos, svv);
			MPoint pEnd = new();
			newPlate.Name = newPlate.ScriptId;

			newPlate.getEndPoint(ref pEnd);
			double zEndPos = pEnd.Z;

			// This result is discarded; when SigmaF is unset, the larger yield of the plate's
			// start and end heights is used instead.
			getYieldFromZ(X_Pos, zEndPos);
			if (_sigmaF < MConst.TOLERANCE)
			{
				double y2 = getYieldFromZ(X_Pos, startPoint.Z);
				double y3 = getYieldFromZ(X_Pos, zEndPos);
				sigmaF = Math.Max(y2, y3);
			}
			newPlate.setBreadthInput(breadth);
			newPlate.MessureAlong = dRef;
			newPlate.Material.MaterialFactor = f1;
			newPlate.SteelType = steelType;
			newPlate.Material.SigmaF = sigmaF;
			PlateCreated = newPlate;
		}
		return !endSegmentFound;
	}
}
