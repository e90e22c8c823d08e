/*
 * Creates the stress computer that pairs one element with its material, returned only through its
 * interface.
 */
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public static class SesamCoreElementStressComputerFactory
    {
        public static ISesamCoreElementStressComputer Create(
            ISesamCoreElement        sesamCoreElement,
            ISesamCoreMaterial       sesamCoreMaterial)
        {
            return new SesamCoreElementStressComputer(sesamCoreElement, sesamCoreMaterial);
        }
    }
}
