/*
 * Supplies part of RulesData: three static tables that pair section keys with titles, and nine
 * nested WorkspaceObject types that only hold values. Each nested type keeps its values in private
 * fields, and both of its constructors end by calling Reset, so a new object starts from the same
 * defaults with or without a parent. Most properties store the new value and then raise a change
 * notification carrying the property's own name. SingleLayer also turns its stored fibre and
 * matrix type names back into enum indexes by scanning the enum values. Its Reset preselects the
 * first entry of the static fibre and matrix type lists.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using Microsoft.VisualBasic.FileIO;
using Microsoft.Win32;
using Action = System.Action;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public partial class RulesData : GenericDataBaseModel
    {
        /// <summary>
        /// Column 0 holds a section key and column 1 its title. Row 0 holds the header pair
        /// "Dest"/"Title" rather than data, so a lookup that walks rows from index 0 can match the
        /// header as if it were a key. GetLength(0) here is 5, of which 4 rows are data.
        /// </summary>
        private static string[,] gRules_Dest_Title = new string[,]
        {
            {"Dest", "Title"},
            {"C14S01_2_1_1_Tab3", "Rules profile type - coefficient"},
            {"C00", "Ruless and steering"},
            {"C14S01", "RULESS, SOLE PIECES AND RULES HORNS"},
            {"C14S01_1", "General"}
        };

        /// <summary>
        /// Same two-column layout with a header row: GetLength(0) is 13, giving 12 data rows. Two
        /// different keys, C01S04_3_3_3_1 and C01S04_3_3_3_2, share the title "Ultimate capacity",
        /// so a reverse lookup from title to key cannot tell them apart; only the keys are
        /// distinct.
        /// </summary>
        private static string[,] gRuNaval_Dest_Title = new string[,]
        {
            {"Dest", "Title"},
            {"C01S04_1_2", "Design Principles"},
            {"C01S04_2_2", "Design of plates"},
            {"C01S04_2_4_2", "Plate thickness"},
            {"C01S04_2_4_3", "Thickness for wheel or single point loads"},
            {"C01S04_2_4_3_1", "Load distribution factor"},
            {"C01S04_3_2", "Scantlings of secondary stiffening members"},
            {"C01S04_3_3_2", "Nominal loads"},
            {"C01S04_3_3_3_1", "Ultimate capacity"},
            {"C01S04_3_3_3_2", "Ultimate capacity"},
            {"C01S04_3_5_2", "Alternative dimensioning for stiffener"},
            {"C01S04_3_5_3_1", "Pillars"},
            {"C01S04_4_5", "Additional stresses in asymmetric sections"}
        };


        /// <summary>
        /// Keys nest by underscore-separated parts; for example C03S02_2_1_1 sits under C03S02_2_1,
        /// which sits under C03S02_2 and then C03S02, and all four keys are rows here. Titles are
        /// stored exactly as written. Some are empty (C03S02_1_1 and C03S04_2_1 through
        /// C03S04_2_3), and some carry leading or trailing spaces, so any display or string
        /// comparison that should ignore those spaces has to trim first.
        /// </summary>
        private static string[,] gRuYacht_Dest_Title = new string[,]
        {
            { "Dest", "Title" },
            { "C03S02", "DESIGN LOADS FOR SAILING YACHTS" },
            { "C03S02_1", "General" },
            { "C03S02_1_1", "" },
            { "C03S02_2", "Lateral design pressures" },
            { "C03S02_2_1", "Sea pressures on hull" },
            { "C03S02_2_1_1", "The pressure " },
            { "C03S02_2_1_2", "In any case the load pH shall not be smaller than:" },
            { "C03S02_2_2", "Impact pressures on forward hull bottom" },
            { "C03S02_2_2_1", "Slamming on forward hull bottom is particularly assumed to occur when the hull is of low canoe body" },
            { "C03S02_2_2_2", " The pressure " },
            { "C03S02_2_3", "Loads on weather decks" },
            { "C03S02_2_4", "Load on superstructure and deckhouse walls" },
            { "C03S02_2_4_1", "Front walls" },
            { "C03S02_2_4_2", "Side walls" },
            { "C03S02_2_4_3", "Aft walls" },
            { "C03S02_2_5", "Loads on superstructure decks" },
            { "C03S02_2_6", "Loads on accommodation decks" },
            { "C03S02_2_7", "Loads on bulkheads" },
            { "C03S02_2_8", "Collision bulkhead" },
            { "C03S02_2_9", "Other watertight bulkheads" },
            { "C03S02_2_10", "Loads on tank structures" },
            { "C03S02_3", "Global loads" },
            { "C03S02_3_1", "General" },
            { "C03S02_3_1_1", "Global loads are considered loads acting on the global hull girder without the consideration of local load" },
            { "C03S02_3_1_2", "Global loads are considered to arise through sea loads and through the rig attachments." },
            { "C03S02_3_2", "Load cases" },
            { "C03S02_3_2_1", "Rig loads from headstay/backstay." },
            { "C03S02_3_2_2", "For yachts with a length   of less than ca. 30 m: Pressure loads from slamming of forward hull bottom." },
            { "C03S02_3_2_3", "For yachts of a length greater than ca 30 m:" },
            { "C03S02_3_2_4", "The above load values shall be combined and used to check global hull sections at different longitudinal" },
            { "C03S03", "DESIGN LOADS FOR MOTOR YACHTS" },
            { "C03S03_1", "Introduction" },
            { "C03S03_1_1", "General" },
            { "C03S03_1_2", "Accelerations for dynamic load cases" },
            { "C03S03_1_2_1", "General" },
            { "C03S03_1_2_2", "Longitudinal acceleration" },
            { "C03S03_1_2_3", "Transverse acceleration" },
            { "C03S03_1_2_4", "Vertical acceleration" },
            { "C03S03_2", "Hull girder loads" },
            { "C03S03_2_1", "Application" },
            { "C03S03_2_1_1", "This subsection provides the hull girder bending moments and shear forces for strength assessments of" },
            { "C03S03_2_1_2", "Where deemed necessary, alternative direct calculation of dynamic hull girder loads as well as their" },
            { "C03S03_2_1_3", "For ships with large deck openings, the horizontal bending moments and shear forces shall be" },
            { "C03S03_2_1_4", "Where deemed necessary, loads due to torsion of the ship's hull shall be taken into account." },
            { "C03S03_2_2", "Vertical still water hull girder loads" },
            { "C03S03_2_2_1", "General" },
            { "C03S03_2_2_2", "Vertical still water bending moment" },
            { "C03S03_2_2_3", "Vertical still water shear force" },
            { "C03S03_2_3", "Rule dynamic hull girder loads" },
            { "C03S03_2_3_1", "Vertical wave bending moments" },
            { "C03S03_2_3_2", "Vertical wave shear forces" },
            { "C03S03_2_3_3", "Horizontal wave bending moment" },
            { "C03S03_2_3_4", "Horizontal wave shear force" },
            { "C03S03_2_3_5", "Wave torsional moment" },
            { "C03S03_2_4", "Direct calculation of dynamic hull girder loads" },
            { "C03S03_3", "Local design loads" },
            { "C03S03_3_1", "Application" },
            { "C03S03_3_1_1", "This subsection provides specifications for local design loads to determine scantlings of hull structural" },
            { "C03S03_3_2", "Sea pressures" },
            { "C03S03_3_2_1", "Sea pressures on hull and weather exposed structures" },
            { "C03S03_3_2_2", "Hydrodynamic pressures on bilge keels" },
            { "C03S03_3_3", "Tank and bulkhead pressures" },
            { "C03S03_3_3_1", "Design tank pressure " },
            { "C03S03_3_3_2", "Maximum static design pressure " },
            { "C03S03_3_3_3", "Design pressure for filled spaces " },
            { "C03S03_3_3_4", "Watertight partitions" },
            { "C03S03_3_4", "Deck loads" },
            { "C03S03_3_4_1", "Application" },
            { "C03S03_3_4_2", "Distributed loads" },
            { "C03S03_3_4_3", "Single point loads and wheel loads" },
            { "C03S04", "DESIGN LOADS FOR HIGH SPEED MOTOR YACHTS" },
            { "C03S04_1", "Introduction" },
            { "C03S04_2", "General" },
            { "C03S04_2_1","" },
            { "C03S04_2_2","" },
            { "C03S04_2_3","" },
            { "C03S04_3", "High speed motor yachts" },
            { "C03S04_3_1", "Lateral design pressures" },
            { "C03S04_3_2", "Hull girder loads" },
            { "C03S05",   "DESIGN LOADS FOR MULTIHULL YACHTS" },
            { "C03S05_1", "Introduction" },
            { "C03S05_2", "Multihull sailing yachts" },
            { "C03S05_2_1", "General" },
            { "C03S05_2_2","Lateral design pressures" },
            { "C03S05_2_2_1","For multihull sailing yachts with very slender hulls with wave-piercing ability, all hull design pressures" },
            { "C03S05_2_2_2","For multihull sailing yachts the cross deck design pressures shall be determined according to " },
            { "C03S05_2_3", "Global loads" },
            { "C03S05_3", "Multihull motor yachts" },
            { "C03S05_3_1", "General" },
            { "C03S05_3_1_1", "The following directions are valid for multihull motor yachts, where it is considered that those yachts" },
            { "C03S05_3_1_2", "For multihull motor yachts with a speed to length ratio " },
            { "C03S05_3_1_3", " In general, the design loads for multihull motor yachts shall be adopted from " },
            { "C03S05_3_2", "Lateral design pressures" },
            { "C03S05_3_3", "Global loads" },
            { "C04S02", "HULL GIRDER STRENGTH" },
            { "C04S02_1", "General" },
            { "C04S02_1_1", "Scope" },
            { "C04S02_1_2", "Introduction" },
            { "C04S02_2", "Cross sections" },
            { "C04S02_2_1", "General" },
            { "C04S02_2_1_1", "Hull girder cross transverse sections shall be considered as being constituted by the members" },
            { "C04S02_2_1_2", "Structural members not contributing to hull girder sectional area" },
            { "C04S02_2_1_3", "Longitudinal bulkheads with vertical corrugations" },
            { "C04S02_2_1_4", "Members in various materials" },
            { "C04S02_2_1_5", "Definitions of openings" },
            { "C04S02_2_1_6", "Large openings" },
            { "C04S02_2_1_7", "Isolated small openings" },
            { "C04S02_2_1_8", "Lightening holes, draining holes and single scallops" },
            { "C04S02_2_1_9", "Non-continuous decks and longitudinal bulkheads" },
            { "C04S02_2_1_10", "Longitudinal members with reduced effectiveness" },
            { "C04S02_2_2", "Calculation of section modulus" },
            { "C04S02_3", "Design verifications" },
            { "C04S02_3_1", "Permissible stress method" },
            { "C04S02_3_2", "Proof of buckling strength" },
            { "C04S02_3_3", "Ultimate capacity method" },
            { "C04S02_3_3_1", "Hull girder ultimate shear capacity" },
            { "C04S02_3_3_2", "Hull girder ultimate bending capacity" },
            { "C04S02_3_4", "Fatigue assessment" },
            { "C04S03", "HULL LOCAL SCANTLINGS" },
            { "C04S03_1", "Definitions" },
            { "C04S03_2", "General" },
            { "C04S03_2_1", "Application" },
            { "C04S03_2_1_1", "This section applies to hull structures over the full length of the ship." },
            { "C04S03_2_1_2", "This section provides requirements for evaluation of plating, stiffeners and primary supporting" },
            { "C04S03_2_1_3", "Requirements are specified for:" },
            { "C04S03_2_1_4", " Additional local strength requirements for various structural hull members are specified for:" },
            { "C04S03_2_1_5", "Required scantlings" },
            { "C04S03_3", "Load application" },
            { "C04S03_3_1", "Load components" },
            { "C04S03_3_1_1", "Hull girder bending" },
            { "C04S03_3_1_2", "Lateral pressures" },
            { "C04S03_3_1_3", "Pressure combination" },
            { "C04S03_4", "Minimum thicknesses" },
            { "C04S03_4_1", "Plating" },
            { "C04S03_4_2", "Stiffeners and tripping brackets" },
            { "C04S03_4_3", "Primary supporting members" },
            { "C04S03_5", "Plating" },
            { "C04S03_5_1", "Corrosion additions" },
            { "C04S03_5_1_1", "General" },
            { "C04S03_5_1_2", "Steel" },
            { "C04S03_5_1_3", "Aluminium alloy" },
            { "C04S03_5_2", "Design criteria for plating" },
            { "C04S03_5_3", "Plating subject to lateral pressure" },
            { "C04S03_5_4", "Plating subject to lateral wheel and single point loads" },
            { "C04S03_5_4_1", "Wheel loads" },
            { "C04S03_5_4_2", "Single point loads" },
            { "C04S03_6", "Stiffeners and primary supporting members" },
            { "C04S03_6_1", "Definitions" },
            { "C04S03_6_1_1", "Nominal loads for stiffeners and primary members" },
            { "C04S03_6_2", "Scantling verification" },
            { "C04S03_6_2_1", "General" },
            { "C04S03_6_2_2", "Simplified dimensioning method" },
            { "C04S03_6_2_3", "Beam analysis" },
            { "C04S03_6_2_4", "Standard dimensioning method" },
            { "C04S03_6_3", "Alternative scantling verification" },
            { "C04S03_6_3_1", "Application" },
            { "C04S03_6_3_2", "Rotation capacity" },
            { "C04S03_6_3_3", "Ultimate nominal loads" },
            { "C04S03_6_3_4", "Ultimate strength" },
            { "C04S03_7", "Pillars" },
            { "C04S03_7_1", "General" },
            { "C04S03_7_1_1", "Pillars shall be fitted in the same vertical line wherever possible. If not possible, effective means shall" },
            { "C04S03_7_1_2", "Pillars shall be provided in line with double bottom girders and/or floors or as close thereto as" },
            { "C04S03_7_1_3", "Tubular pillars are not permitted in tanks for flammable liquids. Steel pillars provided in tanks shall be" },
            { "C04S03_7_1_4", "Connections" },
            { "C04S03_7_2", "Buckling criterion" },
            { "C04S03_7_2_1", "The chosen scantlings of a pillar have to meet the following buckling criterion:" },
            { "C04S03_7_2_2", "For pillars which are additionally loaded by bending moments the nominal bending stress shall be determined" },
            { "C04S03_7_3", "Heads and heels" }
        };

        #region Other

        /// <summary>
        /// Holds a name and four coefficient values. Every property carries XmlIgnore, so
        /// XmlSerializer writes none of these values when it serializes the object.
        /// </summary>
        public class SeaPressureSurfaceCoefficients : WorkspaceObject
        {
            /// <summary>
            /// Reset sets this to a single space, not an empty string, so
            /// string.IsNullOrEmpty(Name) is false on a freshly reset object.
            /// </summary>
            private string _name;
            private double _n1;
            private double _n2;
            private double _n3;
            private double _cf;

            /// <summary>
            /// XmlSerializer needs a public parameterless constructor. Calling Reset here gives
            /// this object the same starting values as the parented constructor.
            /// </summary>
            public SeaPressureSurfaceCoefficients()
            {
                Reset();
            }

            /// <summary>
            /// Restores every field to its default: a single-space name and all four coefficients
            /// at zero. The constructors depend on this to set the initial state.
            /// </summary>
            public void Reset(bool iAll = true)
            {
                _name = " ";
                _n1 = 0;
                _n2 = 0;
                _n3 = 0;
                _cf = 0;
            }

            /// <summary>
            /// The base constructor runs before Reset. The name argument goes only to the base
            /// class; the Name property here reads a separate field, which Reset sets to a single
            /// space.
            /// </summary>
            public SeaPressureSurfaceCoefficients(CompositeConcept parent, String name)
                : base(parent, name)
            {
                Reset();
            }

            [XmlIgnore()]
            public string Name
            {
                get { return _name; }
                // The value is stored before the notification is raised, so a handler that reads
                // Name sees the new value. There is no equality check, so assigning the same value
                // again still raises the event.
                set
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }

            [XmlIgnore()]
            public double N1
            {
                get { return _n1; }
                set
                {
                    _n1 = value;
                    RaisePropertyChanged("N1");
                }
            }

            [XmlIgnore()]
            public double N2
            {
                get { return _n2; }
                set
                {
                    _n2 = value;
                    RaisePropertyChanged("N2");
                }
            }

            [XmlIgnore()]
            public double N3
            {
                get { return _n3; }
                set
                {
                    _n3 = value;
                    RaisePropertyChanged("N3");
                }
            }

            [XmlIgnore()]
            public double Cf
            {
                get { return _cf; }
                set
                {
                    _cf = value;
                    RaisePropertyChanged("Cf");
                }
            }
        }

        

        #region Load calculation objects for Chapter RU-SH 
        /// <summary>
        /// Holds a name and four load values, all excluded from XmlSerializer output by XmlIgnore.
        /// Nothing in the class ties P to Pstat, Pdyn or PGamma; each value is set on its own.
        /// </summary>
        public class Rule_Load : WorkspaceObject
        {
            private String _name;
            private double _p;
            private double _pstat;
            private double _pdyn;
            private double _pgamma;

            public Rule_Load()
            {
                Reset();
            }

            /// <summary>
            /// Zeroes all four load values and sets the name to a single space, the same state both
            /// constructors leave the object in.
            /// </summary>
            public void Reset(bool iAll = true)
            {
                _name = " ";
                _p = 0.0d;
                _pstat = 0.0d;
                _pdyn = 0.0d;
                _pgamma = 0.0d;
            }

            /// <summary>
            /// Base construction with the parent happens first; Reset then overwrites only this
            /// class's own fields.
            /// </summary>
            public Rule_Load(CompositeConcept parent, String name)
                : base(parent, name)
            {
                Reset();
            }

            [XmlIgnore()]
            public string Name
            {
                get { return _name; }
                set
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }

            [XmlIgnore()]
            public double P
            {
                get { return _p; }
                // Assigning P does not change or recompute Pstat, Pdyn or PGamma, and only "P" is
                // announced.
                set
                {
                    _p = value;
                    RaisePropertyChanged("P");
                }
            }

            [XmlIgnore()]
            public double Pstat
            {
                get { return _pstat; }
                set
                {
                    _pstat = value;
                    RaisePropertyChanged("Pstat");
                }
            }

            [XmlIgnore()]
            public double Pdyn
            {
                get { return _pdyn; }
                set
                {
                    _pdyn = value;
                    RaisePropertyChanged("Pdyn");
                }
            }

            [XmlIgnore()]
            public double PGamma
            {
                get { return _pgamma; }
                set
                {
                    _pgamma = value;
                    RaisePropertyChanged("PGamma");
                }
            }
        }
        #endregion

        /// <summary>
        /// Unlike most types here, its properties carry no XmlIgnore. As public read/write
        /// properties, XValue, YValue and Description are therefore written and read by
        /// XmlSerializer.
        /// </summary>
        public class PointDefinition : WorkspaceObject
        {
            /// <summary>
            /// X value
            /// </summary>
            private double _xvalue;
            /// <summary>
            /// Y value
            /// </summary>
            private double _yvalue;
            /// <summary>
            /// Reset sets this to an empty string, unlike the single-space names used by the other
            /// types in this file.
            /// </summary>
            private String _description;

            public PointDefinition()
            {
                Reset();
            }

            /// <summary>
            /// Both coordinates return to 0.0, so a reset point sits at the origin.
            /// </summary>
            public void Reset(bool iAll = true)
            {
                _xvalue = 0.0;
                _yvalue = 0.0;
                _description = "";
            }

            public PointDefinition(CompositeConcept parent, String name)
                : base(parent, name)
            {
                Reset();
            }

            public double XValue
            {
                get { return _xvalue; }
                // Only "XValue" is raised; YValue is unaffected, so moving a point along both axes
                // takes two assignments and raises two notifications.
                set
                {
                    _xvalue = value;
                    RaisePropertyChanged("XValue");
                }
            }

            public double YValue
            {
                get { return _yvalue; }
                set
                {
                    _yvalue = value;
                    RaisePropertyChanged("YValue");
                }
            }

            public string Description
            {
                get { return _description; }
                set
                {
                    _description = value;
                    RaisePropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// StiffenerResult class
        /// </summary>
        public class StiffenerResult : WorkspaceObject
        {
            /// <summary>
            /// Backs the Position property, not a property called Name; Reset sets it to a single
            /// space.
            /// </summary>
            private string _name;
            private double _a;
            private double _b;
            private double _m;

            public StiffenerResult()
            {
                Reset();
            }

            public void Reset(bool iAll = true)
            {
                _name = " ";
                _a = 0;
                _b = 0;
                _m = 0;
            }

            public StiffenerResult(CompositeConcept parent, String name)
                : base(parent, name)
            {
                Reset();
            }

            /// <summary>
            /// Position reads and writes the string field _name. The notification uses "Position",
            /// which must keep matching this property's name for bindings to refresh.
            /// </summary>
            [XmlIgnore()]
            public string Position
            {
                get { return _name; }
                set
                {
                    _name = value;
                    RaisePropertyChanged("Position");
                }
            }

            /// <summary>
            /// PositionA, PositionB and MaxDeflection are independent numbers; setting one neither
            /// checks nor updates the others.
            /// </summary>
            [XmlIgnore()]
            public double PositionA
            {
                get { return _a; }
                set
                {
                    _a = value;
                    RaisePropertyChanged("PositionA");
                }
            }

            [XmlIgnore()]
            public double PositionB
            {
                get { return _b; }
                set
                {
                    _b = value;
                    RaisePropertyChanged("PositionB");
                }
            }

            [XmlIgnore()]
            public double MaxDeflection
            {
                get { return _m; }
                set
                {
                    _m = value;
                    RaisePropertyChanged("MaxDeflection");
                }
            }
        }

        /// <summary>
        /// Holds a name and six stress values, all excluded from XmlSerializer output by XmlIgnore.
        /// </summary>
        public class RuNaval_DesignStresses : WorkspaceObject
        {
            private string _name;
            private double _intacthogging;
            private double _intactsagging;
            private double _damagedhogging;
            private double _damagedsagging;

            /// <summary>
            /// Intact and Damaged are stored separately from the hogging and sagging values.
            /// Nothing in this class derives one from the others, so each has to be set directly.
            /// </summary>
            private double _damaged;
            private double _intact;

            public RuNaval_DesignStresses()
            {
                Reset();
            }

            /// <summary>
            /// Initializer
            /// </summary>
            /// <param name="iAll">reset all?</param>
            public void Reset(bool iAll = true)
            {
                // Reset clears all seven fields; the order of the assignments has no effect
                // because none of them reads another field.
                _name = " ";
                _intacthogging = 0;
                _intactsagging = 0;
                _damagedhogging = 0;
                _damagedsagging = 0;
                _intact = 0;
                _damaged = 0;
            }

            /// <summary>
            /// Starts from the same all-zero state as the parameterless constructor after the base
            /// class has taken the parent and name.
            /// </summary>
            public RuNaval_DesignStresses(CompositeConcept parent, String name)
                : base(parent, name)
            {
                Reset();
            }

            [XmlIgnore()]
            public string Name
            {
                get { return _name; }
                set
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }

            /// <summary>
            /// Raises "IntactHogging" only; Intact is not recomputed or announced when this
            /// changes.
            /// </summary>
            [XmlIgnore()]
            public double IntactHogging
            {
                get { return _intacthogging; }
                set
                {
                    _intacthogging = value;
                    RaisePropertyChanged("IntactHogging");
                }
            }

            [XmlIgnore()]
            public double IntactSagging
            {
                get { return _intactsagging; }
                set
                {
                    _intactsagging = value;
                    RaisePropertyChanged("IntactSagging");
                }
            }

            [XmlIgnore()]
            public double DamagedHogging
            {
                get { return _damagedhogging; }
                set
                {
                    _damagedhogging = value;
                    RaisePropertyChanged("DamagedHogging");
                }
            }

            [XmlIgnore()]
            public double DamagedSagging
            {
                get { return _damagedsagging; }
                set
                {
                    _damagedsagging = value;
                    RaisePropertyChanged("DamagedSagging");
                }
            }

            /// <summary>
            /// Setting Damaged leaves DamagedHogging and DamagedSagging unchanged.
            /// </summary>
            [XmlIgnore()]
            public double Damaged
            {
                get { return _damaged; }
                set
                {
                    _damaged = value;
                    RaisePropertyChanged("Damaged");
                }
            }

            [XmlIgnore()]
            public double Intact
            {
                get { return _intact; }
                set
                {
                    _intact = value;
                    RaisePropertyChanged("Intact");
                }
            }
        }

        /// <summary>
        /// Has the same fields, defaults and notifications as RuNaval_DesignStresses, but it is a
        /// separate type. An instance of one cannot be passed where the other is expected, and a
        /// change made to one class does not carry over to the other.
        /// </summary>
        public class RuYacht_DesignStresses : WorkspaceObject
        {
            private string _name;
            private double _intacthogging;
            private double _intactsagging;
            private double _damagedhogging;
            private double _damagedsagging;

            private double _damaged;
            private double _intact;

            public RuYacht_DesignStresses()
            {
                Reset();
            }

            /// <summary>
            /// Initializer
            /// </summary>
            /// <param name="iAll">reset all?</param>
            public void Reset(bool iAll = true)
            {
                // Same reset as the naval variant: a single-space name and all six stresses at
                // zero.
                _name = " ";
                _intacthogging = 0;
                _intactsagging = 0;
                _damagedhogging = 0;
                _damagedsagging = 0;
                _intact = 0;
                _damaged = 0;
            }

            public RuYacht_DesignStresses(CompositeConcept parent, String name)
                : base(parent, name)
            {
                Reset();
            }

            [XmlIgnore()]
            public string Name
            {
                get { return _name; }
                set
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }

            [XmlIgnore()]
            public double IntactHogging
            {
                get { return _intacthogging; }
                set
                {
                    _intacthogging = value;
                    RaisePropertyChanged("IntactHogging");
                }
            }

            [XmlIgnore()]
            public double IntactSagging
            {
                get { return _intactsagging; }
                set
                {
                    _intactsagging = value;
                    RaisePropertyChanged("IntactSagging");
                }
            }

            [XmlIgnore()]
            public double DamagedHogging
            {
                get { return _damagedhogging; }
                set
                {
                    _damagedhogging = value;
                    RaisePropertyChanged("DamagedHogging");
                }
            }

            [XmlIgnore()]
            public double DamagedSagging
            {
                get { return _damagedsagging; }
                set
                {
                    _damagedsagging = value;
                    RaisePropertyChanged("DamagedSagging");
                }
            }

            [XmlIgnore()]
            public double Damaged
            {
                get { return _damaged; }
                set
                {
                    _damaged = value;
                    RaisePropertyChanged("Damaged");
                }
            }

            [XmlIgnore()]
            public double Intact
            {
                get { return _intact; }
                set
                {
                    _intact = value;
                    RaisePropertyChanged("Intact");
                }
            }
        }

        /// <summary>
        /// Holds a name and five material values. None of its properties carry XmlIgnore, so all of
        /// them take part in XmlSerializer output.
        /// </summary>
        public class FibreOrMatrixLine : WorkspaceObject
        {
            private string _name;
            private double _rho;
            private double _eparallel;
            private double _eperpendicular;
            private double _g12;
            private double _nue;

            public FibreOrMatrixLine()
            {
                Reset();
            }

            /// <summary>
            /// Initializer
            /// </summary>
            /// <param name="iAll">reset all?</param>
            public void Reset(bool iAll = true)
            {
                // All five numeric values return to zero. A reset line therefore has zero
                // stiffness, density and ratio until it is filled in, and any calculation that
                // divides by these values will see zeros.
                _name = " ";
                _rho = 0;
                _eparallel = 0;
                _eperpendicular = 0;
                _g12 = 0;
                _nue = 0;
            }

            public FibreOrMatrixLine(CompositeConcept parent, String name)
                : base(parent, name)
            {
                Reset();
            }

            /// <summary>
            /// Unlike the Name properties of the stress and load types, this one is not marked
            /// XmlIgnore, so the name is serialized together with the numbers.
            /// </summary>
            public string Name
            {
                get { return _name; }
                set
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
            public double Rho
            {
                get { return _rho; }
                set
                {
                    _rho = value;
                    RaisePropertyChanged("Rho");
                }
            }
            /// <summary>
            /// EParallel and EPerpendicular are stored independently; nothing enforces a relation
            /// between them.
            /// </summary>
            public double EParallel
            {
                get { return _eparallel; }
                set
                {
                    _eparallel = value;
                    RaisePropertyChanged("EParallel");
                }
            }
            public double EPerpendicular
            {
                get { return _eperpendicular; }
                set
                {
                    _eperpendicular = value;
                    RaisePropertyChanged("EPerpendicular");
                }
            }
            public double G12
            {
                get { return _g12; }
                set
                {
                    _g12 = value;
                    RaisePropertyChanged("G12");
                }
            }
            public double Nue
            {
                get { return _nue; }
                set
                {
                    _nue = value;
                    RaisePropertyChanged("Nue");
                }
            }
        }

        /// <summary>
        /// Holds a name and thirteen numeric values. None of them are marked XmlIgnore, so
        /// XmlSerializer writes all of them.
        /// </summary>
        public class PlyResult : WorkspaceObject
        {
            private string _name;
            /// <summary>
            /// Wf and Vf are stored separately; nothing in the class converts one into the other.
            /// </summary>
            private double _wf;
            private double _vf;
            /// <summary>
            /// Thicness
            /// </summary>
            private double _t;
            /// <summary>
            /// Exposed as E11, E22, G12, Nue12 and RhoSpec, each with its own notification.
            /// </summary>
            private double _e11;
            private double _e22;
            private double _g12;
            private double _nue12;
            private double _rhoSpec;
            /// <summary>
            /// Exposed as Q11_m, Q12_m, Q21_m, Q22_m and Q33_m; there is no Q13 or Q23 member.
            /// </summary>
            private double _q11_m;
            private double _q12_m;
            private double _q21_m;
            private double _q22_m;
            private double _q33_m;

            public PlyResult()
            {
                Reset();
            }

            /// <summary>
            /// Initializer
            /// </summary>
            /// <param name="iAll">reset all?</param>
            public void Reset(bool iAll = true)
            {
                // Clears all fourteen fields, name included. _q21_m is cleared last, out of
                // declaration order, which has no effect because the assignments do not depend on
                // each other.
                _name = " ";
                _wf = 0;
                _vf = 0;
                _t = 0;
                _e11 = 0;
                _e22 = 0;
                _g12 = 0;
                _nue12 = 0;
                _rhoSpec = 0;
                _q11_m = 0;
                _q12_m = 0;
                _q22_m = 0;
                _q33_m = 0;
                _q21_m = 0;
            }

            /// <summary>
            /// The base constructor stores the parent and name; this class's Name field still
            /// starts as a single space after Reset.
            /// </summary>
            public PlyResult(CompositeConcept parent, String name)
                : base(parent, name)
            {
                Reset();
            }

            public string Name
            {
                get { return _name; }
                set
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }

            public double Wf
            {
                get { return _wf; }
                set
                {
                    _wf = value;
                    RaisePropertyChanged("Wf");
                }
            }

            public double Vf
            {
                get { return _vf; }
                set
                {
                    _vf = value;
                    RaisePropertyChanged("Vf");
                }
            }

            /// <summary>
            /// Thickness
            /// </summary>
            public double Thickness
            {
                get { return _t; }
                set
                {
                    // The value is kept in _t but announced as "Thickness", the public property
                    // name, which is what bindings listen for.
                    _t = value;
                    RaisePropertyChanged("Thickness");
                }
            }

            public double E11
            {
                get { return _e11; }
                set
                {
                    _e11 = value;
                    RaisePropertyChanged("E11");
                }
            }

            public double E22
            {
                get { return _e22; }
                set
                {
                    _e22 = value;
                    RaisePropertyChanged("E22");
                }
            }

            public double G12
            {
                get { return _g12; }
                set
                {
                    _g12 = value;
                    RaisePropertyChanged("G12");
                }
            }

            public double Nue12
            {
                get { return _nue12; }
                set
                {
                    _nue12 = value;
                    RaisePropertyChanged("Nue12");
                }
            }

            public double RhoSpec
            {
                get { return _rhoSpec; }
                set
                {
                    _rhoSpec = value;
                    RaisePropertyChanged("RhoSpec");
                }
            }

            /// <summary>
            /// Each Q value is stored and announced on its own; setting Q11_m does not touch the
            /// other four.
            /// </summary>
            public double Q11_m
            {
                get { return _q11_m; }
                set
                {
                    _q11_m = value;
                    RaisePropertyChanged("Q11_m");
                }
            }

            public double Q12_m
            {
                get { return _q12_m; }
                set
                {
                    _q12_m = value;
                    RaisePropertyChanged("Q12_m");
                }
            }

            /// <summary>
            /// Q21_m and Q12_m are held in separate fields, and nothing here keeps them equal.
            /// </summary>
            public double Q21_m
            {
                get { return _q21_m; }
                set
                {
                    _q21_m = value;
                    RaisePropertyChanged("Q21_m");
                }
            }

            public double Q22_m
            {
                get { return _q22_m; }
                set
                {
                    _q22_m = value;
                    RaisePropertyChanged("Q22_m");
                }
            }

            public double Q33_m
            {
                get { return _q33_m; }
                set
                {
                    _q33_m = value;
                    RaisePropertyChanged("Q33_m");
                }
            }
        }

        public partial class SingleLayer : WorkspaceObject
        {
            /// <summary>
            /// Reset sets this to -1, so a layer that has not been given an index reads -1 rather
            /// than 0.
            /// </summary>
            private int _plyIndex;
            private string _fibreType;

            /// <summary>
            /// Holds the selected fibre type object, separate from the _fibreType name string.
            /// Reset assigns it through FibreTypeForComboBox rather than writing the field
            /// directly, so that property's setter runs.
            /// </summary>
            private RuYachtFibreTypeClass _fibretypeforcombobox;

            /// <summary>
            /// Holds the matrix type name that MatrixIndex compares against, through the MatrixType
            /// property.
            /// </summary>
            private string _matrixType;

            private RuYachtMatrixTypeClass _matrixtypeforcombobox;

            /// <summary>
            /// Numeric layer inputs; Reset sets all four to zero.
            /// </summary>
            private double _m_fi;
            private double _alpha;
            private double _psi;
            private double _thickness;

            public SingleLayer()
            {
                Reset();
            }

            /// <summary>
            /// Clears the strings and numbers first, then selects the first fibre and matrix
            /// entries through their properties.
            /// </summary>
            public void Reset(bool iAll = true)
            {
                // -1 marks a layer that has no ply index assigned yet.
                _plyIndex = -1;

                _fibreType = "";
                _matrixType = "";
                _m_fi = 0;
                _alpha = 0;
                _psi = 0;
                _thickness = 0;

                // FirstOrDefault returns null when RuYachtFibreTypeList is empty, so the
                // assignment below is skipped in that case.
                RuYachtFibreTypeClass tmpFibreType = RuYachtFibreTypeClass.RuYachtFibreTypeList.FirstOrDefault();
                // When the list is empty, FibreTypeForComboBox is not touched. A later Reset
                // therefore keeps whatever selection was there before, while a brand-new object
                // keeps the field's default null.
                if (tmpFibreType != null)
                {
                    FibreTypeForComboBox = tmpFibreType;
                }

                // Same rule for matrix types: the first entry of RuYachtMatrixTypeList is used if
                // there is one, otherwise the current selection stays.
                RuYachtMatrixTypeClass tmpMatrixType = RuYachtMatrixTypeClass.RuYachtMatrixTypeList.FirstOrDefault();
                if (tmpMatrixType != null)
                {
                    MatrixTypeForComboBox = tmpMatrixType;
                }
            }

            /// <summary>
            /// Runs Reset after base construction, so a parented layer also starts with ply index
            /// -1 and the first list entries selected.
            /// </summary>
            public SingleLayer(CompositeConcept parent, String name)
                : base(parent, name)
            {
                Reset();
            }

            /// <summary>
            /// Computed on each read, not stored. The value comes from FibreType, and nothing
            /// raises a "FibreIndex" notification.
            /// </summary>
            public int FibreIndex
            {
                get
                {
                    // Enum.GetValues returns the members in order of their underlying values. If
                    // two members produce the same Name, the lower-valued one wins.
                    foreach (RuYachtFibreTypeClass.ERuYachtFibreType fibreTypeItem in Enum.GetValues(typeof(RuYachtFibreTypeClass.ERuYachtFibreType)))
                    {
                        // A new RuYachtFibreTypeClass is built for every enum member on every
                        // read, so the cost grows with the size of the enum.
                        RuYachtFibreTypeClass fibreType = new RuYachtFibreTypeClass(fibreTypeItem);
                        // The comparison uses string ==, which is ordinal and case-sensitive. A
                        // FibreType that differs only in case or spacing finds no match.
                        if (fibreType.Name == FibreType)
                        {
                            return ((int)fibreTypeItem);
                        }
                    }

                    // Reached when no member's Name equals FibreType, for example right after
                    // Reset sets FibreType to "" unless some member's Name is also "".
                    return ((int) RuYachtFibreTypeClass.ERuYachtFibreType.EGlass);//Default + Constructors FibreIndex
                }
                // The setter is empty, so assigned values, including ones read back by
                // XmlSerializer, are discarded; FibreIndex always reflects FibreType.
                set { }
            }

            /// <summary>
            /// Same scan as FibreIndex, but over the matrix type enum and compared against
            /// MatrixType. It is also computed on each read and never announced.
            /// </summary>
            public int MatrixIndex
            {
                get
                {
                    foreach (RuYachtMatrixTypeClass.ERuYachtMatrixType matrixTypeItem in Enum.GetValues(typeof(RuYachtMatrixTypeClass.ERuYachtMatrixType)))
                    {
                        RuYachtMatrixTypeClass matrixType = new RuYachtMatrixTypeClass(matrixTypeItem);
                        // Case-sensitive ordinal match; the first enum member whose Name equals
                        // MatrixType determines the result.
                        if (matrixType.Name == MatrixType)
                        {
                            return ((int)matrixTypeItem);
                        }
                    }

                    // Returned whenever MatrixType matches no member's Name.
                    return ((int)RuYachtMatrixTypeClass.ERuYachtMatrixType.Epoxy); //Default + Constructors MatrixIndex
                }
                // Empty setter: values written to MatrixIndex are dropped, and the index always
                // follows MatrixType.
                set { }
            }

            /// <summary>
            /// Holds the position assigned by the caller; nothing in the class checks its range or
            /// uniqueness among layers.
            /// </summary>
            public int PlyIndex
            {
                get { return _plyIndex; }
                set
                {
                    _plyIndex = value;
                    RaisePropertyChanged("PlyIndex");
                }
            }

            public string FibreType
            {
                get { return _fibreType; }
                // Only "FibreType" is raised here. FibreIndex depends on this value, but listeners
                // bound to FibreIndex get no notification and must re-read it themselves.
                set
                {
                    _fibreType = value;
                    RaisePropertyChanged("FibreType");
                }
            }
        }
    }

    #endregion


}
