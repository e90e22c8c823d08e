/*
 * Prepares a working folder and starts the external HydroMesh mesher, or its setup wizard, through
 * a process service. The section-model, multibody and loading-condition entry points each delete
 * old database files when asked. They then write the FEM input, either by exporting a super
 * element model or by copying the model's FEM files, and write a "defaults" namelist whose filnam
 * names that FEM file. After that they locate HydroMesh with the application version searcher and
 * hand off to StartHydroMeshProcess. StartHydroMeshProcess checks paths and arguments, splits the
 * argument string and maps the exit code to HydroMeshExitCode. No state is shared between calls,
 * but the input files must be in the folder before the process is started there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using GALDALOR.ApplicationVersionManager.Core;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Helper class to work with HydroMesh.
    /// </summary>
    public static class HydroMeshHelper
    {
        #region Delegate

        /// <summary>
        /// Delegate for handling processes exits
        /// </summary>
        /// <param name="hydroMeshExitCode"></param>
        public delegate void ProcessExitCallback(HydroMeshExitCode hydroMeshExitCode);

        #endregion 

        /// <summary>
        /// Starts HydroMesh.exe or HydroMeshSetup.exe with the requested arguments. These executables must exist in the installation path of SESAM 
        /// that is found by the process service.
        /// </summary>
        /// <param name="path"></param>
        public static HydroMeshExitCode StartHydroMeshForSectionModel(IProcessService processService, string path, bool runSetup = false, bool startWithNewDatabase = true, string arguments = @"", string nameOfDatabaseToDelete = "", bool runSynchronously = false, ProcessExitCallback processExitCallback = null)
        {
            // Old files are deleted only when a new database and a setup run are both requested
            // and a name is given. With an empty name, the pattern in RemoveOldDatabase would
            // become "*_fs.xml" and match every such file in the folder.
            if (startWithNewDatabase && runSetup)
            {
                if (!nameOfDatabaseToDelete.IsNullOrEmptyOrBlank())
                {
                    // An empty element-model list is passed, so only files in path matching
                    // "*{name}_fs.xml" are deleted.
                    RemoveOldDatabase(path, new List<string>(), nameOfDatabaseToDelete);
                }
            }

            // Only the directory of the located path is used later. GetExecutablePath joins it
            // with HydroMesh.exe or HydroMeshSetup.exe, depending on runSetup.
            if (LocateHydroMeshPath(out var hydroMeshPath)) //try to find HydroMesh in the application manager or take it from the config file
            {
                // runSetup defaults to false here but to true in StartHydroMeshProcess, so this
                // overload starts HydroMesh.exe unless told otherwise. An asynchronous run returns
                // Pending, and the real outcome arrives through processExitCallback.
                return StartHydroMeshProcess(processService, path, hydroMeshPath, runSetup, arguments, runSynchronously, processExitCallback);

            }
            return HydroMeshExitCode.PathError;
        }

        /// <summary>
        /// Runs HydroMesh on the section model in the folder and waits for it to exit. HydroMesh runs on one thread
        /// unless multi-threaded, reads the defaults file when asked, and gets the extra option (the super element
        /// file to write) and the extra cards after its other arguments.
        /// </summary>
        public static HydroMeshExitCode StartHydroMeshForSectionModel(IProcessService processService, string path, bool multiThreaded, bool useDefaults, string meshExtraOption, string meshExtraCards)
        {
            // Null and empty parts are dropped before joining, so there are no double spaces. For
            // example, multiThreaded=false, useDefaults=true, option "X" and empty cards give
            // "-singlethread -defaults X". Each space-separated word later becomes a separate
            // process argument.
            var arguments = string.Join(" ", new[] { multiThreaded ? null : "-singlethread", useDefaults ? "-defaults" : null, meshExtraOption, meshExtraCards }.Where(a => !string.IsNullOrEmpty(a)));
            // runSetup stays false, so no database is deleted even though startWithNewDatabase
            // defaults to true. The call waits for the process and returns its mapped exit code.
            return StartHydroMeshForSectionModel(processService, path, arguments: arguments, runSynchronously: true);
        }

        /// <summary>
        /// Starts HydroMesh.exe with multibody mesh setup.
        /// The method creates SuperElementModel used to create T30000.FEM file needed by HydroMesh.
        /// </summary>
        /// <param name="mbm"></param>
        public static void StartHydroMeshForMultiBody(MultiBodyModel mbm, bool startWithNewDatabase)
        {
            // Filled by CreateSuperElementModelForMultiBody with each body's element model. It is
            // used afterwards to delete their old copies in the folder and to copy their archive
            // files.
            var elementModels = new HashSet<ElementModel>();
            // Top-level number 30000 makes ExportToFem write T30000.FEM, and the defaults file
            // then names 'T30000.FEM'.
            var seModel = CreateSuperElementModelForMultiBody(30000, elementModels, mbm);
            if (seModel == null)
            {
                // A null model means some body had no panel model, no element model, or not
                // exactly one super element. In that case nothing is written and no process is
                // started.
                return;
            }

            var dir = mbm.GetPhysicalPath();
            
            if (startWithNewDatabase)
            {
                var files = new List<string>();
                // Only file names are kept because RemoveOldDatabase combines them with dir.
                // Copies in the work folder are deleted, not the source files.
                elementModels.ToList().ForEach(e => files.Add(Path.GetFileName(e.FileName)));
                RemoveOldDatabase(dir, files);
            }

            // This runs after the deletion, so files it writes under the same names are not
            // removed again.
            ExportToFem(30000, seModel, elementModels, dir);

            // Trim, heel and waterline are written as zero. xSymmetric receives SymmetryYZ and
            // ySymmetric receives SymmetryXZ, so a model with only SymmetryYZ ends up with isy = 1
            // and isx = 0.
            CreateDefaultsFile(dir, 30000.ToString(), mbm.Name,
                0, 0, 0, mbm.SymmetryYZ, mbm.SymmetryXZ);

            // The lookup happens after the files are written, so a missing HydroMesh still leaves
            // the prepared folder in place.
            if (!LocateHydroMeshPath(out var hydroMeshPath))
            {
                return;
            }

            // The defaults of StartHydroMeshProcess apply here: HydroMeshSetup.exe is run
            // asynchronously with no callback, and the returned code is discarded.
            StartHydroMeshProcess(mbm.GetWorkspaceService().GetCurrentWorkspace().GetProcessService(), dir, hydroMeshPath);
        }

        /// <summary>
        /// Starts HydroMesh with FEM files defined in the passed LoadingCondition.
        /// </summary>
        /// <param name="loadingCondition"></param>
        public static void StartHydroMesh(LoadingCondition loadingCondition, bool startWithNewDatabase)
        {
            // Each missing piece writes a trace line and returns before any file in the working
            // folder is touched.
            var hydroModel = loadingCondition.GetHydroModel();
            if (hydroModel == null)
            {
                Trace.WriteLine(@"No hydro model is found.");
                return;
            }

            var panelModel = loadingCondition.GetPanelModel();
            if (panelModel == null)
            {
                Trace.WriteLine(@"Hydro model must have a panel model.");
                return;
            }

            var elementModel = panelModel.ElementModel.Value;
            if (elementModel == null)
            {
                Trace.WriteLine(@"Element model of the panel model is not specified.");
                return;
            }

            // Captured so the waterline can be converted into the element model's own length unit
            // for the dz entry.
            var lengthUnit = elementModel.GetLengthUnit();

            var femFiles = elementModel.GetFiles(false).ToList();
            if (femFiles.Count == 0)
            {
                Trace.WriteLine(@"FEM files of the element model cannot be found.");
                return;
            }

            var dir = loadingCondition.GetPhysicalPath();
            string lcFileName;
            if (startWithNewDatabase)
            {
                // No database name is passed, so the pattern is "*_fs.xml" and every such file in
                // the folder is deleted, together with the work-folder copy named like the element
                // model file.
                RemoveOldDatabase(dir, new List<string> { Path.GetFileName(elementModel.FileName) });
            }

            // A translated panel model is exported as a new super element model numbered 10,
            // giving T10.FEM. Otherwise the original FEM files are copied and the model's own
            // top-level number is used, for example 1 giving 'T1.FEM'.
            if (panelModel.Translation.HasValue)
            {
                // Create sea element model with top-level super element number 10 if PanelModel is translated along global Z axis
                var seModel = CreateSuperElementModelForSingleBodyWithTranslation(panelModel, 10);
                ExportToFem(10, seModel, new HashSet<ElementModel> { elementModel as ElementModel }, dir);
                lcFileName = 10.ToString();
            }
            else
            {
                // File copy errors are not caught here and propagate to the caller.
                CopyFemToWorkDir(femFiles, dir);
                lcFileName = elementModel.GetTopLevelSuperElementNumber().ToString();
            }

            // The angles are always written in degrees. The waterline is written in the element
            // model's length unit so that dz is in the same units as the copied FEM coordinates.
            var trimAngle = loadingCondition.TrimAngle.ConvertTo(Angle.Degree);
            var heelAngle = loadingCondition.HeelAngle.ConvertTo(Angle.Degree);
            var waterlineZ = loadingCondition.WaterLineZ.ConvertTo(lengthUnit);

            // Sheets that take their symmetry from the panel model are left out. The remaining
            // sheets' own flags are ORed with the panel model's. For example, a panel model
            // without symmetry plus one such sheet with SymmetryYZ gives anySymmetryYZ = true,
            // which ends up as isy = 1.
            var enabledDampingSheets = loadingCondition.GetDampingSheets().Where(ds => !ds.SymmetryAsPanelModel).ToList();
            var anySymmetryYZ = panelModel.SymmetryYZ || enabledDampingSheets.Any(d => d.SymmetryYZ);
            var anySymmetryXZ = panelModel.SymmetryXZ || enabledDampingSheets.Any(d => d.SymmetryXZ);
            CreateDefaultsFile(dir, lcFileName, hydroModel.Name,
                trimAngle, heelAngle, waterlineZ, anySymmetryYZ, anySymmetryXZ);

            // HydroMesh is located only after the FEM and defaults files exist, so a failed lookup
            // leaves them in place.
            if (!LocateHydroMeshPath(out var hydroMeshPath))
            {
                return;
            }

            // Run HydroMesh
            StartHydroMeshProcess(loadingCondition.GetWorkspaceService().GetCurrentWorkspace().GetProcessService(), dir, hydroMeshPath);
        }

        /// <summary>
        /// Deletes the files in the top level of path that match "*{name}_fs.xml", plus each listed
        /// file name combined with path. Names that don't exist are skipped. A missing folder makes
        /// Directory.GetFiles throw, and that exception propagates to the caller.
        /// </summary>
        private static void RemoveOldDatabase(string path, List<string> elementModelFiles, string nameOfDatabaseToDelete = "")
        {
            var filesToDelete = Directory.GetFiles(path, "*" + nameOfDatabaseToDelete + "_fs.xml").ToList();
            elementModelFiles.ForEach(file => filesToDelete.Add(Path.Combine(path, file)));

            foreach (var file in filesToDelete)
            {
                if (File.Exists(file))
                {
                    try
                    {
                        var attributes = File.GetAttributes(file);
                        // The read-only flag is cleared first because File.Delete throws
                        // UnauthorizedAccessException on a read-only file.
                        if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            File.SetAttributes(file, attributes & ~FileAttributes.ReadOnly);
                        }
                        File.Delete(file);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        Trace.WriteLine($"Failed to delete file '{file}': {ex.Message}");
                    }
                    catch (IOException ex)
                    {
                        Trace.WriteLine($"Failed to delete file '{file}': {ex.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Creates super element model for PanelModel that is translated. Translation is applied to super element.
        /// </summary>
        /// <param name="pm"></param>
        /// <param name="topLevelSuperElementNumber"></param>
        /// <returns></returns>
        private static SuperElementModel CreateSuperElementModelForSingleBodyWithTranslation(PanelModel pm, int topLevelSuperElementNumber)
        {
            // The inverse of the panel model translation, built in metres, is applied to the whole
            // model. For example, a translation of dz = -5 m is added as +5 m.
            var model = pm.GetElementModel().GetModel();
            var seModel = SuperElementModel.Create(topLevelSuperElementNumber);
            var invTransform = pm.Translation.ToTranslationMatrix3D(Length.Metre).Inverse();
            seModel.AddModel(model, invTransform);
            return seModel;
        }

        /// <summary>
        /// Creates super element model for MultiBody.
        /// This method also collects the list of all element models in <paramref name="elementModels"/>.
        /// </summary>
        /// <param name="elementModels"></param>
        /// <param name="mbm"></param>
        /// <returns>null model if calculation fails</returns>
        private static SuperElementModel CreateSuperElementModelForMultiBody(int topLevelSuperElementNumber, ISet<ElementModel> elementModels, MultiBodyModel mbm)
        {
            // If any body fails a check, the method returns null and drops the partly built model.
            // elementModels may already hold the models of earlier bodies.
            var seModel = SuperElementModel.Create(topLevelSuperElementNumber);

            foreach (var body in mbm.Bodies)
            {
                var lcTransform = body.LoadingCondition.Value.GetInputToGlobalTransform();

                var pm = body.HydroModel.Value.GetPanelModel();
                if (pm == null)
                {
                    Trace.WriteLine(@"All hydro models must have a panel model.");
                    return null;
                }
                var ems = pm.GetElementModel();
                if (ems == null)
                {
                    Trace.WriteLine(@"The element model of one of the panel models is not specified.");
                    return null;
                }

                // A null model also fails this test, because null != 1, so only single-level,
                // non-combined element models are accepted.
                if (ems is CombinedElementModel || ems.GetModel()?.SuperElements.Count != 1)
                {
                    Trace.WriteLine(@"The element model of one of the panel models is either a combined element model or a multi-level super element model. " +
                                    "HydroMesh could not be used for such MultiBodyModel.");
                    return null;
                }

                // Recorded so the caller can delete old copies and ExportToFem can copy this
                // model's archive files.
                elementModels.Add((ElementModel)ems);
                var model = ems.GetModel();

                // A panel model without translation contributes the identity, so its inverse
                // changes nothing.
                var pmTransform = pm.Translation.HasValue
                    ? pm.Translation.ToTranslationMatrix3D(Length.Metre)
                    : Matrix3D.Identity;

                var bodyTranslation = Matrix3D.Translation(body.BodyTranslationVector);

                // Multiplies the inverses of the panel translation, body translation, body
                // rotation and loading-condition input-to-global transform, in that order, and
                // places the body's model with the result.
                var transform = pmTransform.Inverse() * bodyTranslation.Inverse() * body.BodyRotationMatrix.Inverse() * lcTransform.Inverse();
                seModel.AddModel(model, transform);

                // Mirrored copies are added only when the multibody model has no symmetry planes
                // of its own. With both SymmetryXZ and SymmetryYZ set, a body is added four times:
                // as is, y-mirrored, x-mirrored, and mirrored in both.
                if (!mbm.HasSymmetryPlanes)
                {
                    if (pm.SymmetryXZ)
                    {
                        // Scaling y by -1 mirrors the placed body about the XZ plane. The mirror
                        // is multiplied after the body transform.
                        var bodyTransformXZ = transform * Matrix3D.Scaling(1.0, -1.0, 1.0);
                        seModel.AddModel(model, bodyTransformXZ);
                    }
                    if (pm.SymmetryYZ)
                    {
                        var bodyTransformYZ = transform * Matrix3D.Scaling(-1.0, 1.0, 1.0);
                        seModel.AddModel(model, bodyTransformYZ);
                    }
                    if (pm.SymmetryXZ && pm.SymmetryYZ)
                    {
                        var bodyTransformXZYZ = transform * Matrix3D.Scaling(-1.0, -1.0, 1.0);
                        seModel.AddModel(model, bodyTransformXZYZ);
                    }
                }
            }
            
            return seModel;
        }

        /// <summary>
        /// Exports given SuperElementModel to path as FEM file. Copies files of given element models to path also.
        /// </summary>
        /// <param name="topLevelSuperElementNumber"></param>
        /// <param name="model"></param>
        /// <param name="elementModels"></param>
        /// <param name="path"></param>
        internal static void ExportToFem(int topLevelSuperElementNumber, SuperElementModel model, IEnumerable<ElementModel> elementModels,
            string path)
        {
            // FileMode.Create overwrites an existing T{n}.FEM. A failure while writing it is not
            // caught here.
            var fileName = $"T{topLevelSuperElementNumber}.FEM";
            using (var stream = new FileStream(Path.Combine(path, fileName), FileMode.Create, FileAccess.Write, FileShare.None))
            {
                model.Root.SaveHierarchy(stream);
            }

            // A set of paths, so an archive file shared by several element models is copied once.
            var allPathsAndModels = new HashSet<string>();
            foreach (var elementModel in elementModels)
            {
                foreach (var fileInModel in elementModel.GetArchiveFiles())
                {
                    allPathsAndModels.Add(fileInModel);
                }
            }

            foreach (var p in allPathsAndModels)
            {
                // Each file is copied as T{modelId}{ext}, with modelId taken from the source path.
                // Two sources with the same id and extension end with the later one overwriting
                // the earlier.
                FemHelper.SplitFemPath(p, out _, out _, out var modelId);
                var ext = Path.GetExtension(p);
                var targetPath = Path.Combine(path, $"T{modelId}{ext}");
                try
                {
                    // Ensure target file is writable before copying
                    if (File.Exists(targetPath))
                    {
                        // File.Copy with overwrite still fails on a read-only target, so the flag
                        // is cleared first. Copy failures are traced and the loop continues.
                        var attributes = File.GetAttributes(targetPath);
                        if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            File.SetAttributes(targetPath, attributes & ~FileAttributes.ReadOnly);
                        }
                    }
                    File.Copy(p, targetPath, true);
                }
                catch (UnauthorizedAccessException ex)
                {
                    Trace.WriteLine($"Failed to copy file '{p}' to '{targetPath}': {ex.Message}");
                }
                catch (IOException ex)
                {
                    Trace.WriteLine($"Failed to copy file '{p}' to '{targetPath}': {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Creates defaults file (namelist) in the given folder in the format required by HydroMesh.
        /// </summary>
        /// <param name="lcDir">Target folder</param>
        /// <param name="name">Name of the file that contains the FEM model</param>
        /// <param name="filePre">Name of the hydro model</param>
        /// <param name="trimAngle">Trim angle</param>
        /// <param name="heelAngle">Heel angle</param>
        /// <param name="waterlineZ">Waterline Z coordinate</param>
        /// <param name="xSymmetric"></param>
        /// <param name="ySymmetric"></param>
        private static void CreateDefaultsFile(string lcDir, 
            string name,
            string filePre,
            double trimAngle, double heelAngle, double waterlineZ,
            bool xSymmetric, bool ySymmetric)
        {
            // Writes a namelist that opens with "&default_values" and closes with "/". name
            // "30000" produces filnam = 'T30000.FEM'. All meshing entries other than trim, heel,
            // dz, isx and isy are fixed values.
            var defaultsFilePath = Path.Combine(lcDir, "defaults");
            if (File.Exists(defaultsFilePath))
            {
                File.Delete(defaultsFilePath);
            }

            using (var sw = new StreamWriter(Path.Combine(lcDir, "defaults")))
            {
                sw.WriteLine("&default_values           ! Mandatory namelist tag");
                sw.WriteLine(@"filnam = 'T" + name + ".FEM'");
                sw.WriteLine(@"filpre = '" + filePre + @"'  ! The name of HydroModel");

                sw.WriteLine("use_translation = T");
                sw.WriteLine("rotate_first = T");
                // FormatValues writes three decimals in invariant culture. A trim of 2.5 becomes
                // "trim = 2.500", and -0.0004 becomes "trim = 0.000".
                sw.WriteLine(FormatValues("trim", trimAngle));
                sw.WriteLine(FormatValues("heel", heelAngle));
                sw.WriteLine("rotz = 0");
                sw.WriteLine("dx = 0");
                sw.WriteLine("dy = 0");
                sw.WriteLine(FormatValues("dz", waterlineZ));
                sw.WriteLine("nbx = 5");
                sw.WriteLine("nbz = 5");
                sw.WriteLine("nbxRatio = 1.000000 ");
                sw.WriteLine("nbzRatio = 1.000000 ");
                sw.WriteLine("end_curve_method = 0 ");
                sw.WriteLine("rad = 5");
                sw.WriteLine("minwk = 6");
                sw.WriteLine("minrec = 6");
                sw.WriteLine("extend = 0");
                sw.WriteLine("scrad = 1");
                sw.WriteLine("a = 100");
                sw.WriteLine("c = 0.5");
                sw.WriteLine("min_aspect = 0.03");
                sw.WriteLine("nwl = 0");
                sw.WriteLine("kutta = 0");
                // isx takes ySymmetric and isy takes xSymmetric, matching the public overload,
                // where symmetryXz gives isx.
                sw.WriteLine("isx = " + (ySymmetric ? "1" : "0"));
                sw.WriteLine("isy = " + (xSymmetric ? "1" : "0"));
                sw.WriteLine("circle_center = 0");
                sw.WriteLine("/");
            }
        }

        /// <summary>
        /// Method used to call HydroMesh from work task in BFF.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="namePath"></param>
        /// <param name="trimAngle"></param>
        /// <param name="heelAngle"></param>
        /// <param name="waterlineZ"></param>
        /// <param name="minAspectRatio"></param>
        /// <param name="meshSettings"></param>
        /// <param name="prefix"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="auto"></param>
        /// <param name="rad"></param>
        /// <param name="minwk"></param>
        /// <param name="minrec"></param>
        /// <param name="mshRefNearHull"></param>
        /// <param name="elementsInRefinedRegion"></param>
        /// <param name="extend"></param>
        /// <param name="scrad"></param>
        /// <param name="a"></param>
        /// <param name="c"></param>
        /// <param name="nwl"></param>
        /// <param name="kutta"></param>
        /// <param name="symmetryXz"></param>
        /// <param name="symmetryYz"></param>
        public static void CreateDefaultsFile(string folder, string namePath,
            double trimAngle, double heelAngle, double waterlineZ, double minAspectRatio,
            IEnumerable<MeshSetting> meshSettings, string prefix = null,
            double dx = 0, double dy = 0, bool auto = false, double rad = 0, int minwk = 0, int minrec = 0, double mshRefNearHull = 0,
            int elementsInRefinedRegion = 0, double extend = 0, double scrad = 0, int a = 0, double c = 0, int nwl = 0, int kutta = 0,
            bool symmetryXz = false, bool symmetryYz = false)
        {
            // Only included settings are used, ordered by Index. Each list below holds one value
            // per setting, in that order, so position n in nbx, nbz, nbxRatio, nbzRatio and
            // end_curve_method always refers to the same setting.
            var settings = meshSettings.Where(ms => ms.Include).OrderBy(ms => ms.Index).ToList();
            var nbx = settings.Select(m => m.ElementsAcross).ToList();
            var nbz = settings.Select(m => m.ElementsAlong).ToList();
            var nbxRatio = settings.Select(m => m.GrowthAcross).ToList();
            var nbzRatio = settings.Select(m => m.GrowthAlong).ToList();
            var curveMethod = settings.Select(m => m.CurveIntersection).ToList();

            // A plain file name is kept as given, for example "T1.FEM". A name with any folder
            // part is rewritten relative to folder.
            if (Path.GetFileName(namePath) != namePath)
            {
                namePath = PathUtilities.GetRelativePath(folder, namePath);
            }

            // StreamWriter with a path creates the file or replaces the content of an existing
            // "defaults" file.
            using (var sw = new StreamWriter(Path.Combine(folder, "defaults")))
            {
                sw.WriteLine("&default_values           ! Mandatory namelist tag");
                sw.WriteLine(@"filnam = '" + namePath + "'");
                // A null prefix concatenates as an empty string, giving filpre = ''.
                sw.WriteLine(@"filpre = '" + prefix + "'");
                sw.WriteLine("use_translation = T");
                sw.WriteLine("rotate_first = T");
                sw.WriteLine(symmetryXz ? "isx = 1" : "isx = 0");
                sw.WriteLine(symmetryYz ? "isy = 1" : "isy = 0");
                sw.WriteLine(FormatValues("trim", trimAngle));
                sw.WriteLine(FormatValues("heel", heelAngle));
                sw.WriteLine("rotz = 0");
                sw.WriteLine(FormatValues("dx", dx)); 
                sw.WriteLine(FormatValues("dy", dy));
                sw.WriteLine(FormatValues("dz", waterlineZ));
                sw.WriteLine(FormatValues("min_aspect", minAspectRatio));

                // The values are written space-separated on one line. For example, two settings
                // with ElementsAcross 5 and 8 give "nbx = 5 8 ". The newline comes only after the
                // last value, so each list needs at least one included setting to end its line.
                sw.Write("nbx = ");
                for (int n = 0; n < nbx.Count; n++)
                {
                    var i = nbx.ElementAt(n);
                    sw.Write(i + @" ");
                    if (n == nbx.Count - 1)
                    {
                        sw.WriteLine();
                    }
                }

                sw.Write("nbz = ");
                for (int n = 0; n < nbz.Count; n++)
                {
                    var i = nbz.ElementAt(n);
                    sw.Write(i + @" ");
                    if (n == nbz.Count - 1)
                    {
                        sw.WriteLine();
                    }
                }

                sw.Write("nbxRatio = ");
                for (int n = 0; n < nbxRatio.Count; n++)
                {
                    var d = nbxRatio.ElementAt(n);
                    // Ratios use three decimals in invariant culture, so 1.2 becomes "1.200 ". A
                    // tiny negative value that formats as "-0.000" is written as "0.000".
                    sw.Write(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000} ", d).Replace("-0.000", "0.000"));
                    if (n == nbxRatio.Count - 1)
                    {
                        sw.WriteLine();
                    }
                }

                sw.Write("nbzRatio = ");
                for (int n = 0; n < nbzRatio.Count; n++)
                {
                    var d = nbzRatio.ElementAt(n);
                    sw.Write(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000} ", d).Replace("-0.000", "0.000"));
                    if (n == nbzRatio.Count - 1)
                    {
                        sw.WriteLine();
                    }
                }

                sw.Write("end_curve_method = ");
                for (int n = 0; n < curveMethod.Count; n++)
                {
                    // Curve intersection flags are written as 1 for true and 0 for false.
                    var i = curveMethod.ElementAt(n) ? 1 : 0;
                    sw.Write(i + @" ", System.Globalization.CultureInfo.InvariantCulture);
                    if (n == curveMethod.Count - 1)
                    {
                        sw.WriteLine();
                    }
                }

                // These entries appear only when auto is set. Otherwise the namelist omits them.
                // Integer values also go through FormatValues, so minwk = 6 is written as "minwk =
                // 6.000".
                if (auto)
                {
                    sw.WriteLine(FormatValues("rad", rad));
                    sw.WriteLine(FormatValues("minwk", minwk));
                    sw.WriteLine(FormatValues("minrec", minrec));
                    sw.WriteLine(FormatValues("extend", extend));
                    sw.WriteLine(FormatValues("scrad", scrad));
                    sw.WriteLine(FormatValues("a", a));
                    sw.WriteLine(FormatValues("c", c));
                    sw.WriteLine(FormatValues("nwl", nwl));
                    sw.WriteLine(FormatValues("kutta", kutta));
                    sw.WriteLine(FormatValues("c_dist", mshRefNearHull)); //ClosestMeshSpaceRefinedSELPanel
                    sw.WriteLine(FormatValues("jm1", elementsInRefinedRegion)); // NumberOfRefinedLevels
                }
                sw.WriteLine("/");
            }
        }

        /// <summary>
        /// "#0.000" always keeps a leading digit and three decimals in invariant culture, so 0.5
        /// becomes "0.500" and never ".500" or "0,500".
        /// </summary>
        private static string FormatValues(string name, double val)
        {
            //Negative zero display issue. Workaround unless we get a better solution
            var valStr = val.ToString("#0.000", System.Globalization.CultureInfo.InvariantCulture).Replace("-0.000", "0.000");
            return name + " = " + valStr;
        }

        /// <summary>
        /// Method to run HydroMesh from HydroD GUI.
        /// </summary>
        /// <param name="processService">The process service to run the mesh</param>
        /// <param name="workDir">Path to the work folder</param>
        /// <param name="hydroMeshPath">The full path to the HydroMesh</param>
        /// <param name="onProcessExit">Callback used to report when mesh has finished</param>
        /// <param name="arguments">Additional arguments for HydroMesh e.g. "-debug"</param>
        public static HydroMeshExitCode StartHydroMeshProcess(IProcessService processService, string workDir, string hydroMeshPath, bool runSetup = true, string arguments = null, bool runSynchronously = false, ProcessExitCallback onProcessExit = null)
        {
            // Without a service, a new ProcessService is created for this one call.
            if (processService == null)
            {
                processService = new ProcessService();
            }

            // A null argument string becomes empty. That passes validation and splits into an
            // empty argument array.
            arguments ??= string.Empty;

            // Only the directory of hydroMeshPath is used. For example, "dir\HydroMesh.exe" with
            // runSetup gives "dir\HydroMeshSetup.exe".
            var pathToExecutable = GetExecutablePath(hydroMeshPath, runSetup);
            // PathError is returned when the path has no directory part, the work folder does not
            // exist or the chosen executable is absent.
            if (pathToExecutable == null || !ValidatePaths(workDir, pathToExecutable))
            {
                return HydroMeshExitCode.PathError;
            }

            // A single character from either invalid set rejects the whole string. On Windows the
            // file-name set includes the double quote, colon, slash and backslash.
            if (!ValidateArguments(arguments))
            {
                return HydroMeshExitCode.InvalidArguments;
            }

            // The exit callback is wrapped so the caller receives the mapped HydroMeshExitCode
            // instead of the raw integer. It is set only when a callback is given.
            var config = new ProcessConfig
            {
                ExecutablePath = pathToExecutable,
                WorkingDirectory = workDir,
                Arguments = SplitArgumentsRespectingQuotes(arguments).ToArray(),
                RunSynchronously = runSynchronously,
                WindowStyle = ProcessWindowStyle.Normal,
                UseShellExecute = false,
                CreateNoWindow = false,
                MustExitBeforeAppCloses = true,
                OnProcessExit = onProcessExit != null 
                    ? args => onProcessExit(MapExitCode(args.ExitCode))
                    : null
            };

            try
            {
                // Any exception from starting the process is turned into MeshFailed by the catch
                // below.
                var process = processService.StartProcess(config);

                if (process == null)
                    return HydroMeshExitCode.MeshFailed;

                // A synchronous run reads ExitCode straight from the returned process.
                if (runSynchronously)
                {
                    if (runSetup)
                    {
                        //HMSetup is a wizard that is hard to auto-interpret for error
                        return HydroMeshExitCode.Success;
                    }
                    return MapExitCode(process.ExitCode);

                }
                else
                {
                    // An asynchronous start reports Pending. The outcome arrives only through
                    // onProcessExit, if one was given.
                    return HydroMeshExitCode.Pending;
                }
            }
            catch (Exception)
            {
                return HydroMeshExitCode.MeshFailed;
            }
        }

        /// <summary>
        /// Codes that are defined in HydroMeshExitCode (0 among them) are passed through; any other
        /// code is treated as MeshFailed.
        /// </summary>
        private static HydroMeshExitCode MapExitCode(int exitCode)
        {
            // Any defined member can come back. A process exit code equal to the value of
            // PathError or Pending, for example, is returned as that member.
            if (Enum.IsDefined(typeof(HydroMeshExitCode), exitCode))
            {
                return (HydroMeshExitCode)exitCode;
            }

            return HydroMeshExitCode.MeshFailed;
        }

        private static string GetExecutablePath(string hydroMeshPath, bool runSetup)
        {
            // GetDirectoryName yields null for a root path, which leads the caller to return
            // PathError.
            var dir = Path.GetDirectoryName(hydroMeshPath);
            if (dir != null)
            {
                var executableFile = runSetup ? "HydroMeshSetup.exe" : "HydroMesh.exe";
                return Path.Combine(dir, executableFile);
            }

            return null;
        }

        private static bool ValidatePaths(string workDir, string pathToExecutable)
        {
            // Validate existence of working dir and executable.
            return Directory.Exists(workDir) && File.Exists(pathToExecutable);
        }

        private static bool ValidateArguments(string arguments)
        {
            // Both sets are checked against every character, including spaces and switch
            // characters.
            var invalidPathChars = Path.GetInvalidPathChars();
            var invalidFileNameChars = Path.GetInvalidFileNameChars();
            if (arguments.Any(c => invalidPathChars.Contains(c) || invalidFileNameChars.Contains(c)))
            {
                return false;
            }

            return true;
        }

        private static void CopyFemToWorkDir(IEnumerable<string> femFiles, string workDir)
        {
            // Copy FEM files to work dir
            foreach (var f in femFiles)
            {
                // Each FEM file is copied under the name that FemFileUtilities derives from it.
                var targetFemFileName = FemFileUtilities.GetSesamFemFileName(f);
                var targetFilePath = Path.Combine(workDir, targetFemFileName);
                // The read-only flag is cleared before the copy so an older target can be
                // overwritten. It is cleared again after, since File.Copy can carry a read-only
                // attribute over from the source.
                FileHelper.RemoveReadOnlyAttribute(targetFilePath);
                File.Copy(f, targetFilePath, true);
                FileHelper.RemoveReadOnlyAttribute(targetFilePath);
            }
        }

        private static bool LocateHydroMeshPath(out string hydroMeshPath)
        {
            // The locator is reloaded before every search.
            AppVersionServiceLocator.Default.Reload(false);

            var appVerSearcher = AppVersionServiceLocator.Default.AppVersionSearcher;
            hydroMeshPath = string.Empty;
            try
            {
                // Exceptions from the searcher are swallowed. A null or empty result is treated
                // the same as a failed search.
                hydroMeshPath = appVerSearcher.GetExecutablePath("HydroMesh", null, null, null);
            }
            catch (Exception)
            {
                //Silently ignore this. Will present a general failure message below.
            }

            if (!string.IsNullOrEmpty(hydroMeshPath))
            {
                return true;
            }

            Trace.WriteLine("Cannot find HydroMesh to start.");
            return false;
        }

        /// <summary>
        /// Splits a command line string into arguments, respecting quotes.
        /// </summary>
        /// <param name="commandLine"></param>
        /// <returns></returns>
        private static List<string> SplitArgumentsRespectingQuotes(string commandLine)
        {
            // Arguments are split only on the plain space character. Quotes toggle a mode in which
            // spaces are kept and are themselves dropped. For example, a "b c" d gives [a, b c,
            // d]. Repeated spaces yield no empty arguments, and an unclosed quote takes the rest
            // of the string as one argument.
            var args = new List<string>();
            bool inQuotes = false;
            var current = new StringBuilder();

            foreach (char c in commandLine)
            {
                if (c == '"')
                {
                    inQuotes = !inQuotes;
                }
                else if (c == ' ' && !inQuotes)
                {
                    if (current.Length > 0)
                    {
                        args.Add(current.ToString());
                        current.Clear();
                    }
                }
                else
                {
                    current.Append(c);
                }
            }
            // Flushes the last argument, which has no trailing space to end it.
            if (current.Length > 0)
            {
                args.Add(current.ToString());
            }
            return args;
        }
    }
}
