using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// A model represents a model of a floating structure
    /// </summary>
    public class CompartmentModel : FemModel
    {
        /// <summary>
        /// Starts as an empty list so a new model never reports null dipole elements unless a
        /// caller assigns null later.
        /// </summary>
        List<int> dipoleElements = new List<int>();

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CompartmentModel" /> class.
        /// </summary>
        public CompartmentModel()
        {
        }

        /// <summary>
        /// Initializes a new instance using a superelement model
        /// </summary>
        /// <param name="model">super element model to use to initialize new model</param>
        public CompartmentModel(SuperElementModel model) : base(model)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets/sets list of id's for dipole elements for this model
        /// </summary>
        public List<int> DipoleElements
        {
            // Returns the stored list itself, so adding to or removing from the result changes the
            // model directly.
            get { return dipoleElements; }
            // Keeps the caller's list by reference with no null check or copy; assigning null
            // makes the getter return null.
            set { dipoleElements= value; }
        }

        #endregion
    }
}
