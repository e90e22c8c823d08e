using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Migrates a part saved in an older file version in two passes: properties on load, then model
    /// data just before save. One instance must serve both passes for a part, because the load
    /// result gates the save pass.
    /// </summary>
    public class MigrateStructuralPart<T> where T : StructuralPartModel
    {
        /// <summary>
        /// Checks if the model can be converted to the newest version.
        /// </summary>
        private bool _canMigrateModel;

        /// <summary>
        /// This function handles fixing properties of a part to a newer version.
        /// This method must be called upon loading a model.
        /// </summary>
        /// <param name="part"></param>
        public void MigratePropertiesToCurrentVersion(T part)
        {
            if (part == null)
                return;

            try
            {
                // Reset per call so a failure on an earlier part does not block this one.
                _canMigrateModel = true;

                if (part.CurrentXmlVersion < ModelVersion.October2018Version)
                {
                    _canMigrateModel = MigratePropertiesToOctober2018TypeSpecific(part);
                }

                // Runs only if the October 2018 step succeeded. Otherwise, and for files already
                // at January 2023 or later, all NURBS surfaces are marked as having duplicated
                // patches handled.
                if (_canMigrateModel && part.CurrentXmlVersion < ModelVersion.January2023Version)
                {
                    MigratePropertiesToJanuary2023(part);
                }
                else
                {
                    SetDuplicatedPatchesHandled(part);
                }

                // Skipped when an earlier step reported it cannot migrate.
                if (_canMigrateModel && part.CurrentXmlVersion < ModelVersion.January2024Version)
                {
                    MigratePropertiesToJanuary2024(part);
                }
            }
            catch (Exception ex)
            {
                // A failed load pass blocks the save pass, so a half-migrated model never gets
                // stamped with the newest version.
                _canMigrateModel = false;
                V20MessageBox.Show("Fail to convert model to current version.\n" + ex, "Migrate model", V20MessageBoxButton.OK, V20MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// This function handles fixing the model from older version to the current version.
        /// This method must be called just before saving a model so all properties has the current value type.
        /// </summary>
        /// <param name="part"></param>
        public void MigrateModelToCurrentVersion(T part)
        {
            // Does nothing unless the last load pass on this instance succeeded.
            if (part == null || !_canMigrateModel)
                return;

            try
            {
                // Steps run oldest first, so each one sees the data left by the one before it. The
                // version is raised only at the end, so every step still sees the version the file
                // was loaded with.
                if (part.CurrentXmlVersion < ModelVersion.October2018Version)
                {
                    MigrateModelToOctober2018TypeSpecific(part);
                }
                if (part.CurrentXmlVersion < ModelVersion.January2021Version)
                {
                    MigrateModelToJanuary2021(part);
                }
                if (part.CurrentXmlVersion < ModelVersion.January2024Version)
                {
                    MigrateModelToJanuary2024(part);
                }

                // Only ever raises the version, so a file newer than this build keeps its stamp.
                if (part.CurrentXmlVersion < ModelVersion.NewestXmlVersion)
                {
                    part.CurrentXmlVersion = ModelVersion.NewestXmlVersion;
                }
            }
            catch (Exception ex)
            {
                // On failure the version is not raised, so the next load retries the migration.
                V20MessageBox.Show("Fail to convert model to current version.\n\n" + ex.Message, "Migrate model", V20MessageBoxButton.OK, V20MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns false to stop every later load step and the whole save pass.
        /// </summary>
        protected virtual bool MigratePropertiesToOctober2018TypeSpecific(T part)
        {
            return true;
        }

        private static void MigratePropertiesToJanuary2023(T part)
        {
            // [Master node disappeared on opposite seam] MasterNode is cleared of Plate seams beloning to another panel (can't be the case)
            // The orignal bug also cleared the masternodes of regular plates however it is not handled since plate edge nodes cannot become invalid.
            ClearMasterNodeOnPlateSeams(part);
        }

        protected virtual void MigratePropertiesToJanuary2024(T part)
        {
        }

        private static void SetDuplicatedPatchesHandled(T part)
        {
            //2018 handles duplicated patches in the loading method, so nothing is needed when loading at this point.
            //if 2018 or later the duplicated patches are handled in the loading method, so at this point all is assumed handled.
            foreach (SurfaceNurbsConcept surface in part.Surfaces.OfType<SurfaceNurbsConcept>())
            {
                surface.AreDuplicatedPatchesHandled = true;
            }
        }

        protected virtual void MigrateModelToJanuary2021(T part)
        {
            // Marks the part as changed, so it is written even without edits and picks up the new
            // version.
            part.ForceSaving();
        }

        protected virtual void MigrateModelToJanuary2024(T part)
        {
        }

        protected virtual void MigrateModelToOctober2018TypeSpecific(T part)
        {
            //care must be taken DuplicatedPatchesHandled still must be false after migrating to a model. It will be set to true after handling 
            //the problem upon complete loading.
        }

        private static void ClearMasterNodeOnPlateSeams(StructuralPartModel part)
        {
            // NB! Extreme performance hit with this one
            // Seams can have MasterNodes across between panels. MasterNodes are set between seams in the Plate Seam dialog box
            // This will leave the master node without a panel (==deleted, but the master node pointer can't be null
            IEnumerable<PlateSeam> seams = part.StructuralObjects.SelectMany(so => so.Panels).SelectMany(p => p.GetAllGeneralPlateGroups()).SelectMany(pg => pg.Seams).ToList(); 

            // A seam whose path is not a GeneralUVPath is left unchanged.
            foreach (PlateSeam seam in seams)
            {
                GeneralUVPath path = seam.Path as GeneralUVPath;
                if (path == null)
                    continue;

                Panel SeamPanel = seam.Panel;

                // Locate the End and startnodes of the seam
                foreach (var node in path.GeneralPanel.UVNodes)
                {
                    if (!node.MasterNode.HasValue)
                        continue;

                    // Any UV node on the seam's panel whose master node lies in a different panel
                    // loses that link.
                    if (node.MasterNode.Value.GetAncestor<Panel>(false) != SeamPanel)
                        node.MasterNode = null;
                }
            }
        }
    }
}
