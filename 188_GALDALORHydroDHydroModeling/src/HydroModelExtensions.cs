using GALDALOR.Sesam.Commons;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Hydro;
using System.Collections.Generic;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Extension helpers that combine the mass-related models of a HydroModel into one result.
    /// </summary>
    public static class HydroModelExtensions 
    {
        /// <summary>
        /// Calculates the dry mass matrix, including the contribution of the mooring force.
        /// </summary>
        /// <param name="hydroModel">The HydroModel from which to derive the mass and mooring force models.</param>
        /// <param name="gravity">The gravity </param>
        /// <param name="plane">The option to apply transformation to the resulting mass matrix. If null the transformation defaults to null.</param>
        /// <returns>The resulting mass matrix.</returns>
        public static MassMatrix GetDryMassMatrixIncludingMooringForce(this HydroModel hydroModel, QuantityTypes.Acceleration gravity, Plane? plane = null)
        {
            MassMatrix retVal = new MassMatrix();
            List<MassModel> massModels = new List<MassModel>();
            massModels.AddRange(hydroModel.GetIncludedModels<MassModel>());
            // Each included Morison model adds a mass model equivalent to its mooring force, so
            // mooring loads show up in the summed matrix alongside real masses.
            foreach(var morisonModel in hydroModel.GetIncludedModels<MorisonModel>())
            {
                massModels.Add(morisonModel.GetMooringForceMassModelRepresentation(gravity));
            }

            foreach (var massModel in massModels)
            {
                var massModelDryMatrix = massModel.GetMassMatrix(plane);
                // A model may return no matrix; it is skipped rather than added, so an empty model
                // set yields an empty MassMatrix instead of failing.
                if (massModelDryMatrix != null)
                {
                    retVal.Add(massModelDryMatrix);
                }
            }
            return retVal;
        }
    }
}
