/*
 * Holds one set of section-property results as unit-typed values (an area, two section moduli,
 * lengths, inertias and an angle), each starting at zero, plus a long count; it has no methods, so
 * other code writes and reads the fields directly.
 */
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    class BasRes
    {
        /// <summary>
        /// As a plain long field with no initializer, this defaults to zero, matching the other
        /// fields' starting values.
        /// </summary>
        internal long NoSeg;
        internal PfAreaValue Ax = new PfAreaValue(0);
        internal PfSecModValue Sy = new PfSecModValue(0), Sz = new PfSecModValue(0);
        internal PfLengthValue NaZ = new PfLengthValue(0);
        internal PfLengthValue NaY = new PfLengthValue(0);

        internal PfInertiaValue Iyy = new PfInertiaValue(0);
        internal PfInertiaValue Izz = new PfInertiaValue(0);
        internal PfInertiaValue Iyz = new PfInertiaValue(0);
        internal PfInertiaValue Ip = new PfInertiaValue(0);

        /// <summary>
        /// This second group of four inertia values is kept apart from the four above.
        /// </summary>
        internal PfInertiaValue IyNa = new PfInertiaValue(0);
        internal PfInertiaValue IzNa = new PfInertiaValue(0);
        internal PfInertiaValue IyzNa = new PfInertiaValue(0);
        internal PfInertiaValue IpNa = new PfInertiaValue(0);

        internal PfInertiaValue I1 = new PfInertiaValue(0);
        internal PfInertiaValue I2 = new PfInertiaValue(0);
        internal PfAngleValue AngDeg = new PfAngleValue(0);

        internal PfLengthValue T4Ashear = new PfLengthValue(0);

    }
}
