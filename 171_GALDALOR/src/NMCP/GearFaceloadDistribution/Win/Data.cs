/*
 * Holds the inputs of a pinion and wheel shaft pair, with a C-prefixed mesh and S-prefixed meshes
 * on each shaft, and keeps the values derived from them current: reference, bending and torsion
 * diameters, transverse pressure angles, axial forces and mean mesh deflection. The object is
 * persisted through DataFormatter. Each property setter calls Dirty before storing the new value
 * and then triggers a dependent recalculation, and every recalculation method is gated by the
 * shared _isNeedRecalculate flag. CalculateHelix turns the lead modification switches and amounts
 * into _resolution-point profiles summed into HelixResult. CalculateKHb scales the loads and
 * repeatedly runs CalculateBendingMoment for pinion and wheel, hands the resulting curves to a
 * Result and iterates until its KHb settles, then restores the unscaled loads.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.ZALRELIO.GearFaceloadDistribution.Win;
namespace GALDALOR.NMCP.GearFaceloadDistribution.Win
{
    /// <summary>
    /// Fields marked NonSerialized below are working buffers and runtime state that the calculation
    /// methods rebuild from the inputs, so they are not part of the persisted data.
    /// </summary>
    [Serializable]
    [XmlRoot("Data", Namespace = "", IsNullable = false)]
    public class Data : ICloneable
    {
#region Fields

        /// <summary>
        /// Subtracted from the C addenda in FixTorsDiams: with the 1.4 default and an addendum of 0
        /// the bracket becomes 0 - 1.4 + 0.2 = -1.2, which takes 2.4 modules off the reference
        /// diameter.
        /// </summary>
        private double _FirstHA01 = 1.4;
        private double _FirstHA02 = 1.4;
        /// <summary>
        /// Angles here are in degrees, since every use converts them with PI / 180; FixAll copies
        /// _CPAngle into both S angles when the helix type is Double.
        /// </summary>
        private double _CPAngle = 20.0;
        private double _SPAngleP = 20.0;
        private double _SPAngleW = 20.0;
        /// <summary>
        /// Double makes FixAll mirror the C values into the S sets, makes CalculateBendingMoment
        /// also run CalculateTorsionDouble and couples elements 2 and 4 when coarse points are
        /// removed; Single makes CheckData demand a helix direction.
        /// </summary>
        private HelixType _CHelix = HelixType.Single;
        /// <summary>
        /// Replaced by clones in CloneGeometry, so each Data owns its geometry objects; the
        /// constructor sets their TIE sides and subscribes to their change events.
        /// </summary>
        private ObjectGeometry _PinionGeometry = new ObjectGeometry();
        private ObjectGeometry _WheelGeometry = new ObjectGeometry();
        /// <summary>
        /// Read as Tm in CalculateTorsionSingle and CalculateTorsionDouble; CheckData warns outside
        /// 0 to 10.
        /// </summary>
        private double _PTorqueMult = 1.0;     // Torsional torque multiplier
        /// <summary>
        /// Multiplies the finished elastic curve of the pinion in CalculateBendingMoment, together
        /// with the factor 1000.
        /// </summary>
        private double _PBendingMult = 1.0;    // Bending torque multiplier
        private double _WTorqueMult = 1.0;     // Torsional torque multiplier
        private double _WBendingMult = 1.0;    // Bending torque multiplier
        /// <summary>
        /// Used as the fixed KHb when NoIteration is set; it turns into Ksii through x &gt; 0 ? x -
        /// 1 : 1 + x, so 1.2 gives 0.2 and -0.3 gives 0.7.
        /// </summary>
        private double _CKHb = 1.0;
        /// <summary>
        /// Turned into the Ksii of the S mesh on the pinion by the same rule as _CKHb, whether
        /// iterating or not.
        /// </summary>
        private double _KHbP = 1.0;
        private double _KHbW = 1.0;

        /// <summary>
        /// The seven _H arrays hold one value per point across the face width of the first mesh
        /// element and are filled by CalculateHelix; Clone copies them element by element.
        /// </summary>
        [NonSerialized]
        private double[] _HCrowning = new double[_resolution];
        [NonSerialized]
        private double[] _HPCRelief = new double[_resolution];
        [NonSerialized]
        private double[] _HPLRelief = new double[_resolution];
        [NonSerialized]
        private double[] _HWCRelief = new double[_resolution];
        [NonSerialized]
        private double[] _HWLRelief = new double[_resolution];
        [NonSerialized]
        private double[] _HCorrection = new double[_resolution];
        /// <summary>
        /// Sum of the enabled profiles above, with both end values limited by the summed end
        /// amounts.
        /// </summary>
        [NonSerialized]
        private double[] _HResults = new double[_resolution];
        /// <summary>
        /// Per-point shaft arrays for the pinion, each of length _resolution;
        /// CalculateBendingMoment selects them through local references and clears the load arrays
        /// at the start of every call.
        /// </summary>
        [NonSerialized]
        private double[] _Pq = new double[_resolution];
        [NonSerialized]
        private double[] _PQ = new double[_resolution];
        [NonSerialized]
        private double[] _PM = new double[_resolution];
        [NonSerialized]
        private double[] _PMaf = new double[_resolution];
        [NonSerialized]
        private double[] _PTors = new double[_resolution];
        /// <summary>
        /// Only CalculateTorsionDouble writes this second torsion curve; in the single-helix case
        /// it keeps whatever it held before.
        /// </summary>
        [NonSerialized]
        private double[] _PTors2 = new double[_resolution];
        /// <summary>
        /// The pinion elastic curve interpolated from the coarse solve, handed to
        /// Result.SetPBendingShear in CalculateKHb.
        /// </summary>
        [NonSerialized]
        private double[] _PElastic = new double[_resolution];
        /// <summary>
        /// Seven slots because the shaft model reads element indices 0 to 6 directly: element
        /// lengths here, cumulative end positions in _PLt, outer diameters in _PD and inner
        /// diameters in _PDs.
        /// </summary>
        [NonSerialized]
        private double[] _PL = new double[7];
        [NonSerialized]
        private double[] _PLt = new double[7];
        [NonSerialized]
        private double[] _PD = new double[7];
        [NonSerialized]
        private double[] _PDs = new double[7];
        /// <summary>
        /// Wheel counterparts of the pinion arrays above, selected when CalculateBendingMoment or
        /// the torsion methods run for Object.Wheel.
        /// </summary>
        [NonSerialized]
        private double[] _Wq = new double[_resolution];
        [NonSerialized]
        private double[] _WQ = new double[_resolution];
        [NonSerialized]
        private double[] _WM = new double[_resolution];
        [NonSerialized]
        private double[] _WMaf = new double[_resolution];
        [NonSerialized]
        private double[] _WTors = new double[_resolution];
        [NonSerialized]
        private double[] _WTors2 = new double[_resolution];
        [NonSerialized]
        private double[] _WElastic = new double[_resolution];
        [NonSerialized]
        private double[] _WL = new double[7];
        [NonSerialized]
        private double[] _WLt = new double[7];
        [NonSerialized]
        private double[] _WD = new double[7];
        [NonSerialized]
        private double[] _WDs = new double[7];
        /// <summary>
        /// Taken from VersionService when the instance is created.
        /// </summary>
        public string Version = VersionService.GetVersion();

#endregion Fields

#region Events

        /// <summary>
        /// Raised by FixBendingDiameters after the bending and torsion diameters have been written
        /// into the geometry objects.
        /// </summary>
        public event GeometryChangedHandler GeometryChanged;

#endregion Events

#region Delegates

        public delegate void GeometryChangedHandler(object sender, EventArgs e);

#endregion Delegates

#region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Data"/> class.
        /// </summary>
        public Data()
        {
            // TIE decides in the torsion methods from which end the torsion curve is measured and,
            // for Left, flips the sign of Ksii; pinion and wheel start on opposite sides.
            _PinionGeometry.TIE = Direction.Right;
            _WheelGeometry.TIE = Direction.Left;

            _PinionGeometry.ObjectGeometryChanged += PinionGeometry_ObjectGeometryChanged;
            _WheelGeometry.ObjectGeometryChanged += WheelGeometry_ObjectGeometryChanged;

            // Derives angles, axial forces and diameters from the field defaults; with module and
            // teeth still zero the reference diameters come out as 0.
            RecalcAll();

            // Clears the flags that setters called during RecalcAll may have raised, including
            // those of both geometry objects, so a new instance starts clean.
            IsDirty = false;
        }

#endregion Constructors

#region Methods

        /// <summary>
        /// The null test keeps the call harmless when nobody subscribed to GeometryChanged.
        /// </summary>
        protected virtual void OnGeometryChanged()
        {
            if (GeometryChanged != null)
                GeometryChanged(this, new EventArgs());
        }

        private void WheelGeometry_ObjectGeometryChanged(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// Routed here by the subscription made in the constructor.
        /// </summary>
        private void PinionGeometry_ObjectGeometryChanged(object sender, EventArgs e)
        {
            FixMeanMeshDeflection();
        }
        
        public void Reset()
        {
        }
        
        /// <summary>
        /// FileMode.Open with FileAccess.Read requires an existing file, and File.Open throws when
        /// it is missing; reading itself is delegated to LoadFromStream.
        /// </summary>
        public bool Load(string file)
        {
            FileStream fs = File.Open(file, FileMode.Open, FileAccess.Read);

            LoadFromStream(fs);

            fs.Close();

            IsDirty = false;

            return false;
        }

        /// <summary>
        /// Deserializes into this existing instance rather than building a new one, then rebuilds
        /// the derived values; a null stream changes nothing but the dirty flags and returns false.
        /// </summary>
        public bool LoadFromStream(Stream stream)
        {
            if (stream != null)
            {
                DataFormatter formatter = new DataFormatter();
                
                formatter.Deserialize(stream, this);

                // The derived diameters, angles, deflection and helix profiles are not read from
                // the stream, so they are recomputed from the freshly loaded inputs.
                FixAll();

                IsDirty = false;

                return true;
            }
                
            IsDirty = false;

            return false;
        }

        /// <summary>
        /// StreamWriter creates or overwrites the file; only its BaseStream is handed to the
        /// formatter, tagged with the model type "Data".
        /// </summary>
        public bool Save(string file)
        {
            DataFormatter formatter = new DataFormatter();
            
            StreamWriter writer = new StreamWriter(file);

            formatter.ModelType = "Data";

            formatter.Serialize(writer.BaseStream, this);

            writer.Close();

            IsDirty = false;

            return false;
        }

        /// <summary>
        /// Serializes into a new MemoryStream and hands it to the caller; fileName is only used to
        /// decide whether the dirty flags get cleared, which happens when it is null or empty.
        /// </summary>
        public Stream SaveToStream(string fileName)
        {
            DataFormatter formatter = new DataFormatter();

            MemoryStream fileStream = new MemoryStream();

            formatter.ModelType = "Data";

            formatter.Serialize(fileStream, this);

            if (String.IsNullOrEmpty(fileName))
                IsDirty = false;

            return fileStream;
        }

        /// <summary>
        /// With double helix the S sets of pinion and wheel become exact copies of the C values, so
        /// both helix halves share module, helix angle, teeth, addenda, HA values and pressure
        /// angle. The fields are written directly, so no setter and no Dirty call runs. Reference
        /// diameters come first because the bending and torsion diameters and the axial forces read
        /// them.
        /// </summary>
        public void FixAll()
        {
            if (_CHelix == HelixType.Double)
            {
                _SModuleP = _CModule;
                _SModuleW = _CModule;
                _SHAngleP = _CHAngle;
                _SHAngleW = _CHAngle;
                _STeeth1P = _CTeeth1;
                _STeeth1W = _CTeeth2;
                _SAddendum1P = _CAddendum1;
                _SAddendum1W = _CAddendum2;
                _SecondHA01 = _FirstHA01;
                _SecondHA02 = _FirstHA02;
                _SPAngleP = _CPAngle;
                _SPAngleW = _CPAngle;
            }

            RecalcReferenceDiameter();
            FixMeanMeshDeflection();
            RecalcTransversePressureAngle();
            CalculateHelix();
        }

        /// <summary>
        /// Torsion diameter = reference diameter + 2 * module * (addendum - HA + 0.2); with
        /// reference 100, module 4, addendum 0 and HA 1.4 this gives 100 + 8 * (-1.2) = 90.4.
        /// Results below zero are clamped to 0.
        /// </summary>
        private void FixTorsDiams()
        {
            _PinionGeometry.Dtors1 = _CRefDiam1 + 2 * _CModule * (_CAddendum1 - _FirstHA01 + 0.2);
            _WheelGeometry.Dtors1 = _CRefDiam2 + 2 * _CModule * (_CAddendum2 - _FirstHA02 + 0.2);
            _PinionGeometry.Dtors2 = _SRefDiam1P + 2 * _SModuleP * (_SAddendum1P - _SecondHA01 + 0.2);
            _WheelGeometry.Dtors2 = _SRefDiam1W + 2 * _SModuleW * (_SAddendum1W - _SecondHA02 + 0.2);

            if (_PinionGeometry.Dtors1 < 0)
                _PinionGeometry.Dtors1 = 0;
            
            if (_WheelGeometry.Dtors1 < 0)
                _WheelGeometry.Dtors1 = 0;

            if (_PinionGeometry.Dtors2 < 0)
                _PinionGeometry.Dtors2 = 0;

            if (_WheelGeometry.Dtors2 < 0)
                _WheelGeometry.Dtors2 = 0;
        }

        /// <summary>
        /// Mean mesh deflection = C force / (length of the mesh element * C stiffness); with a
        /// force of 10000, a length of 50 and a stiffness of 20 it is 10. A zero product gives 0
        /// instead of a division by zero.
        /// </summary>
        private void FixMeanMeshDeflection()
        {
            // The same gate opens every recalculation method: when Dirty has just found an
            // unchanged value the flag is false, so the first gated method reached returns at once
            // and sets the flag back, and later calls run normally.
            if (_isNeedRecalculate == false)
            {
                _isNeedRecalculate = true;
                return;
            }

            // The C mesh sits on element 2 when the pinion's first mesh is Third and on element 4
            // otherwise.
            int n = (_PinionGeometry.FirstMesh == Mesh.Third) ? 2: 4;

            double Length = _PinionGeometry.Geometry[n].Length * _CStiffness;
            
            if (Length == 0)
                _MMDeflection = 0;
            else
                _MMDeflection = _CForce / Length;
        }

        /// <summary>
        /// Bending diameter = reference diameter + 2 * module * addendum, e.g. 100 + 2 * 4 * 0.5 =
        /// 104, written through the geometry properties; the torsion diameters and the
        /// GeometryChanged event follow so listeners see both sets updated.
        /// </summary>
        public void FixBendingDiameters()
        {
            if (_isNeedRecalculate == false)
            {
                _isNeedRecalculate = true;
                return;
            }

            PinionGeometry.Dbend1 = _CRefDiam1 + 2 * _CModule * _CAddendum1;
            WheelGeometry.Dbend1 = _CRefDiam2 + 2 * _CModule * _CAddendum2;
            PinionGeometry.Dbend2 = _SRefDiam1P + 2 * _SModuleP * _SAddendum1P;
            WheelGeometry.Dbend2 = _SRefDiam1W + 2 * _SModuleW * _SAddendum1W;

            FixTorsDiams();
            OnGeometryChanged();
        }

        /// <summary>
        /// Angles first because RecalcTransversePressureAngle ends in RecalcAxialForce, which needs
        /// the transverse angles; the reference diameters then cascade into the bending and torsion
        /// diameters.
        /// </summary>
        public void RecalcAll()
        {
            RecalcTransversePressureAngle();
            RecalcTangentialForce();
            RecalcReferenceDiameter();
        }

        /// <summary>
        /// Transverse angle = atan(tan(normal angle) / cos(helix angle)) in degrees: 20 degrees at
        /// a helix of 0 stays 20, at 30 degrees it is atan(0.36397 / 0.86603) = 22.80. The results
        /// are stored in the fields directly, so their setters do not run.
        /// </summary>
        public void RecalcTransversePressureAngle()
        {
            if (_isNeedRecalculate == false)
            {
                _isNeedRecalculate = true;
                return;
            }

            _CTPAngle = 180 / Math.PI * Math.Atan(Math.Tan(_CPAngle / 180 * Math.PI) / Math.Cos(_CHAngle / 180 * Math.PI));
            _STPAngleP = 180 / Math.PI * Math.Atan(Math.Tan(_SPAngleP / 180 * Math.PI) / Math.Cos(_SHAngleP / 180 * Math.PI));
            _STPAngleW = 180 / Math.PI * Math.Atan(Math.Tan(_SPAngleW / 180 * Math.PI) / Math.Cos(_SHAngleW / 180 * Math.PI));
            RecalcAxialForce();
        }

        /// <summary>
        /// Nothing but the gate and the axial force recalculation happens here.
        /// </summary>
        public void RecalcTangentialForce()
        {
            if (_isNeedRecalculate == false)
            {
                _isNeedRecalculate = true;
                return;
            }
            RecalcAxialForce();
        }

        /// <summary>
        /// With ManualAxialForces set the stored axial forces are left as entered; otherwise all
        /// three are recomputed from the tangential forces.
        /// </summary>
        public void RecalcAxialForce()
        {
            if (_isNeedRecalculate == false)
            {
                _isNeedRecalculate = true;
                return;
            }

            if (_ManualAxialForces == false)
            {
                // The sign starts at -1 and flips once for a driven C member, once for
                // counter-clockwise rotation and once for a left helix: driving, clockwise and
                // right gives -1, adding only a left helix gives +1.
                double sign = -1;
            
                if (_CDrivingMember == DriveType.Driven)
                    sign *= -1;

                if (_RotDir == Rotation.CounterClockwise)
                    sign *= -1;

                if (_HelixDir == Direction.Left)
                    sign *= -1;

                // Axial force = sign * force * cos(transverse angle) * tan(helix angle): 10000 at
                // 22.80 and 30 degrees gives 10000 * 0.9219 * 0.5774 = 5323, stored as -5323 with
                // the default sign. The S forces get no sign.
                _CAForce = sign * _CForce * Math.Cos(_CTPAngle * Math.PI / 180) * Math.Tan(_CHAngle * Math.PI / 180); 
                _SPAForce = _SPForce * Math.Cos(_STPAngleP * Math.PI / 180) * Math.Tan(_SHAngleP * Math.PI / 180);
                _SWAForce = _SWForce * Math.Cos(_STPAngleW * Math.PI / 180) * Math.Tan(_SHAngleW * Math.PI / 180);
            }
        }

        /// <summary>
        /// Reference diameter = teeth * module / cos(helix angle): 20 teeth of module 4 give 80 at
        /// 0 degrees and 92.38 at 30 degrees.
        /// </summary>
        private void RecalcReferenceDiameter()
        {
            if (_isNeedRecalculate == false)
            {
                _isNeedRecalculate = true;
                return;
            }

            double cctha = Math.Cos(_CHAngle * Math.PI / 180);
            double cstha = Math.Cos(_SHAngleP * Math.PI / 180);
            double cswha = Math.Cos(_SHAngleW * Math.PI / 180);


            // A cosine of exactly zero is replaced by 1e-8 so the divisions below stay finite.
            if (cctha == 0)
                cctha = 0.00000001;

            if (cstha == 0)
                cstha = 0.00000001;

            if (cswha == 0)
                cswha = 0.00000001;

            // Assigning through the properties marks the object dirty when a diameter changes, and
            // each of these setters also calls FixBendingDiameters; the call at the end then runs
            // with the gate open again.
            CRefDiam1 = _CTeeth1 * _CModule / cctha;
            CRefDiam2 = _CTeeth2 * _CModule / cctha;
            SRefDiam1P = _STeeth1P * _SModuleP / cstha;
            SRefDiam1W = _STeeth1W * _SModuleW / cswha;

            FixBendingDiameters();
        }

        /// <summary>
        /// MemberwiseClone copies every field reference, so the geometry objects and helix arrays
        /// are replaced afterwards to keep the copy from sharing them with the source.
        /// </summary>
        public object Clone()
        {
            Data ret = (Data)MemberwiseClone();
            
            ret.CloneGeometry(_PinionGeometry, _WheelGeometry);
            ret.CloneArrays(this);
            
            return ret;
        }

        /// <summary>
        /// Runs on the new copy: its references, which still point at the source's objects, are
        /// swapped for clones of those objects.
        /// </summary>
        private void CloneGeometry(ObjectGeometry pg, ObjectGeometry wg)
        {
            _PinionGeometry = (ObjectGeometry)pg.Clone();
            _WheelGeometry = (ObjectGeometry)wg.Clone();
        }

        /// <summary>
        /// Fresh arrays of the current _resolution are filled value by value from src, so later
        /// CalculateHelix runs on either object do not show up in the other.
        /// </summary>
        private void CloneArrays(Data src)
        {
            _HCrowning = new double[_resolution];
            _HPCRelief = new double[_resolution];
            _HPLRelief = new double[_resolution];
            _HWCRelief = new double[_resolution];
            _HWLRelief = new double[_resolution];
            _HCorrection = new double[_resolution];
            _HResults = new double[_resolution];

            for (int i = 0; i < _resolution; ++i)
            {
                _HCrowning[i] = src._HCrowning[i];
                _HPCRelief[i] = src._HPCRelief[i];
                _HPLRelief[i] = src._HPLRelief[i];
                _HWCRelief[i] = src._HWCRelief[i];
                _HWLRelief[i] = src._HWLRelief[i];
                _HCorrection[i] = src._HCorrection[i];
                _HResults[i] = src._HResults[i];
            }
        }

        /// <summary>
        /// Gathers every out-of-range finding under one heading per group (pinion and wheel
        /// geometry, load, gear data, lead modifications, misalignments, running-in) and shows them
        /// together in a single MessageBox, leaving out empty groups.
        /// </summary>
        public bool CheckData()
        {
            bool ret = true;
            string msg1 = "", msg2 = "", msg3 = "", msg4 = "", msg5 = "", msg6 = "", msg7 = "", msg8 = "";

            // An element counts as too short when it is below shaft length / (_5054resolution -
            // 1): with 32 coarse points and a 310 shaft anything under 10 is reported. Zero-length
            // elements are skipped, and break reports only the first short element per shaft.
            double l = _PinionGeometry.ShaftLength;
            foreach (Geometry g in _PinionGeometry.Geometry)
            {
                if (g.Length > 0 && g.Length < l / (_5054resolution - 1))
                {
                    msg2 += "\tPinion shaft element too short, there will be a discontinuity in the elastic curve!";
                    ret = false;
                    break;
                }
            }

            l = _WheelGeometry.ShaftLength;
            foreach (Geometry g in _WheelGeometry.Geometry)
            {
                if (g.Length > 0 && g.Length < l / (_5054resolution - 1))
                {
                    msg3 += "\tWheel shaft element too short, there will be a discontinuity in the elastic curve!";
                    ret = false;
                    break;
                }
            }
            // All three tangential forces must lie from 0 to 1e10 inclusive.
            if (_CForce < 0 || _CForce > 1e10 ||
               _SPForce < 0 || _SPForce > 1e10 || _SWForce < 0 || _SWForce > 1e10)
            {
                msg4 += "\tForces should be between 0 and 1e+10!\n";
                ret = false;
            }
           if (_PTorqueMult < 0 || _PTorqueMult > 10 || _WTorqueMult < 0 || _WTorqueMult > 10)
           {
                msg4 += "\tTorque multipliers should be between 0 and 10!\n";
                ret = false;
            }
            if (_PBendingMult < 0 || _PBendingMult > 10 || _WBendingMult < 0 || _WBendingMult > 10)
            {
                msg4 += "\tBending multipliers should be between 0 and 10!\n";
                ret = false;
            }

             // A part load is only checked while its Use flag is set, and then it must be a
             // percentage from 0 to 100.
             if ((_UsePartLoad1 && (_PartLoad1 < 0 || _PartLoad1 > 100)) ||
                (_UsePartLoad2 && (_PartLoad2 < 0 || _PartLoad2 > 100)))
            {
                msg4 += "\tPart loads should be between 0 and 100%!\n";
                ret = false;
            }

             // Settings/Geometry
             if (_CModule < 0 || _CModule > 100 || _SModuleP < 0 || _SModuleP > 100 || _SModuleW < 0 || _SModuleW > 100)
             {
                 msg5 += "\tModule should be between 0 and 100!\n";
                 ret = false;
             }

             if (_CHAngle < 0 || _CHAngle > 45 || _SHAngleP < 0 || _SHAngleP > 45 || _SHAngleW < 0 || _SHAngleW > 45)
            {
                msg5 += "\tHelix angle should be between 0 and 45!\n";
                ret = false;
            }

            // Addenda are checked by magnitude, so values from -2 to 2 pass.
            if (Math.Abs(_CAddendum1) > 2 || Math.Abs(_CAddendum2) > 2 ||
                Math.Abs(_SAddendum1P) > 2 || Math.Abs(_SAddendum1W) > 2)
            {
                msg5 += "\tAddendum should be between -2 and 2!\n";
                ret = false;
            }

            if (_CStiffness < 0 || _CStiffness > 100)
            {
                msg5 += "\tMean mesh stiffness should be between 0 and 100!\n";
                ret = false;
            }

            if (_CPAngle < 0 || _CPAngle > 45 || _SPAngleP < 0 || _SPAngleP > 45 || _SPAngleW < 0 || _SPAngleW > 45)
            {
                msg5 += "\tPressure angle should be between 0 and 45!\n";
                ret = false;
            }

            // check helix direction
            if (_CHelix == HelixType.Single)
            {
                // Only a single helix needs a direction; for double helix None is accepted.
                if (_HelixDir == Direction.None)
                {
                    msg5 += "\tSelect a helix direction";
                    ret = false;
                }
            }

            // Crowning
            if (_Crowning)
            {
                // Crowning values are only checked while crowning is enabled.
                if (_CrownLeft < 0 || _CrownLeft > 1000 || _CrownRight < 0 || _CrownRight > 1000)
                {
                    msg6 += "\tCrowning should be between 0 and 1000!\n";
                    ret = false;
                }
            }

            // End reliefs
            if (_PCurved || _PLinear)
            {
                // Only the pinion extents are checked here, and only while a pinion curved or
                // linear relief is enabled.
                if (_PExtLeft < 0 || _PExtLeft > 1000 || _PExtRight < 0 || _PExtRight > 1000)
                {
                    msg6 += "\tEnd reliefs should be between 0 and 1000!\n";
                    ret = false;
                }
            }

            // Correction
            if (_Correction)
            {
                if (_CorrAmount < 0 || _CorrAmount > 1000)
                {
                    msg6 += "\tHelix correction should be between 0 and 1000!\n";
                    ret = false;
                }
            }

            // Misalignments
            if (_MisManufact < 0 || _MisManufact > 1000 || _MisClearances < 0 || _MisClearances > 1000)
            {
                msg7 += "\tMisalignments should be between 0 and 1000!\n";
                ret = false;
            }

            // Run-in settings
            if ((_PType != SteelType.NoSteel && (_PELimit < 0 || _PELimit > 2000 || _PLSpeed < 0 || _PLSpeed > 1000)) ||
                (_WType != SteelType.NoSteel && (_WELimit < 0 || _WELimit > 2000 || _WLSpeed < 0 || _WLSpeed > 1000)))
            {
                // A shaft whose type is NoSteel is not checked; for any other type a single
                // out-of-range limit or speed adds both the limit and the speed message.
                msg8 += "\tEndurance limites should be between 0 and 2000!\n";
                msg8 += "\tLinear speeds should be between 0 and 1000!\n";
                ret = false;
            }

            if (ret == false)
            {
                // The header comes first and each group is appended with its heading only when it
                // collected text.
                msg1 = "Warning! Variables outside reasonable range!\n\n";

                if (msg2.Length > 0)
                    msg1 += "Pinion geometry:\n" + msg2 + "\n";
                
                if (msg3.Length > 0)
                    msg1 += "Wheel geometry:\n" + msg3 + "\n";
                
                if (msg4.Length > 0)
                    msg1 += "Load:\n" + msg4 + "\n";
                
                if (msg5.Length > 0)
                    msg1 += "Gear data:\n" + msg5 + "\n";
                
                if (msg6.Length > 0)
                    msg1 += "Lead modifications:\n" + msg6 + "\n";
                
                if (msg7.Length > 0)
                    msg1 += "Misalignments:\n" + msg7 + "\n";
                
                if (msg8.Length > 0)
                    msg1 += "Running-in amounts:\n" + msg8 + "\n";

                // MessageBox.Show is modal, so the method returns only after the user closes the
                // warning.
                MessageBox.Show(msg1);
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Scales all tangential forces (and the axial forces when they are entered manually) by
        /// loadmultiplier, then alternates the shaft curve calculation with Result.CalculateKHb
        /// until KHb changes by less than AcceptableDeviation or MaxIterations passes have run.
        /// Without manual axial forces the CForce setter recomputes the axial forces from the
        /// scaled value. A null results returns before anything is touched.
        /// </summary>
        public void CalculateKHb(Result results, double loadmultiplier)
        {
            if (results == null)
                return;

            results.SetMisalignments(_MisDeflect, _MisManufact, _MisManufactDir, _MisClearances, _MisClearancesDir);

            // The starting value only serves as the reference for the first convergence test: the
            // fixed CKHb without iteration, otherwise InitialKHb (1.0).
            if (NoIteration)
                _KHb = CKHb;
            else
                _KHb = InitialKHb;
            
            double save_CForce, save_SPForce, save_SWForce, save_CAForce, save_SPAForce, save_SWAForce, save_MMDeflection;
            
            // The unscaled values are kept so that the object ends the calculation with the loads
            // the user entered, whatever multiplier was applied.
            save_CForce = CForce;
            save_SPForce = SPForce;
            save_SWForce = SWForce;
            save_CAForce = CAForce;
            save_SPAForce = SPAForce;
            save_SWAForce = SWAForce;
            save_MMDeflection = MMDeflection;
            
            CForce *= loadmultiplier;
            SPForce *= loadmultiplier;
            SWForce *= loadmultiplier;
            if (_ManualAxialForces)
            {
                CAForce *= loadmultiplier;
                SPAForce *= loadmultiplier;
                SWAForce *= loadmultiplier;
            }
            
            // The deflection is recomputed from the scaled force before it is copied into the data
            // held by results.
            FixMeanMeshDeflection();
            
            results.Data.MMDeflection = MMDeflection;
            
            _LoadSide = MisalignmentDirection.Unknown;
            
            bool found = false;
            
            // Example: starting at 1.0, a first result of 1.18 differs by 0.18 and the loop
            // continues; a second result of 1.183 differs by 0.003, which is below 0.005, so the
            // loop stops. With NoIteration the first pass ends it.
            for (int iteration = 0; (iteration < MaxIterations) && !found; ++iteration)
            {
                // Pinion first, then wheel; from the second pass on both read results.Ksii, which
                // the previous pass's CalculateKHb produced.
                CalculateBendingMoment(Object.Pinion, results, iteration);
                CalculateBendingMoment(Object.Wheel, results, iteration);
                results.SetPBendingShear(_PElastic);
                results.SetPTorsion(_PTors, _PTors2);
                results.SetWBendingShear(_WElastic);
                results.SetWTorsion(_WTors, _WTors2);
                results.FixMeshDeflections();
                results.CalculateKHb();
                _LoadSide = results.LoadSide;

                if (Math.Abs(_KHb - results.KHb) < AcceptableDeviation || NoIteration)
                    found = true;

                // Stored even on the final pass, so _KHb ends as the last value the results
                // reported.
                _KHb = results.KHb;
            }
            
            // Restored through the setters, which also rerun the axial force and deflection
            // recalculations for the original loads.
            CForce = save_CForce;
            SPForce = save_SPForce;
            SWForce = save_SWForce;
            CAForce = save_CAForce;
            SPAForce = save_SPAForce;
            SWAForce = save_SWAForce;
            MMDeflection = save_MMDeflection;
        }

        /// <summary>
        /// This function calculates bending moment and the elastic curve of the shaft.
        /// </summary>
        private void CalculateBendingMoment(Object type, Result results, int Iteration)
        {
            // The element end positions L1 to L7 and the lengths L02 to L07 are copied from Lt and
            // L further down.
            double L1 = 0, L2 = 0, L3 = 0, L4 = 0, L5 = 0, L6 = 0, L7 = 0; // element end positions
            double L02, L03, L04, L05, L06, L07; // element lengths
            
            double sigma = 0;
            
            double Fa1 = 0, Fa2 = 0, // Axial forces [N]
                D1 = 0, D2 = 0, // Reference diameters [mm]
                St1 = 0, St2 = 0, // Transverse pressure angle
                M01, M0;

            // These references are bound to the pinion or wheel arrays below, so the calculation
            // writes straight into the instance's buffers.
            double[] q1 = null;
            double[] Q1 = null;
            double[] M1 = null;
            double[] Maf1 = null;
            double[] Tors1 = null;
            double[] Elastic1 = null;
            // Receives the ten integration constants from CalculateConstants.
            double[] C = new double[10];
            // Ring area pi * (D^2 - d^2) / 4 and pi * (D^4 - d^4) / 64 for each fine grid point.
            double[] Wb = new double[_resolution];
            double[] Ip = new double[_resolution];
            
            double[] L = null;
            double[] D = null, Ds = null, Lt = null;
            int elements;

            double C1, C2, C3, C4, C5, C6, C7, C8, C9, C10; // integration constants
            double P1, P2, R1, R2, S1, S2; // axial force distribution terms

            // The constants E and G enter only as E * Ip and G * Wb in the curvature terms.
            double E = 206000;
            double G = 80000;
            double D12, D22, D14, D24;

            double X, Y1, Y2, F;

            double multiplier = 1;
       
            int i = 0;

            if (type == Object.Pinion)
            {
                elements = _PinionGeometry.NumberOfElements;
                q1 = _Pq;
                Q1 = _PQ;
                M1 = _PM;
                Maf1 = _PMaf;
                Tors1 = _PTors;
                Elastic1 = _PElastic;
                L = _PL;
                D = _PD;
                Ds = _PDs;
                Lt = _PLt;

                // sigma becomes the total shaft length and Lt the running sum of element lengths,
                // e.g. lengths 20, 20, 50 give Lt 20, 40, 90.
                for (int j = 0; j < elements; ++j)
                {
                    sigma += _PinionGeometry.Geometry[j].Length;
                    L[j] = _PinionGeometry.Geometry[j].Length;
                    Lt[j] = sigma;
                    D[j] = _PinionGeometry.Geometry[j].Outer;
                    Ds[j] = _PinionGeometry.Geometry[j].Inner;
                }
            
                // With the C mesh first, load 1 is the C force on element 2 and load 2 the
                // projected S force on element 4; the else branch swaps the roles.
                if (_PinionGeometry.FirstMesh == Mesh.Third)
                {
                    _F1 = _CForce;
                    _F2 = _SPForce;
                    Fa1 = _CAForce;
                    Fa2 = _SPAForce;
                    D1 = _CRefDiam1;
                    D2 = _SRefDiam1P;
                    St1 = _CTPAngle;
                    St2 = _STPAngleP;
                    
                    // The S force is projected onto the C load direction: with SigmaP 0 and both
                    // transverse angles 20, matching driving roles give cos(0) = 1, so the full
                    // force, while opposite roles give -cos(-40) = -0.766 times the force.
                    if (_CDrivingMember ==  _SDrivingMemberP)
                        _F2 = _SPForce * Math.Cos((_SigmaP + St2 - St1) * Math.PI / 180);
                    else
                        _F2 = -_SPForce * Math.Cos((_SigmaP - St2 - St1) * Math.PI / 180);
                    
                    // St2 is only overwritten after the projection has used the S angle; from here
                    // on it feeds the axial force moment.
                    St2 = St1 - _SigmaP;
                    // Ksii for the S mesh comes from KHbP; for the C mesh it is the fixed CKHb
                    // without iteration, 0 on the first pass and results.Ksii afterwards.
                    _Ksii2 = _KHbP > 0 ? _KHbP - 1 : 1 + _KHbP;
                    
                    if (_NoIteration)
                        _Ksii1 = _CKHb > 0 ? _CKHb - 1 : 1 + _CKHb;
                    else
                        _Ksii1 = Iteration != 0 ? results.Ksii : 0;
                }
                else
                {
                    _F1 = _SPForce;
                    _F2 = _CForce;
                    Fa1 = _SPAForce;
                    Fa2 = _CAForce;
                    D1 = _SRefDiam1P;
                    D2 = _CRefDiam1;
                    St1 = _STPAngleP;
                    St2 = _CTPAngle;

                    if (_CDrivingMember ==  _SDrivingMemberP)
                        _F1 = _SPForce * Math.Cos((_SigmaP + St1 - St2) * Math.PI / 180);
                    else
                        _F1 = -_SPForce * Math.Cos((_SigmaP - St2 - St1) * Math.PI / 180);

                    St1 = St2 - _SigmaP;
                    _Ksii1 = _KHbP > 0 ? _KHbP - 1 : 1 + _KHbP;
                    
                    if (_NoIteration)
                        _Ksii2 = _CKHb > 0 ? _CKHb - 1 : 1 + _CKHb;
                    else
                        _Ksii2 = Iteration != 0 ? results.Ksii : 0;
                }
            
                // Applied to the solved deflection together with the factor 1000.
                multiplier = _PBendingMult;
            }
            else if (type == Object.Wheel)
            {
                elements = _WheelGeometry.NumberOfElements;
                q1 = _Wq;
                Q1 = _WQ;
                M1 = _WM;
                Maf1 = _WMaf;
                Tors1 = _WTors;
                Elastic1 = _WElastic;
                L = _WL;
                D = _WD;
                Ds = _WDs;
                Lt = _WLt;

                for (i = 0; i < elements; ++i)
                {
                    sigma += _WheelGeometry.Geometry[i].Length;
                    L[i] = _WheelGeometry.Geometry[i].Length;
                    Lt[i] = sigma;
                    D[i] = _WheelGeometry.Geometry[i].Outer;
                    Ds[i] = _WheelGeometry.Geometry[i].Inner;
                }

                if (_WheelGeometry.FirstMesh == Mesh.Third)
                {
                    _F1 = _CForce;
                    _F2 = _SWForce;
                    // The C axial force enters the wheel shaft with the opposite sign from the
                    // pinion, in both mesh orders.
                    Fa1 = -_CAForce;
                    Fa2 = _SWAForce;
                    D1 = _CRefDiam2;
                    D2 = _SRefDiam1W;
                    St1 = _CTPAngle;
                    St2 = _STPAngleW;
                   
                    // On the wheel the projection signs are the other way round from the pinion:
                    // matching driving roles give the negative cosine.
                    if (_CDrivingMember ==  _SDrivingMemberW)
                        _F2 = -_SWForce * Math.Cos((_SigmaW - St2 - St1) * Math.PI / 180);
                    else
                        _F2 = _SWForce * Math.Cos((_SigmaW + St2 - St1) * Math.PI / 180);
                    
                    St2 = St1 - _SigmaW;
                    
                    // Same conversion as on the pinion, fed from KHbW.
                    _Ksii2 = _KHbW > 0 ? _KHbW - 1 : 1 + _KHbW;

                    if (_NoIteration)
                        _Ksii1 = _CKHb > 0 ? _CKHb - 1 : 1 + _CKHb;
                    else
                        _Ksii1 = Iteration != 0 ? results.Ksii : 0;
                }
                else
                {
                    _F1 = _SWForce;
                    _F2 = _CForce;
                    Fa1 = _SWAForce;
                    Fa2 = -_CAForce;
                    D1 = _SRefDiam1W;
                    D2 = _CRefDiam2;
                    St1 = _STPAngleW;
                    St2 = _CTPAngle;
                   
                    if (_CDrivingMember ==  _SDrivingMemberW)
                        _F1 = -_SWForce * Math.Cos((_SigmaW - St2 - St1) * Math.PI / 180);
                    else
                        _F1 = _SWForce * Math.Cos((_SigmaW + St2 - St1) * Math.PI / 180);
                    
                    // Here St1 is set from the main-stage angle minus SigmaW,
                    // matching the St2 adjustment in the branch above.
                    St1 = St2 - _SigmaW;

                    _Ksii1 = _KHbW > 0 ? _KHbW - 1 : 1 + _KHbW;
                    
                    if (_NoIteration)
                        _Ksii2 = _CKHb > 0 ? _CKHb - 1 : 1 + _CKHb;
                    else
                        _Ksii2 = Iteration != 0 ? results.Ksii : 0;
                }

                multiplier = _WBendingMult;
            }

            // These references stay null only when type is neither Pinion nor Wheel, and then
            // nothing is computed.
            if (q1 == null || Q1 == null || M1 == null || Maf1 == null || Tors1 == null ||
                Elastic1 == null || L == null || Lt == null || D == null || Ds == null)
                return;

            // Only the lengths of elements 1 to 6 and all seven end positions are needed; element
            // 0 is bounded by position 0 and L1.
            L02 = L[1];
            L03 = L[2];
            L04 = L[3];
            L05 = L[4];
            L06 = L[5];
            L07 = L[6];
            L1 = Lt[0];
            L2 = Lt[1];
            L3 = Lt[2];
            L4 = Lt[3];
            L5 = Lt[4];
            L6 = Lt[5];
            L7 = Lt[6];

            double x;
            int y;

            // Evenly spaced fine points over the whole shaft; each picks the element containing x,
            // taking a later element only if its length is positive. With Lt[1] = 40 and Lt[2] =
            // 90, x = 50 lands in element 2.
            for (int z = 0; z < _resolution; ++z)
            {
                q1[z] = 0;
                Q1[z] = 0;
                M1[z] = 0;
                Maf1[z] = 0;
                Tors1[z] = 0;
                x = sigma * z / (_resolution - 1);

                if (x >= L6 && L07 > 0)
                    y = 6;
                else if (x >= L5 && L06 > 0)
                    y = 5;
                else if (x >= L4 && L05 > 0)
                    y = 4;
                else if (x >= L3 && L04 > 0)
                    y = 3;
                else if (x >= L2 && L03 > 0)
                    y = 2;
                else if (x >= L1 && L02 > 0)
                    y = 1;
                else
                    y = 0;

                D12 = D[y] * D[y];
                D14 = D12 * D12;
                D22 = Ds[y] * Ds[y];
                D24 = D22 * D22;
                
                Wb[z] = Math.PI * (D12 - D22) / 4;
                Ip[z] = Math.PI * (D14 - D24) / 64;
            }

            // A zero-length load element gets a huge length so its line load F / L comes out near
            // zero instead of dividing by zero.
            if (L03 <= 0)
                L03 = 1e100;
            
            if (L05 <= 0)
                L05 = 1e100;
            
            // Mean line load = force / element length, e.g. 10000 / 50 = 200; its starting value
            // is reduced by (1 - Ksii), so Ksii 0.2 gives 160.
            double q10 = _F1 / L03;
            double q20 = _F2 / L05;
            
            _q01 = q10 * (1 - _Ksii1);
            _q02 = q20 * (1 - _Ksii2);
            
            // The two axial forces times half their diameter and sin of the stored angle give a
            // couple, spread over the total length L7 as a constant shear M01; M0 is its opposite.
            M01 = (Fa1 * D1 * Math.Sin(St1 * Math.PI / 180) + Fa2 * D2 * Math.Sin(St2 * Math.PI / 180)) / (2 * L7);
            M0 = -M01;
            
            // From here on Fa1 and Fa2 are axial forces per unit length of their load elements.
            Fa1 = Fa1 / L03;
            Fa2 = Fa2 / L05;
            
            // P, R and S describe the linearly varying axial distribution: P is the start value, R
            // its slope and S the offset that makes the integral vanish at the element start; they
            // are used in the mafx expressions.
            P1 = Fa1 - _Ksii1 * Fa1;
            P2 = Fa2 - _Ksii2 * Fa2;
            
            R1 = 2 * _Ksii1 * Fa1 / L03;
            R2 = 2 * _Ksii2 * Fa2 / L05;

            S1 = L2 * (R1 * L2 / 2 - P1);
            S2 = L4 * (R2 * L4 / 2 - P2);
            
            // A shaft of zero total length stops here, after the load arrays were cleared but
            // before any curve is written.
            if (sigma <= 0)
                return;

            // CalculateConstants reads _F1, _F2, _Ksii1, _Ksii2, _q01 and _q02, so these must be
            // set first as above.
            CalculateConstants(type, Lt, L, C);

            C1 = C[0];
            C2 = C[1];
            C3 = C[2];
            C4 = C[3];
            C5 = C[4];
            C6 = C[5];
            C7 = C[6];
            C8 = C[7];
            C9 = C[8];
            C10 = C[9];
            
            M1[_resolution - 1] = 0;

            // The single-helix torsion is always computed; for double helix CalculateTorsionDouble
            // then writes both torsion arrays again.
            CalculateTorsionSingle(type, results, Iteration);
            if (_CHelix == HelixType.Double)
                CalculateTorsionDouble(type, results, Iteration);

            double z1 = sigma / (_resolution - 1);

            double [,] A = new double[_resolution,_resolution];
            if (A != null)
            {
                for (i = 0; i < _resolution; ++i)
                    for (int j = 0; j < _resolution; ++j)
                        A[i,j] = 0;

                for (i = 1; i < _resolution - 1; ++i)
                {
                    A[i,i - 1] = 4 * z1 * z1;
                    A[i,i] = -8 * z1 * z1;
                    A[i,i + 1] = 4 * z1 * z1;
                }
                
                A[0,0] = 1;
                A[_resolution - 1,_resolution - 1] = 1;
                Utilities.InvertMatrix(A, null);

                double[] B = new double[_resolution];
                if (B != null)
                {
                    double z14 = 4 * z1 * z1 * z1 * z1;

                    for (i = 0; i < _resolution; ++i)
                    {
                        x = sigma * i / (_resolution - 1);
                        if (x >= L6 && L07 > 0)
                            y = 6;
                        else if (x >= L5 && L06 > 0)
                            y = 5;
                        else if (x >= L4 && L05 > 0)
                            y = 4;
                        else if (x >= L3 && L04 > 0)
                            y = 3;
                        else if (x >= L2 && L03 > 0)
                            y = 2;
                        else if (x >= L1 && L02 > 0)
                            y = 1;
                        else
                            y = 0;

                        double d1 = Ds[y];
                        double d2 = D[y];
                       
                        if (d2 == 0)
                            d2 = 1;
                       
                        X = d1 / d2;
                        Y1 = (1 + X * X) * (1 + X * X);
                        Y2 = (8.8 * Y1 + 23.6 * X * X) / (7.8 * Y1);
                       
                        B[i] = z14 * (-M1[i] / (E * Ip[i]) - Y2 * q1[i] / (G * Wb[i]));
                    }
                   
                    B[_resolution - 1] = 0;

                    // Count the points of each element in the coarse representation
                    int[] nL = new int[7];
                    // Coarse grid used for the deflection solve: nL counts intervals per element,
                    // segL is the step inside each element and newL lists the step of every
                    // interval in order.
                    double[] segL = new double[7];
                    double[] newL = new double[_5054resolution];
                    double[,] newA = new double[_5054resolution,_5054resolution];
               
                    for (i = 0; i < 7; ++i)
                    {
                        // Intervals are shared out by length and rounded: a 60 element on a 300
                        // shaft gets 31 * 60 / 300 + 0.5 = 6.7, so 6.
                        nL[i] = (int)(((_5054resolution - 1) * L[i] / sigma) + 0.5);
                    }

                    int n = 0;

                    // Repeats until the counts add up to exactly _5054resolution - 1 intervals.
                    // Lengths 40, 20, 60, 30, 60, 20, 70 on a 300 shaft round to 4, 2, 6, 3, 6, 2,
                    // 7 = 30; the pass finds the largest count at element 6 and records element 1
                    // as newpoint, and raising that element to 3 gives 31.
                    while (n != _5054resolution - 1)
                    {
                        int max = 0;
                        int newmax = _5054resolution - 1;
                        int point = 0;
                        int newpoint = 0;
                        n = 0;

                        for (int j = 0; j < 7; ++j)
                        {
                            if ((L[j] > 0) && (nL[j] > max))
                            {
                                max = nL[j];
                                point = j;
                            }
                            else if ((L[j] > 0) && (nL[j] < newmax))
                            {
                                newmax = nL[j];
                                newpoint = j;
                            }
                            n += nL[j];
                        }

                        // Too many intervals take one from the largest element; with double helix
                        // elements 2 and 4 lose one together so both load elements keep the same
                        // count.
                        if (n > _5054resolution - 1)
                        {
                            --nL[point];
                            
                            if (_CHelix == HelixType.Double)
                            {
                                if (point == 2)
                                    --nL[4];
                                else if (point == 4)
                                    --nL[2];
                            }
                        }
                        else if (n < _5054resolution - 1)
                            ++nL[newpoint];
                    }

                    // An element without intervals gets step 0, which the interpolation at the end
                    // treats as a jump over the whole element.
                    for (int j = 0; j < 7; ++j)
                    {
                        if (nL[j] == 0)
                            segL[j] = 0;
                        else
                            segL[j] = L[j] / nL[j];
                    }

                    int l = 0;

                    for (int j = 0; j < 7; ++j)
                    {
                        for (int m = 0; m < nL[j]; ++m)
                        {
                            newL[l++] = segL[j];
                        }
                    }

                    for (i = 0; i < _5054resolution; ++i)
                        for (int j = 0; j < _5054resolution; ++j)
                            newA[i,j] = 0;

                    // The end rows are identity rows paired with zero right sides, so the
                    // deflection is 0 at both shaft ends.
                    newA[0,0] = 1;
                    newA[_5054resolution - 1,_5054resolution - 1] = 1;
               
                    // For equal steps h an interior row becomes 4h^2 * (y[i-1] - 2y[i] + y[i+1])
                    // and the right-side factor D1x becomes 4h^4, so each row states that the
                    // second difference over h^2 equals the curvature term.
                    for (i = 1; i < _5054resolution - 1; ++i)
                    {
                        newA[i,i - 1] = 4 * newL[i] * newL[i];
                        newA[i,i] = -4 * (newL[i - 1] * newL[i - 1] + newL[i] * newL[i]);
                        newA[i,i + 1] = 4 * newL[i - 1] * newL[i - 1];
                    }
                    
                    // The product below multiplies newA with the right-hand side, so from here on
                    // newA is used as the inverse.
                    Utilities.InvertMatrix(newA, null);

                    // Per coarse point: xx the line load, zz the bending moment (before its
                    // correction), mafx the moment of the axial forces, yy the right-hand side,
                    // and the section values copied from each element.
                    double[] xx = new double[_5054resolution];
                    double[] yy = new double[_5054resolution];
                    double[] zz = new double[_5054resolution];
                    double[] mafx = new double[_5054resolution];
                    double[] D1x = new double[_5054resolution];
                    double[] Wb2x = new double[_5054resolution];
                    double[] Ip2x = new double[_5054resolution];
                    double[] Y2x = new double[_5054resolution];
               
                    for (i = 0; i < _5054resolution; ++i)
                    {
                        D1x[i] = 0;
                        Ip2x[i] = 0;
                        Wb2x[i] = 0;
                        Y2x[i] = 0;
                    }
               
                    int p = 0;

                    // Each element's section values are copied to all of its coarse points; d2 ==
                    // 0 is replaced by 1 to avoid dividing by zero.
                    for (i = 0; i < 7; ++i)
                    {
                        double d1 = Ds[i];
                        double d2 = D[i];
                        
                        if (d2 == 0)
                            d2 = 1;
                       
                        X = d1 / d2;
                        
                        D12 = D[i] * D[i];
                        D14 = D12 * D12;
                        D22 = Ds[i] * Ds[i];
                        D24 = D22 * D22;
                        double Wbs = Math.PI * (D12 - D22) / 4;
                        double Ips = Math.PI * (D14 - D24) / 64;
                        // Y2 depends only on the ratio X of inner to outer diameter: a solid
                        // section (X = 0) gives 8.8 / 7.8 = 1.128, and X = 0.5 gives 19.65 / 12.19
                        // = 1.612.
                        Y1 = (1 + X * X) * (1 + X * X);
                        Y2 = (8.8 * Y1 + 23.6 * X * X) / (7.8 * Y1);
                        
                        for (int j = 0; j < nL[i]; ++j)
                        {
                            Ip2x[p] = Ips;
                            Wb2x[p] = Wbs;
                            Y2x[p++] = Y2;
                        }
                    }
               
                    // Where the next non-empty element has a larger outer diameter, the first
                    // point of that element takes the section values of the smaller element before
                    // it.
                    for (i = 0; i < 6; ++i)
                    {
                        if (L[i] > 0)
                        {
                            n = -1;

                            for (int j = i + 1; j < 7; ++j)
                            {
                                if (L[j] > 0)
                                {
                                    n = j;
                                    p = -1;

                                    for (int m = 0; m <= i; ++m)
                                    {
                                        p += nL[m];
                                    }

                                    int next = p + 1;

                                    if (D[n] > D[i])
                                    {
                                        Wb2x[next] = Wb2x[p];
                                        Ip2x[next] = Ip2x[p];
                                    }

                                    break;
                                }
                            }
                        }
                    }

                    // Each coarse point's position F starts at its element's start and advances by
                    // segL; the branches below pick the piece of the moment curve for the region
                    // it lies in.
                    p = 0;

                    for (i = 0; i < 7; ++i)
                    {
                        F = Lt[i] - L[i];

                        for (int j = 0; j < nL[i]; ++j)
                        {
                            if (F > sigma)
                                F = sigma;

                            // Past the end of load element 4 there is no line load, and the moment
                            // is the linear piece C9 * F + C10.
                            if (F >= L5)
                            {
                                xx[p] = 0;
                                yy[p] = C9;
                                zz[p] = C9 * F + C10;
                                mafx[p] = M01 * (L7 - F);
                            }
                            else if (F >= L4 + 0.001)
                            {
                                // The load grows linearly across the element: it starts at q0 =
                                // q(1 - Ksii) and ends at q0 + 2 * Ksii * F / L = q(1 + Ksii), so
                                // q = 200 with Ksii 0.2 runs from 160 to 240 and averages 200.
                                xx[p] = _q02 + 2 * _Ksii2 * _F2 * (F - L4) / (L05 * L05);
                                yy[p] = _q02 * F + C7 + (_Ksii2 * _F2 * F * F - 2 * _Ksii2 * _F2 * L4 * F) / (L05 * L05);
                                zz[p] = C7 * F + C8 + _q02 * F * F / 2 + (_Ksii2 * _F2 * F * F * F / 3 - _Ksii2 * _F2 * L4 * F * F) / (L05 * L05);
                                mafx[p] = M0 * F + Fa1 * L03 * D1 * Math.Sin(St1 * Math.PI / 180) / 2 + D2 * Math.Sin(St2 * Math.PI / 180) * (R2 * F * F / 2 - L4 * R2 * F + P2 * F + S2) / 2;
                            }
                            else if (F >= L3)
                            {
                                xx[p] = 0;
                                yy[p] = C5;
                                zz[p] = C5 * F + C6;
                                mafx[p] = M0 * F + Fa1 * L03 * D1 * Math.Sin(St1 * Math.PI / 180) / 2;
                            }
                            else if (F >= L2 + 0.001)
                            {
                                xx[p] = _q01 + 2 * _Ksii1 * _F1 * (F - L2) / (L03 * L03);
                                yy[p] = _q01 * F + C3 + (_Ksii1 * _F1 * F * F - 2 * _Ksii1 * _F1 * L2 * F) / (L03 * L03);
                                zz[p] = C3 * F + C4 + _q01 * F * F / 2 + (_Ksii1 * _F1 * F * F * F / 3 - _Ksii1 * _F1 * L2 * F * F) / (L03 * L03);
                                mafx[p] = M0 * F + D1 * Math.Sin(St1 * Math.PI / 180) * (R1 * F * F / 2 - L2 * R1 * F + P1 * F + S1) / 2;
                            }
                            else
                            {
                                xx[p] = 0;
                                yy[p] = C1;
                                zz[p] = C1 * F + C2;
                                mafx[p] = M0 * F;
                            }

                            // The axial-force moment is taken off the bending moment and the sign
                            // turned round before the moment enters the curvature.
                            zz[p] -= mafx[p];
                            zz[p] = -zz[p];

                            // D1x = (h[p-1] + h[p])^2 * h[p-1] * h[p]; two equal steps of 10 give
                            // 400 * 100 = 40000 = 4 * 10^4. The first point keeps 0.
                            double Cx = 0;
                            if (p > 0)
                            {
                                Cx = newL[p-1] + newL[p];
                                Cx *= Cx;
                                Cx *= newL[p-1] * newL[p];
                            }
                            D1x[p] = Cx;
                            ++p;
                            F += segL[i];
                        }
                    }

                    // That index is the first coarse point past load element 2, which the branches
                    // above treated as unloaded; it gets the end value of the element's load.
                    p = nL[0] + nL[1] + nL[2];
                    
                    if (L[2] > 0)
                        xx[p] = _q01 + 2 * _Ksii1 * _F1 / L03;
                    
                    p += nL[3] + nL[4];
                    
                    if (L[4] > 0)
                        xx[p] = _q02 + 2 * _Ksii2 * _F2 / L05;
                
                    p = 1;

                    // Interior right sides combine moment / (E * Ip) with Y2 * load / (G * Wb),
                    // times D1x; both end rows are set to 0 to match the identity rows.
                    for (; p < _5054resolution - 1; ++p)
                    {
                        yy[p] = D1x[p] * (-zz[p] / (E * Ip2x[p]) - Y2x[p] * xx[p] / (G * Wb2x[p]));
                    }

                    yy[0] = 0;
                    yy[_5054resolution - 1] = 0;
               
                    double[] zzz = new double[_5054resolution];
               
                    for (int j = 0; j < _5054resolution; ++j)
                    {
                        zzz[j] = 0;

                        for (int m = 0; m < _5054resolution; ++m)
                        {
                            zzz[j] += newA[j,m] * yy[m];
                        }

                        // The solved deflection is multiplied by 1000 and by the shaft's bending
                        // multiplier, so 0.002 becomes 2 at multiplier 1.
                        zzz[j] *= 1000 * multiplier;
                    }

                    double h = 0;
                    double H1 = 0;
                    double H2 = 0;
                    int o1 = 0;
                    int o2 = 0;

                    // Maps the coarse solution onto the fine grid: for each fine position h the
                    // first element with h < Lt[i] is found, its coarse points are stepped through
                    // until one lies at or beyond h, and the value is interpolated linearly
                    // between the two neighbours.
                    for (int j = 0; j < _resolution; ++j)
                    {
                        double value = 0;
                        h = j * sigma / (_resolution - 1);
                        H1 = 0;
                        o1 = 0;

                        for (i = 0; i < 7; ++i)
                        {
                            if (h < Lt[i])
                            {
                                H2 = H1;
                                o2 = o1;

                                while (H2 < h)
                                {
                                    H2 += segL[i];
                                    ++o2;

                                    // A zero-step element is skipped in one step of its whole
                                    // length, and the value is then interpolated from the previous
                                    // fine point instead of a coarse point.
                                    if (segL[i] == 0)
                                    {
                                        H2 += L[i];
                                        --o2;
                                    }
                                }

                                o1 = o2 - 1;
                                H1 = H2 - segL[i];

                                if (segL[i] == 0)
                                    H1 = H2 - L[i];

                                // Clamping keeps o1, o2, H1 and H2 inside the coarse arrays and
                                // the shaft, and dH == 0 is replaced by 1 so the interpolation
                                // never divides by zero.
                                if (o1 < 0)
                                    o1 = 0;
                                
                                if (H1 < 0)
                                    H1 = 0;
                                
                                if (o2 >= _5054resolution)
                                    o2 = _5054resolution - 1;
                                
                                if (H2 > sigma)
                                    H2 = sigma;

                                double dH = H2 - H1;

                                if (dH == 0)
                                    dH = 1;

                                value = zzz[o1] + (zzz[o2] - zzz[o1]) * (h - H1) / dH;

                                if (segL[i] == 0 && j > 0)
                                    value = Elastic1[j - 1] + (zzz[o2] - Elastic1[j - 1]) * (h - H1) / dH;

                                break;
                            }

                            H1 = Lt[i];
                            o1 += nL[i];
                        }

                        // The last fine point lies at h == sigma, which no element passes the h <
                        // Lt[i] test for, so it keeps value 0, the same as the supported end.
                        Elastic1[j] = value;
                    }
                }
            }
        }
            
        /// <summary>
        /// This function calculates constants.
        /// Called by CalculateBendingMoment.
        /// </summary>
        public void CalculateConstants(Object type, double[] Lt, double[] L, double[] C)
        {
            // Solves the 10 x 10 system for the slope and offset constants of the five regions of
            // the moment curve; the result is C = inverse(A) * B.
            double[] B = new double[10];
            double[,] A = new double[10, 10];

            if (A != null)
            {
                for (int i = 0; i < 10; ++i)
                    for (int j = 0; j < 10; ++j)
                        A[i,j] = 0;

                // Row 0 with a zero right side makes C2 = 0, and row 9 makes C9 * Lt[6] + C10 = 0,
                // so the moment curve vanishes at both ends.
                A[0,1] = 1;
                // Rows 1 to 8 come in pairs that match slope and value of neighbouring regions at
                // Lt[1], Lt[2], Lt[3] and Lt[4].
                A[1,0] = 1;
                A[1,2] = -1;

                A[2,0] = Lt[1];
                A[2,1] = 1;
                A[2,2] = -Lt[1];
                A[2,3] = -1;
                
                A[3,2] = -1;
                A[3,4] = 1;
                
                A[4,2] = -Lt[2];
                A[4,3] = -1;
                A[4,4] = Lt[2];
                A[4,5] = 1;

                A[5,4] = 1;
                A[5,6] = -1;

                A[6,4] = Lt[3];
                A[6,5] = 1;
                A[6,6] = -Lt[3];
                A[6,7] = -1;

                A[7,6] = -1;
                A[7,8] = 1;

                A[8,6] = -Lt[4];
                A[8,7] = -1;
                A[8,8] = Lt[4];
                A[8,9] = 1;

                A[9,8] = Lt[6];
                A[9,9] = 1;

                // The lengths of load elements 2 and 4 are replaced by 1 when zero, so the load
                // terms in B stay finite.
                double Z2 = L[2];
                double Z4 = L[4];
            
                if (Z2 == 0)
                    Z2 = 1;
            
                if (Z4 == 0)
                    Z4 = 1;
            
                double Z22 = Z2 * Z2;
                double Z42 = Z4 * Z4;
                double Z12 = Lt[1] * Lt[1];
                double Z13 = Z12 * Lt[1];
                double Z32 = Lt[2] * Lt[2];
                double Z62 = Lt[3] * Lt[3];
                double Z63 = Z62 * Lt[3];
                double Z82 = Lt[4] * Lt[4];

                // The load amplitudes come from the _F, _Ksii and _q fields that
                // CalculateBendingMoment set for the current shaft just before this call.
                double F1 = _Ksii1 * _F1;
                double F2 = _Ksii2 * _F2;

                B[0] = 0;
                B[1] = _q01 * Lt[1] - F1 * Z12 / Z22;
                B[2] = _q01 * Z12 / 2 - 2 * F1 * Z13 / (3 * Z22);
                B[3] = _q01 * Lt[2] - F1 * Lt[2] * (2 * Lt[1] - Lt[2]) / Z22;
                B[4] = _q01 * Z32 / 2 - F1 * Z32 * (Lt[1] - Lt[2] / 3) / Z22;
                B[5] = _q02 * Lt[3] - F2 * Z62 / Z42;
                B[6] = _q02 * Z62 / 2 - 2 * F2 * Z63 / (3 * Z42);
                B[7] = _q02 * Lt[4] - F2 * Lt[4] * (2 * Lt[3] - Lt[4]) / Z42;
                B[8] = _q02 * Z82 / 2 - F2 * Z82 * (Lt[3] - Lt[4] / 3) / Z42;
                B[9] = 0;

                // The product below treats A as its inverse after this call.
                Utilities.InvertMatrix(A, null);

                for (int i = 0; i < 10; ++i)
                {
                    C[i] = 0;

                    for (int j = 0; j < 10; ++j)
                    {
                        C[i] += A[i,j] * B[j];
                    }
                }
            }
        }

        /// <summary>
        /// Fills the shaft's torsion array over the length of its first mesh element only, using
        /// the C tangential force, the C reference diameter of that shaft, the torsion diameter
        /// Dtors1 and the inner diameter of that element.
        /// </summary>
        private void CalculateTorsionSingle(Object type, Result results, int Iteration)
        {
            int rows = 0;
            int i;
            double sigma = 0;
            double[] tors = null;
            double[] L = null;
            double[] D = null;
            double[] Ds = null;
            double[] Lt = null;
            double x, F = 0, D0 = 0, cosAlpha, cosAlpha2 = 0;
            double G = 80000;
            double y;
            double Ksii = 0;
            double Tm = 1; // Torsional multiplier
            
            if (type == Object.Pinion)      // Pinion
            {
                rows = _PinionGeometry.NumberOfElements;
                tors = _PTors;
                L = _PL;
                D = _PD;
                Ds = _PDs;
                Lt = _PLt;
                
                // The element arrays are refilled exactly as in CalculateBendingMoment, so either
                // method can run first.
                for (i = 0; i < rows; ++i)
                {
                    sigma += _PinionGeometry.Geometry[i].Length;
                    L[i] = _PinionGeometry.Geometry[i].Length;
                    
                    if (i == 0)
                        Lt[i] = L[i];
                    else
                        Lt[i] = Lt[i - 1] + L[i];
                    
                    D[i] = _PinionGeometry.Geometry[i].Outer;
                    Ds[i] = _PinionGeometry.Geometry[i].Inner;
                }
                
                D0 = _CRefDiam1;
                F = _CForce;
                
                cosAlpha = Math.Cos(_CTPAngle * Math.PI / 180);
                cosAlpha2 = cosAlpha * cosAlpha;
                
                // Ksii follows the same rule as the C mesh in CalculateBendingMoment: fixed CKHb
                // without iteration, 0 on the first pass, results.Ksii afterwards.
                if (_NoIteration)
                    Ksii = _CKHb > 0 ? _CKHb - 1 : 1 + _CKHb;
                else
                    Ksii = Iteration > 0 ? results.Ksii : 0;

                Tm = _PTorqueMult;

            }
            else if (type == Object.Wheel)  // Wheel
            {
                rows = _WheelGeometry.NumberOfElements;
                tors = _WTors;
                L = _WL;
                D = _WD;
                Ds = _WDs;
                Lt = _WLt;

                for (i = 0; i < rows; ++i)
                {
                    sigma += _WheelGeometry.Geometry[i].Length;
                    L[i] = _WheelGeometry.Geometry[i].Length;
                   
                    if (i == 0)
                       Lt[i] = L[i];
                    else
                        Lt[i] = Lt[i - 1] + L[i];

                    D[i] = _WheelGeometry.Geometry[i].Outer;
                    Ds[i] = _WheelGeometry.Geometry[i].Inner;
                }

                D0 = _CRefDiam2;
                F = _CForce;
                
                cosAlpha = Math.Cos(_CTPAngle * Math.PI / 180);
                cosAlpha2 = cosAlpha * cosAlpha;
                
                if (_NoIteration)
                    Ksii = _CKHb > 0 ? _CKHb - 1 : 1 + _CKHb;
                else
                    Ksii = Iteration > 0 ? results.Ksii : 0;
                
                Tm = _WTorqueMult;
            }
            
            if (tors == null || L == null || Lt == null || D == null || Ds == null)
                return;
            
            // Set/calculate variables depending on type

            int n = 0;
            Direction dir = Direction.Right;
            double Dtors = 0;
            double yTemp = 1;

            if (type == Object.Pinion)
            {
                Dtors = PinionGeometry.Dtors1;
                // The first mesh value minus one is used as the element index of the mesh.
                n = (int)PinionGeometry.FirstMesh - 1;
                dir = PinionGeometry.TIE;
            }
            else if (type == Object.Wheel)
            {
                Dtors = WheelGeometry.Dtors1;
                n = (int)WheelGeometry.FirstMesh - 1;
                dir = _WheelGeometry.TIE;
            }
            
            yTemp = L[n];

            // Measuring from the other end for a Left TIE also turns the sign of the linear load
            // share.
            if (dir == Direction.Left)
                Ksii = -Ksii;

            // Torque is calculated with this formula
            // M = 8 * Dm0 * Dm0 * cosAlpha2 * F * [Ksii / (3 * L) * x *
            // x*x + (1 - Ksii) * x * x / 2]
            double D12 = Ds[n];
            double D14 = D12 * D12 * D12 * D12;
            double D24 = Dtors * Dtors * Dtors * Dtors;
            
            for (i = 0; i < _resolution; ++i)
            {
                // Points are spread over the mesh element rather than the whole shaft.
                x = i * yTemp / (_resolution - 1);

                if (x > yTemp)
                    x = yTemp;
                
                if (dir == Direction.Right)
                    y = x;
                else
                    y = yTemp - x;

                // At y = 0 the result is 0; at y = L the bracket is L^2 / 2 for Ksii 0 and L^2 / 3
                // * 0.2 + 0.8 * L^2 / 2 = 0.467 L^2 for Ksii 0.2.
                tors[i] = Tm * 1000 * (8 * D0 * D0 * cosAlpha2 * F * (Ksii * y * y * y / (3 * yTemp) + (1 - Ksii) * y * y / 2) /
                    (yTemp * G * Math.PI * (D24 - D14)));
                
                // A 0 / 0, for example with a zero-length element and zero diameters, gives NaN,
                // which is stored as 0.
                if (Double.IsNaN(tors[i]))
                    tors[i] = 0;
            }
        }

        /// <summary>
        /// Double-helix torsion: fills tors and tors2, where the second curve adds a term of length
        /// L[2] for the other helix half. When the first mesh is Fifth the two arrays trade places,
        /// so tors always belongs to the first mesh.
        /// </summary>
        private void CalculateTorsionDouble(Object type, Result results, int Iteration)
        {
            int rows = 0;
            int i;
            double sigma = 0;
            double[] tors = null;
            double[] tors2 = null;
            double[] L = null;
            double[] D = null;
            double[] Ds = null;
            double[] Lt = null;
            double x, F = 0, D0 = 0, cosAlpha, cosAlpha2 = 0;
            double G = 80000;
            double y = 0;
            double Ksii = 0;
            double Tm = 1; // Torsional multiplier

            if (type == Object.Pinion)      // Pinion
            {
                rows = _PinionGeometry.NumberOfElements;
                tors = _PTors;
                tors2 = _PTors2;
               
                if (_PinionGeometry.FirstMesh == Mesh.Fifth)
                {
                    tors = _PTors2;
                    tors2 = _PTors;
                }
               
                L = _PL;
                D = _PD;
                Ds = _PDs;
                Lt = _PLt;
                
                for (i = 0; i < rows; ++i)
                {
                    sigma += _PinionGeometry.Geometry[i].Length;
                    L[i] = _PinionGeometry.Geometry[i].Length;

                    if (i == 0)
                        Lt[i] = L[i];
                    else
                        Lt[i] = Lt[i - 1] + L[i];

                    D[i] = _PinionGeometry.Geometry[i].Outer;
                    Ds[i] = _PinionGeometry.Geometry[i].Inner;
                }
                
                D0 = _CRefDiam1;
                F = _CForce;
                cosAlpha = Math.Cos(_CTPAngle * Math.PI / 180);
                cosAlpha2 = cosAlpha * cosAlpha;

                if (_NoIteration)
                    Ksii = _CKHb > 0 ? _CKHb - 1 : 1 + _CKHb;
                else
                    Ksii = Iteration > 0 ? results.Ksii : 0;

                Tm = _PTorqueMult;
           }
           else if (type == Object.Wheel)  // Wheel
           {
                rows = _WheelGeometry.NumberOfElements;
                tors = _WTors;
                tors2 = _WTors2;
                if (_WheelGeometry.FirstMesh == Mesh.Fifth)
                {
                    tors = _WTors2;
                    tors2 = _WTors;
                }
                L = _WL;
                D = _WD;
                Ds = _WDs;
                Lt = _WLt;

                for (i = 0; i < rows; ++i)
                {
                    sigma += _WheelGeometry.Geometry[i].Length;
                    L[i] = _WheelGeometry.Geometry[i].Length;
                   
                    if (i == 0)
                        Lt[i] = L[i];
                    else
                        Lt[i] = Lt[i - 1] + L[i];
                   
                    D[i] = _WheelGeometry.Geometry[i].Outer;
                    Ds[i] = _WheelGeometry.Geometry[i].Inner;
                }

                D0 = _CRefDiam2;
                F = _CForce;
                cosAlpha = Math.Cos(_CTPAngle * Math.PI / 180);
                cosAlpha2 = cosAlpha * cosAlpha;
                Ksii = _KHb - 1;
                
                if (Iteration > 0)
                    Ksii = results.Ksii;
                else
                    Ksii = 0;

                Tm = _WTorqueMult;
           }
            
            if (tors == null || L == null || Lt == null || D == null || Ds == null)
               return;
                
            // Set/calculate variables depending on type
            int n = 0;

            Direction dir = Direction.Right;

            double Dtors=0;
            double yTemp = 1;

            if (type == Object.Pinion)
            {
                // The torsion diameter follows the mesh order: Dtors1 when the first mesh is
                // Third, otherwise Dtors2.
                if (PinionGeometry.FirstMesh == Mesh.Third)
                {
                    Dtors = PinionGeometry.Dtors1;
                }
                else
                {
                    Dtors = _PinionGeometry.Dtors2;
                }
                n = (int)PinionGeometry.FirstMesh - 1;
                dir = PinionGeometry.TIE;
            }
            else if (type == Object.Wheel)
            {
                if (WheelGeometry.FirstMesh == Mesh.Third)
                {
                    Dtors = WheelGeometry.Dtors1;
                }
                else
                {
                    Dtors = WheelGeometry.Dtors2;
                }
                n = (int)WheelGeometry.FirstMesh - 1;
                dir = WheelGeometry.TIE;
            }
            
           yTemp = L[n];

           if (dir == Direction.Left)
                Ksii = -Ksii;

            // Torque is calculated with this formula
            //  M = 8 * Dm0 * Dm0 * cosAlpha2 * F * [Ksii / (3 * L) * x *
            // x*x + (1 - Ksii) * x * x / 2]
            double D12 = Ds[n];
            double D14 = D12 * D12 * D12 * D12;
            double D24 = Dtors * Dtors * Dtors * Dtors;
            
           for (i = 0; i < _resolution; ++i)
           {
               x = i * yTemp / (_resolution - 1);

               if (x > yTemp)
                   x = yTemp;

               if (dir == Direction.Right)
                   y = x;
               else
                   y = yTemp - x;

               if (type == Object.Pinion)
               {
                   tors[i] = Tm * 1000 * (8 * D0 * D0 * cosAlpha2 * F * (Ksii * y * y * y / (3 * yTemp) + (1 - Ksii) * y * y / 2) /
                   (yTemp * G * Math.PI * (D24 - D14)));
                  
                   // The extra L[2] * y term on the second curve lifts it by a share proportional
                   // to the length of element 2.
                   tors2[i] = Tm * 1000 * (8 * D0 * D0 * cosAlpha2 * F * (Ksii * y * y * y / (3 * yTemp) + (1 - Ksii) * y * y / 2 +
                        L[2] * y) / (yTemp * G * Math.PI * (D24 - D14)));
                    }
               else if (type == Object.Wheel)
               {
                   if (dir == Direction.Left)
                   {
                        // For a Left wheel the first curve is written back to front, with extra
                        // terms in L[2], while the second curve is written in normal order.
                        tors[_resolution - 1 - i] = Tm * 1000 * (8 * D0 * D0 * cosAlpha2 * F *
                            (Ksii * y * y * y / (3 * yTemp) + (1 - Ksii) * y * y / 2 - 2 * L[2] * y + Ksii * L[2] * L[2] / 6 + 3.0 / 2 * L[2] * L[2]) /
                            (yTemp * G * Math.PI * (D24 - D14)));
                       
                        tors2[i] = Tm * 1000 * (8 * D0 * D0 * cosAlpha2 * F * (Ksii * y * y * y / (3 * yTemp) + (1 - Ksii) * y * y / 2) /
                            (yTemp * G * Math.PI * (D24 - D14)));
                    }
                    else
                    {
                        tors[i] = Tm * 1000 * (8 * D0 * D0 * cosAlpha2 * F * (Ksii * y * y * y / (3 * yTemp) + (1 - Ksii) * y * y / 2) /
                            (yTemp * G * Math.PI * (D24 - D14)));
                       
                        tors2[i] = Tm * 1000 * (8 * D0 * D0 * cosAlpha2 * F * (Ksii * y * y * y / (3 * yTemp) + (1 - Ksii) * y * y / 2 + L[2] * y) /
                            (yTemp * G * Math.PI * (D24 - D14)));
                   }
               }
           }
        }
            
        /// <summary>
        /// Builds the lead modification profiles over the face of the pinion's first mesh element,
        /// with _resolution points each, and sums the enabled ones into _HResults.
        /// </summary>
        public void CalculateHelix()
        {
            double L, x, y, R, theta, dtheta;
            int i;
            
            L = _PinionGeometry.Geometry[(int)_PinionGeometry.FirstMesh - 1].Length;
            
            // A zero face length is replaced by 1 so the ratios and arcsines below stay defined.
            if (L == 0)
                L = 1;

            // 1. CROWNING
            // Leftside
            x = 0;
            y = 0;
            R = 0;
            theta = 0;
            dtheta = 0;

            x = _CrownLeft;
            y = _CrownRight;
            // Amounts are divided by 1000 here and the profile is multiplied by 1000 below, so the
            // profile comes out in the units the amounts were entered in.
            x /= 1000;
            y /= 1000;

            if (x == y)
            {
                if (x != 0)
                {
                    // Equal ends use a circle through the arc of height x over the chord L: with L
                    // = 50 and x = 0.01, R = (625 + 0.0001) / 0.02 = 31250, theta = 0.0008, and
                    // the ends get -R(1 - cos theta) * 1000 = -10 while the middle gets 0.
                    R = ((L * L) / 4 + (x * x)) / (2 * x);
                    theta = Math.Asin(L / (2 * R));
                    dtheta = -(theta * 2) / (_resolution - 1);
                }
            }
            else
            {
                // For different end amounts one circle is fitted through both; the angle runs from
                // acos(1 - x / R) to -acos(1 - y / R) across the face.
                R = (L * L * (x + y) - x * y * (x + y) + x * x * x + y * y * y - 2 * L *
                    Math.Sqrt(x * y * (L * L - (x - y) * (x - y)))) / (2 * ((x - y) * (x - y)));

                theta = Math.Acos(1 - (x / R));
                dtheta = (-Math.Acos(1 - (y / R)) - theta) / (_resolution - 1);
            }

            // With no crowning on either end, R and dtheta stay 0 and the whole profile is 0.
            for (i = 0; i < _resolution; ++i)
            {
                _HCrowning[i] = (-R * (1 - Math.Cos(theta))) * 1000;
                theta += dtheta;
            }

            // 2. END RELIEFS FOR PINION
            // Left curved end relief
            x = 0;
            y = 0;
            double Q = 0;
            double S = 0;
            double q = 0;
            double s = 0;
            double a, b, e;

            Q = _PAmountLeft;
            S = _PAmountRight;
            q = _PExtLeft;
            s = _PExtRight;
            Q /= 1000;
            S /= 1000;
            // Extents become fractions of the face; when they add up to more than 1 both are
            // scaled down so they share the face without overlapping.
            a = q / L;
            b = s / L;
            e = a + b;

            if (e > 1)
            {
                a /= e;
                b /= e;
            }

            // Curved relief uses a circle of radius (q^2 + Q^2) / (2Q): with q = 10 and Q = 0.02
            // that is 2500.01, theta = asin(10 / 2500) = 0.004, and with L = 50 the left zone has
            // (int)(101 * 0.2) = 20 points.
            x = (q * q + Q * Q) / (2 * Q);
            y = (s * s + S * S) / (2 * S);
            theta = Math.Asin(q / x);
            dtheta = -Math.Asin(s / y);
            int n = (int)(_resolution * a);
            int m = (int)(_resolution * b);
            double stepLeft = -theta / n;
            double stepRight = dtheta / m;

            // The angle steps from theta down to 0 over the left zone, so the end point gets about
            // -2500 * 8e-6 * 1000 = -20 and the zone meets the unmodified middle at 0.
            for (i = 0; i < n; ++i)
            {
                // With a zero amount the radius is not finite, so the zone is filled with 0.
                if (Q == 0)
                    _HPCRelief[i] = 0;
                else
                    _HPCRelief[i] = (-x * (1 - Math.Cos(theta))) * 1000;
                
                theta += stepLeft;
            }

            for (; i < _resolution - m; ++i)
            {
                _HPCRelief[i] = 0;
            }

            // The right zone is filled from the last point inward.
            for (i = 0; i < m; ++i)
            {
                if (S == 0)
                    _HPCRelief[_resolution - i - 1] = 0;
                else
                    _HPCRelief[_resolution - i - 1] = (-y * (1 - Math.Cos(dtheta))) * 1000;
                
                dtheta -= stepRight;
            }

            // Linear end relief for pinion
            x = 0;
            y = 0;
            q = 0;
            s = 0;

            x = _PAmountLeft;
            y = _PAmountRight;
            double q1 = _PExtLeft;
            q = _PExtRight;
            a = q1 / L;
            b = q / L;
            e = a + b;

            if (e > 1)
            {
                a /= e;
                b /= e;
            }

            n = (int)(_resolution * a);

            // Linear relief falls from -amount at the first point towards 0, in steps of amount /
            // n, e.g. n = 20 gives -amount, then 0.95 * -amount and so on.
            for (i = 0; i < n; ++i)
            {
                _HPLRelief[i] = (-x * (n - i)) / n;
            }

            for (; i < _resolution * (1 - b); ++i)
            {
                _HPLRelief[i] = 0;
            }

            // The right ramp starts at the point _resolution * (1 - b) and grows towards -amount
            // at the last point.
            for (; i < _resolution; ++i)
            {
                _HPLRelief[i] = (-((i - _resolution * (1 - b)) * y)) / ((_resolution * b) - 1);
            }

            // 3. END RELIEFS FOR WHEEL
            // Left curved end relief
            x = 0;
            y = 0;
            double dummy1 = 0, dummy2 = 0;

            Q = 0;
            S = 0;
            dummy1 = 0;
            dummy2 = 0;

            // Same construction as the pinion curved relief, with the wheel extents and amounts.
            Q = _WAmountLeft;
            S = _WAmountRight;
            dummy1 = _WExtLeft;
            dummy2 = _WExtRight;
            Q /= 1000;
            S /= 1000;
            a = dummy1 / L;
            b = dummy2 / L;
            e = a + b;

            if (e > 1)
            {
                a /= e;
                b /= e;
            }

            x = (dummy1 * dummy1 + Q * Q) / (2 * Q);
            y = (dummy2 * dummy2 + S * S) / (2 * S);
            theta = Math.Asin(dummy1 / x);
            dtheta = -Math.Asin(dummy2 / y);
            n = (int)(_resolution * a);
            m = (int)(_resolution * b);
            stepLeft = -theta / n;
            stepRight = dtheta / m;

            for (i = 0; i < n; ++i)
            {
                if (Q == 0)
                    _HWCRelief[i] = 0;
                else
                    _HWCRelief[i] = (-x * (1 - Math.Cos(theta))) * 1000;
                
                theta += stepLeft;
            }

            for (; i < _resolution - m; ++i)
            {
                _HWCRelief[i] = 0;
            }

            for (i = 0; i < m; ++i)
            {
                if (S == 0)
                    _HWCRelief[_resolution - i - 1] = 0;
                else
                    _HWCRelief[_resolution - i - 1] = (-y * (1 - Math.Cos(dtheta))) * 1000;
                
                dtheta -= stepRight;
            }

            // Linear end relief for wheel
            x = 0;
            y = 0;
            
            dummy1 = 0;
            dummy2 = 0;

            x = _WAmountLeft;
            y = _WAmountRight;
            q1 = _WExtLeft;
            dummy2 = _WExtRight;
            a = q1 / L;
            b = dummy2 / L;
            e = a + b;

            if (e > 1)
            {
                a /= e;
                b /= e;
            }

            n = (int)(_resolution * a);

            for (i = 0; i < n; ++i)
            {
                _HWLRelief[i] = (-x * (n - i)) / n;
            }

            for (; i < _resolution * (1 - b); ++i)
            {
                _HWLRelief[i] = 0;
            }

            for (; i < _resolution; ++i)
            {
                _HWLRelief[i] = (-((i - _resolution * (1 - b)) * y)) / ((_resolution * b) - 1);
            }

            // 4. Helix correction
            double A = _CorrAmount;
            Direction side = _CorrSide;
            for (i = 0; i < _resolution; ++i)
            {
                // The correction is a straight ramp from 0 to -amount: with amount 10 and any side
                // other than Left, index 0 gets 0 and index 100 gets -10; Left mirrors it so -10
                // lies at index 0.
                _HCorrection[side == Direction.Left? _resolution - 1 - i: i] = (-i * A) / (_resolution - 1);
            }
            
            double x1, x2;
            // Only the enabled modifications enter the sum; the profiles themselves were computed
            // whether enabled or not.
            for (i = 0; i < _resolution; ++i)
            {
                _HResults[i] = 0;
                if (_Crowning)
                    _HResults[i] += HelixCrowning[i];
                
                if (_PCurved)
                    _HResults[i] += HelixPinionCurvedRelief[i];
                
                if (_PLinear)
                    _HResults[i] += HelixPinionLinearRelief[i];
                
                if (_WCurved)
                    _HResults[i] += HelixWheelCurvedRelief[i];
                
                if (_WLinear)
                    _HResults[i] += HelixWheelLinearRelief[i];
                
                if (_Correction)
                    _HResults[i] += HelixCorrection[i];
            }

            // x1 and x2 are the negated sums of the enabled amounts at the left and right ends; a
            // correction adds only to the side it is set on.
            x1 = 0;
            x2 = 0;

            if (_Crowning)
            {
                x1 -= _CrownLeft;
                x2 -= _CrownRight;
            }

            if (_PCurved || _PLinear)
            {
                x1 -= _PAmountLeft;
                x2 -= _PAmountRight;
            }

            if (_WCurved || _WLinear)
            {
                x1 -= _WAmountLeft;
                x2 -= _WAmountRight;
            }

            if (_Correction)
            {
                if (_CorrSide == Direction.Left)
                    x1 -= _CorrAmount;
                else if (_CorrSide == Direction.Right)
                    x2 -= _CorrAmount;
            }

            // The end values are raised to these bounds: crowning 10 and pinion relief 20 on the
            // left give x1 = -30, so a summed -31 at index 0 becomes -30.
            if (_HResults[0] < x1)
                _HResults[0] = x1;
            
            if (_HResults[_resolution - 1] < x2)
                _HResults[_resolution - 1] = x2;

        }

#endregion Methods

#region Properties 

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        [NonSerialized]
        bool _isdirty = false;

        /// <summary>
        /// Reports dirty when this object or either geometry object is dirty; setting the property
        /// writes the value to all three, so one assignment clears or marks the whole set.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                if ((_isdirty == false) && (_PinionGeometry.IsDirty == false) && _WheelGeometry.IsDirty == false)
                    return false;

                return true;
            }
            set
            {
                _isdirty = value;
                _PinionGeometry.IsDirty = value;
                _WheelGeometry.IsDirty = value;
            }
        }

        /// <summary>
        /// True as soon as any of the six modification switches is on.
        /// </summary>
        public bool LeadModifications
        {
            get
            {
                if (_Crowning == false && _PCurved == false && _PLinear == false && _WCurved == false && _WLinear == false && _Correction == false)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Shared gate for the recalculation methods; Dirty clears it when a setter receives an
        /// unchanged value.
        /// </summary>
        [NonSerialized]
        private bool _isNeedRecalculate = true;
        /// <summary>
        /// When ObjectsDiffer reports a change both the recalculation gate and the dirty flag are
        /// set; an unchanged value only closes the gate and leaves the dirty flag as it was.
        /// </summary>
        private void Dirty(object o1, object o2)
        {
            if (Utilities.ObjectsDiffer(o1,o2))
                _isNeedRecalculate = _isdirty = true;
            else
                _isNeedRecalculate = false;
        }


        /// <summary>
        /// Setters follow one pattern: Dirty runs before the store so it compares the old value
        /// with the new one, then the dependent recalculation runs on the stored value.
        /// </summary>
        private double _CModule;
        /// <summary>
        /// Gets or sets the module.
        /// </summary>
        /// <value>The module.</value>
        public double CModule { get { return _CModule; } set { Dirty(_CModule, value); _CModule = value; RecalcReferenceDiameter(); } }

        private double _SModuleP;
        /// <summary>
        /// Gets or sets the s module P.
        /// </summary>
        /// <value>The s module P.</value>
        public double SModuleP { get { return _SModuleP; } set { Dirty(_SModuleP, value); _SModuleP = value; RecalcReferenceDiameter(); } }

        private double _SModuleW;

        /// <summary>
        /// Gets or sets the s module W.
        /// </summary>
        /// <value>The s module W.</value>
        public double SModuleW { get { return _SModuleW; } set { Dirty(_SModuleW, value); _SModuleW = value; RecalcReferenceDiameter(); } }

        /// <summary>
        /// Two recalculations follow: when the value is unchanged the first one returns at the gate
        /// and reopens it, so the reference diameter recalculation still runs.
        /// </summary>
        private double _CHAngle;
        /// <summary>
        /// Gets or sets the helix angle.
        /// </summary>
        /// <value>The C HAngle.</value>
        public double CHAngle { get { return _CHAngle; } set { Dirty(_CHAngle, value); _CHAngle = value; RecalcTransversePressureAngle(); RecalcReferenceDiameter(); } }

        private double _SHAngleP;
        /// <summary>
        /// Gets or sets the s HA ngl ep.
        /// </summary>
        /// <value>The s HA ngl ep.</value>
        public double SHAngleP { get { return _SHAngleP; } set { Dirty(_SHAngleP, value); _SHAngleP = value; RecalcTransversePressureAngle(); RecalcReferenceDiameter(); } }

        private double _SHAngleW;
        /// <summary>
        /// Gets or sets the s HA ngl ew.
        /// </summary>
        /// <value>The s HA ngl ew.</value>
        public double SHAngleW { get { return _SHAngleW; } set { Dirty(_SHAngleW, value); _SHAngleW = value; RecalcTransversePressureAngle(); RecalcReferenceDiameter(); } }

        /// <summary>
        /// Teeth counts are integers; with a module of 4 and a helix angle of 0 each tooth adds 4
        /// to the reference diameter.
        /// </summary>
        private int _CTeeth1;
        /// <summary>
        /// Gets or sets the C teeth1.
        /// </summary>
        /// <value>The C teeth1.</value>
        public int CTeeth1 { get { return _CTeeth1; } set { Dirty(_CTeeth1, value); _CTeeth1 = value; RecalcReferenceDiameter(); } }

        private int _CTeeth2;
        /// <summary>
        /// Gets or sets the C teeth2.
        /// </summary>
        /// <value>The C teeth2.</value>
        public int CTeeth2 { get { return _CTeeth2; } set { Dirty(_CTeeth2, value); _CTeeth2 = value; RecalcReferenceDiameter(); } }

        private int _STeeth1P;
        /// <summary>
        /// Gets or sets the s teeth1 P.
        /// </summary>
        /// <value>The s teeth1 P.</value>
        public int STeeth1P { get { return _STeeth1P; } set { Dirty(_STeeth1P, value); _STeeth1P = value; RecalcReferenceDiameter(); } }

        private int _STeeth1W;
        /// <summary>
        /// Gets or sets the s teeth1 W.
        /// </summary>
        /// <value>The s teeth1 W.</value>
        public int STeeth1W { get { return _STeeth1W; } set { Dirty(_STeeth1W, value); _STeeth1W = value; RecalcReferenceDiameter(); } }

        /// <summary>
        /// Addenda change only the bending and torsion diameters, not the reference diameters.
        /// </summary>
        private double _CAddendum1;
        /// <summary>
        /// Gets or sets the C addendum1.
        /// </summary>
        /// <value>The C addendum1.</value>
        public double CAddendum1 { get { return _CAddendum1; } set { Dirty(_CAddendum1, value); _CAddendum1 = value; FixBendingDiameters(); } }

        private double _CAddendum2;
        /// <summary>
        /// Gets or sets the C addendum2.
        /// </summary>
        /// <value>The C addendum2.</value>
        public double CAddendum2 { get { return _CAddendum2; } set { Dirty(_CAddendum2, value); _CAddendum2 = value; FixBendingDiameters(); } }

        private double _SAddendum1P;
        /// <summary>
        /// Gets or sets the s addendum1 P.
        /// </summary>
        /// <value>The s addendum1 P.</value>
        public double SAddendum1P { get { return _SAddendum1P; } set { Dirty(_SAddendum1P, value); _SAddendum1P = value; FixBendingDiameters(); } }

        private double _SAddendum1W;
        /// <summary>
        /// Gets or sets the s addendum1 W.
        /// </summary>
        /// <value>The s addendum1 W.</value>
        public double SAddendum1W { get { return _SAddendum1W; } set { Dirty(_SAddendum1W, value); _SAddendum1W = value; FixBendingDiameters(); } }

        /// <summary>
        /// Gets or sets the first H a01.
        /// </summary>
        /// <value>The first H a01.</value>
        public double FirstHA01 { get { return _FirstHA01; } set { Dirty(_FirstHA01, value); _FirstHA01 = value; FixBendingDiameters(); } }

        /// <summary>
        /// Gets or sets the first H a02.
        /// </summary>
        /// <value>The first H a02.</value>
        public double FirstHA02 { get { return _FirstHA02; } set { Dirty(_FirstHA02, value); _FirstHA02 = value; FixBendingDiameters(); } }

        /// <summary>
        /// Read only in FixTorsDiams, against the S addendum of the pinion; FixAll overwrites it
        /// with the C value for double helix.
        /// </summary>
        private double _SecondHA01 = 1.4;
        /// <summary>
        /// Gets or sets the second H a01.
        /// </summary>
        /// <value>The second H a01.</value>
        public double SecondHA01 { get { return _SecondHA01; } set { Dirty(_SecondHA01, value); _SecondHA01 = value; FixBendingDiameters(); } }

        private double _SecondHA02 = 1.4;
        /// <summary>
        /// Gets or sets the second H a02.
        /// </summary>
        /// <value>The second H a02.</value>
        public double SecondHA02 { get { return _SecondHA02; } set { Dirty(_SecondHA02, value); _SecondHA02 = value; FixBendingDiameters(); } }

        private double _CStiffness = 20.0;
        /// <summary>
        /// Gets or sets the stiffness.
        /// </summary>
        /// <value>The stiffness.</value>
        public double CStiffness { get { return _CStiffness; } set { Dirty(_CStiffness, value); _CStiffness = value; FixMeanMeshDeflection(); } }

        /// <summary>
        /// Gets or sets the pressure angle.
        /// </summary>
        /// <value>The C PAngle.</value>
        public double CPAngle { get { return _CPAngle; } set { Dirty(_CPAngle, value); _CPAngle = value; RecalcTransversePressureAngle(); } }

        /// <summary>
        /// Gets or sets the s PAngle P.
        /// </summary>
        /// <value>The s PAngle P.</value>
        public double SPAngleP { get { return _SPAngleP; } set { Dirty(_SPAngleP, value); _SPAngleP = value; RecalcTransversePressureAngle(); } }

        /// <summary>
        /// Gets or sets the s PAngle W.
        /// </summary>
        /// <value>The s PAngle W.</value>
        public double SPAngleW { get { return _SPAngleW; } set { Dirty(_SPAngleW, value); _SPAngleW = value; RecalcTransversePressureAngle(); } }
        
        /// <summary>
        /// Gets or sets the C helix.
        /// </summary>
        /// <value>The C helix.</value>
        public HelixType CHelix { get { return _CHelix; } set { Dirty(_CHelix, value); _CHelix = value; } }

        /// <summary>
        /// Normally written by RecalcReferenceDiameter; each change also recomputes the bending and
        /// torsion diameters through FixBendingDiameters.
        /// </summary>
        private double _CRefDiam1;
        /// <summary>
        /// Gets or sets the C ref diam1.
        /// </summary>
        /// <value>The C ref diam1.</value>
        public double CRefDiam1 { get { return _CRefDiam1; } set { Dirty(_CRefDiam1, value); _CRefDiam1 = value; FixBendingDiameters(); } }

        private double _CRefDiam2;
        /// <summary>
        /// Gets or sets the C ref diam2.
        /// </summary>
        /// <value>The C ref diam2.</value>
        public double CRefDiam2 { get { return _CRefDiam2; } set { Dirty(_CRefDiam2, value); _CRefDiam2 = value; FixBendingDiameters(); } }

        private double _SRefDiam1P;
        /// <summary>
        /// Gets or sets the s ref diam1 P.
        /// </summary>
        /// <value>The s ref diam1 P.</value>
        public double SRefDiam1P { get { return _SRefDiam1P; } set { Dirty(_SRefDiam1P, value); _SRefDiam1P = value; FixBendingDiameters(); } }

        private double _SRefDiam1W;
        /// <summary>
        /// Gets or sets the s ref diam1 W.
        /// </summary>
        /// <value>The s ref diam1 W.</value>
        public double SRefDiam1W { get { return _SRefDiam1W; } set { Dirty(_SRefDiam1W, value); _SRefDiam1W = value; FixBendingDiameters(); } }

        /// <summary>
        /// The transverse angles are normally written straight into the fields by
        /// RecalcTransversePressureAngle; these setters only store, without any recalculation.
        /// </summary>
        private double _CTPAngle;
        public double CTPAngle { get { return _CTPAngle; } set { Dirty(_CTPAngle, value); _CTPAngle = value; } }

        private double _STPAngleP;
        /// <summary>
        /// Gets or sets the s TPAngle P.
        /// </summary>
        /// <value>The s TPAngle P.</value>
        public double STPAngleP { get { return _STPAngleP; } set { Dirty(_STPAngleP, value); _STPAngleP = value; } }

        private double _STPAngleW;
        /// <summary>
        /// Gets or sets the s TPAngle W.
        /// </summary>
        /// <value>The s TPAngle W.</value>
        public double STPAngleW { get { return _STPAngleW; } set { Dirty(_STPAngleW, value); _STPAngleW = value; } }

        /// <summary>
        /// One of the three inputs that flip the sign of the C axial force.
        /// </summary>
        private Direction _HelixDir;
        /// <summary>
        /// Gets or sets the helix dir.
        /// </summary>
        /// <value>The helix dir.</value>
        public Direction HelixDir { get { return _HelixDir; } set { Dirty(_HelixDir, value); _HelixDir = value; RecalcAxialForce(); } }

        /// <summary>
        /// Gets the pinion geometry.
        /// </summary>
        /// <value>The pinion geometry.</value>
        public ObjectGeometry PinionGeometry
        {
            // Returns the very object the constructor subscribed to, so callers change the live
            // pinion geometry.
            get
            {
                return _PinionGeometry;
            }
        }

        /// <summary>
        /// Gets the wheel geometry.
        /// </summary>
        /// <value>The wheel geometry.</value>
        public ObjectGeometry WheelGeometry
        {
            get
            {
                return _WheelGeometry;
            }
        }

        /// <summary>
        /// Gets or sets the C force.
        /// </summary>
        /// <value>The C force.</value>
        public double CForce { get { return _CForce; } set { Dirty(_CForce, value); _CForce = value; RecalcAxialForce(); FixMeanMeshDeflection(); } }
        
        /// <summary>
        /// Changing the C force recomputes the axial forces and the mean mesh deflection.
        /// </summary>
        private double _CForce;

        /// <summary>
        /// Gets or sets the s P force.
        /// </summary>
        /// <value>The s P force.</value>
        public double SPForce { get { return _SPForce; } set { Dirty(_SPForce, value); _SPForce = value; RecalcAxialForce(); } }

        private double _SPForce;

        /// <summary>
        /// Gets or sets the s W force.
        /// </summary>
        /// <value>The s W force.</value>
        public double SWForce { get { return _SWForce; } set { Dirty(_SWForce, value); _SWForce = value; RecalcAxialForce(); } }

        private double _SWForce;

        /// <summary>
        /// Gets or sets the C A force.
        /// </summary>
        /// <value>The C A force.</value>
        public double CAForce { get { return _CAForce; } set { Dirty(_CAForce, value); _CAForce = value; } }

        /// <summary>
        /// Overwritten by RecalcAxialForce unless ManualAxialForces is set; with it set
        /// CalculateKHb scales this value by the load multiplier.
        /// </summary>
        private double _CAForce;
        /// <summary>
        /// Gets or sets the s PA force.
        /// </summary>
        /// <value>The s PA force.</value>
        public double SPAForce { get { return _SPAForce; } set { Dirty(_SPAForce, value); _SPAForce = value; } }

        private double _SPAForce;
        /// <summary>
        /// Gets or sets the s WA force.
        /// </summary>
        /// <value>The s WA force.</value>
        public double SWAForce { get { return _SWAForce; } set { Dirty(_SWAForce, value); _SWAForce = value; } }

        private double _SWAForce;

        /// <summary>
        /// Gets or sets the torsion multiplier for pinion.
        /// </summary>
        /// <value>The multiplier for torsional torque of the pinion</value>
        public double PTorqueMult { get { return _PTorqueMult; } set { Dirty(_PTorqueMult, value); _PTorqueMult = value; } }

        /// <summary>
        /// Gets or sets the bending multiplier for pinion.
        /// </summary>
        /// <value>The multiplier for bending torque of the pinion</value>
        public double PBendingMult { get { return _PBendingMult; } set { Dirty(_PBendingMult, value); _PBendingMult = value; } }

        /// <summary>
        /// Gets or sets the torsion multiplier for wheel.
        /// </summary>
        /// <value>The multiplier for torsional torque of the wheel</value>
        public double WTorqueMult { get { return _WTorqueMult; } set { Dirty(_WTorqueMult, value); _WTorqueMult = value; } }

        /// <summary>
        /// Gets or sets the bending multiplier for wheel.
        /// </summary>
        /// <value>The multiplier for bending torque of the wheel</value>
        public double WBendingMult { get { return _WBendingMult; } set { Dirty(_WBendingMult, value); _WBendingMult = value; } }

        /// <summary>
        /// Without iteration CalculateKHb makes a single pass and the fixed CKHb feeds the C mesh
        /// Ksii.
        /// </summary>
        private bool _NoIteration;
        /// <summary>
        /// Gets or sets a value indicating whether [no iteration].
        /// </summary>
        /// <value><c>true</c> if [no iteration]; otherwise, <c>false</c>.</value>
        public bool NoIteration { get { return _NoIteration; } set { Dirty(_NoIteration, value); _NoIteration = value; } }

        /// <summary>
        /// Gets or sets the C K hb.
        /// </summary>
        /// <value>The C K hb.</value>
        public double CKHb { get { return _CKHb; } set { Dirty(_CKHb, value); _CKHb = value; } }

        /// <summary>
        /// Gets or sets the K hbp.
        /// </summary>
        /// <value>The K hbp.</value>
        public double KHbP { get { return _KHbP; } set { Dirty(_KHbP, value); _KHbP = value; } }

        /// <summary>
        /// Gets or sets the K HBW.
        /// </summary>
        /// <value>The K HBW.</value>
        public double KHbW { get { return _KHbW; } set { Dirty(_KHbW, value); _KHbW = value; } }

        private Rotation _RotDir;
        /// <summary>
        /// Gets or sets the rot dir.
        /// </summary>
        /// <value>The rot dir.</value>
        public Rotation RotDir { get { return _RotDir; } set { Dirty(_RotDir, value); _RotDir = value; RecalcAxialForce(); } }

        /// <summary>
        /// Decides the axial force sign and, compared with SDrivingMemberP or SDrivingMemberW,
        /// which projection of the S force CalculateBendingMoment uses.
        /// </summary>
        private DriveType _CDrivingMember;
        /// <summary>
        /// Gets or sets the C driving member.
        /// </summary>
        /// <value>The C driving member.</value>
        public DriveType CDrivingMember { get { return _CDrivingMember; } set { Dirty(_CDrivingMember, value); _CDrivingMember = value; RecalcAxialForce(); } }

        private DriveType _SDrivingMemberP;
        /// <summary>
        /// Gets or sets the s driving member P.
        /// </summary>
        /// <value>The s driving member P.</value>
        public DriveType SDrivingMemberP { get { return _SDrivingMemberP; } set { Dirty(_SDrivingMemberP, value); _SDrivingMemberP = value; } }

        private DriveType _SDrivingMemberW;
        /// <summary>
        /// Gets or sets the s driving member W.
        /// </summary>
        /// <value>The s driving member W.</value>
        public DriveType SDrivingMemberW { get { return _SDrivingMemberW; } set { Dirty(_SDrivingMemberW, value); _SDrivingMemberW = value; } }

        /// <summary>
        /// An angle in degrees: it enters the cosine of the S force projection and shifts the
        /// transverse angle used for the axial force moment on the pinion.
        /// </summary>
        private double _SigmaP;
        /// <summary>
        /// Gets or sets the sigma P.
        /// </summary>
        /// <value>The sigma P.</value>
        public double SigmaP { get { return _SigmaP; } set { Dirty(_SigmaP, value); _SigmaP = value; } }

        private double _SigmaW;
        /// <summary>
        /// Gets or sets the sigma W.
        /// </summary>
        /// <value>The sigma W.</value>
        public double SigmaW { get { return _SigmaW; } set { Dirty(_SigmaW, value); _SigmaW = value; } }


        /// <summary>
        /// The setter triggers RecalcTangentialForce, which in turn only recalculates the axial
        /// forces.
        /// </summary>
        private bool _ManualTangentialForces;
        /// <summary>
        /// Gets or sets a value indicating whether [manual tangential forces].
        /// </summary>
        /// <value><c>true</c> if [manual tangential forces]; otherwise, <c>false</c>.</value>
        public bool ManualTangentialForces { get { return _ManualTangentialForces; } set { Dirty(_ManualTangentialForces, value); _ManualTangentialForces = value; RecalcTangentialForce(); } }
        /// <summary>
        /// When true RecalcAxialForce keeps the entered axial forces, and CalculateKHb scales them
        /// together with the tangential forces.
        /// </summary>
        private bool _ManualAxialForces;
        /// <summary>
        /// Gets or sets a value indicating whether [manual axial forces].
        /// </summary>
        /// <value><c>true</c> if [manual axial forces]; otherwise, <c>false</c>.</value>
        public bool ManualAxialForces { get { return _ManualAxialForces; } set { Dirty(_ManualAxialForces, value); _ManualAxialForces = value; RecalcAxialForce(); } }

        /// <summary>
        /// Part loads are only validated in CheckData, and only while the matching Use flag is set.
        /// </summary>
        private bool _UsePartLoad1;
        /// <summary>
        /// Gets or sets a value indicating whether [use part load1].
        /// </summary>
        /// <value><c>true</c> if [use part load1]; otherwise, <c>false</c>.</value>
        public bool UsePartLoad1 { get { return _UsePartLoad1; } set { Dirty(_UsePartLoad1, value); _UsePartLoad1 = value; } }
        private bool _UsePartLoad2;
        /// <summary>
        /// Gets or sets a value indicating whether [use part load2].
        /// </summary>
        /// <value><c>true</c> if [use part load2]; otherwise, <c>false</c>.</value>
        public bool UsePartLoad2 { get { return _UsePartLoad2; } set { Dirty(_UsePartLoad2, value); _UsePartLoad2 = value; } }
        private double _PartLoad1;
        /// <summary>
        /// Gets or sets the part load1.
        /// </summary>
        /// <value>The part load1.</value>
        public double PartLoad1 { get { return _PartLoad1; } set { Dirty(_PartLoad1, value); _PartLoad1 = value; } }
        private double _PartLoad2;
        /// <summary>
        /// Gets or sets the part load2.
        /// </summary>
        /// <value>The part load2.</value>
        public double PartLoad2 { get { return _PartLoad2; } set { Dirty(_PartLoad2, value); _PartLoad2 = value; } }
        
        /// <summary>
        /// These return the live arrays, so a caller writing into them changes the stored profiles
        /// until the next CalculateHelix run.
        /// </summary>
        public double[] HelixCrowning { get { return _HCrowning; } }
        
        public double[] HelixPinionCurvedRelief { get { return _HPCRelief; } }
        
        public double[] HelixPinionLinearRelief { get { return _HPLRelief; } }
        
        public double[] HelixWheelCurvedRelief { get { return _HWCRelief; } }
        
        public double[] HelixWheelLinearRelief { get { return _HWLRelief; } }
        
        public double[] HelixCorrection { get { return _HCorrection; } }
        
        public double[] HelixResult { get { return _HResults; } }

        /// <summary>
        /// Gets or sets the crowning.
        /// </summary>
        /// <value>The crowning.</value>
        public bool Crowning { get { return _Crowning; } set { Dirty(_Crowning, value); _Crowning = value; CalculateHelix(); } }
        /// <summary>
        /// Like every lead modification switch or amount, the setter reruns CalculateHelix so
        /// HelixResult follows at once.
        /// </summary>
        private bool _Crowning;

        /// <summary>
        /// Gets or sets the P curved line.
        /// </summary>
        /// <value>The P curved line.</value>
        public bool PCurvedLine { get; set; }

        /// <summary>
        /// Gets or sets the W curved line.
        /// </summary>
        /// <value>The W curved line.</value>
        public bool WCurvedLine { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [P curved].
        /// </summary>
        /// <value><c>true</c> if [P curved]; otherwise, <c>false</c>.</value>
        public bool PCurved { get { return _PCurved; } set { Dirty(_PCurved, value); _PCurved = value; if (_PCurved) _PLinear = false; CalculateHelix(); } }
        
        /// <summary>
        /// The setters keep the curved and linear relief of a shaft mutually exclusive: switching
        /// one on switches the other off.
        /// </summary>
        private bool _PCurved;
        /// <summary>
        /// Gets or sets a value indicating whether [P linear].
        /// </summary>
        /// <value><c>true</c> if [P linear]; otherwise, <c>false</c>.</value>
        public bool PLinear { get { return _PLinear; } set { Dirty(_PLinear, value); _PLinear = value; if (_PLinear) _PCurved = false; CalculateHelix(); } }
        private bool _PLinear;

        /// <summary>
        /// Gets or sets a value indicating whether [W curved].
        /// </summary>
        /// <value><c>true</c> if [W curved]; otherwise, <c>false</c>.</value>
        public bool WCurved { get { return _WCurved; } set { Dirty(_WCurved, value); _WCurved = value; if (_WCurved) _WLinear = false; CalculateHelix(); } }
        private bool _WCurved;
        /// <summary>
        /// Gets or sets a value indicating whether [W linear].
        /// </summary>
        /// <value><c>true</c> if [W linear]; otherwise, <c>false</c>.</value>
        public bool WLinear { get { return _WLinear; } set { Dirty(_WLinear, value); _WLinear = value; if (_WLinear) _WCurved = false; CalculateHelix(); } }
        private bool _WLinear;

        /// <summary>
        /// Gets or sets a value indicating whether [correction].
        /// </summary>
        /// <value><c>true</c> if [correction]; otherwise, <c>false</c>.</value>
        public bool Correction { get { return _Correction; } set { Dirty(_Correction, value); _Correction = value; CalculateHelix(); } }
        private bool _Correction;

        /// <summary>
        /// Divided by 1000 in CalculateHelix and scaled back by 1000, so the profile keeps these
        /// units; CheckData accepts 0 to 1000.
        /// </summary>
        private double _CrownLeft;
        /// <summary>
        /// Gets or sets the crown left.
        /// </summary>
        /// <value>The crown left.</value>
        public double CrownLeft { get { return _CrownLeft; } set { Dirty(_CrownLeft, value); _CrownLeft = value; CalculateHelix(); } }

        private double _CrownRight;
        /// <summary>
        /// Gets or sets the crown right.
        /// </summary>
        /// <value>The crown right.</value>
        public double CrownRight { get { return _CrownRight; } set { Dirty(_CrownRight, value); _CrownRight = value; CalculateHelix(); } }

        /// <summary>
        /// Extents are compared with the face length of the first mesh element; left and right
        /// together larger than the face are scaled down to fit.
        /// </summary>
        private double _PExtLeft;
        /// <summary>
        /// Gets or sets the P ext left.
        /// </summary>
        /// <value>The P ext left.</value>
        public double PExtLeft { get { return _PExtLeft; } set { Dirty(_PExtLeft, value); _PExtLeft = value; CalculateHelix(); } }

        private double _PExtRight;
        /// <summary>
        /// Gets or sets the P ext right.
        /// </summary>
        /// <value>The P ext right.</value>
        public double PExtRight { get { return _PExtRight; } set { Dirty(_PExtRight, value); _PExtRight = value; CalculateHelix(); } }

        private double _PAmountLeft;
        /// <summary>
        /// Gets or sets the P amount left.
        /// </summary>
        /// <value>The P amount left.</value>
        public double PAmountLeft { get { return _PAmountLeft; } set { Dirty(_PAmountLeft, value); _PAmountLeft = value; CalculateHelix(); } }

        private double _PAmountRight;
        /// <summary>
        /// Gets or sets the P amount right.
        /// </summary>
        /// <value>The P amount right.</value>
        public double PAmountRight { get { return _PAmountRight; } set { Dirty(_PAmountRight, value); _PAmountRight = value; CalculateHelix(); } }

        private double _WExtLeft;
        /// <summary>
        /// Gets or sets the W ext left.
        /// </summary>
        /// <value>The W ext left.</value>
        public double WExtLeft { get { return _WExtLeft; } set { Dirty(_WExtLeft, value); _WExtLeft = value; CalculateHelix(); } }

        private double _WExtRight;
        /// <summary>
        /// Gets or sets the W ext right.
        /// </summary>
        /// <value>The W ext right.</value>
        public double WExtRight { get { return _WExtRight; } set { Dirty(_WExtRight, value); _WExtRight = value; CalculateHelix(); } }

        private double _WAmountLeft;
        /// <summary>
        /// Gets or sets the W amount left.
        /// </summary>
        /// <value>The W amount left.</value>
        public double WAmountLeft { get { return _WAmountLeft; } set { Dirty(_WAmountLeft, value); _WAmountLeft = value; CalculateHelix(); } }

        private double _WAmountRight;
        /// <summary>
        /// Gets or sets the W amount right.
        /// </summary>
        /// <value>The W amount right.</value>
        public double WAmountRight { get { return _WAmountRight; } set { Dirty(_WAmountRight, value); _WAmountRight = value; CalculateHelix(); } }

        /// <summary>
        /// The total depth of the correction ramp at the side given by CorrSide.
        /// </summary>
        private double _CorrAmount;
        /// <summary>
        /// Gets or sets the corr amount.
        /// </summary>
        /// <value>The corr amount.</value>
        public double CorrAmount { get { return _CorrAmount; } set { Dirty(_CorrAmount, value); _CorrAmount = value; CalculateHelix(); } }

        /// <summary>
        /// Left puts the deepest point at index 0; any other value puts it at the last index,
        /// although only Left and Right add to the end bounds.
        /// </summary>
        private Direction _CorrSide;
        /// <summary>
        /// Gets or sets the corr side.
        /// </summary>
        /// <value>The corr side.</value>
        public Direction CorrSide { get { return _CorrSide; } set { Dirty(_CorrSide, value); _CorrSide = value; CalculateHelix(); } }

        private double _MMDeflection;
        /// <summary>
        /// Gets or sets the MM deflection.
        /// </summary>
        /// <value>The MM deflection.</value>
        public double MMDeflection { get { return _MMDeflection; } set { Dirty(_MMDeflection, value); _MMDeflection = value; } }

        /// <summary>
        /// Passed with the manufacturing and clearance values and their directions to
        /// Result.SetMisalignments at the start of CalculateKHb.
        /// </summary>
        private double _MisDeflect;
        /// <summary>
        /// Gets or sets the imported deflection misalignment.
        /// </summary>
        /// <value>The  imported deflection misalignment.</value>
        public double MisDeflect { get { return _MisDeflect; } set { Dirty(_MisDeflect, value); _MisDeflect = value; } }

        private double _MisManufact;
        /// <summary>
        /// Gets or sets the mis manufact.
        /// </summary>
        /// <value>The mis manufact.</value>
        public double MisManufact { get { return _MisManufact; } set { Dirty(_MisManufact, value); _MisManufact = value; } }
        private MisalignmentDirection _MisManufactDir;
        /// <summary>
        /// Gets or sets the mis manufact dir.
        /// </summary>
        /// <value>The mis manufact dir.</value>
        public MisalignmentDirection MisManufactDir { get { return _MisManufactDir; } set { Dirty(_MisManufactDir, value); _MisManufactDir = value; } }
        private MisalignmentDirection _MisManufactWC;
        /// <summary>
        /// Gets or sets the mis manufact WC.
        /// </summary>
        /// <value>The mis manufact WC.</value>
        public MisalignmentDirection MisManufactWC { get { return _MisManufactWC; } set { Dirty(_MisManufactWC, value); _MisManufactWC = value; } }

        private double _MisClearances;
        /// <summary>
        /// Gets or sets the mis clearances.
        /// </summary>
        /// <value>The mis clearances.</value>
        public double MisClearances { get { return _MisClearances; } set { Dirty(_MisClearances, value); _MisClearances = value; } }
        private MisalignmentDirection _MisClearancesDir;
        /// <summary>
        /// Gets or sets the mis clearances dir.
        /// </summary>
        /// <value>The mis clearances dir.</value>
        public MisalignmentDirection MisClearancesDir { get { return _MisClearancesDir; } set { Dirty(_MisClearancesDir, value); _MisClearancesDir = value; } }
        private MisalignmentDirection _MisClearancesWC;
        /// <summary>
        /// Gets or sets the mis clearances WC.
        /// </summary>
        /// <value>The mis clearances WC.</value>
        public MisalignmentDirection MisClearancesWC { get { return _MisClearancesWC; } set { Dirty(_MisClearancesWC, value); _MisClearancesWC = value; } }

        /// <summary>
        /// NoSteel exempts that shaft's endurance limit and linear speed from the CheckData ranges.
        /// </summary>
        private SteelType _PType;
        /// <summary>
        /// Gets or sets the type of the P.
        /// </summary>
        /// <value>The type of the P.</value>
        public SteelType PType { get { return _PType; } set { Dirty(_PType, value); _PType = value; } }

        private SteelType _WType;
        /// <summary>
        /// Gets or sets the type of the W.
        /// </summary>
        /// <value>The type of the W.</value>
        public SteelType WType { get { return _WType; } set { Dirty(_WType, value); _WType = value; } }

        private double _PELimit;
        /// <summary>
        /// Gets or sets the P E limit.
        /// </summary>
        /// <value>The P E limit.</value>
        public double PELimit { get { return _PELimit; } set { Dirty(_PELimit, value); _PELimit = value; } }

        private double _WELimit;
        /// <summary>
        /// Gets or sets the W E limit.
        /// </summary>
        /// <value>The W E limit.</value>
        public double WELimit { get { return _WELimit; } set { Dirty(_WELimit, value); _WELimit = value; } }

        private double _PLSpeed;
        /// <summary>
        /// Gets or sets the P L speed.
        /// </summary>
        /// <value>The P L speed.</value>
        public double PLSpeed { get { return _PLSpeed; } set { Dirty(_PLSpeed, value); _PLSpeed = value; } }

        private double _WLSpeed;
        /// <summary>
        /// Gets or sets the W L speed.
        /// </summary>
        /// <value>The W L speed.</value>
        public double WLSpeed { get { return _WLSpeed; } set { Dirty(_WLSpeed, value); _WLSpeed = value; } }
        private double _RuninAmount;

        /// <summary>
        /// Per-shaft load amplitudes set by CalculateBendingMoment and read by CalculateConstants
        /// during the same call, so they hold the values of whichever shaft ran last.
        /// </summary>
        [NonSerialized]
        private double _F1,
                       _F2;
        /// <summary>
        /// Linear load shares of the first and second load element, set per shaft and per iteration
        /// in CalculateBendingMoment.
        /// </summary>
        [NonSerialized]
        private double _Ksii1;
        [NonSerialized]
        private double _Ksii2;
        /// <summary>
        /// Starting line loads of the two load elements, force / length * (1 - Ksii).
        /// </summary>
        [NonSerialized]
        private double _q01;
        [NonSerialized]
        private double _q02;
        /// <summary>
        /// The KHb of the previous iteration, against which CalculateKHb tests convergence.
        /// </summary>
        [NonSerialized]
        private double _KHb;
        /// <summary>
        /// Reset to Unknown at the start of CalculateKHb and taken from results after every
        /// iteration.
        /// </summary>
        [NonSerialized]
        private MisalignmentDirection _LoadSide;

        /// <summary>
        /// The arrays are sized from this value when an instance is created and every loop reads it
        /// again, so it has to stay unchanged while any Data object exists.
        /// </summary>
        [NonSerialized]
        public static int _resolution = 101;   // Number of points used in element division
        /// <summary>
        /// Number of points of the coarse deflection grid; CheckData also derives its shortest
        /// allowed element from it.
        /// </summary>
        [NonSerialized]
        public static int _5054resolution = 32;
        [NonSerialized]
        private static double InitialKHb = 1.0;
        /// <summary>
        /// Upper bound on the passes of the CalculateKHb loop, which ends earlier once KHb changes
        /// by less than AcceptableDeviation.
        /// </summary>
        [NonSerialized]
        private static int MaxIterations = 15;
        [NonSerialized]
        private static double AcceptableDeviation = 0.005;

        /// <summary>
        /// Gets or sets the run-in amount.
        /// </summary>
        /// <value>The run-in amount.</value>
        public double RuninAmount { get { return _RuninAmount; } set { Dirty(_RuninAmount, value); _RuninAmount = value; } }
        #endregion
    }
}
