/*
 * Thin read-through view of a wind heeling moments object that exposes its wind velocity,
 * resolution and name. Each getter reads from the object every time and stores nothing.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
	/// <summary>Holds results from wind heeling moment calculation.</summary>
	public class ModelResult
	{
        /// <summary>
        /// Held by reference with no null check, so a null fails on the first property read.
        /// </summary>
        private readonly ShapeCoefficientWindHeelingMoments shapeCoefficientWindHeelingMoments;

		public ModelResult(ShapeCoefficientWindHeelingMoments shapeCoefficientWindHeelingMoments)
        {
            this.shapeCoefficientWindHeelingMoments = shapeCoefficientWindHeelingMoments;
        }

        /// <summary>
        /// Returned as the object's current value, so a change to the object shows here.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Velocity WindVelocity
        {
            get { return shapeCoefficientWindHeelingMoments.WindVelocity; }
        }

        /// <summary>
        /// Gets the wind heeling resolution.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public int Resolution
        {
            get { return shapeCoefficientWindHeelingMoments.Resolution; }
        }

        /// <summary>
        /// Name
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string Name
        {
            get { return shapeCoefficientWindHeelingMoments.Name; }
        }
    }
}
