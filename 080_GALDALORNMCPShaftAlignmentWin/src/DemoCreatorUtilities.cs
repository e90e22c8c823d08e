/*
 * Builds model parts for demo setups from dimensions given in millimetres, dividing each length,
 * diameter, clearance, extension and offset-like value by 1000 before handing it to the model
 * constructor, so 2500 mm reaches the model as 2.5. The overloads differ only in whether they take
 * a separate forward diameter, a description or bearing extensions. ExcelDemoCreator calls them
 * after validating a pasted row and adds the returned objects to its DataModel itself.
 */
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.ShaftAlignment.Model;
using MathFunc = System.Math;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    /// <summary>
    /// Stateless helpers: every method returns a new object and touches no shared state.
    /// </summary>
    internal static class DemoCreatorUtilities
    {
        /// <summary>
        /// Takes a single outer diameter, so no aft/forward pair is passed to the Shaft
        /// constructor.
        /// </summary>
        internal static Shaft CreateShaftInMilliMeter(double length, double diamOuter, double diamInner)
        {
            Shaft shaft = new Shaft(length / 1000, diamOuter / 1000, diamInner / 1000);
            return shaft;
        }

        /// <summary>
        /// Tapered variant where the aft and forward outer diameters go in separately, e.g. 300 and
        /// 280 mm become 0.3 and 0.28.
        /// </summary>
        internal static Shaft CreateShaftInMilliMeter(double length, double diamOuterAft, double diamOuterFwd, double diamInner)
        {
            Shaft shaft = new Shaft(length / 1000, diamOuterAft / 1000, diamOuterFwd / 1000, diamInner / 1000);
            return shaft;
        }

        /// <summary>
        /// Same as the tapered overload, but Description is also set once the shaft is built.
        /// </summary>
        internal static Shaft CreateShaftInMilliMeter(double length, double diamOuterAft, double diamOuterFwd, double diamInner, string description)
        {
            Shaft shaft = new Shaft(length / 1000, diamOuterAft / 1000, diamOuterFwd / 1000, diamInner / 1000);
            shaft.Description = description;
            return shaft;
        }

        /// <summary>
        /// A flange takes one outer diameter, so callers that hold an aft/forward pair pass only
        /// the aft one.
        /// </summary>
        internal static Flange CreateFlangeInMilliMeter(double length, double diamOuter, double diamInner)
        {
            Flange flange = new Flange(length / 1000, diamOuter / 1000, diamInner / 1000);
            return flange;
        }
        internal static Flange CreateFlangeInMilliMeter(double length, double diamOuter, double diamInner, string description)
        {
            Flange flange = new Flange(length / 1000, diamOuter / 1000, diamInner / 1000);
            flange.Description = description;
            return flange;
        }

        /// <summary>
        /// Reaction point and clearance are both scaled, so a reaction point of 1500 mm becomes
        /// 1.5. The DataModel is handed through to the Bearing constructor.
        /// </summary>
        internal static Bearing CreateBearingInMilliMeter(DataModel dm, string descriptoin, double reactionPoint, double clearance)
        {
            return new Bearing(dm, descriptoin, reactionPoint / 1000, clearance / 1000);
        }
        /// <summary>
        /// Asymmetric form: the forward and aft extensions reach the constructor as two separate
        /// values.
        /// </summary>
        internal static Bearing CreateBearingInMilliMeter(DataModel dm, string descriptoin, double reactionPoint, double clearance, double extension, double aftExtension)
        {
            return new Bearing(dm, descriptoin, reactionPoint / 1000, clearance / 1000, extension / 1000, aftExtension / 1000);
        }
        internal static Bearing CreateBearingInMilliMeter(DataModel dm, string descriptoin, double reactionPoint, double clearance, double extension)
        {
            // Only the total extension is set, through the Extension property after construction,
            // and no aft extension is given. ExcelDemoCreator uses this form for symmetrical
            // bearings.
            return new Bearing(dm, descriptoin, reactionPoint / 1000, clearance / 1000) { Extension = new Brix.Units.Length(extension / 1000) };
        }

        /// <summary>
        /// Only the two diameters are scaled. xPos, blade count, rated power and skew are passed as
        /// given.
        /// </summary>
        internal static Propeller CreatePropellerInMilliMeter(double xPos, double diamBlade, double diamHub, int numberOfBlades, double ratedPower, PropellerSkew skew)
        {
            Propeller propeller = new Propeller(xPos, diamBlade / 1000, diamHub / 1000, numberOfBlades, ratedPower, skew);
            return propeller;
        }

        internal static ShrinkFit CreateShrinkFitInMilliMeter(double length, double aftLength, double fwdLength, double diamOuter,
            double shift, string description)
        {
            // All five dimensions are scaled, and the trailing 0.0 is passed as is.
            return new ShrinkFit(description, length / 1000, aftLength / 1000, fwdLength / 1000, diamOuter / 1000, shift / 1000, 0.0);
        }
        internal static Joint CreateJointInMilliMeter(double length, double diamOuter, double bendingStiffness, double shearStiffness, double axialStiffness,
            string description)
        {
            // Stiffnesses are not scaled. The raw numbers are multiplied by the SI unit constants,
            // so they are read as N*m/rad and N/m.
            Brix.Units.RotationalStiffness bending = bendingStiffness * Brix.Units.RotationalStiffness.NewtonMeterPerRadian; // N*m/rad
            Brix.Units.TranslationalStiffness shear = shearStiffness * Brix.Units.TranslationalStiffness.NewtonPerMeter; // N/m
            Brix.Units.TranslationalStiffness axial = axialStiffness * Brix.Units.TranslationalStiffness.NewtonPerMeter; // N/m
            Joint joint = new Joint(length / 1000, diamOuter / 1000, bending, shear, axial);
            joint.Description = description;
            return joint;
        }

        internal static Spacerring CreateSpacerRingInMilliMeter(double length, double diamOuterAft, double diamOuterFwd, double diamInner, string description)
        {
            // The constructor receives the aft outer diameter. The forward one is set afterwards
            // through DiameterOuterFwd as a Length in metres.
            Spacerring spacerring = new Spacerring(length / 1000, diamOuterAft / 1000, diamInner / 1000)
            {
                DiameterOuterFwd = new Brix.Units.Length(diamOuterFwd / 1000)
            };
            spacerring.Description = description;
            return spacerring;
        }
    }
}
