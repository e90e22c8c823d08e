/*
 * The restoring matrix table has stiffness in the upper-left block, force in the off-diagonal
 * blocks and torque in the lower-right block. It requires a HydroModel or AdditionalMatricesUsage
 * parent.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    [ConceptIndex(1)]
    [RequiredParent(typeof(HydroModel), typeof(AdditionalMatricesUsage))]
    public class RestoringMatrixTable : KinematicMatrix6By6<Stiffness, Force, Torque>
    {
        public RestoringMatrixTable()
        {
        }

        public RestoringMatrixTable(GALDALOR.Commons.ModelCore.IRelationalObject parent, string propertyName) : base(parent, propertyName)
        {
        }
    }
}
