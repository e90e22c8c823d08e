using System.Runtime.CompilerServices;

// The mappers (part 235) build business objects through their internal oid constructors.
[assembly: InternalsVisibleTo("GALDALOR.BRIX.BRUM.Mappers")]
