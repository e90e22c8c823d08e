namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// This interface can used to change the DEFINITIONOFRUN areas MaximumSpaceLeft, ElementSetIncreaseRate, PointerSetIncreaseRate and ArrayIncreaseRate.
    /// </summary>
    public interface IAllocateHeaderWriter
    {
        /// <summary>
        /// Addresses of the header fields that can be rewritten.
        /// </summary>
        long AddressToIPSL { get; }
        long AddressToIPSEL { get; }
        long AddressToIPBEL { get; }
        long AddressToIPHU { get; }
        long AddressToIPLU { get; }
        long AddressToIPAFI { get; }
    }
}
