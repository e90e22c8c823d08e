/*
 * Declares the user-defined wind heeling moments concept, which sits under a HeelingForceModel
 * with at most one per parent. Its tables are the UserDefinedWindHeelingMomentTable children found
 * at the moment of each query. GetAllTables hands them to the base class as a list typed to the
 * common table base.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    using System.Collections.Generic;
    using Sesam.Commons.ApplicationCore;
    using Sesam.Commons.ConceptCore;
    using Sesam.Commons.Geometry.Evaluation;
    using Sesam.Commons.Hydro.ExecutionModel;
    using Sesam.Commons.Quantities;
    using Commons.ModelCore;
    using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;
    using QuantityTypes;

    [RequiredParent(typeof(HeelingForceModel))]
    [ConceptMultiplicity(0, 1)]
    public partial class UserDefinedWindHeelingMoments : UserDefinedWindHeelingBase
    {
        #region Constructors

        /// <summary>
        ///     Default constructor
        /// </summary>
        public UserDefinedWindHeelingMoments()
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="parent">The parent <see cref="CompositeConcept" />.</param>
        /// <param name="name">The name of the concept.</param>
        public UserDefinedWindHeelingMoments(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        #endregion Constructors

        #region Methods

       
        /// <summary>
        /// FindAll runs on every access, so callers such as CreateContext and OnTypeChanged see
        /// children added or removed since the last call.
        /// </summary>
        private IEnumerable<UserDefinedWindHeelingMomentTable> Tables
            => FindAll<UserDefinedWindHeelingMomentTable>();

        protected override List<UserDefinedWindHeelingTableBase> GetAllTables()
        {
            // A new list is built on each call, so the caller can change it without affecting this
            // concept's children.
            List<UserDefinedWindHeelingTableBase> tables = new List<UserDefinedWindHeelingTableBase>();
            tables.AddRange(Tables);
            return tables;
        }

        #endregion Methods
    }
}
