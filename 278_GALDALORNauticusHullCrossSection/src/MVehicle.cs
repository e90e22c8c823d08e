/*
 * Holds the load data of one vehicle: type, axle load, axle areas, wheels, tyre pressure and load
 * footprint. The full constructor adds the vehicle to its cross section's Vehicles list.
 */
using System.Runtime.InteropServices;

namespace GALDALOR.Nauticus.Hull.CrossSection {
    [Guid("40E3B0BF-CEC3-48c2-9976-7F2ED10459CB")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MVehicle : MPanelObject {
        public MEnumLoadType VehicleType;
        public double AxleLoad;
        public int NAxleAreas;
        public int NWheels;
        public double TyrePressure;
        public double LoadLength;
        public double LoadWidth;
        public int VehicleNo;

        MCrossSection currentCrossSection;

        /// <summary>
        /// Leaves every field at its default and adds the vehicle to no cross section.
        /// </summary>
        public MVehicle() { }

        /// <summary>
        /// theCrossSectionP must not be null, since the vehicle is added to its Vehicles list
        /// before any field is set. VehicleNo is not set here and stays 0.
        /// </summary>
        public MVehicle(MCrossSection theCrossSectionP, MEnumLoadType typeP, string vehicleNameP, double initAxleLoadP, int initNAxleAreasP,
            int initNWheelsP, double initTyrePressureP, double initLoadLengthP, double initLoadWidthP) {
            currentCrossSection = theCrossSectionP;
            currentCrossSection.Vehicles.Add(this);

            Name = vehicleNameP;
            VehicleType = typeP;
            AxleLoad = initAxleLoadP;
            NAxleAreas = initNAxleAreasP;
            NWheels = initNWheelsP;
            TyrePressure = initTyrePressureP;
            LoadLength = initLoadLengthP;
            LoadWidth = initLoadWidthP;
        }
    }
}
