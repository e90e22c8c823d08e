/*
 * Models a stiffener on a cross-section panel. It holds section properties, material, end
 * connections, hot spots, welding and many scalar rule inputs. Most of these inputs have setters
 * wrapped in __ScriptProperty/__EndScriptProperty pairs. The parameterised constructors place the
 * stiffener on its panel and add it to the panel's Stiffeners list, then Init links owned
 * sub-objects back to it, and UpdateRelations repeats that linking with null checks. Geometry
 * members derive side, angles, slope, plate, sequence number, position codes and compartment ids
 * from the panel curve at Position and CurveDistance. CalcSpacing turns neighbouring stiffeners
 * and panel nodes into one spacing value, rePosition moves an off-curve stiffener back onto a
 * segment, and Copy clones the object through an XML round trip.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.ShipRules.Common;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [GuidAttribute("3493603E-BB45-4ae4-A121-F062EFB961AC")]
    [RuleInterfaceVisible("Stiffener", "object", false, "The Stiffener object type")]
    public sealed class MStiffener : MPanelObject
    {
        /// <summary>
        /// Created with every instance and serialized as a public field. Its Parent link is set by
        /// the parameterised constructors and by UpdateRelations, but not by Init, so an instance
        /// built with the default constructor has no Material.Parent until UpdateRelations runs.
        /// </summary>
        public MMaterial Material = new MMaterial();

        /// <summary>
        /// The aft and forward hot spots are created with each instance and serialized as public
        /// fields, so Copy carries their serialized state.
        /// </summary>
        public MHotSpot HotSpotAft = new MHotSpot();
        public MHotSpot HotSpotFwd = new MHotSpot();

        /// <summary>
        /// Excluded from XML, so a stiffener produced by Copy starts with this flag false whatever
        /// the source held.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Updated;

        /// <summary>
        /// Backed by _properties, which a field initializer fills before any constructor body runs.
        /// Side, Ang_web, Ang_flange and rePosition dereference it without a null check, so
        /// assigning null here makes those members throw.
        /// </summary>
        [RuleInterfaceVisible("Properties", "object", false, "The stiffener properties")]
        public MStiffenerProperties Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        /// <summary>
        /// Excluded from XML and never set in this class, so it stays null on new instances and on
        /// copies.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public MPoint ActualPosition { get; set; }

        /// <summary>
        /// The setter only swaps the reference, and a replacement gets no Parent or TypeText from
        /// it. Init and UpdateRelations are the members that set both.
        /// </summary>
        [RuleInterfaceVisible("EndConnectionFwd", "object", false, "Forward EndConnection")]
        public MEndConnection EndConnectionFwd
        {
            get { return  _endConnectionFwd; }
            set { _endConnectionFwd = value; }
        }
        
        [RuleInterfaceVisible("EndConnectionAft", "object", false, "Aft EndConnection")]
        public MEndConnection EndConnectionAft
        {
            get { return _endConnectionAft; }
            set { _endConnectionAft = value; }
        }
        
        /// <summary>
        /// The general end connection sits beside the aft and forward ones, and each gets its own
        /// TypeText label from Init or UpdateRelations so the three can be told apart.
        /// </summary>
        [RuleInterfaceVisible("EndConnection", "object", false, "EndConnection")]
        public MEndConnection EndConnection
        {
            get { return _endConnection; }
            set { _endConnection = value; }
        }
        
        /// <summary>
        /// The _welding field has no initializer and neither Init nor UpdateRelations touches it,
        /// so Welding stays null until a caller assigns it.
        /// </summary>
        public MWelding Welding {
            get { return _welding; }
            set { _welding = value; }
        }

      /// <summary>
      /// Excluded from XML, but the field initializer still runs during deserialization, so a copy
      /// gets a fresh empty MFEAResult rather than the source's result.
      /// </summary>
      [System.Xml.Serialization.XmlIgnore]
      public MFEAResult FEAResult
      {
        get { return _FEAResult; }
        set { _FEAResult = value; }
      }

        /// <summary>
        /// Excluded from XML and without an initializer, so Lcp is null on new instances and on
        /// copies.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public MLcp Lcp
        {
            get { return _lcp; }
            set { _lcp = value; }
        }

        #region 3BP: Constructor 1
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor, and Copy relies on it. It
        /// only runs Init, so the instance is not added to any panel's Stiffeners list and has no
        /// Position or CurveDistance.
        /// </summary>
        public MStiffener()
        {
            Init();
        }
        #endregion

        #region 3BP: Constructor 2
        /// <summary>
        /// The yCO, breadthCO and distance arguments are dropped, and everything else is forwarded
        /// to the named constructor below.
        /// </summary>
        [Obsolete]
        public MStiffener(string name, int scriptID, MPanel aPanel, double angleWeb, int newType, double fHeight, 
            double fWidth, double yCO, double breadthCO, ref MPoint startAndResult, double distance, MEnumDistRef distRef)
            : this(name, scriptID, aPanel, angleWeb, newType, fHeight,
            fWidth, ref startAndResult, distRef)
        {
        }
        /// <summary>
        /// aPanel must be non-null, because its curve gives CurveDistance and the stiffener adds
        /// itself to its list. The static SkipScripting flag is saved, raised while the object is
        /// filled in, and restored to the saved value rather than cleared, so an enclosing block
        /// that had already raised it keeps it raised.
        /// </summary>
        public MStiffener(string name, int scriptID, MPanel aPanel, double angleWeb, int newType, double fHeight, 
            double fWidth, ref MPoint startAndResult, MEnumDistRef distRef)
        {
            bool saveSkipScripting = MPilotObject.SkipScripting;
            MPilotObject.SkipScripting = true;
            Name = name;
            // The same numeric id feeds both Properties.IdNo and the script id, so id 7 gives IdNo
            // 7 and ScriptId "Stiffener7".
            Properties.IdNo = scriptID;
            ScriptId = "Stiffener" + scriptID;

            Panel = aPanel;
            
            Position = startAndResult;
            // CurveDistance is measured along the panel curve from the given point. GetPlate,
            // GetStiffenerSeqNo, CalcSpacing and the compartment lookups all key on this stored
            // distance rather than recomputing it from Position.
            CurveDistance = aPanel.curLen(startAndResult);
            // Registration happens inside the constructor, so each call adds one more entry to
            // aPanel.Stiffeners.
            aPanel.Stiffeners.Add(this);
            Properties.AngleWeb = angleWeb;
            Properties.StType = newType;
            Properties.h = fHeight; 
            Properties.bf = fWidth;
            Material.Parent = this;
            Properties.Parent = this;   //Parent will be Stiffener object if Properties=MCylinderSection, MAngleBarSection or MBarSection
            MPilotObject.SkipScripting = saveSkipScripting;
            // Init runs after the skip flag is restored and sets Properties.Parent again, along
            // with the end-connection links and labels.
            Init();
        }
        #endregion

        #region 3BP: Constructor 3
        /// <summary>
        /// Does not save to Csis, the caller of this constructor should add the stiffener(csisSave.stiffenerWrite) after all is set up correctly.
        /// </summary>
        [Obsolete]
        public MStiffener(MPanel aPanel, double angleWeb, int newType, double fHeight, double fWidth, double yCO, 
            double breadthCO, ref MPoint startAndResult, double distance, MEnumDistRef distRef)
            : this(aPanel, angleWeb, newType, fHeight, fWidth, ref startAndResult, distRef)
        {
        }
        /// <summary>
        /// Same setup as the named constructor, without a name or id. This one does store distRef,
        /// through the scripted DistRef setter while SkipScripting is still raised.
        /// </summary>
        public MStiffener(MPanel aPanel, double angleWeb, int newType, double fHeight, double fWidth, ref MPoint startAndResult, MEnumDistRef distRef)
        {
            bool saveSkipScripting = MPilotObject.SkipScripting;
            MPilotObject.SkipScripting = true;
            Panel = aPanel;
            Properties.AngleWeb = angleWeb;
            Properties.StType = newType;
            Properties.h = fHeight;
            Properties.bf = fWidth;
            Position = startAndResult;             
            
            CurveDistance = aPanel.curLen(startAndResult);
            
            // As in the other constructor, the new stiffener is appended to the panel's list here,
            // so aPanel must be non-null.
            aPanel.Stiffeners.Add(this);
            DistRef = distRef;
            
            Material.Parent = this;
            Properties.Parent = this;
            MPilotObject.SkipScripting = saveSkipScripting;
            Init();            
        }
        #endregion

        // done in constructor
        private void Init()
        {
            // Field initializers have already created Properties and the three end connections, so
            // Init can dereference them without null checks. Material is not linked here.
            Properties.Parent = this;

            EndConnection.Parent = this;
            EndConnectionAft.Parent = this;
            EndConnectionFwd.Parent = this;

            EndConnection.TypeText = "EndConnection";
            EndConnectionAft.TypeText = "EndConnectionAft";
            EndConnectionFwd.TypeText = "EndConnectionFwd";
        }

        /// <summary>
        /// Sets the same parent links and TypeText labels as Init, plus Material.Parent. Each
        /// assignment is skipped when its sub-object is null, so this can run after setters have
        /// replaced or cleared sub-objects, for instance on an object rebuilt by Copy.
        /// </summary>
        public void UpdateRelations()
        {
            if (Material != null)
                Material.Parent = this;
            if (Properties  != null)
                Properties.Parent = this;
            if (EndConnection != null)
                EndConnection.Parent = this;
            if (EndConnectionAft  != null)
                EndConnectionAft.Parent = this;
            if (EndConnectionFwd != null)
                EndConnectionFwd.Parent = this;
            if (EndConnection != null)
                EndConnection.TypeText = "EndConnection";
            if (EndConnectionAft != null)
                EndConnectionAft.TypeText = "EndConnectionAft";
            if (EndConnectionFwd != null)
                EndConnectionFwd.TypeText = "EndConnectionFwd";
        }

        /// <summary>
        /// A plain setter with no script bracketing, unlike most rule inputs below.
        /// </summary>
        public bool HasRelativeDisplacements
        {
            get { return _hasRelativeDisplacements; }
            set { _hasRelativeDisplacements = value;}
        }

        /// <summary>
        /// Each scripted setter calls __ScriptProperty with the property name and new value,
        /// assigns the backing field, then calls __EndScriptProperty. The assignment must stay
        /// between the two calls, so the pair brackets exactly one change.
        /// </summary>
        public double Kstress
        {
            get{return _Kstress;} 
            set
            {
                __ScriptProperty("Kstress", value);
                _Kstress = value;
                __EndScriptProperty();
            }
        }

        public double WebDist
        {
            get { return _WebDist; }
            set
            {
                __ScriptProperty("WebDist", value);
                _WebDist = value;
                __EndScriptProperty();
            }
        }
        public double WebDist2ndAft
        {
            get { return _WebDist2ndAft; }
            set
            {
                __ScriptProperty("WebDist2ndAft", value);
                _WebDist2ndAft = value;
                __EndScriptProperty();
            }
        }
        public double WebDist2ndFwd
        {
            get { return _WebDist2ndFwd; }
            set
            {
                __ScriptProperty("WebDist2ndFwd", value);
                _WebDist2ndFwd = value;
                __EndScriptProperty();
            }
        }

        public double Span
        {
            get { return _Span; }
            set
            {
                __ScriptProperty("Span", value);
                _Span = value;
                __EndScriptProperty();
            }
        }

        public double Span2ndAft
        {
            get { return _Span; }
            set
            {
                __ScriptProperty("Span", value);
                _Span = value;
                __EndScriptProperty();
            }
        }

        public double SpanShear
        {
            get { return _spanShear; }
            set
            {
                __ScriptProperty("SpanShear", value);
                _spanShear = value;
                __EndScriptProperty();
            }
        }
        
        public int SpanOpt
        {
            get { return _SpanOpt; }
            set
            {
                __ScriptProperty("SpanOpt", value);
                _SpanOpt = value;
                __EndScriptProperty();
            }
        }

        /// <summary>
        /// A public field rather than a scripted property, so changes to it bypass the
        /// __ScriptProperty bracketing that SpanOpt goes through.
        /// </summary>
        public int SpanShearOpt;

        /// <summary>
        /// Only the second parameterised constructor assigns this during construction. Other
        /// instances keep the enum's default until it is set.
        /// </summary>
        public MEnumDistRef DistRef
        {
            get { return _distRef;}
            set
            {
                __ScriptProperty("DistRef", value);
                _distRef = value;
                __EndScriptProperty();
            }
        }

        public double BoundaryCondition
        {
            get { return _iceBoundaryCondition; }
            set {
                __ScriptProperty("BoundaryCondition", value);
                _iceBoundaryCondition = value;
                __EndScriptProperty();
            }
        }

        public double PSMWebAngleToAttachedPlateAft
        {
            get { return _psmWebAngleToAttachedPlateAft; }
            set
            {
                __ScriptProperty("PSMWebAngleToAttachedPlateAft", value);
                _psmWebAngleToAttachedPlateAft = value;
                __EndScriptProperty();
            }
        }
        
        public double PSMWebAngleToAttachedPlateFwd
        {
            get { return _psmWebAngleToAttachedPlateFwd; }
            set
            {
                __ScriptProperty("PSMWebAngleToAttachedPlateFwd", value);
                _psmWebAngleToAttachedPlateFwd = value;
                __EndScriptProperty();
            }
        }

        public bool IsBucklingStiffener
        {
            get { return _isBucklingStiffener; }
            set {
                __ScriptProperty("IsBucklingStiffener", value);
                _isBucklingStiffener = value;
                __EndScriptProperty();
            }
        }

        /// <summary>
        /// The corrosion-addition overrides, like ExcludeFromPr, HasXPosition and XPositionInMm
        /// further down, are excluded from XML. A copy therefore comes back with all override flags
        /// false and all values zero.
        /// </summary>
        [XmlIgnore]
        public bool IsCorrosionAdditionWebOverridden { get; set; }

        [XmlIgnore]
        public double CorrosionAdditionWebOverrideValue { get; set; }

        [XmlIgnore]
        public bool IsCorrosionAdditionFlangeOverridden { get; set; }

        [XmlIgnore]
        public double CorrosionAdditionFlangeOverrideValue { get; set; }

        public bool IsIntact
        {
            get { return _isIntact; }
            set
            {
                __ScriptProperty("IsIntact", value);
                _isIntact = value;
                __EndScriptProperty();
            }
        }

        public bool IsRepairedAndInspected
        {
            get { return _isRepairedAndInspected; }
            set
            {
                __ScriptProperty("IsRepairedAndInspected", value);
                _isRepairedAndInspected = value;
                __EndScriptProperty();
            }
        }

        public int DesignFatigueFactor
        {
            get { return _designFatigueFactor; }
            set
            {
                __ScriptProperty("DesignFactorFatigue", value);
                _designFatigueFactor = value;
                __EndScriptProperty();
            }
        }

        public bool FatigueDisregardMeanStress
        {
            get { return _fatigueDisregardMeanStress; }
            set
            {
                __ScriptProperty("FatigueDisregardMeanStress", value);
                _fatigueDisregardMeanStress = value;
                __EndScriptProperty();
            }
        }

        public MEnumDoubleBottomStressesCategory DoubleBottomStressesCategory
        {
            get { return _doubleBottomStressesCategory; }
            set
            {
                __ScriptProperty("DoubleBottomStressesCategory", value);
                _doubleBottomStressesCategory = value;
                __EndScriptProperty();
            }
        }

        // comment number, dependant on the connection
        public int[] AppCommentNos
        {
            // The backing array has length 3 from its initializer. The setter can replace it with
            // an array of any length, or with null, which SetAppCommentNos and GetAppCommentNos
            // then index directly.
            set { _appCommentNos = value; }
            get { return _appCommentNos; }
        }

        /// <summary>
        /// No bounds check is made, so memberP must be a valid index into the current array (0 to 2
        /// for the initial one), or an IndexOutOfRangeException results.
        /// </summary>
        public void SetAppCommentNos(int memberP, int valueP)
        {
            _appCommentNos[memberP] = valueP;
        }

        public int GetAppCommentNos(int memberP)
        {
            return _appCommentNos[memberP];
        }


        /// <summary>
        /// With no panel the side is MNoSide. Otherwise it compares cos(plate)·sin(web) with
        /// sin(plate)·cos(web), which is the sign of sin(web − plate), with both angles in radians.
        /// For plate 0 and web π/2, sin is 1, so MLeft; for web −π/2 it is MRight. A web parallel
        /// to the plate gives exactly 0 and also falls to MRight.
        /// </summary>
        public MEnumSegmentSide Side
        {
            get {
                MEnumSegmentSide side = MEnumSegmentSide.MNoSide;

                if (Panel != null)
                {
                    double a_plate = Panel.curAngle(Position);
                    if (System.Math.Cos(a_plate) * System.Math.Sin(Properties.AngleWeb) >
                        System.Math.Sin(a_plate) * System.Math.Cos(Properties.AngleWeb)) 
                        side = MEnumSegmentSide.MLeft;
                    else 
                        side = MEnumSegmentSide.MRight;
                }

                return side;
            }
        }

        /// <summary>
        /// Excluded from XML and created fresh per instance, so a copy gets an empty table.
        /// </summary>
        [XmlIgnore]
        public GALDALOR.Nauticus.Hull.Basis.ResultDB.MTable Table { get; set; } = new GALDALOR.Nauticus.Hull.Basis.ResultDB.MTable();

        /// <summary>
        /// Starts at -1 and, as a public field, is serialized and carried over by Copy.
        /// </summary>
        public double calculatedZ = -1;

        [XmlIgnore]
        public double Ang_web
        {
            // AngleWeb is kept in radians. It is converted to degrees and normalised through
            // uniqueAngle in degree mode, and Properties must be non-null.
            get { return MUtil.uniqueAngle(MEnumAngMode.DEGREES, MUtil.rad2deg(this.Properties.AngleWeb)); }
        }

        [XmlIgnore]
        public double Ang_plate
        {
            // With no panel, or if the curve-angle lookup throws, the result is 0. Otherwise any
            // result of 180 or more is reduced by 180, so a plate direction and its reverse give
            // the same value: 210 becomes 30.
            get
            {
                if (this.Panel == null)
                    return 0;
                try
                {
                    double res = MUtil.uniqueAngle(MEnumAngMode.DEGREES, MUtil.rad2deg(this.Panel.curAngle(this.Position)));
                    if (res >= 180.0)
                        res -= 180.0;
                    return res;
                }
                catch
                {
                    return 0;
                }
            }
        }

        [XmlIgnore]
        public double Ang_flange
        {
            // If AngleFlange equals AngleWeb + π/2 under MUtil.compare with "=", the result is
            // 270, otherwise 90. For example, web 0 and flange π/2 give 270, and web 0 with flange
            // −π/2 gives 90. The sum is not normalised before comparing.
            get
            {
                double res;
                if (MUtil.compare(this.Properties.AngleWeb + 0.5 * MConst.PI, "=", this.Properties.AngleFlange))
                    res = 270.0;
                else
                    res = 90.0;
                return res;
            }
        }

        [XmlIgnore]
        public double Slope
        {
            // Folds Ang_plate onto 0 to 90 degrees, so 45 stays 45 and 120 becomes 60. CalcSpacing
            // uses it in its "below 30" test for stiffeners at a panel end.
            get
            {
                if (this.Ang_plate <= 90.0)
                    return this.Ang_plate;
                return 180.0 - this.Ang_plate;
            }
        }

        // iterator protocol (empty prototype in baseclass)
        public int GetNoOfInstances()
        {
            // Position must be non-null, because its Y is tested before the Panel null check. That
            // test takes precedence: with |Y| below 0.1 the result is 1 even if the panel reports
            // 2 instances. Without a panel it is also 1; otherwise the panel's instance count is
            // used.
            int noo;

            if (System.Math.Abs(Position.Y) < 0.1) //stiffeneren ligger i CL, noo=1 alltid
                noo = 1;
            else if (Panel == null)
                noo = 1;
            else
                noo = Panel.getNoOfInstances();

            return noo;
        }

        // find plate that stiffener is positioned on
        public MPlate GetPlate()
        {
            // Asks the panel's plate iterator for the object at CurveDistance using the LEQ
            // comparison. Without a panel, or if the lookup finds nothing, the result is null,
            // which IsWatertight treats as not watertight.
            MPlate pl = null;

            if (Panel != null)
                pl = Panel.Plates.InitIterator().getObjectAt(CurveDistance, MEnumComparison.LEQ);

            return pl;
        }

        // get sequence number of stiffener on panel
        public int GetStiffenerSeqNo()
        {
            // returns the stiffener sequence no, first = 1
            // returns -1 if stiffener has no panel
            if (Panel == null)
                return -1;

            // The counter goes up before the identity check, so the first stiffener yields 1. If
            // this stiffener is not in the panel's list, the loop runs to the end and returns the
            // list's length rather than -1.
            int No = 0;
            bool Found;

            MPanelIterator<MStiffener> iter;
            iter = Panel.Stiffeners.InitIterator();
            Found = false;
            for (No = 0; (iter.Current() != null) && (Found == false); iter++)
            {
                No++;
                if (iter.Current() == this)
                    Found = true;
            }

            return No;
        }

        // ************************************************************************************************
        // *** CalculateSpacing

        public double CalcSpacing(MStiffener prevStiff, MStiffener nextStiff, MList<string> warningList)
        /* warningList: Messages added to this are stored in SpacingWarnings in struct PSM_Stiffener (returned back in PSM_Result)
         */
        {
            // Panel must be non-null, since its cross-section is read before any check, and
            // getSegment() must return a segment. The result is 0 straight away on a transverse
            // bulkhead whose segment positions long_panel accepts; no neighbour is examined then.
            double spac = 0;

            MNode leftMainNode, rightMainNode;

            MSegment segment = getSegment();
            bool isTransverseBulkhead = Panel.CrossSection.IsTransverseBulkhead;

            double leftSpc, rightSpc;
            
            double leftFix = 0;
            double rightFix = 0;
            
            double x = CurveDistance;
            double segDist;

            MPoint stiffPos = new MPoint();
            MPoint nodeLeft = new MPoint();
            MPoint nodeRight = new MPoint();
            MPoint newPoint = new MPoint();

            if (isTransverseBulkhead && RLibMisc.long_panel(segment.Level1Position, segment.Level2Position, MEnumLevel3Element.Undefined))
            {
                // Skipping end calculation if transverse bulkhead (f.ex. separate double bottom or inner bottom bhd).
                return 0;
            }

            // Offsetting the search point by 0.001 on each side starts both node lookups just
            // beside the stiffener's own curve distance x.
            Panel.GetPrevStiffNode(x - 0.001, out leftMainNode);
            Panel.GetNextStiffNode(x + 0.001, out rightMainNode);

            // A missing node leaves its fix distance at 0. The left branch then falls back to x,
            // the distance from the panel start; the right branch checks for null separately.
            if (leftMainNode != null)
                leftFix = Panel.curLen(leftMainNode);
            if (rightMainNode != null)
                rightFix = Panel.curLen(rightMainNode);

            stiffPos.SetCoordinates(Position);

            if (prevStiff == null) 
            {
                //Cant use leftMainNode as a function parameter if it is null
                if (leftMainNode != null)
                {
                    nodeLeft.SetCoordinates(leftMainNode);
                    leftSpc = Panel.GetSpacingBetween(nodeLeft, stiffPos, leftFix, x, newPoint, out segDist);
                }
                else
                {
                    leftSpc = x - leftFix;
                }
            } 
            else 
            {
                double n1;
                // The nearer boundary on the left wins, meaning the larger curve distance. A panel
                // node lying between the previous stiffener and this one cuts the spacing at the
                // node. A null node leaves leftFix at 0, so the previous stiffener is chosen.
                if (leftFix > prevStiff.CurveDistance) 
                {
                    nodeLeft.SetCoordinates(leftMainNode);
                    n1 = leftFix;
                } 
                else 
                {
                    nodeLeft.SetCoordinates(prevStiff.Position);
                    n1 = prevStiff.CurveDistance;
                }

                leftSpc = Panel.GetSpacingBetween(nodeLeft, stiffPos, n1, x, newPoint, out segDist);
            }

            if (nextStiff == null) 
            {
                //Cant use rightMainNode as a function parameter if it is null
                if (rightMainNode != null)
                {
                    nodeRight.SetCoordinates(rightMainNode);
                    rightSpc = Panel.GetSpacingBetween(stiffPos, nodeRight, x, rightFix, newPoint, out segDist);
                }
                else
                { 
                    // Without a node or neighbour the span runs to the panel end.
                    rightSpc = Panel.curLen(Panel.EndPoint) - x;
                }   
            } 
            else 
            {
                double n2;
                // The node is used only when it exists and lies before the next stiffener. The
                // null check matters because rightFix would be 0 for a missing node and would
                // always look nearer.
                if (rightMainNode != null && rightFix < nextStiff.CurveDistance) 
                {
                    nodeRight.SetCoordinates(rightMainNode);
                    n2 = rightFix;
                } 
                else 
                {
                    nodeRight.SetCoordinates(nextStiff.Position);
                    n2 = nextStiff.CurveDistance;
                }

                rightSpc = Panel.GetSpacingBetween(stiffPos, nodeRight, x, n2, newPoint, out segDist);
            }

            // Negative spacings from the helper or the fallbacks are clamped to 0 before they are
            // combined.
            leftSpc = System.Math.Max(leftSpc, 0);
            rightSpc = System.Math.Max(rightSpc, 0);

            double panel_length = Panel.curLen(Panel.EndPoint);

            // A stiffener at either panel end (x ≈ 0 or x ≈ panel length), on Y ≈ 0 and with a
            // slope below 30 degrees, takes the full left + right sum instead of half of it.
            if ((MUtil.same_val(x, 0) || MUtil.same_val(x, panel_length)) && MUtil.same_val(Position.Y, 0) && Slope < 30)
            {
                spac = leftSpc + rightSpc;
            }
            else
            {
                // Normally the spacing is the mean of the two sides, for example 600 and 800 give
                // 700. When one side exceeds 1500 and the other lies between 1 and 1500, the
                // shorter side alone is used: left 2000 and right 700 give 700 instead of 1350.
                spac = 0.5*(leftSpc + rightSpc);
                if (leftSpc > rightSpc)
                {
                    if ((leftSpc > 1500) &&
                        (rightSpc > 1) && (rightSpc < 1500))
                        spac = rightSpc;
                }
                else
                {
                    if ((rightSpc > 1500) &&
                        (leftSpc > 1) && (leftSpc < 1500))
                        spac = leftSpc;
                }
            }

            return spac;
        }

        #region 3BP: WebPlateAngle
        /// <summary>
        /// Ang_plate and Ang_web are converted back to radians. The expression computes sin(web −
        /// plate), clamped to [−1, 1] so that rounding cannot push Asin out of its domain, and the
        /// absolute arcsine is returned in degrees, from 0 to 90.
        /// </summary>
        public double webPlateAngle()
        {
            //Alternative solutions for other than defaults of Ang_web/Ang_plate

            double a_plate = Ang_plate / MConst.DEGPERRAD;
            // Worked example: plate 30 and web 90 give sin 60 ≈ 0.866, hence 60. Plate 0 and web
            // 120 also give 60, so the result is the acute angle between web and plate.
            double a_web = Ang_web / MConst.DEGPERRAD;

            return System.Math.Abs(System.Math.Asin(System.Math.Min(System.Math.Max(System.Math.Cos(a_plate) * System.Math.Sin(a_web) -
                System.Math.Cos(a_web)*System.Math.Sin(a_plate), -1), 1)))*MConst.DEGPERRAD;
        }

        #endregion

        /// <summary>
        /// False when GetPlate finds no plate. Otherwise the plate decides, given the stiffener's
        /// position.
        /// </summary>
        public bool IsWatertight()
        {
            MPoint pw = Position;
            MPlate pl = GetPlate();
            return pl != null && pl.IsWatertight(pw);
        }

        /// <summary>
        /// Both codes start at the general values and are returned unchanged when there is no panel
        /// or no segment at Position.
        /// </summary>
        public void CalculatePositionCodes(out MEnumLevel1 level1Pos, out MEnumLevel2 level2Pos)
        {
            level1Pos = MEnumLevel1.MGenShipPosition;
            level2Pos = MEnumLevel2.MGenPosition;

            if (Panel == null)
                return;

            MSegment segment = Panel.GetSegment(Position);

            if (segment == null)
                return;

            level1Pos = segment.Level1Position;
            level2Pos = segment.Level2Position;

            // A stiffener on a segment coded as general 2nd deck takes the codes of a different
            // segment found 1 unit before it along the curve. If that lookup gives nothing new, it
            // tries 1 unit after; if neither differs, the segment's own codes remain.
            if (level1Pos == MEnumLevel1.M2ndDeckPosition && level2Pos == MEnumLevel2.MGenPosition)
            {
                double myDist = Panel.curLen(Position);
                MSegment bfSeg = Panel.GetSegment(myDist - 1);
                MSegment afSeg = Panel.GetSegment(myDist + 1);

                if (bfSeg != null && bfSeg != segment)
                {
                    level1Pos = bfSeg.Level1Position;
                    level2Pos = bfSeg.Level2Position;
                }
                else if (afSeg != null && afSeg != segment)
                {
                    level1Pos = afSeg.Level1Position;
                    level2Pos = afSeg.Level2Position;
                }
            }
        }

        /// <summary>
        /// Returns Undefined without a panel. Otherwise it reads getSegment() without a null check,
        /// so that call must find a segment.
        /// </summary>
        [RuleInterfaceVisible("Level1Position", "object", false, "Level 1 position")]
        public MEnumLevel1 Level1Position
        {
            get
            {
                if (Panel == null)
                    return MEnumLevel1.Undefined;
                else
                    return getSegment().Level1Position;
            }
        }

        /// <summary>
        /// Without a panel this returns the enum value 0; otherwise it returns the Level 2 code of
        /// getSegment().
        /// </summary>
        [RuleInterfaceVisible("Girder", "object", false, "Level 2 position")]
        public MEnumLevel2 Girder
        {
            get
            {
                if (Panel == null)
                    return 0;
                else
                    return getSegment().Level2Position;
            }
        }

        /// <summary>
        /// Maps the stiffener's side to the compartment on that side at CurveDistance: MRight asks
        /// for the right id and MLeft for the left. Without a panel the result is -1.
        /// </summary>
        public int GetCurrentCsisCompartmentId()
        {
            if (Panel == null)
                return -1;

            if (this.Side == MEnumSegmentSide.MRight)
            {
                return Panel.GetRightCsisCompartmentId(CurveDistance);
            }
            else if (this.Side == MEnumSegmentSide.MLeft)
            {
                return Panel.GetLeftCsisCompartmentId(CurveDistance);
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Mirror of GetCurrentCsisCompartmentId: it returns the compartment on the side opposite
        /// the stiffener, again -1 without a panel.
        /// </summary>
        public int GetAdjacentCsisCompartmentId()
        {
            if (Panel == null)
                return -1;

            if (this.Side == MEnumSegmentSide.MLeft)
            {
                return Panel.GetRightCsisCompartmentId(CurveDistance);
            }
            else if (this.Side == MEnumSegmentSide.MRight)
            {
                return Panel.GetLeftCsisCompartmentId(CurveDistance);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Panel must be non-null. Nothing moves, and false is returned, unless the stiffener is
        /// farther than TOLERANCE from the nearest segment; that segment's start is the fallback
        /// target if no segment matches below.
        /// </summary>
        public bool rePosition()
        {
            bool res = false;
            int res2 = -1;
            double angle, pval, val2, val3, val4, val5, dist;
            MSegment tmpSegment;
            MPoint segment_pos, tmpP = new MPoint();
            MPilotObject tmpRes = null;

            // korrigerer bare posisjon av stiffener som ligger til høyre (må ikke ha flere stiffenere i samme posisjon der!)

            dist = Panel.NearestSegment(Position, ref tmpRes);
            tmpSegment = (MSegment)tmpRes;
            if (tmpSegment != null && dist > MConst.TOLERANCE)
            {
                segment_pos = new MPoint();

                segment_pos.SetCoordinates(tmpSegment.Position);

                //Angle is either vertical or horisontal. Indicates whether stiffener should be repositioned horizontally or vertically on panel
                angle = RLibMisc.uniqueAngle('d', MUtil.rad2deg(Properties.AngleWeb));

                // Web angles in (45, 135) or (225, 315) degrees keep the global Y and search for a
                // matching Z. Any other angle keeps Z and searches for a matching Y.
                if ((45 < angle && angle < 135) || (225 < angle && angle < 315))
                {
                    pval = Position.Y;

                    double tmp_j = 1e99, tmp_j2;

                    MContainerIterator<MSegment> j = Panel.Segments.InitIterator();
                    int no_of_items = Panel.Segments.GetItemsInContainer();
                    for (int i = 0; i < no_of_items; i++, j++)
                    {
                        tmpSegment = j.Current();
                        val2 = tmpSegment.Position.Y;
                        val3 = tmpSegment.Position.Z;
                        val4 = tmpSegment.EndNode.Y;
                        val5 = tmpSegment.EndNode.Z;

                        double v2 = System.Math.Min(val2, val4);
                        double v3 = System.Math.Max(val2, val4);
                        // A segment qualifies only if its Y range contains the stiffener's Y and
                        // is wider than TOLERANCE, which also keeps the division below off a zero
                        // Y span.
                        if (v2 <= pval && v3 >= pval && v3 > v2 + MConst.TOLERANCE)
                        {
                            // Interpolates Z on the segment at the stiffener's Y and keeps the
                            // segment with the smallest Z gap. A segment from (0,0) to (1000,500)
                            // with the stiffener at Y=400 and Z=250 gives Z 200, a gap of 50.
                            tmp_j2 = System.Math.Abs(val3 + ((val5 - val3) / (val4 - val2) * (pval - val2)) - Position.Z);
                            if (tmp_j2 < tmp_j)
                            {
                                tmp_j = tmp_j2;
                                segment_pos.SetCoordinates(tmpSegment.Position);
                            }
                        }
                    }
                    // Locates on the curve, starting from the chosen segment's start, the point
                    // whose global Y equals the stiffener's Y; the result is written into tmpP.
                    Panel.curNewPoint(segment_pos, pval, MEnumDistRef.GLOBALY, tmpP, ref res2);
                }
                else
                {
                    pval = Position.Z;

                    double tmp_j = 1e99, tmp_j2;

                    MContainerIterator<MSegment> j = Panel.Segments.InitIterator();
                    int no_of_items = Panel.Segments.GetItemsInContainer();
                    for (int i = 0; i < no_of_items; i++, j++)
                    {
                        tmpSegment = j.Current();
                        val2 = tmpSegment.Position.Y;
                        val3 = tmpSegment.Position.Z;
                        val4 = tmpSegment.EndNode.Y;
                        val5 = tmpSegment.EndNode.Z;

                        double v3 = System.Math.Min(val3, val5);
                        double v4 = System.Math.Max(val3, val5);
                        // Same search with the axes swapped: the Z range must contain the
                        // stiffener's Z and be wider than TOLERANCE, and Y is interpolated and
                        // compared.
                        if (v3 <= pval && v4 >= pval && v4 > v3 + MConst.TOLERANCE)
                        {
                            tmp_j2 = System.Math.Abs(val2 + ((val4 - val2) / (val5 - val3) * (pval - val3)) - Position.Y);
                            if (tmp_j2 < tmp_j)
                            {
                                tmp_j = tmp_j2;
                                segment_pos.SetCoordinates(tmpSegment.Position);
                            }
                        }
                    } // for
                    Panel.curNewPoint(segment_pos, pval, MEnumDistRef.GLOBALZ, tmpP, ref res2);
                }
                // The stiffener is moved to the curve distance of the found point, and true is
                // reported.
                move(Panel.curLen(tmpP));
                res = true;
            }
            return res;
        }

        [XmlIgnore]
        public bool ExcludeFromPr { get; set; }
        [XmlIgnore]
        public bool HasXPosition { get; set; }
        [XmlIgnore]
        public double XPositionInMm { get; set; }

        /// <summary>
        /// Clones by serializing to XML and deserializing into a new object. Members marked
        /// XmlIgnore are not carried over: they come back as defaults or as fresh objects from the
        /// field initializers.
        /// </summary>
        public MStiffener Copy()
        {
            XmlSerializer xs = new XmlSerializer(typeof(MStiffener));
            MemoryStream memoryStream = new MemoryStream();

            // Omit namespaces for version compatibility
            XmlSerializerNamespaces xmlsn = new XmlSerializerNamespaces();
            // An empty prefix mapped to an empty namespace keeps the standard xsi/xsd declarations
            // out of the serialized XML.
            xmlsn.Add("", "");

            xs.Serialize(memoryStream, this, xmlsn);
            byte[] byteArray = memoryStream.ToArray();
            string xmlstr = (new ASCIIEncoding()).GetString(byteArray);

            byteArray = (new ASCIIEncoding()).GetBytes(xmlstr);
            memoryStream = new MemoryStream(byteArray);

            xs = new XmlSerializer(typeof(MStiffener));

            // The default constructor runs, then the serialized sub-objects are assigned through
            // their setters, which set no Parent links; UpdateRelations is the member that sets
            // them.
            MStiffener s = (MStiffener)xs.Deserialize(memoryStream);
            // The copy shares the source's panel but is not added to that panel's Stiffeners list.
            s.Panel = this.Panel;
            memoryStream.Dispose();
            return s;
        }


        #region 3BP: Fields

        private double _iceBoundaryCondition;
        private MWelding _welding;
        private bool _isBucklingStiffener;
        private MLcp _lcp;
        private bool _hasRelativeDisplacements;
        /// <summary>
        /// These backing fields serve the scripted properties above. Writing them directly bypasses
        /// the __ScriptProperty/__EndScriptProperty bracketing.
        /// </summary>
        private double _Kstress;
        private double _WebDist;
        private double _WebDist2ndAft;
        private double _WebDist2ndFwd;
        private double _psmWebAngleToAttachedPlateAft;
        private double _psmWebAngleToAttachedPlateFwd;
        private bool _isIntact;
        private bool _isRepairedAndInspected;
        private int _designFatigueFactor;
        private bool _fatigueDisregardMeanStress;
        private MEnumDoubleBottomStressesCategory _doubleBottomStressesCategory;
        private double _Span;
        private int _SpanOpt;
        private double _spanShear;
        private MEnumDistRef _distRef;

        /// <summary>
        /// These initializers run before every constructor body, including the parameterless one
        /// used by deserialization, so Init can rely on these objects existing.
        /// </summary>
        private MStiffenerProperties _properties = new MStiffenerProperties();
        private MEndConnection _endConnection = new MEndConnection();
        private MEndConnection _endConnectionFwd = new MEndConnection();
        private MEndConnection _endConnectionAft = new MEndConnection();
        private MFEAResult _FEAResult = new MFEAResult();

        /// <summary>
        /// External load from FEM-model 3 [kN/mm2]
        /// </summary>
        public double Sigmaxl_f;

        /// <summary>
        /// External load from FEM-model 3 [kN/mm2]
        /// </summary>
        public double Sigmaxl_b;

        /// <summary>
        /// External load from FEM-model 3 [kN/mm2]
        /// </summary>
        public double Sigmay_f;

        /// <summary>
        /// External load from FEM-model 3 [kN/mm2]
        /// </summary>
        public double Sigmay_b;

        /// <summary>
        /// External load from FEM-model 3 [kN/mm2]
        /// </summary>
        public double Taul_f;

        /// <summary>
        /// External load from FEM-model 3 [kN/mm2]
        /// </summary>
        public double Taul_b;

        /// <summary>
        /// Extent of small plate/hole/scallop [mm]
        /// </summary>
        public double h_notch;

        /// <summary>
        /// Location of small plate/hole/scallop relative to mid-span of this stiffener [mm]
        /// </summary>
        public double y_cutout;

        /// <summary>
        /// Extent of small plate/hole/scallop [mm]
        /// </summary>
        public double b_cutout;

        /// <summary>
        /// Double sided stiffener
        /// </summary>
        public bool DoubleSkin;

        /// <summary>
        /// Warping effects CSR-H (0:no, 1:yes)
        /// </summary>
        public int WarpingEffectCSRH;

        /// <summary>
        /// Direction number
        /// </summary>
        public int Direction;

        /// <summary>
        /// Distance between transversals
        /// </summary>
        public double DistanceBetweenTransversals;

        /// <summary>
        /// Plate thickness
        /// </summary>
        public double tplate;

        /// <summary>
        /// Reduced plate thickness
        /// </summary>
        public double tplateRed;

        /// <summary>
        /// plate breadth
        /// </summary>
        public double bplate;

        /// <summary>
        /// plate breadth for plastic requirements
        /// </summary>
        public double bplate_plast;

        /// <summary>
        /// The fixed initial length of 3 bounds the indices accepted by SetAppCommentNos and
        /// GetAppCommentNos until AppCommentNos is replaced.
        /// </summary>
        private int[] _appCommentNos = new int[3];

        #endregion // 3BP: Fields
    }
}
