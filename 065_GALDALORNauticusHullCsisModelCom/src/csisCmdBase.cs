using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GALDALOR.Nauticus.Hull.CsisModel.Commands
{
    public class CsisCmdBase : GALDALOR.Nauticus.Hull.Model.HullCommandBase
    {
        #region Class Member Variables

        #region Service Access Variables

		/// <summary>
		/// Start-UP Path
		/// </summary>
		private string _startPath;

 		/// <summary>
		/// Selected Vessel ID 
		/// </summary>
		private string _selectedVesselId;

        #endregion

        #region Misc Variables

        // Ship
        private CsisShip _ship;

        // The error string
        protected StringBuilder _errorMsg;

        /// <summary>
        /// StartUp path
        /// </summary>
        public string StartPath
        {
            get { return _startPath; }
            set { _startPath = value; }
        }

        /// <summary>
        /// Get the Ship Object
        /// </summary>
        public CsisShip Ship
        {
            get
            {
                // Lazy load: the first access reads StartUp.xml and the ship data, and can throw.
                if (_ship == null)
                    OpenShip();
                return _ship;
            }
            set
            {
                _ship = value;
                // Need to clear frame cache and re-load
                _posOfFrameCache.Clear();
            }
        }

        /// <summary>
        /// The vessel ID of the ship, read from StartUp.xml file
        /// </summary>
        public string SelectedVesselId
        {
            get { return _selectedVesselId; }
            set { _selectedVesselId = value; }
        }

        // Frame cache
        private Dictionary<string, double> _posOfFrameCache = new Dictionary<string,double>();

        #endregion

        #endregion

        public CsisCmdBase()
        {
            _errorMsg = new StringBuilder();
        }

        #region Public Functions
        
        public override bool Execute()
        {
            // Derived commands must override Execute; the base only records an error and fails.
            _errorMsg.Append("Execute is not implemented.");
            return false;
        }

        public override bool CanExecute()
        {
            return false;
        }

        #region Property Access Functions

        /// <summary>
        /// The error message
        /// </summary>
        public string Error
        {
            get { return _errorMsg.ToString(); }
        }
            
        /// <summary>
        /// Get the Vessel ID of the ship
        /// </summary>
        public void GetVesselID()
        {
            // Need to load up ID first
            if (_startPath == null)
            {
                // ThrowException always throws, so execution never reaches the load step without a
                // path.
                CsisCmdUtil.ThrowException("No Startup path available!");
            }

            // Try to load the ID
            string sFullFileName = StartPath + @"/StartUp.xml";

            GALDALOR.Nauticus.Hull.Basis.StartUpUtility su = new GALDALOR.Nauticus.Hull.Basis.StartUpUtility();
            bool bLoaded = su.LoadStartupXML(sFullFileName);
            if (!bLoaded)
            {
                CsisCmdUtil.ThrowException("Could not load Startup.xml");
            }
            SelectedVesselId = su.VesselId();
        }

        /// <summary>
        /// To open the ship file. It will read the Startup XML files to find its path, then load the ship file
        /// </summary>
        public void OpenShip()
        {
            // Already open
            if (_ship != null)
                return;

            // Check for Vessel ID
            if (_selectedVesselId == null)
                GetVesselID();

            // OpenShip returns early once _ship is set, so switching ships needs either the Ship
            // setter or clearing _ship.
            _ship = new CsisShip();
            // Ship is read after _ship is set, so this does not recurse back into OpenShip.
            Ship.LoadData(SelectedVesselId);
            // Need to clear frame cache and re-load
            _posOfFrameCache.Clear();
        }

        #endregion

        #region Common functions

        // Position of a transverse bulkhead 
        public double PosOfBulkhead(string trvScriptID)
        {
            ShipDataDS ds = Ship.ShipData.DataSet;
            if (ds == null || trvScriptID == null || trvScriptID == "")
                return 0.0;

            // Data not valid
            if (ds.CTransBulkPositions.Rows.Count <= 0)
                return 0.0;

            for (int j= 0; j < ds.CTransBulkPositions.Rows.Count; j++)
            {
                ShipDataDS.CTransBulkPositionsRow transRow = ds.CTransBulkPositions[j];
                // Deleted and Detached rows must be skipped because reading their columns throws.
                // The first matching row wins, so duplicate script IDs resolve to the earliest
                // row.
                if ( transRow.RowState != System.Data.DataRowState.Deleted &&
                    transRow.RowState != System.Data.DataRowState.Detached &&
                    !transRow.IsmScriptIDNull() &&
                    transRow.mScriptID == trvScriptID)
                {
                    return PosOfFrameNo(transRow.mPos);
                }
            } // for

            // 0 is returned for no match, an empty ID or an empty table, so callers cannot tell a
            // missing bulkhead from a bulkhead at position 0.
            return 0.0;
        }

        // Return the position of a Frame No
        public double PosOfFrameNo(string frameNo)
        {
            // Cache hit
            if (_posOfFrameCache.ContainsKey(frameNo))
                return _posOfFrameCache[frameNo];

            double res = 0.0;
            try
            {
                res = csisFrameTableDSF.FrameNoToMM(Ship.FrameTable.CFrametable, frameNo);
            }
            catch (System.Exception ex)
            {
                // The original exception type and stack trace are lost; only its message text is
                // kept.
                System.Exception ex2 = new System.Exception("Error converting Frame No to mm. " + ex.Message);
                throw ex2;
            }

            // Add new
            _posOfFrameCache.Add(frameNo, res);
            return res;
        }

        // Returns the Frame No for a position
        public string FrameNoOfPos(double posIn_mm)
        {
            string frameNo = "";
            try
            {
                // This uses _ship directly rather than Ship, so the ship must already be open or a
                // NullReferenceException is raised, then wrapped below.
                frameNo = "#" + csisFrameTableDSF.GetFrameNoAtPos(_ship.FrameTable.CFrametable,
                    _ship.FrameTable.CFrametable.GetCFrameSectionRows(), posIn_mm);	  
                // Whole frames come back with three decimals, so "#12.000" becomes "#12". Replace
                // strips every ".000" occurrence, not only the trailing one.
                if (frameNo.EndsWith(".000"))
                    frameNo = frameNo.Replace(".000", "");
            }
            catch (System.Exception ex)
            {
                System.Exception ex2 = new System.Exception("Error converting from mm to Frame No. " + ex.Message);
                throw ex2;
            }
            return frameNo;
        }

        // Height of the deck at side for a transverse position
        public double IntersectOSDeck(ShipDataDS.CCrossSectPositionsRow csRow, double yVal)
        {
            // Main Dimensions
            ShipDataDS.CVesselPrincipleDataAttr mDim = GetMainDim();
            // GetMainDim throws rather than returning null, so this early return of 0 is only a
            // fallback.
            if (mDim == null)
            {
                return 0.0;
            }

            // Result value
            double result = 0.0;

            // Camber is used
            double beamAct = 0.0;
            if (!csRow.IsmCamberNull())
                beamAct = csRow.mCamber;

            double cornerR = 0.0;
            if (!csRow.IsmDeckCornerRNull())
                cornerR = csRow.mDeckCornerR;

            // Calc intersection
            result = mDim.mD * 1000.0 + beamAct;

            // Calc max. half beam at deck height
            double halfBeam = mDim.mB * 1000.0 / 2.0 - cornerR;

            double camKnuckle = 0.0;
            if (!csRow.IsmCamberKnuckleNull())
                camKnuckle = csRow.mCamberKnuckle;

            // Above knuckle
            if (Math.Abs(yVal) > camKnuckle)
            {
                // Beyond the knuckle the deck height runs linearly from the cambered height at the
                // knuckle down to the moulded depth at the half beam less the corner radius. For
                // example, with D = 20 m, camber 300 mm, knuckle 5000 mm, B = 32 m and corner
                // radius 0, y = 10500 gives 20000 + 300 * (16000 - 10500) / 11000 = 20150 mm.
                result = CsisCmdUtil.GetLinear(camKnuckle, mDim.mD * 1000.0 + beamAct,	// Camber
                    halfBeam, mDim.mD * 1000.0,		// End points
                    Math.Abs(yVal)					// Position
                    );
            }

            return result;
        }
        #endregion

        #region Main Table Access Functions

        /// <summary>
        /// Get the single Record of the Main Dimension
        /// </summary>
        /// <returns></returns>
        public ShipDataDS.CVesselPrincipleDataAttr GetMainDim()
        {
            ShipDataDS ds = this.Ship.ShipData.DataSet;
            if (ds == null)
            {
                CsisCmdUtil.ThrowException("Could not get valid ship data!");
            }

            // Get the table
            ShipDataDS.CVesselPrincipleDataAttr res = null;
            try
            {
                // An empty table throws IndexOutOfRangeException, which is turned into the user
                // message below. Only the first row is ever used.
                res = ds.CVesselPrincipleDataAttrTable[0];
            }
            catch 
            {
                CsisCmdUtil.ThrowException("Main Dimensions not valid!\nPlease check the " + 
                    "\"Edit Ship Data\\Main Dimensions\" input form");
            }

            // Not valid
            if (res == null)
            {
                CsisCmdUtil.ThrowException("Main Dimensions not valid!\nPlease check the " +
                    "\"Edit Ship Data\\Main Dimensions\" input form");
            }

            return res;
        } // GetMainDim


        public ShipDataDS.CVesselShipDataAttr GetShipGeneral()
        {
            ShipDataDS ds = this.Ship.ShipData.DataSet;
            if (ds == null)
            {
                CsisCmdUtil.ThrowException("Could not get valid ship data!");
            }

            // Get the table
            ShipDataDS.CVesselShipDataAttr res = null;
            try
            {
                res = ds.CVesselShipDataAttrTable[0];
            }
            catch 
            {
                CsisCmdUtil.ThrowException("General ship data not valid!\nPlease check the " + 
                    "\"Edit Ship Data\\General ship data\" input form");
            }

            // Not valid
            if (res == null)
            {
                CsisCmdUtil.ThrowException("General ship data not valid!\nPlease check the " +
                    "\"Edit Ship Data\\General ship data\" input form");
            }

            return res;
        } // GetShip General

        // Return the ClassNotation row
        public ShipDataDS.CVesselClassNotationsAttr GetClassNotations()
        {
            ShipDataDS ds = Ship.ShipData.DataSet;
            if (ds == null)
            {
                CsisCmdUtil.ThrowException("Could not get valid ship data!");
            }

            // Get the table
            ShipDataDS.CVesselClassNotationsAttr res = null;
            try
            {
                res = ds.CVesselClassNotationsAttrTable[0];
            }
            catch 
            {
                // This message points to the Main Dimensions form, not a class notation form.
                CsisCmdUtil.ThrowException("ClassNotations not valid!\nPlease check the " + 
                    "\"Edit Ship Data\\Main Dimensions\" input form");
            }

            // Not valid
            if (res == null)
            {
                CsisCmdUtil.ThrowException("ClassNotations not valid!\nPlease check the " +
                    "\"Edit Ship Data\\Main Dimensions\" input form");
            }

            return res;
        } // GetClassNotations

        // Return the Materials row
        public ShipDataDS.CVesselMaterialAttr GetMaterials()
        {
            ShipDataDS ds = Ship.ShipData.DataSet;
            if (ds == null)
            {
                CsisCmdUtil.ThrowException("Could not get valid ship data!");
            }

            // Get the table
            ShipDataDS.CVesselMaterialAttr res = null;
            try
            {
                res = ds.CVesselMaterialAttrTable[0];
            }
            catch 
            {
                CsisCmdUtil.ThrowException("Ship Materials not valid!\nPlease check the " + 
                    "\"Edit Ship Data\\Materials\" input form");
            }

            // Not valid
            if (res == null)
            {
                CsisCmdUtil.ThrowException("Ship Materials not valid!\nPlease check the " +
                    "\"Edit Ship Data\\Materials\" input form");
            }

            return res;
        } // GetMaterials

        #endregion

        #region Transverse Table functions
        // Return all the child data associated with this CCrossSectPositionsRow
        // This is for Stringers
        public  System.Collections.ArrayList GetStringersSorted(ShipDataDS.CCrossSectPositionsRow csRow)
        {
            System.Collections.ArrayList res = new System.Collections.ArrayList();
            ShipDataDS ds = Ship.ShipData.DataSet;
            if (ds == null)
            {
                return res;
            }

            ShipDataDS.CStringersRow[] stringRows = csRow.GetCStringersRows();
            for (int i = 0; i < stringRows.Length; i++)
            {
                PositionEntry entAdd = new PositionEntry(this);
                // A null position leaves Position null, and the comparison then treats it as 0.
                if (!stringRows[i].Is_Z_PosNull())
                    entAdd.Position = stringRows[i]._Z_Pos.ToString();
                entAdd.Entry = stringRows[i];
                res.Add(entAdd);
            }
            // ArrayList.Sort is not stable, so entries at equal positions may come out in any
            // order.
            res.Sort();
            return res;
        }

        // Return all girders
        public  System.Collections.ArrayList GetGirdersSorted(ShipDataDS.CCrossSectPositionsRow csRow)
        {
            System.Collections.ArrayList res = new System.Collections.ArrayList();
            ShipDataDS ds = Ship.ShipData.DataSet;
            if (ds == null)
            {
                return res;
            }

            ShipDataDS.CGirdersRow[] stringRows = csRow.GetCGirdersRows();
            for (int i = 0; i < stringRows.Length; i++)
            {
                PositionEntry entAdd = new PositionEntry(this);
                if (!stringRows[i].Is_Y_PosNull())
                    entAdd.Position = stringRows[i]._Y_Pos.ToString();
                entAdd.Entry = stringRows[i];
                res.Add(entAdd);
            }
            res.Sort();
            return res;   
        }

        // Return all decks
        public  System.Collections.ArrayList GetDecksSorted(ShipDataDS.CCrossSectPositionsRow csRow)
        {
            System.Collections.ArrayList res = new System.Collections.ArrayList();
            ShipDataDS ds = Ship.ShipData.DataSet;
            if (ds == null)
            {
                return res;
            }

            ShipDataDS.CDecksRow[] stringRows = csRow.GetCDecksRows();
            for (int i = 0; i < stringRows.Length; i++)
            {
                PositionEntry entAdd = new PositionEntry(this);
                if (!stringRows[i].Is_Z_PosNull())
                    entAdd.Position = stringRows[i]._Z_Pos.ToString();
                entAdd.Entry = stringRows[i];
                res.Add(entAdd);
            }
            res.Sort();
            return res;
        }

        // Return all longitudinal bulkheads
        public  System.Collections.ArrayList GetLongBulkSorted(ShipDataDS.CCrossSectPositionsRow csRow)
        {
            System.Collections.ArrayList res = new System.Collections.ArrayList();
            ShipDataDS ds = Ship.ShipData.DataSet;
            if (ds == null)
            {
                return res;
            }

            ShipDataDS.CLongBulkheadsRow[] stringRows = csRow.GetCLongBulkheadsRows();
            for (int i = 0; i < stringRows.Length; i++)
            {
                PositionEntry entAdd = new PositionEntry(this);
                if (!stringRows[i].Is_Y_PosNull())
                    entAdd.Position = stringRows[i]._Y_Pos.ToString();
                entAdd.Entry = stringRows[i];
                res.Add(entAdd);
            }
            res.Sort();
            return res; 
        }

        // Get all transverse bulkheads sorted by position
        public  System.Collections.ArrayList GetTransBulkheadsSorted()
        {
            System.Collections.ArrayList res = new System.Collections.ArrayList();
            ShipDataDS ds = Ship.ShipData.DataSet;
            if (ds == null)
            {
                return res;
            }

            for (int i = 0; i < ds.CTransBulkPositions.Rows.Count; i++)
            {
                ShipDataDS.CTransBulkPositionsRow tranRow = (ShipDataDS.CTransBulkPositionsRow)ds.CTransBulkPositions.Rows[i];
                // Unlike PosOfBulkhead, Detached rows are not skipped here.
                if (tranRow.RowState != System.Data.DataRowState.Deleted && !tranRow.IsmPosNull())
                {
                    PositionEntry entAdd = new PositionEntry(this);
                    // mPos is a frame number string, so sorting goes through the frame table
                    // conversion.
                    entAdd.Position = tranRow.mPos;
                    entAdd.Entry = tranRow;
                    res.Add(entAdd);
                }
            }
            res.Sort();
            return res;
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Represent a row of position
    /// </summary>
    public class PositionEntry : IComparable
    {
        private object _entry;

        private string _posString;

        // Need this to convert
        private CsisCmdBase _base;

        public PositionEntry()
        {
        }

        public PositionEntry(CsisCmdBase cmdBase)
        {
            _base = cmdBase;
        }

        /// <summary>
        /// The row this position belongs to
        /// </summary>
        public object Entry
        {
            get { return _entry; }
            set { _entry = value; }
        }

        /// <summary>
        /// Could be absPosz, or frame num, the postion entry
        /// </summary>
        public string Position
        {
            get { return _posString; }
            set { _posString = value; }
        }

        #region IComparable Members

        /// <summary>
        /// Compare in float 
        /// </summary>
        /// <param name="obj">Object</param>
        public int CompareTo(object obj)
        {
            // _base must be set through the CsisCmdBase constructor, because comparing calls into
            // it. An entry built with the parameterless constructor throws a
            // NullReferenceException, which the empty catch also swallows, so such entries compare
            // as 0.
            if (obj is PositionEntry)
            {
                PositionEntry dest = (PositionEntry)obj;

                double destFl = 0.0;
                double thisFl = 0.0;

                // Try conversion
                try
                {
                    // The position strings are converted through the frame table, so girder and
                    // bulkhead Y values and deck Z values must be strings the frame converter
                    // accepts. Each value is converted on its own, so unconvertible entries sort
                    // as position 0 and no exception reaches
                    // ArrayList.Sort.
                    destFl = _base.PosOfFrameNo(dest.Position);
                }
                catch
                {
                }
                try
                {
                    thisFl = _base.PosOfFrameNo(_posString);
                }
                catch
                {
                }
                return thisFl.CompareTo(destFl);
            }
            // ArrayList.Sort wraps this exception in an InvalidOperationException.
            throw new ArgumentException("object is not an PositionEntry");
        }

        #endregion
    }
}

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    public class CsisCmdUtil
    {
        public CsisCmdUtil()
        {
        }

        #region Service function

        /// <summary>
        /// Determines whether inner bottom is available
        /// </summary>
        public static bool HasInnerBottom(ShipDataDS.CCrossSectPositionsRow row)
        {
            if (row == null)
            {
                return false;
            }

            // Values below 1 count as absent, so 0 or fractional entries mean no inner bottom.
            if (row.IsmInnerBottomNull() || row.mInnerBottom < 1.0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether inner side is available
        /// </summary>
        public static bool HasInnerSide(ShipDataDS.CCrossSectPositionsRow row)
        {
            if (row == null)
            {
                return false;
            }

            if (row.IsmInnerSideNull() || row.mInnerSide < 1)
            {
                return false;
            }

            return true;
        }

        // Throws proper message sent here
        public static double GetDouble(string str, string error)
        {
            double fl = 0.0;
            try
            {
                fl = Convert.ToDouble(str);
            }
            catch
            {
                throw new System.Exception(error);
            }

            return fl;
        }

        /// <summary>
        /// Try to convert a string to a double, a failed conversion gives 0
        /// </summary>
        /// <param name="sValue">Input string value</param>
        /// <param name="target">The target</param>
        /// <returns>True, if the string is not null or empty</returns>
        public static bool IsValidDouble(string sValue, out double target)
        {
            target = 0.0;

            // Checking for null object
            if (sValue == null)
            {
                return false;
            }

            // Empty string
            if (sValue.Length <= 0)
            {
                return false;
            }

            // Values that are not numeric still return true with target set to 0. Only null or
            // empty input returns false.
            target = GetDouble(sValue);

            return true;
        }

        // Returns 0 if the string can not be converted
        public static double GetDouble(string str)
        {
            double fl = 0.0;
            try
            {
                fl = Convert.ToDouble(str);
            }
            catch
            {
            }
            return fl;
        }

        /// <summary>
        /// Throw a System.Exception
        /// </summary>
        /// <param name="str">Error string</param>
        public static void ThrowException(string str)
        {
            System.Exception ex = new System.Exception(str);

            // Throw the exception
            throw ex;
        }

        #endregion

        /// <summary>
        /// Use linear interpolation to compute Y with given X.
        /// The given x should be between X1 and X2, otherwise the
        /// Y of the nearest end point will be returned.
        /// </summary>
        /// <param name="fX1">X1</param>
        /// <param name="fY1">Y1</param>
        /// <param name="fX2">X2</param>
        /// <param name="fY2">Y2</param>
        /// <param name="fX">X</param>
        /// <returns>Y</returns>
        public static double GetLinear(double fX1, double fY1,
            double fX2, double fY2, double fX)
        {
            double ret = 0.0;

            // Values outside [fX1, fX2] are clamped to the end values. This assumes fX1 < fX2; if
            // they are reversed, every fX returns fY1 or fY2.
            if (fX <= fX1)
                return fY1;

            if (fX >= fX2)
                return fY2;

            double dX = fX2 - fX1;
            double dY = fY2 - fY1;

            // End points too close
            if (Math.Abs(dX) < 0.1)
                return fY1;

            // Same Y value
            if (Math.Abs(dY) < 0.1)
                return fY1;

            // y = a*x + b
            double fA = (fX - fX1) * dY / dX;
            ret = fA + fY1;

            return ret;
        }	// get_linear
    }
}
