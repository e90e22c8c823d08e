/*
 * Gives the converter a narrow API over a NastranObjectModel: cards are appended to its public
 * lists, either directly or only when no card with the same property id is already present, and
 * coordinate systems are looked up by id among its CORD2R entries. The wrapper keeps no state of
 * its own beyond the model reference, so every change lands in the wrapped model's lists. Each
 * lookup is a linear scan in which the first matching entry wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.SNS.NastranModel;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.Isotropic;

namespace GALDALOR.Sesam.Converters.SNS
{
    /// <summary>
    /// Wrapper around nastran to get rid of direct acccess to old nastran object model
    /// </summary>
    public class NastranModelWrapper : ICoordinateSystemProvider
    {
        private readonly NastranObjectModel nastran;

        [Obsolete("Don't use the old model")]
        public NastranObjectModel OldModel
        {
            get { return nastran; }
        }

        public NastranModelWrapper(NastranObjectModel nastran)
        {
            this.nastran = nastran;
        }

        public void AddPbeamlIfNotDefined(Pbeaml property)
        {
            AddPropertyIfNotDefined(property, nastran._arPBEAML);
        }

        public void AddPbeamIfNotDefined(Pbeam property)
        {
            AddPropertyIfNotDefined(property, nastran._arPBEAM);
        }

        public void AddPbarlIfNotDefined(Pbarl property)
        {
            AddPropertyIfNotDefined(property, nastran._arPBARL);
        }

        public void AddProdIfNotDefined(Prod property)
        {
            AddPropertyIfNotDefined(property, nastran._arPROD);
        }

        /// <summary>
        /// Pshell is checked through its PID field with its own helper; a shell whose PID is
        /// already present is dropped without notice, and the first one added is kept.
        /// </summary>
        public void AddPshellIfNotDefined(Pshell shell)
        {
            bool canBeAdded = !IsPshellWithIdDefined(shell.PID, nastran._arPSHELL);
            if (canBeAdded)
                nastran._arPSHELL.Add(shell);
        }

        private static bool IsPshellWithIdDefined(int geometryNo, IEnumerable<Pshell> bdfPshellList)
        {
            return bdfPshellList.Any(pshell => pshell.PID == geometryNo);
        }

        /// <summary>
        /// Only the id is compared, so a second card with the same Pid but different data is
        /// ignored; the AddCard overloads skip this check and can append duplicates.
        /// </summary>
        private void AddPropertyIfNotDefined<T>(T property, ICollection<T> propertyCollection) where T : IPropertyCard
        {
            if (!IsPropertyAlreadyDefined(property.Pid, propertyCollection))
                propertyCollection.Add(property);
        }

        /// <summary>
        /// Linear scan that returns true on the first id match; an empty collection gives false.
        /// </summary>
        private bool IsPropertyAlreadyDefined<T>(int propertyId, IEnumerable<T> propertyCollection) where T : IPropertyCard
        {
            foreach (var property in propertyCollection)
            {
                if (propertyId == property.Pid)
                    return true;
            }
            return false;
        }

        public void AddCard(Prod card)
        {
            nastran._arPROD.Add(card);
        }

        public void AddCard(Cbeam card)
        {
            nastran._arCBEAM.Add(card);
        }

        public void AddCard(Pbeaml card)
        {
            nastran._arPBEAML.Add(card);
        }

        internal void AddCard(Crod card)
        {
            nastran._arCROD.Add(card);
        }

        internal void AddCard(Pbeam card)
        {
            nastran._arPBEAM.Add(card);
        }

        internal void AddCard(Cbar card)
        {
            nastran._arCBAR.Add(card);
        }

        internal void AddCard(Pbarl card)
        {
            nastran._arPBARL.Add(card);
        }

        /// <summary>
        /// Returns coordinate system by id for points in elements in nastran model
        /// </summary>
        /// <param name="id">coordinate system identifiert</param>
        /// <returns>coordinate system relative to nastran model</returns>
        public ICoordinateSystem GetCordinateSystem(int id)
        {
            // Returns the first CORD2R whose CID matches; with no match, e.g. id 0, the identity
            // transformation below is returned instead of an error.
            foreach (Cord2R coordinateSystem in nastran._arCORD2R)
            {
                if (coordinateSystem.CID == id)
                    return coordinateSystem;
            }
            //Default value - global coordinate system (it has id 0)
            return new NullTransformation();
        }

        /// <summary>
        /// Identity transform: both directions return their argument unchanged.
        /// </summary>
        private class NullTransformation : ICoordinateSystem
        {
            public Vector3D TransformFromGlobalToLocal(Vector3D vector)
            {
                return vector;
            }

            public Point3D TransformFromLocalToGlobal(Point3D point)
            {
                return point;
            }
        }

        public void AddCard(Pshell pshell)
        {
            nastran._arPSHELL.Add(pshell);
        }

        public void AddCard(Mat1 material)
        {
            nastran._arMAT1.Add(material);
        }

        public Cord2R GetCord2R(int cid)
        {
            foreach (var coordinateSystem in nastran._arCORD2R)
            {
                if (coordinateSystem.CID == cid)
                    return coordinateSystem;
            }
            // Unlike GetCordinateSystem, a missing id throws here rather than falling back to the
            // identity transformation.
            throw new KeyNotFoundException("No Cord2r with such id");
        }
    }
}
