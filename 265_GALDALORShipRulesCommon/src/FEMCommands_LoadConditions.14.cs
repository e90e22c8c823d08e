/*
 * Declares, within the partial load-conditions class, an enum of three load axes.
 */
namespace GALDALOR.ShipRules.Common
{
    public partial class FEMCommands_LoadConditions : FEMCommands_Parent
    {
        public enum LoadDirection
        {
            /// <summary>
            /// Explicit values keep each axis's integer stable if members are reordered.
            /// </summary>
            Longitudinal = 0,
            Transverse = 1,
            Vertical = 2
        }
    }
}
