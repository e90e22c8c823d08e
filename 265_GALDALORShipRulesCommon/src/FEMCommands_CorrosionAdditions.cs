/*
 * Base for commands that attach corrosion additions to the XML model. It lazily creates plate,
 * stiffener, compartment, structure and cross-section helpers, each given this object as its
 * parent. Its main work is setting, for every plate, the compartment on its own side and on the
 * opposite side. A plate inside a compartment but not on its boundary gets that compartment on
 * both sides. A boundary plate or free plate gets, as its other side, the compartment of the
 * opposite-side plate whose bounding box overlaps it most. The virtual hooks for cross-section
 * corrosion and net scantling default to zero and to the gross value, and messages collect in
 * LogMessages.
 */
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Collections.Generic;
using GRAPI;

namespace GALDALOR.ShipRules.Common
{
    public abstract class FEMCommands_CorrosionAdditions : FEMCommands_Parent
    {
        protected FEMCommands_Plates _plateCmd;

        /// <summary>
        /// Created on first read; assigning null makes the next read create a fresh helper.
        /// </summary>
        public FEMCommands_Plates PlateCmd
        {
            get
            {
                if (_plateCmd == null)
                {
                    _plateCmd = new FEMCommands_Plates(this);
                }
                return _plateCmd;
            }
            set => _plateCmd = value;
        }

        protected FEMCommands_Stiffeners _stiffCmd;

        public FEMCommands_Stiffeners StiffCmd
        {
            get
            {
                if (_stiffCmd == null)
                {
                    _stiffCmd = new FEMCommands_Stiffeners(this);
                }
                return _stiffCmd;
            }
            set => _stiffCmd = value;
        }

        FEMCommands_Compartments _compCmd;
        FEMCommands_Compartments compCmd
        {
            get
            {
                if (_compCmd == null)
                {
                    _compCmd = new FEMCommands_Compartments(this);
                }
                return _compCmd;
            }
            set => _compCmd = value;
        }

        protected FEMCommands_Structures _structCmd;
        protected FEMCommands_Structures structCmd
        {
            get
            {
                if (_structCmd == null)
                {
                    _structCmd = new FEMCommands_Structures(this);
                }
                return _structCmd;
            }
            set => _structCmd = value;
        }

        protected FEMCommands_CrossSections _crossSecCmd;
        protected FEMCommands_CrossSections crossSecCmd
        {
            get
            {
                if (_crossSecCmd == null)
                {
                    _crossSecCmd = new FEMCommands_CrossSections(this);
                }
                return _crossSecCmd;
            }
            set => _crossSecCmd = value;
        }

        /// <summary>
        /// Filled by GetXMLCompartmentsWithWeatherDeckAsTankTop, which appends; nothing here clears
        /// it.
        /// </summary>
        protected List<CompartmentType> _xmlCompartmentsWithWeateherDeckAsTankTop;

        public List<string> LogMessages = new List<string>();

        /// <summary>
        /// Helpers start as null so each one is built only when first used.
        /// </summary>
        public FEMCommands_CorrosionAdditions(CsisShip csisShip) : base(csisShip)
        {
            _plateCmd = null;
            _stiffCmd = null;
            _compCmd = null;
            _structCmd = null;
            _crossSecCmd = null;
            _xmlCompartmentsWithWeateherDeckAsTankTop = new List<CompartmentType>();
        }

