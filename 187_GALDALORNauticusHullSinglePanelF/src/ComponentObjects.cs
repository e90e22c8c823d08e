/*
 * Defines the input records for each kind of fatigue hot spot and the plain result rows tied to
 * load cases and load conditions. Each hot-spot class derives from HotSpotBase and sets its Type,
 * and for most kinds a default S-N class, in its constructor. A static factory then lays out a
 * small grid of FEMFatigueElement cells, where nu and nv give the grid width and height and each
 * element's u and v give its column and row. The factories and the list-rebuild methods replace
 * ElementList outright, so element objects held elsewhere stop belonging to the hot spot. The
 * result classes only hold values and compute nothing.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.SinglePanelFatigueModel.Enums;
using System.Xml.Serialization;
using System;

namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel
{
    /// <summary>
    /// Cruciform-web hot spot: a 2 by 2 element grid, S-N class D, joint category 1, and two weld
    /// leg lengths from which a derived extended length is kept up to date.
    /// </summary>
    public class HotSpotCruciformWeb : HotSpotBase
    {
        /// <summary>
        /// Backing field for LegLength1; both leg setters read it when they recompute
        /// ExtendedFilletWeldLength.
        /// </summary>
        private double _legLength1;

        private double _legLength2;

        public double Thickness_ta { get; set; }


        /// <summary>
        /// Starts at 1 from the constructor.
        /// </summary>
        public double Km { get; set; }


        /// <summary>
        /// Starts at 1 from the constructor.
        /// </summary>
        public double Kp { get; set; }

        /// <summary>
        /// Calculated when user defines the LegLength1 or LegLength2.
        /// </summary>
        [XmlIgnore]
        public double ExtendedFilletWeldLength { get; private set; }

        /// <summary>
        /// Fillet weld leg length for doubler neutral plane. From doubler side. From edge of cut to toe
        /// </summary>
        public double LegLength1
        {
            get => _legLength1;
            set
            {
                // Returning early on an unchanged value skips the recomputation, so the derived
                // length changes only when a leg really changes.
                if (_legLength1 == value) return;
                _legLength1 = value;
                // The extended length is the shorter of the two legs: legs 6 and 8 give 6. While
                // LegLength2 is still at its initial 0, setting only LegLength1 = 6 gives min(6,
                // 0) = 0, so both legs must be set before the value means anything.
                ExtendedFilletWeldLength = Math.Min(_legLength1, _legLength2);
            }
        }

        /// <summary>
        /// Fillet weld leg length for girder neutral plane. From web side
        /// </summary>
        public double LegLength2
        {
            get => _legLength2;
            set
            {
                if (_legLength2 == value) return;
                _legLength2 = value;
                // Same rule as LegLength1. ExtendedFilletWeldLength is excluded from XML, so it is
                // rebuilt here when the serializer assigns the legs on load.
                ExtendedFilletWeldLength = Math.Min(_legLength1, _legLength2);
            }
        }

        /// <summary>
        /// Doubler thickness
        /// </summary>
        public double Thickness_t1_net50 { get; set; }

        /// <summary>
        /// Girder flange thinkness
        /// </summary>
        public double Thickness_t3_net50 { get; set; }

        /// <summary>
        /// Bracket? thinkeness
        /// </summary>
        public double Thickness_t4_net50 { get; set; }

        /// <summary>
        /// Position of HotSpot. 1=FWD 2=AFT 3=TOP 4=BTM 5=PORT 6=STB
        /// </summary>
        public int HSPosition { get; set; }

        /// <summary>
        /// Makes new FEMFatigueHotspot for Cruciform
        /// </summary>
        /// <returns></returns>
        public static HotSpotCruciformWeb NewDefaultHotSpot()
        {
            // Adds the four elements at (u,v) = (0,0), (1,0), (0,1), (1,1), with u varying
            // fastest, to match nu = nv = 2.
            var newHotSpot = new HotSpotCruciformWeb();
            newHotSpot.nu = 2;
            newHotSpot.nv = 2;
            newHotSpot.ElementList = new List<FEMFatigueElement>();
            FEMFatigueElement element1 = new FEMFatigueElement();
            element1.u = 0;
            element1.v = 0;
            newHotSpot.ElementList.Add(element1);
            FEMFatigueElement element2 = new FEMFatigueElement();
            element2.u = 1;
            element2.v = 0;
            newHotSpot.ElementList.Add(element2);
            FEMFatigueElement element3 = new FEMFatigueElement();
            element3.u = 0;
            element3.v = 1;
            newHotSpot.ElementList.Add(element3);
            FEMFatigueElement element4 = new FEMFatigueElement();
            element4.u = 1;
            element4.v = 1;
            newHotSpot.ElementList.Add(element4);
            return newHotSpot;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HotSpotCruciformWeb()
            : base()
        {
            // The factory creates its instance through this constructor, so factory-made hot spots
            // carry these defaults too.
            Type = FEMFatigueHotSpotType.CruciformWeb;
            SNClass = SNCurveClass.D;
            JointCategory = 1;
            Kp = 1;
            Km = 1;
        }
    }

    /// <summary>
    /// Free-edge hot spot: a single row of elements (nv = 1) whose length can be changed, plus a
    /// per-element result list that DeleteResults clears.
    /// </summary>
    public class HotSpotFreeEdge : HotSpotBase
    {
        public double Thickness_t_net50 { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until MakeNewElementResults is called, and
        /// DeleteResults sets it back to null.
        /// </summary>
        public List<FEMFatigueResults> ElementResults { get; set; }

        /// <summary>
        /// Make new list of FEMFatigueResults class.
        /// </summary>
        public void MakeNewElementResults()
        {
            ElementResults = new List<FEMFatigueResults>();
        }

        /// <summary>
        /// Sets number of elements and nu-parameter. Removes extra elements if number gets reduced.
        /// </summary>
        /// <param name="num"></param>
        public void SetNumberOfElement(int num)
        {
            // Trims from the end or appends, so elements that remain keep their data. Growing from
            // 8 to 10 adds u = 8 and u = 9 with v = 0, and shrinking to 5 removes indices 5 to 7.
            // ElementList must not be null, and a negative num makes RemoveRange throw.
            if (num < ElementList.Count)
                ElementList.RemoveRange(num, ElementList.Count - num);
            else if (num > ElementList.Count)
                for (int ii = ElementList.Count; ii < num; ii++)
                    ElementList.Add(new FEMFatigueElement { u = ii, v = 0 });
            // nu follows the real count, so it matches the list even when num equals the current
            // count and nothing changes.
            nu = ElementList.Count;
            return;
        }

        /// <summary>
        /// Makes new FEMFatigueHotspot for Free edge. Also makes default list of elements
        /// </summary>
        /// <returns></returns>
        public static HotSpotFreeEdge NewDefaultHotSpot()
        {
            HotSpotFreeEdge hotspot = new HotSpotFreeEdge();
            // Eight elements in one row, u = 0 to 7 with v = 0, which matches nu = 8 and nv = 1.
            hotspot.nu = 8;
            hotspot.nv = 1;
            hotspot.ElementList = new List<FEMFatigueElement>
            {
                new FEMFatigueElement {u = 0, v = 0},
                new FEMFatigueElement {u = 1, v = 0},
                new FEMFatigueElement {u = 2, v = 0},
                new FEMFatigueElement {u = 3, v = 0},
                new FEMFatigueElement {u = 4, v = 0},
                new FEMFatigueElement {u = 5, v = 0},
                new FEMFatigueElement {u = 6, v = 0},
                new FEMFatigueElement {u = 7, v = 0}
            };
            return hotspot;
        }


        /// <summary>
        /// Deletes previous results
        /// </summary>
        public override void DeleteResults()
        {
            // Clears the base results first and then the per-element list; afterwards
            // ElementResults must be recreated with MakeNewElementResults before anything is added
            // to it.
            base.DeleteResults();
            ElementResults = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HotSpotFreeEdge()
            : base()
        {
            // Only the type is set here; unlike the other hot spots in this file, no S-N class,
            // joint category or factor default is assigned.
            Type = FEMFatigueHotSpotType.FreeEdge;
        }
    }

    /// <summary>
    /// Screening bracket-toe hot spot with the same 2 by 2 default grid as the cruciform web, S-N
    /// class D and joint category 1.
    /// </summary>
    public class HotSpotScreeningBracketToe : HotSpotBase
    {
        public StructuralDetailCategory StructuralDetailCategory { get; set; }
        public double Thickness_t1_net50 { get; set; }
        public double Thickness_t2_net50 { get; set; }


        public double FilletWeldLegLength { get; set; }

        /// <summary>
        /// Makes new FEMFatigueHotspot for Screening bracket toe. Also makes default list of elements
        /// </summary>
        /// <returns></returns>
        public static HotSpotScreeningBracketToe NewDefaultHotSpot()
        {
            // Same four-element (u,v) layout and order as the cruciform-web factory.
            HotSpotScreeningBracketToe hotspot = new HotSpotScreeningBracketToe();
            hotspot.nu = 2;
            hotspot.nv = 2;
            hotspot.ElementList = new List<FEMFatigueElement>();
            FEMFatigueElement element1 = new FEMFatigueElement();
            element1.u = 0;
            element1.v = 0;
            hotspot.ElementList.Add(element1);
            FEMFatigueElement element2 = new FEMFatigueElement();
            element2.u = 1;
            element2.v = 0;
            hotspot.ElementList.Add(element2);
            FEMFatigueElement element3 = new FEMFatigueElement();
            element3.u = 0;
            element3.v = 1;
            hotspot.ElementList.Add(element3);
            FEMFatigueElement element4 = new FEMFatigueElement();
            element4.u = 1;
            element4.v = 1;
            hotspot.ElementList.Add(element4);
            return hotspot;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HotSpotScreeningBracketToe()
            : base()
        {
            Type = FEMFatigueHotSpotType.ScreeningBracketToe;
            SNClass = SNCurveClass.D;
            JointCategory = 1;
        }
    }

    /// <summary>
    /// Screening knuckle-detail hot spot. Here ExtendedFilletWeldLength is a plain settable value
    /// and is not derived from leg lengths as in the cruciform web.
    /// </summary>
    public class HotSpotScreeningKnuckleDetail : HotSpotBase
    {
        public StructuralDetailCategory StructuralDetailCategory { get; set; }

        public FAorEAC CargoHold { get; set; }
        public double Thickness_t1_net50 { get; set; }
        public double Thickness_t2_net50 { get; set; }


        public double ExtendedFilletWeldLength { get; set; }

        /// <summary>
        /// Makes new FEMFatigueHotspot for Screening knuckle detail. Also makes default list of elements
        /// </summary>
        /// <returns></returns>
        public static HotSpotScreeningKnuckleDetail NewDefaultHotSpot()
        {
            // 2 by 2 grid built in the same order as the other screening factory.
            HotSpotScreeningKnuckleDetail hotspot = new HotSpotScreeningKnuckleDetail();
            hotspot.nu = 2;
            hotspot.nv = 2;
            hotspot.ElementList = new List<FEMFatigueElement>();
            FEMFatigueElement element1 = new FEMFatigueElement();
            element1.u = 0;
            element1.v = 0;
            hotspot.ElementList.Add(element1);
            FEMFatigueElement element2 = new FEMFatigueElement();
            element2.u = 1;
            element2.v = 0;
            hotspot.ElementList.Add(element2);
            FEMFatigueElement element3 = new FEMFatigueElement();
            element3.u = 0;
            element3.v = 1;
            hotspot.ElementList.Add(element3);
            FEMFatigueElement element4 = new FEMFatigueElement();
            element4.u = 1;
            element4.v = 1;
            hotspot.ElementList.Add(element4);
            return hotspot;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HotSpotScreeningKnuckleDetail()
            : base()
        {
            Type = FEMFatigueHotSpotType.ScreeningKnuckleDetail;
            SNClass = SNCurveClass.D;
            JointCategory = 1;
        }
    }

    /// <summary>
    /// Welded-detail hot spot shared by types a, b and c. The WeldedType property, not the class,
    /// tells them apart, and all three use a 4 by 2 element grid.
    /// </summary>
    public class HotSpotWeldedTypea : HotSpotBase
    {
        #region Properties
        /// <summary>
        /// Defaults to type a; the TypeB and TypeC factories build a type a instance and then
        /// overwrite this value.
        /// </summary>
        public FEMFatigeWeldedType WeldedType { get; set; } = FEMFatigeWeldedType.a;
        public double Thickness_t2_net50 { get; set; }
        public double Thickness_t1_net50 { get; set; }

        public double Thickness_ta { get; set; }


        public double FilletWeldLegLength { get; set; }
        public double Km { get; set; }
        public double K { get; set; }
        public double Kp { get; set; }
        public int n_loading { get; set; }
        public bool DisregardMeanStress { get; set; }
        #endregion
        /// <summary>
        /// Makes new FEMFatigueHotspot for Welded Type a.
        /// </summary>
        /// <returns></returns>
        public static HotSpotWeldedTypea NewDefaultHotSpot(bool noResultFileAvailable)
        {
            // Elements are added row by row: u = 0 to 3 at v = 0, then u = 0 to 3 at v = 1.
            var newHotSpot = new HotSpotWeldedTypea();
            newHotSpot.nu = 4;
            newHotSpot.nv = 2;
            newHotSpot.ElementList = new List<FEMFatigueElement>();
            FEMFatigueElement element1 = new FEMFatigueElement();
            element1.u = 0;
            element1.v = 0;
            newHotSpot.ElementList.Add(element1);
            FEMFatigueElement element2 = new FEMFatigueElement();
            element2.u = 1;
            element2.v = 0;
            newHotSpot.ElementList.Add(element2);
            FEMFatigueElement element3 = new FEMFatigueElement();
            element3.u = 2;
            element3.v = 0;
            newHotSpot.ElementList.Add(element3);
            FEMFatigueElement element4 = new FEMFatigueElement();
            element4.u = 3;
            element4.v = 0;
            newHotSpot.ElementList.Add(element4);
            FEMFatigueElement element5 = new FEMFatigueElement();
            element5.u = 0;
            element5.v = 1;
            newHotSpot.ElementList.Add(element5);
            FEMFatigueElement element6 = new FEMFatigueElement();
            element6.u = 1;
            element6.v = 1;
            newHotSpot.ElementList.Add(element6);
            FEMFatigueElement element7 = new FEMFatigueElement();
            element7.u = 2;
            element7.v = 1;
            newHotSpot.ElementList.Add(element7);
            FEMFatigueElement element8 = new FEMFatigueElement();
            element8.u = 3;
            element8.v = 1;
            newHotSpot.ElementList.Add(element8);
            // Without a result file the elements get the fixed numbers 1 to 8 in list order, so
            // (u,v) = (2,1) becomes element 7. Otherwise they keep whatever number a new
            // FEMFatigueElement starts with.
            if (noResultFileAvailable)
            {
                element1.elementNumber = 1;
                element2.elementNumber = 2;
                element3.elementNumber = 3;
                element4.elementNumber = 4;
                element5.elementNumber = 5;
                element6.elementNumber = 6;
                element7.elementNumber = 7;
                element8.elementNumber = 8;
            }
            return newHotSpot;
        }
        /// <summary>
        /// Makes new FEMFatigueHotspot for Welded Type b.
        /// </summary>
        /// <returns></returns>
        public static HotSpotWeldedTypea NewDefaultHotSpotTypeB(bool noResultFileAvailable)
        {
            // Reuses the type a layout, including the element numbering, and only switches
            // WeldedType.
            var newHotSpot = NewDefaultHotSpot(noResultFileAvailable);
            newHotSpot.WeldedType = FEMFatigeWeldedType.b;
            return newHotSpot;
        }
        /// <summary>
        /// Makes new FEMFatigueHotspot for Welded Type c.
        /// </summary>
        /// <returns></returns>
        public static HotSpotWeldedTypea NewDefaultHotSpotTypeC(bool noResultFileAvailable)
        {
            // Same as the type b factory, but sets WeldedType to c.
            var newHotSpot = NewDefaultHotSpot(noResultFileAvailable);
            newHotSpot.WeldedType = FEMFatigeWeldedType.c;
            return newHotSpot;
        }
        /// <summary>
        /// Makes default ElementList with 8 elements and element numbers 0.
        /// </summary>
        public void ClearNoResultFileObjects()
        {
            // Rebuilds the grid without assigning element numbers and replaces Results. Stresses
            // on the old elements are lost together with them.
            MakeNewElementList(false);
        }
        /// <summary>
        /// Makes default ElementList with 8 elements and element numbers. Adds also FemFatigueResults class for Results
        /// </summary>
        public void PrepareForNoResultFileOption()
        {
            // Same rebuild, but numbers the elements 1 to 8 as the factory does when no result
            // file is available.
            MakeNewElementList(true);
        }
        /// <summary>
        /// Clears previous results and stressList for each element.
        /// </summary>
        public void ResetStressesAndResults()
        {
            // Keeps the grid and the element numbering but empties each element's StressList.
            // Every element must have a non-null StressList.
            DeleteResults();
            foreach (var element in ElementList)
            {
                element.StressList.Clear();
            }
        }
        /// <summary>
        /// Repeats the factory layout on this instance and, unlike the factory, also replaces
        /// Results. The two public methods above call it with false and true.
        /// </summary>
        private void MakeNewElementList(bool noResultFileAvailable)
        {
            nu = 4;
            nv = 2;
            ElementList = new List<FEMFatigueElement>();
            FEMFatigueElement element1 = new FEMFatigueElement();
            element1.u = 0;
            element1.v = 0;
            ElementList.Add(element1);
            FEMFatigueElement element2 = new FEMFatigueElement();
            element2.u = 1;
            element2.v = 0;
            ElementList.Add(element2);
            FEMFatigueElement element3 = new FEMFatigueElement();
            element3.u = 2;
            element3.v = 0;
            ElementList.Add(element3);
            FEMFatigueElement element4 = new FEMFatigueElement();
            element4.u = 3;
            element4.v = 0;
            ElementList.Add(element4);
            FEMFatigueElement element5 = new FEMFatigueElement();
            element5.u = 0;
            element5.v = 1;
            ElementList.Add(element5);
            FEMFatigueElement element6 = new FEMFatigueElement();
            element6.u = 1;
            element6.v = 1;
            ElementList.Add(element6);
            FEMFatigueElement element7 = new FEMFatigueElement();
            element7.u = 2;
            element7.v = 1;
            ElementList.Add(element7);
            FEMFatigueElement element8 = new FEMFatigueElement();
            element8.u = 3;
            element8.v = 1;
            ElementList.Add(element8);
            if (noResultFileAvailable)
            {
                element1.elementNumber = 1;
                element2.elementNumber = 2;
                element3.elementNumber = 3;
                element4.elementNumber = 4;
                element5.elementNumber = 5;
                element6.elementNumber = 6;
                element7.elementNumber = 7;
                element8.elementNumber = 8;
            }
            // A fresh results object replaces any earlier one, so results computed for the
            // previous grid are not kept.
            Results = new FEMFatigueResults();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HotSpotWeldedTypea()
            : base()
        {
            // Reports WeldedDetail for all three welded types. Km, Kp and K start at 1, and no
            // JointCategory default is set, unlike the screening and cruciform hot spots.
            Type = FEMFatigueHotSpotType.WeldedDetail;
            SNClass = SNCurveClass.D;
            Kp = 1;
            Km = 1;
            K = 1;
            DisregardMeanStress = false;
        }
    }

    /// <summary>
    /// Named list type for crack-propagation load-case rows; it adds nothing to
    /// List&lt;LoadCaseResultsCrProp&gt;.
    /// </summary>
    public class ListLoadCaseResultsCrProp : List<LoadCaseResultsCrProp>
    {
        public ListLoadCaseResultsCrProp() : base()
        {

        }
    }

    /// <summary>
    /// Crack-propagation hot spot on the 4 by 2 welded grid; its per-load-case membrane and bending
    /// ranges are held in LoadCaseResultsCrProp.
    /// </summary>
    public class HotSpotWeldedTypeaCrProp : HotSpotBase
    {
        

        #region Properties
        public double Thickness_t1_net50 { get; set; }


        /// <summary>
        /// Set to 3.0 by the constructor.
        /// </summary>
        public double DynBendReductionFactor { get; set; }

        /// <summary>
        /// Neither the constructor nor the factory creates this list, so it is null until assigned.
        /// </summary>
        public List<LoadCaseResultsCrProp> LoadCaseResultsCrProp { get; set; }
        #endregion

        /// <summary>
        /// Makes new FEMFatigueHotspot for Crack propagation.
        /// </summary>
        /// <returns></returns>
        public static HotSpotWeldedTypeaCrProp NewDefaultHotSpot()
        {
            // Same 4 by 2 layout as the welded factory, but element numbers are never assigned.
            var newHotSpot = new HotSpotWeldedTypeaCrProp();
            newHotSpot.nu = 4;
            newHotSpot.nv = 2;
            newHotSpot.ElementList = new List<FEMFatigueElement>();
            FEMFatigueElement element1 = new FEMFatigueElement();
            element1.u = 0;
            element1.v = 0;
            newHotSpot.ElementList.Add(element1);
            FEMFatigueElement element2 = new FEMFatigueElement();
            element2.u = 1;
            element2.v = 0;
            newHotSpot.ElementList.Add(element2);
            FEMFatigueElement element3 = new FEMFatigueElement();
            element3.u = 2;
            element3.v = 0;
            newHotSpot.ElementList.Add(element3);
            FEMFatigueElement element4 = new FEMFatigueElement();
            element4.u = 3;
            element4.v = 0;
            newHotSpot.ElementList.Add(element4);
            FEMFatigueElement element5 = new FEMFatigueElement();
            element5.u = 0;
            element5.v = 1;
            newHotSpot.ElementList.Add(element5);
            FEMFatigueElement element6 = new FEMFatigueElement();
            element6.u = 1;
            element6.v = 1;
            newHotSpot.ElementList.Add(element6);
            FEMFatigueElement element7 = new FEMFatigueElement();
            element7.u = 2;
            element7.v = 1;
            newHotSpot.ElementList.Add(element7);
            FEMFatigueElement element8 = new FEMFatigueElement();
            element8.u = 3;
            element8.v = 1;
            newHotSpot.ElementList.Add(element8);
            return newHotSpot;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public HotSpotWeldedTypeaCrProp() : base()
        {
            // Only the type, the S-N class and the factor are set; there is no JointCategory
            // default.
            Type = FEMFatigueHotSpotType.CrackPropagationAnalysis;
            SNClass = SNCurveClass.D;
            DynBendReductionFactor = 3.0;
        }
    }

    /// <summary>
    /// Fracture-mechanics hot spot on the 4 by 2 welded grid, with its own results property.
    /// </summary>
    public class HotSpotWeldedTypeaFractMech : HotSpotBase
    {
        

        #region Properties
        public double Thickness_t1_net50 { get; set; }

        /// <summary>
        /// The new modifier hides a base member of the same name. Code that reaches this object
        /// through a HotSpotBase reference sees the base member and not this property.
        /// </summary>
        new public FEMFatigueResultsFractMech Results_FractMech { get; set; }
        #endregion

        /// <summary>
        /// Makes new FEMFatigueHotspot for Fracture Mechanics
        /// </summary>
        /// <returns></returns>
        public static HotSpotWeldedTypeaFractMech NewDefaultHotSpot()
        {
            // Same 4 by 2 layout as the welded factory, with no element numbers.
            var newHotSpot = new HotSpotWeldedTypeaFractMech();
            newHotSpot.nu = 4;
            newHotSpot.nv = 2;
            newHotSpot.ElementList = new List<FEMFatigueElement>();
            FEMFatigueElement element1 = new FEMFatigueElement();
            element1.u = 0;
            element1.v = 0;
            newHotSpot.ElementList.Add(element1);
            FEMFatigueElement element2 = new FEMFatigueElement();
            element2.u = 1;
            element2.v = 0;
            newHotSpot.ElementList.Add(element2);
            FEMFatigueElement element3 = new FEMFatigueElement();
            element3.u = 2;
            element3.v = 0;
            newHotSpot.ElementList.Add(element3);
            FEMFatigueElement element4 = new FEMFatigueElement();
            element4.u = 3;
            element4.v = 0;
            newHotSpot.ElementList.Add(element4);
            FEMFatigueElement element5 = new FEMFatigueElement();
            element5.u = 0;
            element5.v = 1;
            newHotSpot.ElementList.Add(element5);
            FEMFatigueElement element6 = new FEMFatigueElement();
            element6.u = 1;
            element6.v = 1;
            newHotSpot.ElementList.Add(element6);
            FEMFatigueElement element7 = new FEMFatigueElement();
            element7.u = 2;
            element7.v = 1;
            newHotSpot.ElementList.Add(element7);
            FEMFatigueElement element8 = new FEMFatigueElement();
            element8.u = 3;
            element8.v = 1;
            newHotSpot.ElementList.Add(element8);
            return newHotSpot;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public HotSpotWeldedTypeaFractMech() : base()
        {
            Type = FEMFatigueHotSpotType.FractureMechanics;
            SNClass = SNCurveClass.D;
        }
    }

    /// <summary>
    /// For fatigue calculation
    /// </summary>
    public class LoadCaseResults
    {
        /// <summary>
        /// One row per load case and element. Each _HS1/_HS2 pair holds the same quantity for two
        /// points, and LoadCondition names the condition the case belongs to.
        /// </summary>
        public string Name { get; set; }
        public string LoadCondition { get; set; }
        public double delta_sigma_HS1 { get; set; }
        public double delta_sigma_HS2 { get; set; }
        public double f_mean1 { get; set; }
        public double f_mean2 { get; set; }
        public int ElementNumber { get; set; }
    }

    /// <summary>
    /// For crack propagation analysis
    /// </summary>
    public class LoadCaseResultsCrProp
    {
        /// <summary>
        /// Like LoadCaseResults, but the ranges are split into membrane and bending parts, and
        /// there is no element number.
        /// </summary>
        public string Name { get; set; }
        public string LoadCondition { get; set; }
        public double delta_sigma_membrane_HS1 { get; set; }
        public double delta_sigma_membrane_HS2 { get; set; }
        public double delta_sigma_bending_HS1 { get; set; }
        public double delta_sigma_bending_HS2 { get; set; }
    }

    /// <summary>
    /// For fracture mechanics
    /// </summary>
    public class LoadCaseResultsFractMech
    {
        /// <summary>
        /// Holds absolute membrane and bending values rather than ranges, together with an element
        /// number.
        /// </summary>
        public string Name { get; set; }
        public string LoadCondition { get; set; }
        public double sigma_membrane_HS1 { get; set; }
        public double sigma_membrane_HS2 { get; set; }
        public double sigma_bending_HS1 { get; set; }
        public double sigma_bending_HS2 { get; set; }
        public int ElementNumber { get; set; }
    }

    /// <summary>
    /// Load condition results
    /// </summary>
    public class LoadConditionResults
    {
        /// <summary>
        /// One row per load condition and element, holding delta_sigma_FS, D_E_air, D_E_corr and
        /// Damage as filled in elsewhere.
        /// </summary>
        public string Name { get; set; }
        public double delta_sigma_FS { get; set; }
        public double D_E_air { get; set; }
        public double D_E_corr { get; set; }
        public double Damage { get; set; }
        public int ElementNumber { get; set; }
    }
}
