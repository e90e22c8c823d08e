/*
 * Base for Morison-model items that refer to structural node numbers. It finds its parent Morison
 * model and checks a node number against the external nodes of that model's superelements.
 * Subclasses attach ValidateNodeNumber to their node properties and add their own checks on top.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
namespace GALDALOR.HydroD.HydroModeling
{
    public abstract class MorisonNodeBasedElement : Concept
    {
        protected MorisonNodeBasedElement()
        { }
        protected MorisonNodeBasedElement(CompositeConcept parent, string name) : base(parent, name)
        { }

        public MorisonModel GetMorisonModel()
        {
            return GetParent() as MorisonModel;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// A node passes when no structural model or superelement collection can be reached. It
        /// fails only when superelements are present and none of them lists it among its external
        /// node numbers, so an empty superelement collection rejects every node.
        /// </summary>
        public ValidationResult ValidateNodeNumber(string propertyName, int nodeNumber)
        {
            var morisonModel = GetMorisonModel();
            var stucturalModel = morisonModel?.GetModel();

            if (stucturalModel?.SuperElements != null &&
                !stucturalModel.SuperElements.Any(se => se.Value.ExternalNodeNumbers.Contains(nodeNumber)))
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidNodeNumber,
                    "Invalid node number.");
            }

            return ValidationResult.Success;
        }

        #region localized ValidationResult message

        enum LocalizationKeys
        {
            InvalidNodeNumber
        }

        #endregion
    }
}
