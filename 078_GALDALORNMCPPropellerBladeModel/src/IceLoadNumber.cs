/*
 * Supplies single ice-class values for the propeller blade model by delegating to
 * IceClassCriteria: the load count per blade, the K1, K3 and K4 factors, the ice thickness and the
 * reference ice number. It also gives an ice strength index, which it works out itself from the
 * ice class alone. Before each delegated calculation, Initialize translates DataModel settings
 * into the model's IceCommonDataPb object: notation text, propeller location, type and
 * application, bollard speed, depth, diameter and blade count. It then builds a fresh
 * IceClassCriteria on that object. Each public method runs one criteria step and reads the result
 * back from the same object. Every public method except DerermineIceStrengthIndex calls Initialize
 * first, so each one works from the current model inputs regardless of call order.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    public class IceLoadNumber
    {
        private readonly DataModel dataModel;
        /// <summary>
        /// Taken from the model. Initialize fills it, and each method reads its result back from it
        /// after the criteria step.
        /// </summary>
        private readonly IceCommonData iceCommonData;
        /// <summary>
        /// Recreated by every Initialize call, so it is built on the freshly filled inputs.
        /// </summary>
        private IceClassCriteria iceClassCriteria;

        public IceLoadNumber(DataModel datamodel)
        {
            this.dataModel = datamodel;
            this.iceCommonData = datamodel.IceCommonDataPb;
        }

        /// <summary>
        /// Must run before any IceClassCriteria call, since it creates iceClassCriteria.
        /// </summary>
        private void Initialize()
        {
            if (this.dataModel.IceClass == IceClassEnum.Ice1A)
            {
                this.iceCommonData.IceClassNotation = "ICE-1A";
            }
            else if (this.dataModel.IceClass == IceClassEnum.Ice1B)
            {
                this.iceCommonData.IceClassNotation = "ICE-1B";
            }
            else if (this.dataModel.IceClass == IceClassEnum.Ice1C)
            {
                this.iceCommonData.IceClassNotation = "ICE-1C";
            }
            else if (this.dataModel.IceClass == IceClassEnum.Ice1AStar)
            {
                this.iceCommonData.IceClassNotation = "ICE-1A*";
            }
            else
            {
                // Other classes use the enum name, so PC3 gives "PC3".
                this.iceCommonData.IceClassNotation = this.dataModel.IceClass.ToString();
            }

            // Polar and Baltic classes use different location enums. If neither flag is set,
            // PropellerLocation keeps whatever it held before.
            if (this.dataModel.IsPolarIceClass)
            {
                this.iceCommonData.IsIceBreaker = this.dataModel.IsIceBreaker;
                if (this.dataModel.PropellerLocation == PropellerLocationEnum.LocationPulling)
                {
                    this.iceCommonData.PropellerLocation = "Pulling propeller";
                }
                else if (this.dataModel.PropellerLocation == PropellerLocationEnum.LocationBowMounted)
                {
                    this.iceCommonData.PropellerLocation = "Bow mounted propeller";
                }
                else if (this.dataModel.PropellerLocation == PropellerLocationEnum.LocationWing)
                {
                    this.iceCommonData.PropellerLocation = "Wing";
                }
                else if (this.dataModel.PropellerLocation == PropellerLocationEnum.LocationSingleScrewCenter)
                {
                    this.iceCommonData.PropellerLocation = "Centre";
                }
                else if (this.dataModel.PropellerLocation == PropellerLocationEnum.SternFirstOperation)
                {
                    this.iceCommonData.PropellerLocation = "Stern first operation (DAV)";
                }
            }
            else if (this.dataModel.IsBalticIceClass)
            {
                if (this.dataModel.PropellerLocationBaltic == PropellerLocationBalticEnum.LocationWing)
                {
                    this.iceCommonData.PropellerLocation = "Wing";
                }
                else if (this.dataModel.PropellerLocationBaltic == PropellerLocationBalticEnum.LocationSingleScrewCenter)
                {
                    this.iceCommonData.PropellerLocation = "Centre";
                }
                else if (this.dataModel.PropellerLocationBaltic == PropellerLocationBalticEnum.LocationPulling)
                {
                    this.iceCommonData.PropellerLocation = "Pulling propeller";
                }
                else if (this.dataModel.PropellerLocationBaltic == PropellerLocationBalticEnum.LocationBowMounted)
                {
                    this.iceCommonData.PropellerLocation = "Bow mounted propeller";
                }
                else if (this.dataModel.PropellerLocationBaltic ==
                         PropellerLocationBalticEnum.SternFirstOperation)
                {
                    this.iceCommonData.PropellerLocation = "Stern first operation (DAV)";
                }
            }

            this.iceCommonData.PropellerType = this.dataModel.IsOpenPropeller ? "Open" : "Ducted";

            // Any other azimuthing value leaves PropellerApplication unchanged.
            if (this.dataModel.Azimuthingtype == AzimuthingtypeEnum.Azimuthing)
            {
                this.iceCommonData.PropellerApplication = "Azimuthing";
            }
            else if (this.dataModel.Azimuthingtype == AzimuthingtypeEnum.NotAzimuthingPropeller)
            {
                this.iceCommonData.PropellerApplication = "Fixed";
            }

            if (this.dataModel.IsFixedPropeller)
            {
                // Fixed propellers use 85% of the speed in rpm for the bollard condition, so 200
                // rpm gives 170; other propellers use the full speed.
                this.iceCommonData.PropSpeedBollardConditon =
                    0.85 * this.dataModel.PropellerSpeed.ConvertTo(RotationalSpeed.rpm);
            }
            else
            {
                this.iceCommonData.PropSpeedBollardConditon = this.dataModel.PropellerSpeed.ConvertTo(RotationalSpeed.rpm);
            }

            // Depth and diameter are converted to metres before they reach the criteria.
            this.iceCommonData.DepthOfPropellerCentreline_LIWL =
                this.dataModel.DepthOfProCenterline.ConvertTo(Length.Meter);
            this.iceCommonData.PropellerDiameter = this.dataModel.PropellerDiameter.ConvertTo(Length.Meter);
            this.iceCommonData.NoOfBlades = this.dataModel.NumberOfBlades;

            this.iceClassCriteria = new IceClassCriteria(this.iceCommonData);
        }

        /// <summary>
        /// Rule versions ordered before Edition2025July select the older formulas.
        /// </summary>
        private bool UsePreJuly2025Rules => this.dataModel.RuleVersion < RuleVersionEnum.Edition2025July;

        public double CalculateIceLoadNumber()
        {
            this.Initialize();
            this.iceClassCriteria.CalculateNumberOfIceLoads(this.UsePreJuly2025Rules);
            // Total ice load cycles divided by the blade count. For example, 8e6 cycles on 4
            // blades gives 2e6 per blade.
            return this.iceCommonData.Nice_LoadCycles / this.dataModel.NumberOfBlades;
        }

        public double DetermineK1()
        {
            this.Initialize();
            this.iceClassCriteria.DetermineK1();
            return this.iceCommonData.K1_PropellerLocationFactor;
        }

        public double DetermineK3()
        {
            this.Initialize();
            this.iceClassCriteria.DetermineK3(this.UsePreJuly2025Rules);
            return this.iceCommonData.K3_PropellerApplicationFactor;
        }

        public double DetermineK4()
        {
            this.Initialize();
            this.iceClassCriteria.DetermineK4();
            return this.iceCommonData.K4_SubmersionFactor;
        }

        public double DetermineIceThickness()
        {
            this.Initialize();
            this.iceClassCriteria.DetermineIceThickness();
            return this.iceCommonData.Hice_IceThickness;
        }

        public double DerermineReferenceIceNumbers()
        {
            this.Initialize();
            this.iceClassCriteria.DerermineReferenceIceNumbers();
            return this.iceCommonData.Nclass;
        }

        /// <summary>
        /// Depends only on IceClass and skips Initialize. PC1 gives 1.2 and PC2 to PC5 give 1.1.
        /// Every other class, including any not listed, gives 1.
        /// </summary>
        public double DerermineIceStrengthIndex()
        {
            double val = 1;
            switch (this.dataModel.IceClass)
            {
                case IceClassEnum.PC1:
                    val = 1.2;
                    break;
                case IceClassEnum.PC2:
                case IceClassEnum.PC3:
                case IceClassEnum.PC4:
                case IceClassEnum.PC5:
                    val = 1.1;
                    break;
                case IceClassEnum.PC6:
                case IceClassEnum.PC7:
                case IceClassEnum.Ice1A:
                case IceClassEnum.Ice1AStar:
                case IceClassEnum.Ice1B:
                case IceClassEnum.Ice1C:
                    val = 1;
                    break;
            }

            return val;
        }
    }
}