        public virtual void CopyCorrosionAdditionsToXML() { }
        /// <summary>
        /// Set compartment references for plates in XML
        /// </summary>
        protected void CreatePlateCompartmentReferences()
        {
            // Four lists kept index-aligned: the plate, its side id, the compartment on this side,
            // and the compartment on the other side. An empty string on the other side marks an
            // entry still to be resolved.
            var platesXML = new List<PlatesType>();
            var sides = new List<string>();
            var compartments = new List<string>();
            var otherCompartments = new List<string>();

            // Go through all compartments first, since plates consisting of a compartment may have already been defined (i.e. bulkheads).
            // No effort to find compartments for these plates then.
            var compartmentsXML = new List<CompartmentType>();
            compCmd.GetXMLCompartments(compartmentsXML);
            foreach (var compXML in compartmentsXML)
            {
                var platesXML2 = new List<PlatesType>();
                FEMCommands_Compartments.GetXMLCompartmentPlates(compXML, platesXML2);
                var boundingPlates = new List<PlatesType>();
                FEMCommands_Compartments.GetXMLCompartmentBoundingPlates(compXML, boundingPlates);

                foreach (var plateXML in platesXML2)
                {
                    platesXML.Add(plateXML);
                    sides.Add(FEMCommands_Plates.GetXMLPlateID(plateXML));
                    compartments.Add(FEMCommands_Compartments.GetXMLCompartmentName(compXML));
                    // Boundary plates face another space, so their other side is left empty for
                    // the overlap search. Non-boundary plates lie inside the compartment and get
                    // its name on both sides.
                    if (FEMCommands_Plates.isXMLPlateInArray(plateXML, boundingPlates))
                    {
                        otherCompartments.Add("");
                    }
                    else
                    {
                        otherCompartments.Add(FEMCommands_Compartments.GetXMLCompartmentName(compXML));
                    }
                }
            }

            // Go through remaining plates, calculating the largest overlap
            var remainingPlates = new List<PlatesType>();
            // Plates outside every compartment have no compartment on either side and are also
            // resolved by overlap.
            PlateCmd.GetXMLPlatesNotIncludedInCompartment(remainingPlates);
            foreach (var plateXML in remainingPlates)
            {
                platesXML.Add(plateXML);
                sides.Add(FEMCommands_Plates.GetXMLPlateID(plateXML));
                compartments.Add("");
                otherCompartments.Add("");
            }

            for (var i = 0; i < platesXML.Count; i++)
            {
                var plateOuter = platesXML[i];

                IncrementProgressBar();

                // Only unresolved entries are searched, and each one scans every plate in the
                // list.
                if (otherCompartments[i] == "")
                {
                    // Get the outer dimensions of the plate
                    var spOuter = new Vector();
                    var epOuter = new Vector();
                    PlateCmd.GetXMLPlateBoundingBox(plateOuter, spOuter, epOuter);
                    double tolOuterX = 0;
                    double tolOuterY = 0;
                    double tolOuterZ = 0;
                    // A flat plate has zero extent along its normal, which would make the overlap
                    // volume zero. Padding that axis by 0.001 keeps the product positive; for
                    // example, two plates in the plane x = 10 give overlapX = 0 + 0.001.
                    if ((epOuter.x - spOuter.x) < 0.0001)
                    {
                        tolOuterX = 0.001;
                    }
                    if ((epOuter.y - spOuter.y) < 0.0001)
                    {
                        tolOuterY = 0.001;
                    }
                    if ((epOuter.z - spOuter.z) < 0.0001)
                    {
                        tolOuterZ = 0.001;
                    }


                    // The candidates are plates whose own side id equals this plate's
                    // opposite-side id.
                    var sideOtherSide = FEMCommands_Plates.GetXMLPlateOppositeSide(plateOuter);
                    double maxOverlap = 0;
                    for (var j = 0; j < platesXML.Count; j++)
                    {
                        if (sides[j] == sideOtherSide)
                        {
                            var plateInner = platesXML[j];

                            var spInner = new Vector();
                            var epInner = new Vector();
                            PlateCmd.GetXMLPlateBoundingBox(plateInner, spInner, epInner);
                            var overlapX = GetOverlapLength(spOuter.x, epOuter.x, spInner.x, epInner.x) + tolOuterX;
                            var overlapY = GetOverlapLength(spOuter.y, epOuter.y, spInner.y, epInner.y) + tolOuterY;
                            var overlapZ = GetOverlapLength(spOuter.z, epOuter.z, spInner.z, epInner.z) + tolOuterZ;
                            var overlapTotal = overlapX * overlapY * overlapZ;

                            // The strict comparison keeps the first candidate on ties and never
                            // selects a zero overlap, so with no overlapping candidate the other
                            // side stays empty. A chosen candidate may itself have no compartment.
                            if (overlapTotal > maxOverlap)
                            {
                                maxOverlap = overlapTotal;
                                otherCompartments[i] = compartments[j];
                            }
                        }
                    }
                }

                // Both references are written for every plate, resolved or not.
                FEMCommands_Plates.SetXMLPlateCompRefThisSide(plateOuter, compartments[i]);
                FEMCommands_Plates.SetXMLPlateCompRefOtherSide(plateOuter, otherCompartments[i]);
            }
        }
        /// <summary>
        /// Delete compartment references for plates in XML
        /// </summary>
        protected void DeletePlateCompartmentReferences()
        {
            // Clears the compartment references on every plate, including plates outside any
            // compartment.
            var platesXML = new List<PlatesType>();
            PlateCmd.GetXMLPlatesAll(platesXML);

            foreach (var plateXML in platesXML)
            {
                FEMCommands_Plates.DeleteXMLPlateCompRefs(plateXML);
            }
        }

        #region Relevant for plates with one structural member

        /// <summary>
        /// Cross-section corrosion hooks: the base returns 0 mm so that callers work without a
        /// rule-specific subclass.
        /// </summary>
        public virtual double GetCrossSectionPlateCorrosionAddition(MPlate plate, MSegment segment, double xPos, Vector plateSP, Vector plateEP)
            => 0; // Base implementation returns zero; subclasses may override

        public virtual double GetCrossSectionStiffenerCorrosionAddition(MStiffener stiffener, double xPos)
            => 0; // Base implementation returns zero; subclasses may override

        #endregion


        /// <summary>
        /// The base ignores the corrosion addition and returns the gross value.
        /// </summary>
        public virtual double CalculateNetScantling(double grossScantling, double corrosionAddition)
            => grossScantling; // Base implementation returns gross scantling unchanged; subclasses may override
        /// <summary>
        /// Get XML compartments with weather deck as tank top
        /// </summary>
        protected void GetXMLCompartmentsWithWeatherDeckAsTankTop()
        {
            // Keeps the compartments whose tank top is flagged as the weather deck; the list is
            // not cleared first, so each call adds again.
            var comps = new List<CompartmentType>();
            compCmd.GetXMLCompartments(comps);
            foreach (var comp in comps)
            {
                if (compCmd.GetXMLCompartmentWeatherDeckAsTankTop(comp))
                {
                    _xmlCompartmentsWithWeateherDeckAsTankTop.Add(comp);
                }
            }
        }
    }
}
