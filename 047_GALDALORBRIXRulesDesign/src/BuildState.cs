namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// The BuildState enumeration.
    /// </summary>
    public enum BuildState {

        /// <summary>
        /// When the table state is initially before building
        /// </summary>
        Initial = 0,

        /// <summary>
        /// When the table state is successfully build
        /// </summary>
        Build = 1,

        /// <summary>
        /// When the table state is no build
        /// </summary>
        NoBuild = 2,

        /// <summary>
        /// When the table fails to build
        /// </summary>
        Failed =3
    };
} 
