/*
 * Provides a base class for hull commands that loads a ship on demand, plus static parsing and
 * interpolation helpers. The Ship property opens the vessel on first use. It takes the vessel id
 * from SelectedVesselId or, if that is unset, from StartUp.xml under StartPath, so one of these
 * must be set first. Frame-number strings are converted to positions through the ship's frame
 * table and cached per ship. The sorted-list methods wrap rows in PositionEntry objects whose
 * comparison calls back into PosOfFrameNo, so the lists come out in ascending converted position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	public class CsisCmdUtil
	{
		public CsisCmdUtil()
		{
		}

		public static bool HasInnerBottom(ShipDataDS.CCrossSectPositionsRow row)
		{
			if (row == null)
				return false;
			// A value below 1.0 counts as no inner bottom, so a stored zero means absent.
			if (row.IsmInnerBottomNull() || (row.mInnerBottom < 1.0))
			{
				return false;
			}
			return true;
		}

		public static bool HasInnerSide(ShipDataDS.CCrossSectPositionsRow row)
		{
			if (row == null)
				return false;
			// Same rule as HasInnerBottom: a null or sub-1.0 value means no inner side.
			if (row.IsmInnerSideNull() || (row.mInnerSide < 1.0))
			{
				return false;
			}
			return true;
		}


		/// <summary>
		/// Strict variant: any conversion failure is rethrown as a plain Exception carrying the
		/// caller's message, while a null string converts to 0 without error.
		/// </summary>
		public static double GetDouble(string str, string error)
		{
			double val = 0;
			try
			{
				val = Convert.ToDouble(str);
			} catch 
			{
				throw new Exception(error);
			}
			return val;
		}

		/// <summary>
		/// Any non-empty string yields true; target comes from the lenient GetDouble overload,
		/// which gives 0 for text that does not convert.
		/// </summary>
		public static bool IsValidDouble(string sValue, out double target)
		{
			target = 0;
			if (sValue == null)
                return false;
            if (sValue.Length <= 0)
                return false;
            target = CsisCmdUtil.GetDouble(sValue);
            return true;
		}

		/// <summary>
		/// Lenient variant: conversion errors are swallowed and 0 is returned.
		/// </summary>
		public static double GetDouble(string str)
		{
			double val = 0;
			try
			{
				val = Convert.ToDouble(str);
			} catch 
			{
			}
			return val;
		}

		public static void ThrowException(string str)
		{
			throw new System.Exception(str);
		}

		/// <summary>
		/// Linear interpolation clamped to the end values. For example, (0,0) to (10,20) at x=5
		/// gives 5*20/10+0 = 10, and x=12 gives 20.
		/// </summary>
		public static double GetLinear(double fX1, double fY1, double fX2, double fY2, double fX)
		{
			if(fX <= fX1)
				return fY1;
			if(fX >= fX2)
				return fY2;
			double dx = fX2 - fX1;
            double dy = fY2 - fY1;
			// Spans narrower than 0.1 in x or y return fY1, which also avoids dividing by a
			// near-zero dx.
			if(Math.Abs(dx) < 0.1)
				return fY1;
			if(Math.Abs(dy) < 0.1)
				return fY1;
			return (fX-fX1)*dy/dx + fY1;
		}
	}
}
namespace GALDALOR.Nauticus.Hull.CsisModel.Commands
{
	public class CsisCmdBase : GALDALOR.Nauticus.Hull.Model.HullCommandBase
	{
		private string _startPath;
		private string _selectedVesselId;
		private CsisShip _ship;
		protected System.Text.StringBuilder _errorMsg;

		/// <summary>
		/// Frame-number-to-position cache, valid only for the current ship; both ship setters clear
		/// it.
		/// </summary>
		private Dictionary<string, double> _posOfFrameCache = new Dictionary<string, double>();
		public string StartPath { get { return _startPath; } set { _startPath = value; } }
		public CsisShip Ship { 
			get
			{
				// First access loads the ship, so a failing OpenShip surfaces here as an exception
				// from the getter.
				if(_ship == null)
					OpenShip();
				return _ship;
			}
			set
			{
				_ship = value;
				_posOfFrameCache.Clear();
			}
		}
		public string SelectedVesselId { get { return _selectedVesselId; } set { _selectedVesselId = value; } }

		public CsisCmdBase() : base()
		{
			this._errorMsg = new System.Text.StringBuilder();
		}

		/// <summary>
		/// Base defaults: derived commands override these; the base reports failure and records why
		/// in Error.
		/// </summary>
		public override bool Execute()
		{
			_errorMsg.Append("Execute is not implemented.");
			return false;
		}

		public override bool CanExecute()
		{
			return false;
		}

		public string Error { get { return _errorMsg.ToString(); } }

		/// <summary>
		/// Reads the vessel id from StartUp.xml in StartPath, throwing if the path is unset or the
		/// file fails to load.
		/// </summary>
		public void GetVesselID()
		{
			if(this.StartPath == null)
			{
				CsisCmdUtil.ThrowException("No Startup path available!");
			}
			string startupfile = this.StartPath + "/" + "StartUp.xml";
			GALDALOR.Nauticus.Hull.Basis.StartUpUtility startupUtil = new StartUpUtility();
			if(!startupUtil.LoadStartupXML(startupfile))
			{
				CsisCmdUtil.ThrowException("Could not load Startup.xml");
			}
			this.SelectedVesselId = startupUtil.VesselId();
		}

		/// <summary>
		/// No-op once a ship is loaded; otherwise resolves the vessel id if needed, loads the data
		/// and resets the position cache.
		/// </summary>
		public void OpenShip()
		{
			if(_ship != null)
				return;
			if(_selectedVesselId == null)
			{
				this.GetVesselID();
			}
			this._ship = new CsisShip();
			this._ship.LoadData(_selectedVesselId);
			_posOfFrameCache.Clear();
		}

		/// <summary>
		/// Returns the position of the first transverse bulkhead whose script ID matches. It
		/// returns 0 for a missing data set, an empty ID, an empty table or no match.
		/// </summary>
		public double PosOfBulkhead(string trvScriptID)
		{
			ShipDataDS ds = Ship.ShipData.DataSet;
			if(ds == null || trvScriptID == null || trvScriptID == "")
			{
				return 0;
			}
			if(ds.CTransBulkPositions.Rows.Count <= 0)
			{
				return 0;
			}
			for (int i=0; i<ds.CTransBulkPositions.Rows.Count; i++)
			{
				ShipDataDS.CTransBulkPositionsRow csRow = ds.CTransBulkPositions[i];
				// Rows marked deleted or detached are skipped.
				if (csRow.RowState == System.Data.DataRowState.Deleted || csRow.RowState == System.Data.DataRowState.Detached)
					continue;
				if(csRow.IsmScriptIDNull()) 
					continue;
				if(csRow.mScriptID == trvScriptID)
				{
					return this.PosOfFrameNo(csRow.mPos);
				}
			}
			return 0;
		}

		/// <summary>
		/// Results are cached by frame-number string. A failed conversion throws before the Add, so
		/// it is never cached and is retried on the next call.
		/// </summary>
		public double PosOfFrameNo(string frameNo)
		{
			if(_posOfFrameCache.ContainsKey(frameNo))
			{
				return _posOfFrameCache[frameNo];
			}
			double posFN = 0;
			try
			{
				posFN = csisFrameTableDSF.FrameNoToMM(Ship.FrameTable.CFrametable, frameNo);
			} 
			catch (Exception e)
			{
				throw new Exception("Error converting Frame No to mm. " + e.Message);
			}
			_posOfFrameCache.Add(frameNo, posFN);
			return posFN;
		}

		/// <summary>
		/// Reads _ship directly rather than through Ship, so it does not trigger loading; any
		/// failure is rethrown with a conversion message.
		/// </summary>
		public string FrameNoOfPos(double posIn_mm)
		{
			string frameNo = "";
			try
			{
				frameNo = "#" + csisFrameTableDSF.GetFrameNoAtPos(_ship.FrameTable.CFrametable, _ship.FrameTable.CFrametable.GetCFrameSectionRows(),
					posIn_mm);
				// Whole frames drop the trailing ".000", e.g. "#12.000" becomes "#12".
				if(frameNo.EndsWith(".000"))
				{
					frameNo = frameNo.Replace(".000", "");
				}
			} 
			catch (Exception e)
			{
				throw new Exception("Error converting from mm to Frame No. " + e.Message);
			}
			return frameNo;
		}

		/// <summary>
		/// Returns the deck height at transverse offset yVal. It is depth*1000 plus camber up to
		/// the knuckle, then falls linearly to depth*1000 at half breadth minus the corner radius.
		/// </summary>
		public double IntersectOSDeck(ShipDataDS.CCrossSectPositionsRow csRow, double yVal)
		{
			ShipDataDS.CVesselPrincipleDataAttr vpdRow = this.GetMainDim();
			if (vpdRow == null)
				return 0;
			double camber = 0;
			if(!csRow.IsmCamberNull())
			{
				camber = csRow.mCamber;
			}
			double csR = 0;
			if(!csRow.IsmDeckCornerRNull())
			{
				csR = csRow.mDeckCornerR;
			}
			double Z = vpdRow.mD*1000+camber;
			double knuckle = 0;
			if(!csRow.IsmCamberKnuckleNull())
			{
				knuckle = csRow.mCamberKnuckle;
			}
			// Example: D=20, camber 300, knuckle 2000, B=32, R=500 gives a line from (2000, 20300)
			// to (15500, 20000); y=8750 is halfway, so Z=20150. At exactly the knuckle the camber
			// height is kept.
			if(System.Math.Abs(yVal) > knuckle)
			{
				Z = CsisCmdUtil.GetLinear(knuckle, vpdRow.mD*1000+camber, vpdRow.mB*1000/2-csR, vpdRow.mD*1000, Math.Abs(yVal));
			}
			return Z;		
		}

		/// <summary>
		/// Returns the first principal-data row; an empty table or a null row becomes an exception
		/// pointing the user to the main-dimensions form.
		/// </summary>
		public ShipDataDS.CVesselPrincipleDataAttr GetMainDim()
		{
			ShipDataDS ds = Ship.ShipData.DataSet;
			if(ds == null)
			{
				CsisCmdUtil.ThrowException("Could not get valid ship data!");
			}
			ShipDataDS.CVesselPrincipleDataAttr vpdRow = null;
			try
			{
				vpdRow = (ShipDataDS.CVesselPrincipleDataAttr)ds.CVesselPrincipleDataAttrTable[0];
			} catch
			{
				CsisCmdUtil.ThrowException("Main Dimensions not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form");
			}
			if(vpdRow == null)
			{
				CsisCmdUtil.ThrowException("Main Dimensions not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form");
			}
			return vpdRow;
		}

		/// <summary>
		/// Same first-row pattern as GetMainDim, for general ship data.
		/// </summary>
		public ShipDataDS.CVesselShipDataAttr GetShipGeneral()
		{
			ShipDataDS ds = Ship.ShipData.DataSet;
			if(ds == null)
			{
				CsisCmdUtil.ThrowException("Could not get valid ship data!");
			}
			ShipDataDS.CVesselShipDataAttr vsdRow = null;
			try
			{
				vsdRow = (ShipDataDS.CVesselShipDataAttr)ds.CVesselShipDataAttrTable[0];
			} catch
			{
				CsisCmdUtil.ThrowException("General ship data not valid!\nPlease check the \"Edit Ship Data\\General ship data\" input form");
			}
			if(vsdRow == null)
			{
				CsisCmdUtil.ThrowException("General ship data not valid!\nPlease check the \"Edit Ship Data\\General ship data\" input form");
			}
			return vsdRow;
		}

		/// <summary>
		/// Same first-row pattern, for class notations.
		/// </summary>
		public ShipDataDS.CVesselClassNotationsAttr GetClassNotations()
		{
			ShipDataDS ds = Ship.ShipData.DataSet;
			if(ds == null)
			{
				CsisCmdUtil.ThrowException("Could not get valid ship data!");
			}
			ShipDataDS.CVesselClassNotationsAttr cnRow = null;
			try
			{
				cnRow = (ShipDataDS.CVesselClassNotationsAttr)ds.CVesselClassNotationsAttrTable[0];
			} catch
			{
				CsisCmdUtil.ThrowException("ClassNotations not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form");
			}
			if(cnRow == null)
			{
				CsisCmdUtil.ThrowException("ClassNotations not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form");
			}
			return cnRow;
		}

		/// <summary>
		/// Same first-row pattern, for materials.
		/// </summary>
		public ShipDataDS.CVesselMaterialAttr GetMaterials()
		{
			ShipDataDS ds = Ship.ShipData.DataSet;
			if(ds == null)
			{
				CsisCmdUtil.ThrowException("Could not get valid ship data!");
			}
			ShipDataDS.CVesselMaterialAttr vmRow = null;
			try
			{
				vmRow = (ShipDataDS.CVesselMaterialAttr)ds.CVesselMaterialAttrTable[0];
			} catch
			{
				CsisCmdUtil.ThrowException("Ship Materials not valid!\nPlease check the \"Edit Ship Data\\Materials\" input form");
			}
			if(vmRow == null)
			{
				CsisCmdUtil.ThrowException("Ship Materials not valid!\nPlease check the \"Edit Ship Data\\Materials\" input form");
			}
			return vmRow;
		}

		/// <summary>
		/// Wraps each stringer of the cross section with its Z position as the sort key and sorts
		/// them through PositionEntry.CompareTo.
		/// </summary>
		public ArrayList GetStringersSorted(ShipDataDS.CCrossSectPositionsRow csRow)
		{
			ArrayList strArray = new ArrayList();
			if(this.Ship.ShipData.DataSet == null)
				return strArray;
			ShipDataDS.CStringersRow[] strRows = csRow.GetCStringersRows();
			foreach(ShipDataDS.CStringersRow row in strRows)
			{
				PositionEntry entry = new PositionEntry(this);
				// Rows without a position keep a null key, which compares equal to every other
				// entry during sorting.
				if(!row.Is_Z_PosNull())
				{
					entry.Position = row._Z_Pos.ToString();
				}
				entry.Entry = row;
				strArray.Add(entry);
			}
			strArray.Sort();
			return strArray;
		}

		/// <summary>
		/// As GetStringersSorted, keyed on the girder Y position.
		/// </summary>
		public ArrayList GetGirdersSorted(ShipDataDS.CCrossSectPositionsRow csRow)
		{
			ArrayList strArray = new ArrayList();
			if(this.Ship.ShipData.DataSet == null)
				return strArray;
			ShipDataDS.CGirdersRow[] girderRows = csRow.GetCGirdersRows();
			foreach(ShipDataDS.CGirdersRow row in girderRows)
			{
				PositionEntry entry = new PositionEntry(this);
				if(!row.Is_Y_PosNull())
				{
					entry.Position = row._Y_Pos.ToString();
				}
				entry.Entry = row;
				strArray.Add(entry);
			}
			strArray.Sort();
			return strArray;
		}

		/// <summary>
		/// As GetStringersSorted, keyed on the deck Z position.
		/// </summary>
		public ArrayList GetDecksSorted(ShipDataDS.CCrossSectPositionsRow csRow)
		{
			ArrayList strArray = new ArrayList();
			if(this.Ship.ShipData.DataSet == null)
				return strArray;
			ShipDataDS.CDecksRow[] decksRows = csRow.GetCDecksRows();
			foreach(ShipDataDS.CDecksRow row in decksRows)
			{
				PositionEntry entry = new PositionEntry(this);
				if(!row.Is_Z_PosNull())
				{
					entry.Position = row._Z_Pos.ToString();
				}
				entry.Entry = row;
				strArray.Add(entry);
			}
			strArray.Sort();
			return strArray;
		}

		/// <summary>
		/// As GetStringersSorted, keyed on the longitudinal bulkhead Y position.
		/// </summary>
		public ArrayList GetLongBulkSorted(ShipDataDS.CCrossSectPositionsRow csRow)
		{
			ArrayList strArray = new ArrayList();
			if(this.Ship.ShipData.DataSet == null)
				return strArray;
			ShipDataDS.CLongBulkheadsRow[] longBulkRows = csRow.GetCLongBulkheadsRows();
			foreach(ShipDataDS.CLongBulkheadsRow row in longBulkRows)
			{
				PositionEntry entry = new PositionEntry(this);
				if(!row.Is_Y_PosNull())
				{
					entry.Position = row._Y_Pos.ToString();
				}
				entry.Entry = row;
				strArray.Add(entry);
			}
			strArray.Sort();
			return strArray;
		}
		/// <summary>
		/// Collects transverse bulkheads that are not deleted and have a position, sorted by
		/// converted position.
		/// </summary>
		public ArrayList GetTransBulkheadsSorted()
		{
			ArrayList res = new ArrayList();
			ShipDataDS ds = this.Ship.ShipData.DataSet;
			if(ds == null)
				return res;
			int nTotalNo = ds.CTransBulkPositions.Rows.Count;
			for (int i=0; i<nTotalNo; i++)
			{
				ShipDataDS.CTransBulkPositionsRow row4Process = (ShipDataDS.CTransBulkPositionsRow)ds.CTransBulkPositions.Rows[i];

				if(row4Process.RowState != System.Data.DataRowState.Deleted && (!row4Process.IsmPosNull()))
				{
					PositionEntry entry = new PositionEntry(this);
					entry.Position = row4Process.mPos;
					entry.Entry = row4Process;
					res.Add(entry);
				}
			}
			res.Sort();
			return res;
		}
	}

	/// <summary>
	/// Sortable wrapper pairing a data row with a position string. The owning command converts that
	/// string when entries are compared.
	/// </summary>
	public class PositionEntry : IComparable
	{
		private Object _entry;
		private string _posString;
		private CsisCmdBase _base;
		/// <summary>
		/// Without a command, comparisons hit a null _base inside the try block, so such entries
		/// always compare as equal.
		/// </summary>
		public PositionEntry()
		{}

		public PositionEntry(CsisCmdBase cmdBase)
		{
			_base = cmdBase;
		}

		public object Entry { get { return _entry; } set { _entry = value; } }
		public string Position { get { return _posString; } set { _posString = value; } }
		/// <summary>
		/// Compares this entry's converted position against the other's in ascending order. If
		/// either conversion throws, for example on a null Position, both values become 0 and the
		/// pair counts as equal.
		/// </summary>
		public int  CompareTo(object obj)
		{
			if(obj is PositionEntry)
			{
				PositionEntry entry = (PositionEntry)obj;
				double d1 = 0;
				double d2 = 0;
				try
				{
					d1 = _base.PosOfFrameNo(entry.Position);
					d2 = _base.PosOfFrameNo(_posString);
				}
				catch
				{
					d1 = 0;
					d2 = 0;
				}
				return d2.CompareTo(d1);
			}
			throw new ArgumentException("object is not an PositionEntry");

			
		}

		
	}
}
