using System;
using System.Diagnostics;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Defines gravitation load.
    /// 
    /// SIF-card description:
    /// BGRAV
    /// 
    /// LLC    MODEL_NODE    sC    OPT    Gx    Gy    Gz
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Llc = {Llc}   ModelNode = {ModelNode}   Opt = {Opt}   Gx = {Gx}   Gy = {Gy}   Gz = {Gz}")]
    public class Bgrav : LoadCard
    {
        /// <summary>
        /// Set to true by the constructor and again by GetBeamInertiaLoad, so that the next call to
        /// Accumulate starts a new accumulation sequence.
        /// </summary>
        private bool _firstInAccumulationSequency;

        public Bgrav()
            : base("BGRAV   ")
        {
            _firstInAccumulationSequency = true;
        }

        /// <summary>
        /// Should be 0 because the gravitation load is unrelated to a model.
        /// </summary>
        public int ModelNode { get; private set; }

        /// <summary>
        /// Gravity along global X-axis.
        /// </summary>
        public double Gx { get; protected set; }

        /// <summary>
        /// Gravity along global Y-axis.
        /// </summary>
        public double Gy { get; protected set; }

        /// <summary>
        /// Gravity along global Z-axis. This is normally the only parameter which needs to be specified. The other parameters are set to zero.
        /// </summary>
        public double Gz { get; protected set; }

        /// <summary>
        /// OPT = 0 only supported.
        /// </summary>
        public int Opt { get; protected set; }

        public override double[] GetLfData()
        {
            // The LF layout assumes Nfield is 8. Any smaller value makes the fixed writes below
            // throw an exception.
            double[] data = new double[Nfield];

            data[0] = Nfield;    // NFIELD
            data[1] = Llc;
            data[2] = ModelNode;
            // The sC field is always written as zero and is never read back.
            data[3] = 0;
            data[4] = Opt;
            data[5] = Gx;
            data[6] = Gy;
            data[7] = Gz;

            return data;
        }

        public override double[] GetSifDataArray()
        {
            // The SIF record is the LF record without NFIELD, so it is 7 fields long.
            double[] data = new double[Nfield - 1];

            data[0] = Llc;
            data[1] = ModelNode;
            data[2] = 0;
            data[3] = Opt;
            data[4] = Gx;
            data[5] = Gy;
            data[6] = Gz;

            return data;
        }

        /// <summary>
        /// This method controls the accumulation of acceleration vectors in this object and the following call to
        /// GetBeamInertiaLoad. The first call to Accumulate initializes the object with the data array given.
        /// Following calls will add the acceleration components given to the acceleration this object represents.
        /// Each time Accumulate is called the first time, the acceleration of this object must be reset to zero.
        /// </summary>
        /// <param name="dataArray">The data array from an added acceleration load set, representing an acceleration vector of this object.</param>
        public void Accumulate(double[] dataArray)
        {
            // The first call copies every field from the array. Later calls add only the
            // components at indices 5 to 7 of the LF layout.
            if (_firstInAccumulationSequency)
            {
                Initialize(dataArray);
                _firstInAccumulationSequency = false;
            }
            else
            {
                Gx += dataArray[5]; // GX
                Gy += dataArray[6]; // GY
                Gz += dataArray[7]; // GZ
            }
        }

        public override void Initialize(double[] dataArray)
        {
            Nfield = (int)dataArray[0];
            Llc = (int)dataArray[1];
            ModelNode = (int)dataArray[2];
            Opt = (int)dataArray[4];
            Gx = dataArray[5];
            Gy = dataArray[6];
            Gz = dataArray[7];
        }

        public override void InitializeSif(double[] dataArray)
        {
            // The SIF layout has no NFIELD field, so the fixed LF length of 8 is assumed.
            Nfield = 8;
            Llc = (int)dataArray[0];
            ModelNode = (int)dataArray[1];
            Opt = (int)dataArray[3];
            Gx = dataArray[4];
            Gy = dataArray[5];
            Gz = dataArray[6];
        }

        public double[] GetAccelerationVector()
        {
            double[] acceleration = new double[3];
            acceleration[0] = Gx;
            acceleration[1] = Gy;
            acceleration[2] = Gz;

            return acceleration;
        }

        public void SetAccelerationVector(double[] vec)
        {
            Gx = vec[0];
            Gy = vec[1];
            Gz = vec[2];
        }

        /// <summary>
        /// Gravity gives the same load at both ends. Note that the sign is not flipped here, while
        /// Bnacclo negates its values.
        /// </summary>
        public Beload1 GetBeamInertiaLoad(int elementNumber, double crossSectionArea , double density)
        {
            _firstInAccumulationSequency = true;
            return Beload1.GetBeamInertiaLoadReal(Llc, elementNumber, crossSectionArea, density, Gx, Gy, Gz, Gx, Gy, Gz);
        }
    }
}
