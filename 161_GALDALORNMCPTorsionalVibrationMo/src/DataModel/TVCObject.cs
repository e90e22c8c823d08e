/*
 * Holds the shaft-wizard data model. It has a serializable base with index, id and script name,
 * and a shaft segment that validates its dimensions and computes its own inertia and torsional
 * stiffness. A wizard model keeps an ordered shaft list and turns it into a lumped mass-elastic
 * chain. Density and modulus live on the shared TvcWizardModel base, and WizardModel copies its
 * own values onto every shaft before building the chain, because each shaft computes from its own
 * fields. Shafts flagged as mass points become inertia elements, and the shafts between two mass
 * points become one spring whose inertia is split between the two neighbouring masses. Inertias go
 * both to a returned list and to the ITvcModel passed in, while springs go only to the model.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// Lets an XML serializer working through a TvcObject reference, as Clone does, handle
    /// instances of these derived types.
    /// </summary>
    [XmlInclude(typeof(Element))]
    [XmlInclude(typeof(OperatingMode))]
    [XmlInclude(typeof(LoadCase))]
    [XmlInclude(typeof(WizardShaft))]
    [XmlInclude(typeof(WizardModel))]
    public abstract class TvcObject : IScriptableObject
    {
        /// <summary>
        /// Explicit script name; while null or empty, ScriptableName falls back to the default
        /// built from type and Index.
        /// </summary>
        private string _scriptableName;

        /// <summary>
        /// Set by the owning model; WizardModel.ResetIndex numbers shafts from 1 in list order, and
        /// the default script name includes it.
        /// </summary>
        [ReadOnly(true)]
        [Description("The index of the element")]
        [Category("\r\r\r\r\r\r\r\r\r\r\rBasis")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(true)]
        public int Index { get; set; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Guid Oid { get; set; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string ScriptableName
        {
            get
            {
                if (!string.IsNullOrEmpty(_scriptableName))
                {
                    return _scriptableName;
                }
                return GetDefaultScriptableName();
            }
            set { _scriptableName = value; }
        }

        /// <summary>
        /// Computed on every call, so it follows later changes to Index.
        /// </summary>
        public string GetDefaultScriptableName()
        {
            return GetType().Name + Index;
        }

        /// <summary>
        /// Hook run on a freshly deserialized copy; empty here, derived types may override it to
        /// rebuild state that serialization does not carry.
        /// </summary>
        public virtual void AfterDeSerialized()
        {
            
        }

        /// <summary>
        /// Copies the object through ObjectXMLSerializer&lt;TvcObject&gt;.Clone and then runs
        /// AfterDeSerialized on the copy. The TvcDataModelHelper.IsSerializing flag is raised for
        /// the whole round trip and cleared in finally, so an exception while cloning does not
        /// leave it set.
        /// </summary>
        public TvcObject Clone()
        {
            TvcObject Obj;

            try
            {
                TvcDataModelHelper.IsSerializing = true;
                Obj = ObjectXMLSerializer<TvcObject>.Clone(this);
                Obj.AfterDeSerialized();
            }
            finally
            {
                TvcDataModelHelper.IsSerializing = false;
            }

            return Obj;
        }
    }

    /// <summary>
    /// One shaft segment, cylindrical or tapered between aft and forward outer diameters, and
    /// hollow when InnerDiameter is above zero; each new instance gets a fresh Oid.
    /// </summary>
    public class WizardShaft : TvcWizardModel
    {
        private Length _length = new Length();
        private Length _diameterOuterAft = new Length();
        private Length _diameterOuterFwd = new Length();
        private Length _innerDiameter = new Length();

        public WizardShaft()
        {
            Oid = Guid.NewGuid();
        }

        public Length Length
        {
            get { return _length; }
            // Outside serialization the value must be above zero and below 1000 m; while
            // ObjectXMLSerializerHelper.IsSerializing is true it is stored unchecked so restored
            // values are not rejected.
            set
            {
                if (ObjectXMLSerializerHelper.IsSerializing == false)
                {
                    if(value.Amount <= 0) throw new NmcpException("Length should be greater than zero");
                    if (value >= 1000 * Length.Meter) throw new NmcpException("Length should be smaller than 1000 m");
                    _length = value;
                }
                else
                {
                    _length = value;
                }
            }
        }

        public Length DiameterOuterAft
        {
            get { return _diameterOuterAft; }
            // Checked against the inner diameter currently stored, so the outer diameters must be
            // set before the inner diameter is raised; equal outer and inner diameters pass here.
            set
            {
                if (ObjectXMLSerializerHelper.IsSerializing == false)
                {
                    if(value.Amount <= 0) throw new NmcpException("DiameterOuterAft should be greater than zero");
                    if (value >= 1000 * Length.Meter) throw new NmcpException("DiameterOuterAft should be smaller than 1000 m");
                    if (value.Amount < _innerDiameter.Amount) throw new NmcpException("DiameterOuterAft should be greater than InnerDiameter");
                    _diameterOuterAft = value;
                }
                else
                {
                    _diameterOuterAft = value;
                }
            }
        }

        public Length DiameterOuterFwd
        {
            get { return _diameterOuterFwd; }
            set
            {
                if (ObjectXMLSerializerHelper.IsSerializing == false)
                {
                    if(value.Amount <= 0) throw new NmcpException("DiameterOuterFwd should be greater than zero");
                    if (value >= 1000 * Length.Meter) throw new NmcpException("DiameterOuterFwd should be smaller than 1000 m");
                    if (value.Amount < _innerDiameter.Amount) throw new NmcpException("DiameterOuterFwd should be greater than InnerDiameter");
                    _diameterOuterFwd = value;
                }
                else
                {
                    _diameterOuterFwd = value;
                }
            }
        }

        public Length InnerDiameter
        {
            get { return _innerDiameter; }
            // Zero is allowed, giving a solid shaft. The value may not exceed either outer
            // diameter as currently stored, so when enlarging a shaft set the outer diameters
            // first, and when shrinking it set the inner diameter first.
            set
            {
                if (ObjectXMLSerializerHelper.IsSerializing == false)
                {
                    if(value.Amount < 0) throw new NmcpException("InnerDiameter should be greater than or equal to zero");
                    if (value >= 1000 * Length.Meter) throw new NmcpException("InnerDiameter should be smaller than 1000 m");
                    if (value.Amount > _diameterOuterAft.Amount) throw new NmcpException("InnerDiameter should be less than DiameterOuterAft");
                    if (value.Amount > _diameterOuterFwd.Amount) throw new NmcpException("InnerDiameter should be less than DiameterOuterFwd");
                    _innerDiameter = value;
                }
                else
                {
                    _innerDiameter = value;
                }
            }
        }

        /// <summary>
        /// Reads this shaft's own Density, so WizardModel.DefineDensityModulus must run first for
        /// the model-wide value to apply.
        /// </summary>
        public MassMomentOfInertia MomentOfInertia
        {
            get
            {
                double doutAft = DiameterOuterAft.Amount;
                double doutFwd = DiameterOuterFwd.Amount;
                double din = InnerDiameter.Amount;
                double length = Length.Amount;
                double densityValue = Density;
                return new MassMomentOfInertia(CalculateInertia(din, doutAft, doutFwd, length, densityValue));
            }
        }

        /// <summary>
        /// If the outer diameters differ by less than 0.0001 the shaft is handled as a hollow
        /// cylinder, proportional to density·l·(dout⁴ − din⁴). Otherwise the outer part uses
        /// |doutAft⁵ − doutFwd⁵| divided by |doutAft − doutFwd|, which gives the same result when
        /// aft and forward are swapped. Both branches subtract the same bore term, so din = 0 gives
        /// a solid shaft.
        /// </summary>
        public static double CalculateInertia(double din, double doutAft, double doutFwd, double l, double density)
        {
            double momOfInert = 0.0;
            if (Math.Abs(doutAft - doutFwd) < 0.0001)
            {
                momOfInert = 0.09817477042468103000 * density * l * (Math.Pow(doutAft, 4) - Math.Pow(din, 4));
            }
            else
            {
                momOfInert = 0.31415926535897930000 * density * (Math.Abs(1 / (doutAft - doutFwd))) * l * Math.Abs(Math.Pow(doutAft, 5) - Math.Pow(doutFwd, 5)) / 16 - 0.09817477042468103000 * density * l * Math.Pow(din, 4);
            }
            return momOfInert;
        }

        public RotationalStiffness TorsionalStiffness
        {
            get
            {
                double gmodulus = Modulus;
                double doutAft = DiameterOuterAft.Amount;
                double doutFwd = DiameterOuterFwd.Amount;
                double din = InnerDiameter.Amount;
                double length = Length.Amount;
                return new RotationalStiffness(CalculateStiffness(gmodulus, length, din, doutAft, doutFwd));
            }
        }

        /// <summary>
        /// A uniform shaft uses a single section formula. A tapered one is cut into L * 1000 slices
        /// of length 0.001, each evaluated at its midpoint diameter. The slice compliances
        /// (1/stiffness) are added in series and the sum inverted.
        /// </summary>
        public static double CalculateStiffness(double gmodulus, double L, double din, double doutAft, double doutFwd)
        {
            double stiffness;

            if (Math.Abs(doutAft - doutFwd) < 0.0001)
            {
                stiffness = GetShaftStiffness(gmodulus, L, doutAft, din);
            }
            else
            {
                // Use Math.Max/ Math.Min in case user enter sledge shaft in reverse diameters values
                double DoutMax = Math.Max(doutFwd, doutAft);
                double DoutMin = Math.Min(doutFwd, doutAft);

                double PartLength = L * 1000;
                stiffness = 0;
                for (int i = 1; i <= PartLength; i++)
                {
                    // Midpoint diameter of slice i, e.g. with L = 0.002, DoutMin 0.1 and DoutMax
                    // 0.2 the two slices use 0.125 and 0.175.
                    double doutNew = DoutMin + (2 * i - 1) * (DoutMax - DoutMin) / PartLength / 2;
                    stiffness = stiffness + 1.0 / GetShaftStiffness(gmodulus, 0.001, doutNew, din);
                }
                stiffness = 1 / stiffness;
            }
            return stiffness;

        }

        /// <summary>
        /// Shear modulus times π(dout⁴ − din⁴)/32, divided by the section length.
        /// </summary>
        private static double GetShaftStiffness(double gmodulus,double l, double dout, double din)
        {
            double polarSectionModulus;
            polarSectionModulus = Math.PI * (Math.Pow(dout, 4) - Math.Pow(din, 4)) / 32;
            return gmodulus * polarSectionModulus / l;
        }

        /// <summary>
        /// When true the shaft becomes an inertia node in CalculateMassElasticModel; the first and
        /// last shafts must have it set and no two neighbours may.
        /// </summary>
        public bool IsMassPointSelected
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Ordered list of wizard shafts plus the routines that reduce it to alternating inertia and
    /// spring elements.
    /// </summary>
    public class WizardModel : TvcWizardModel
    {
        /// <summary>
        /// List order is the order along the shaft line; the span calculations below use list
        /// positions, not the Index property.
        /// </summary>
        private List<WizardShaft> _wizardShafts = new List<WizardShaft>();

        public List<WizardShaft> Shafts
        {
            get { return _wizardShafts; }
            set { _wizardShafts = value; }
        }

        /// <summary>
        /// Always returns the fixed name; a value stored through the inherited setter is ignored by
        /// this getter.
        /// </summary>
        public override string ScriptableName
        {
            get
            {
                return "wizardModel";
            }
        }

        /// <summary>
        /// Linear search on Index, which is 1-based after ResetIndex; returns the first match and
        /// throws NmcpException when none matches.
        /// </summary>
        public WizardShaft GetShaftByIndex(int idx)
        {
            foreach (var shaft in _wizardShafts)
            {
                if (shaft.Index == idx)
                {
                    return shaft;
                }
            }

            // Throw exception
            throw new NmcpException(string.Format("Cannot find the WizardShaft, whose index is {0}", idx));
        }

        /// <summary>
        /// Each shaft computes inertia and stiffness from its own Density and Modulus, so this copy
        /// must precede any chain calculation.
        /// </summary>
        public void DefineDensityModulus()
        {
            foreach (var wizardShaft in Shafts)
            {
                wizardShaft.Density = Density;
                wizardShaft.Modulus = Modulus;
            }
        }

        /// <summary>
        /// Rejects a shaft whose inner diameter is not strictly below both outer diameters, appends
        /// it at the end and renumbers every shaft.
        /// </summary>
        public void AddShaft(WizardShaft wizardShaft)
        {
            if(wizardShaft.InnerDiameter.Amount >= wizardShaft.DiameterOuterAft.Amount)
                throw new NmcpException(string.Format("InnerDiameter {0} should be less than DiameterOuterAft {1}", wizardShaft.InnerDiameter.Amount, wizardShaft.DiameterOuterAft.Amount));
            if (wizardShaft.InnerDiameter.Amount >= wizardShaft.DiameterOuterFwd.Amount)
                throw new NmcpException(string.Format("InnerDiameter {0} should be less than DiameterOuterFwd {1}", wizardShaft.InnerDiameter.Amount, wizardShaft.DiameterOuterFwd.Amount));

            _wizardShafts.Add(wizardShaft);
            ResetIndex();
        }

        /// <summary>
        /// Throws through GetShaftByIndex when the index is missing. Renumbering keeps indices 1..n
        /// without gaps, e.g. deleting shaft 2 of 3 makes the old shaft 3 become 2.
        /// </summary>
        public void DeleteShaftByIndex(int idx)
        {
            WizardShaft wizardShaft = GetShaftByIndex(idx);
            _wizardShafts.Remove(wizardShaft);
            ResetIndex();
        }

        /// <summary>
        /// Sum of all shaft lengths, starting from a default Length, which is what an empty list
        /// returns.
        /// </summary>
        public Length TotalLength
        {
            get
            {
                Length length = new Length();
                return _wizardShafts.Aggregate(length, (current, ws) => current + ws.Length);
            }
        }

        public void Clear()
        {
            _wizardShafts.Clear();
        }

        private void ResetIndex()
        {
            int idx = 1;
            foreach (var wizardShaft in _wizardShafts)
            {
                wizardShaft.Index = idx++;
            }
        }

        /// <summary>
        /// Compares a list position, not Index, with the first and last positions.
        /// </summary>
        private bool IsFirstOrLastShaft(int index)
        {
            return index == Shafts.Count - 1 || index == 0;
        }

        /// <summary>
        /// Covers only the shafts strictly between two mass-point positions. It sums their
        /// compliances into the span stiffness k and their inertias into inertSum. It slices each
        /// shaft into 1 mm pieces, with diameters in millimetres, for BalanceInertia. It also
        /// returns the smallest aft outer diameter and the largest inner diameter in mm. k_half is
        /// 2k, the stiffness of half the span's compliance. Adjacent mass points are rejected
        /// earlier, so at least one shaft lies between.
        /// </summary>
        private void CollectDataForShaftSpan(int indexFirstMassPoint, int indexNextMassPoint, out double k, out double k_half, out double inertSum, out ArrayList doutsAft, out ArrayList doutsFwd, out ArrayList dins, out double doutMin, out double dinMax)
        {
            doutsAft = new ArrayList();
            doutsFwd = new ArrayList();
            dins = new ArrayList();

            // Collect data from this shaft to selected shaft.
            inertSum = 0;
            // Starts high so the first shaft's aft diameter replaces it.
            doutMin = 99999;
            dinMax = 0;
            double ksum = 0;
            double inert = 0;

            for (int indexShaftBetween = indexFirstMassPoint + 1; indexShaftBetween < indexNextMassPoint; indexShaftBetween++)
            {
                double douttemp = 0;
                double doutsttemp = 0;
                double dintemp = 0;
                double partLength = 0;
                WizardShaft shaft;
                shaft = Shafts[indexShaftBetween];
                ksum += 1 / shaft.TorsionalStiffness.Amount;

                inert = shaft.MomentOfInertia.Amount;

                douttemp = shaft.DiameterOuterAft / Length.Millimeter;
                doutsttemp = shaft.DiameterOuterFwd / Length.Millimeter;
                dintemp = shaft.InnerDiameter / Length.Millimeter;
                partLength = shaft.Length / Length.Millimeter;

                inertSum += inert;
                // partLength is in millimetres, so a 300 mm shaft gives 300 slices; for a taper
                // from 100 to 200 mm, slice j runs from 100 + j/3 to 100 + (j+1)/3 mm.
                for (int j = 0; j < partLength; j++)
                {
                    if (Math.Abs(douttemp - doutsttemp) < 0.00001)
                    {
                        doutsAft.Add(douttemp);
                        doutsFwd.Add(doutsttemp);
                    }
                    else
                    {
                        doutsAft.Add(douttemp + j * (doutsttemp - douttemp) / partLength);
                        doutsFwd.Add(douttemp + (j + 1) * (doutsttemp - douttemp) / partLength);
                    }
                    dins.Add(dintemp);
                }
                if (douttemp < doutMin)
                    doutMin = douttemp;

                if (dintemp > dinMax)
                    dinMax = dintemp;
            }
            k = 1 / ksum;
            k_half = 2 * k;
        }

        /// <summary>
        /// Walks the slices from the left mass point, adding each slice's inertia to inertiaLeft
        /// and its compliance to ksum. It stops after the slice that brings the stiffness of the
        /// accumulated part down to k_half, with both values rounded to one decimal. For N equal
        /// slices of stiffness s, m slices give s/m against k_half = 2s/N, so it stops at m = N/2.
        /// The rest of inertiaSum becomes inertiaRight.
        /// </summary>
        private void BalanceInertia(ArrayList doutsAft, ArrayList doutsFwd, ArrayList dins, double inertiaSum, double k_half,out double inertiaLeft, out double inertiaRight)
        {
            inertiaLeft = 0;
            double ksum = 0;
            for (int i = 0; i < doutsAft.Count; i++)
            {
                double doutAftTemp = Convert.ToDouble(doutsAft[i]);
                double doutFwdTemp = Convert.ToDouble(doutsFwd[i]);
                double dinTemp = Convert.ToDouble(dins[i]);
                double inertTemp;
                double densityValue;
                densityValue = Density;
                // Slice diameters are divided by 1000 back from millimetres, and the slice length
                // is 0.001. Density and Modulus come from the model itself, not from the shafts.
                inertTemp = WizardShaft.CalculateInertia(dinTemp / 1000, doutAftTemp / 1000, doutFwdTemp / 1000, 0.001,
                    densityValue);
                inertiaLeft = inertiaLeft + inertTemp;
                double gmodulus;
                gmodulus = Modulus;
                ksum = ksum +
                       1 / WizardShaft.CalculateStiffness(gmodulus, 0.001, dinTemp / 1000, doutAftTemp / 1000,
                           doutFwdTemp / 1000);
                if (Math.Round(1 / ksum, 1) <= Math.Round(k_half, 1))
                    break;
            }
            inertiaRight = inertiaSum - inertiaLeft;
        }

        /// <summary>
        /// With a null list nothing is added, not even to the model.
        /// </summary>
        private void AddElement(Element obj, IList<TvcObject> listObjs, ITvcModel wizardTvcModel)
        {
            if (listObjs == null) return;

            listObjs.Add(obj);

            wizardTvcModel.Add(obj);
        }

        /// <summary>
        /// Copies density and modulus onto the shafts, builds the chain and then lays the inertias
        /// out in a row. It joins each consecutive pair with a new Stiffness added to the model.
        /// Returns null when the chain is rejected, after the warning has been shown.
        /// </summary>
        public List<TvcObject> PrepareMassAndStiffness(ITvcModel wizardTvcModel)
        {
            DefineDensityModulus();
            List<double> kList;
            List<double> doutMinList;
            List<double> dinMaxList;
            List<TvcObject> elements = CalculateMassElasticModel(wizardTvcModel, out kList, out doutMinList, out dinMaxList);

            // Inertias are placed at X = 50, 100, 150, … with Y fixed at 50.
            int indexX = 50;
            int indexY = 50;

            Inertia beforeInert = null;
            int indexSpring = 0;
            if (elements == null) return null;

            foreach (Inertia element in elements)
            {
                element.Y = indexY;
                element.X = indexX;
                indexX += 50;
                if (beforeInert != null)
                {
                    Stiffness newSpring = new Stiffness(beforeInert, element);
                    // The spring between inertia n-1 and n takes entry n-1 of the lists, one entry
                    // per span, so there is one spring fewer than inertias.
                    double stiff = kList[indexSpring - 1];
                    double dout = doutMinList[indexSpring - 1];
                    double din = dinMaxList[indexSpring - 1];
                    newSpring.TorsionalStiffness = new RotationalStiffness(stiff);
                    // Diameters, in millimetres from the span data, are assigned only when the
                    // smallest outer diameter exceeds the largest inner one.
                    if (dout > din)
                    {
                        newSpring.DiamOuter = new Length(dout / 1000);
                        newSpring.DiamInner = new Length(din / 1000);
                    }
                    wizardTvcModel.Add(newSpring);
                }

                beforeInert = element;
                indexSpring++;
            }

            return elements;
        }

        /// <summary>
        /// Rejects, with a message box and a null result, chains without mass points at both ends,
        /// with fewer than two shafts, or with adjacent mass points. It then walks from one mass
        /// point to the next. Each span adds one inertia, and one spring with its span diameters,
        /// and a final inertia is added for the last shaft.
        /// </summary>
        public List<TvcObject> CalculateMassElasticModel(ITvcModel wizardTvcModel, out List<double> kList, out List<double> doutMinList, out List<double> dinMaxList)
        {
            List<TvcObject> massElasticModelElements = new List<TvcObject>();

            kList = new List<double>();
            doutMinList = new List<double>();
            dinMaxList = new List<double>();

            bool boolB;
            boolB = true;
            int shaftCount = Shafts.Count;
            WizardShaft firstShaft = shaftCount > 0 ? Shafts[0] : null;
            WizardShaft lastShaft = shaftCount > 0 ? Shafts[shaftCount - 1] : null;

            // boolB stays true unless both the first and last shafts are mass points; with no
            // shafts both are null and it stays true.
            if (firstShaft != null && lastShaft != null && firstShaft.IsMassPointSelected && lastShaft.IsMassPointSelected)
            {
                boolB = false;
            }

            bool adjacentIsPoints = false;
            // Any two neighbouring mass points would leave a span with no shaft between them.
            for (int i = 0; i < shaftCount - 1; i++)
            {
                var currentShaft = Shafts[i];
                var nextShaft = Shafts[i + 1];
                if (currentShaft.IsMassPointSelected && nextShaft.IsMassPointSelected)
                {
                    adjacentIsPoints = true;
                    break;
                }
            }

            //if missing mass points in each end
            if (boolB || shaftCount < 2)
            {
                System.Windows.Forms.MessageBox.Show("Missing mass point in each end", "Shaft wizard",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return null;
            }

            //if adjacent mass point
            if (adjacentIsPoints)
            {
                System.Windows.Forms.MessageBox.Show("Model must not have adjacent mass points", "Shaft wizard",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return null;
            }

            bool exitWhile;
            exitWhile = false;

            // Process
            int indexFirstMassPoint = 0;
            int indexSecondMassPoint = 0;

            int massCount = 0;
            int springCount = 0;
            double constSpringResult = 0;
            while (exitWhile == false)
            {
                // The last shaft is a mass point by the checks above, so a next mass point is
                // always found.
                for (int j = indexFirstMassPoint + 1; j < shaftCount; j++)
                {
                    WizardShaft shaft = Shafts[j];
                    if (shaft != null && shaft.IsMassPointSelected)
                    {
                        indexSecondMassPoint = j;
                        break;
                    }
                }
                double inertOmgeFirstMass = 0;
                double inertOmgeSecondMass = 0;
                WizardShaft firstTvcShaft = Shafts[indexFirstMassPoint];
                WizardShaft secondTvcShaft = Shafts[indexSecondMassPoint];

                // Moment of inertial of middle mass
                inertOmgeFirstMass = firstTvcShaft.MomentOfInertia.Amount;
                // Moment of inertial of end mass
                inertOmgeSecondMass = secondTvcShaft.MomentOfInertia.Amount;

                double inertiaSum;
                double dinMax, doutMin;
                doutMin = 999999;
                dinMax = 0;

                double kBetween, kBetween_half;

                ArrayList doutsAft, doutsFwd, dins;

                doutsAft = new ArrayList();
                doutsFwd = new ArrayList();
                dins = new ArrayList();
                double douttemp2 = 999999;
                double doutsttemp2 = 0;

                // The returned minimum and maximum replace the starting values set just above.
                CollectDataForShaftSpan(indexFirstMassPoint, indexSecondMassPoint, out kBetween, out kBetween_half, out inertiaSum, out doutsAft, out doutsFwd, out dins, out douttemp2, out doutsttemp2);

                if (douttemp2 < doutMin)
                    doutMin = douttemp2;

                if (doutsttemp2 > dinMax)
                    dinMax = doutsttemp2;

                double inertiaLeft, inertiaRight;

                BalanceInertia(doutsAft, doutsFwd, dins, inertiaSum, kBetween_half, out inertiaLeft,out inertiaRight);

                // Set inert of middle element

                double inertMid = inertOmgeFirstMass + inertiaLeft;
                // Every mass after the first also receives the right-hand share carried over from
                // the previous span.
                if (springCount > 0)
                {
                    inertMid = inertMid + constSpringResult;
                }

                // The right-hand share of this span is kept for the next mass point.
                constSpringResult = inertiaRight;

                Inertia newInert = new Inertia();
                newInert.MomentOfInertia = new MassMomentOfInertia(inertMid);

                AddElement(newInert, massElasticModelElements, wizardTvcModel);

                massCount++;
                if (kBetween > 0)
                {
                    // k_Between*2 + Stifness*2 of two Shaft
                    double stiffness1 = Shafts[indexFirstMassPoint].TorsionalStiffness.Amount;
                    double stiffness2 = Shafts[indexSecondMassPoint].TorsionalStiffness.Amount;
                    // A mass-point shaft not at either end of the list is doubled, which halves
                    // its compliance for each of the two springs beside it.
                    if (IsFirstOrLastShaft(indexFirstMassPoint) == false)
                    {
                        stiffness1 = 2 * stiffness1;
                    }
                    if (IsFirstOrLastShaft(indexSecondMassPoint) == false)
                    {
                        stiffness2 = 2 * stiffness2;
                    }

                    // Series combination. With positions M0 S1 M2 S3 M4 the springs are 1/(1/k1 +
                    // 1/K0 + 1/(2·K2)) and 1/(1/k3 + 1/(2·K2) + 1/K4).
                    kBetween = 1 / (1 / kBetween + 1 / stiffness1 + 1 / stiffness2);

                    kList.Add(kBetween);
                    doutMinList.Add(doutMin);
                    dinMaxList.Add(dinMax);
                    springCount++;
                }
                //Preparing for next round while.
                indexFirstMassPoint = indexSecondMassPoint;
                indexSecondMassPoint = 0;

                // Reaching the last position ends the loop; the final mass is the last shaft's
                // inertia plus the right-hand share of the last span.
                if (indexFirstMassPoint == shaftCount - 1)
                {
                    exitWhile = true;

                    inertMid = inertOmgeSecondMass + inertiaRight;

                    newInert = new Inertia();
                    newInert.MomentOfInertia = new MassMomentOfInertia(inertMid);

                    AddElement(newInert, massElasticModelElements, wizardTvcModel);

                    massCount++;
                }
            }

            return massElasticModelElements;
        }
    }

    /// <summary>
    /// Shared material values; WizardModel copies its own onto each shaft before calculating.
    /// Defaults are 7850 and 8.08e+10, and neither setter validates.
    /// </summary>
    public class TvcWizardModel : TvcObject
    {
        private double _density = 7850;
        private double _modulus = 8.08e+10;

        public double Density
        {
            get
            {
                return _density;
            }
            set
            {
                _density = value;
            }
        }

        public double Modulus
        {
            get
            {
                return _modulus;
            }
            set
            {
                _modulus = value;
            }
        }
    }
}
