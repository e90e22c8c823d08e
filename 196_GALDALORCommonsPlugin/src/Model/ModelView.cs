/*
 * Holds view state that is copied out of a live camera and live cut planes and can later be pushed
 * back onto them. It also holds per-view-mode settings for 3D and 2D panels. Store methods copy
 * into this instance and set a matching HaveBeenStored flag, and restore methods write the saved
 * values back to caller objects. The per-mode settings sit in two lists, one per dimension, built
 * lazily with one entry per PanelViewModeEnum value and indexed by that value's integer.
 * CreateDefaultModelView gives a default camera and disabled, empty cut planes, with no per-mode
 * settings yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.Plugin.Model
{
    /// <summary>
    /// This class holds all information in order to set the view upon loading a workspace.
    /// </summary>
    public class ModelView
    {
        /// <summary>
        /// flag for storing camera
        /// </summary>
        public bool CameraHasBeenStored { get; internal set; }

        /// <summary>
        /// camera
        /// </summary>
        public CameraSettings Camera { get; set; }

        /// <summary>
        /// Snapshot of camera state. RestoreCamera uses Width for an orthographic projection and
        /// FieldOfView for a perspective one, choosing by Orthographic.
        /// </summary>
        public class CameraSettings
        {
            public Point3D Position { get; set; }
            public Vector3D LookDirection { get; set; }
            public Vector3D UpDirection { get; set; }
            public bool Orthographic { get; set; }
            public double FieldOfView { get; set; }
            public double Width { get; set; }
            public double NearPlaneDistance { get; set; }
            public double FarPlaneDistance { get; set; }
        }

        /// <summary>
        /// If any coordinate of the live camera's position is NaN, nothing is stored and the last
        /// saved settings are written back onto the camera instead. Otherwise every field is copied
        /// and CameraHasBeenStored is set. Both camera and the Camera property must be non-null;
        /// the constructor creates Camera.
        /// </summary>
        public void StoreCamera(Camera camera)
        {
            if (double.IsNaN(camera.Position.X) || double.IsNaN(camera.Position.Y) || double.IsNaN(camera.Position.Z))
            {
                RestoreCamera(camera);
                return;
            }
                
            Camera.Position = camera.Position;
            Camera.LookDirection = camera.LookDirection;
            Camera.UpDirection = camera.UpDirection;
            Camera.Orthographic = camera.Orthographic;
            Camera.FieldOfView = camera.FieldOfView;
            Camera.Width = camera.Width;
            Camera.NearPlaneDistance = camera.NearPlaneDistance;
            Camera.FarPlaneDistance = camera.FarPlaneDistance;
            CameraHasBeenStored = true;
        }

        /// <summary>
        /// Sets position and directions first, then picks the projection from the saved
        /// Orthographic flag, with the same near and far distances either way. It does not check
        /// CameraHasBeenStored, so it applies whatever Camera currently holds.
        /// </summary>
        public void RestoreCamera(Camera camera)
        {
            camera.SetView(Camera.Position, Camera.LookDirection, Camera.UpDirection);
            if (Camera.Orthographic)
                camera.SetOrthographicProjection(Camera.Width, Camera.NearPlaneDistance, Camera.FarPlaneDistance);
            else
                camera.SetPerspectiveProjection(Camera.FieldOfView, Camera.NearPlaneDistance, Camera.FarPlaneDistance);
        }

        /// <summary>
        /// Saved cut plane state, kept in its own Plane instances so that it shares no objects with
        /// the live cut planes.
        /// </summary>
        public class CutPlanesSettings
        {
            public List<Plane> Planes { get; set; }

            public bool IsEnabled { get; set; }

            /// <summary>
            /// Builds a new list holding a new Plane for each input, made from its A, B, C and D
            /// values; a null input list throws from Select.
            /// </summary>
            public static List<Plane> CloneCutPlanes(IList<Plane> cutplanes)
            {
                return cutplanes.Select(p => ClonePlane(p)).ToList();
            }

            private static Plane ClonePlane(Plane plane)
            {
                return new Plane(plane.A, plane.B, plane.C, plane.D);
            }
        }
        /// <summary>
        /// Set only by StoreCutPlanes; RestoreCutPlanes does not read it.
        /// </summary>
        public bool CutPlanesHaveBeenStored { get; internal set; }

        /// <summary>
        /// The planes are cloned on the way in, so later edits to the live cut planes leave the
        /// saved copy unchanged.
        /// </summary>
        public void StoreCutPlanes(CutPlanes cutPlanes)
        {
            CutPlanes.IsEnabled = cutPlanes.IsEnabled;
            CutPlanes.Planes = CutPlanesSettings.CloneCutPlanes(cutPlanes.Planes);
            CutPlanesHaveBeenStored = true;
        }

        /// <summary>
        /// The planes are cloned again on the way out, so repeated restores each hand over a fresh
        /// list and the stored planes stay untouched.
        /// </summary>
        public void RestoreCutPlanes(CutPlanes cutPlanes)
        {
            cutPlanes.IsEnabled = CutPlanes.IsEnabled;
            cutPlanes.Planes = CutPlanesSettings.CloneCutPlanes(CutPlanes.Planes);
        }

        /// <summary>
        ///     Gets or sets the cut planes.
        /// </summary>
        public CutPlanesSettings CutPlanes = new CutPlanesSettings();

        /// <summary>
        /// Get-only: callers change the active layers by editing this returned list, which is the
        /// backing field itself.
        /// </summary>
        private List<string> _activeLayers = new List<string>();
        public IList<string> ActiveLayers
        {
            get
            {
                return _activeLayers;
            }
        }

        /// <summary>Active tool window titles at time storing model view.</summary>
        public IList<string> ActiveToolWindowTitles { get; set; }

        public IViewCase SelectedViewCase { get; set; }

        /// <summary>
        /// Gets or sets the viewport.
        /// Last 'visible' 2D viewport
        /// </summary>
        public object[] LastViewport2D { get; set; } // [0] = minvisible, [1] = maxvisible; i.e. traditional viewport

        /// <summary>
        /// Store and restore settings for all panel view categories ..
        /// </summary>
        public PanelViewModeEnum SelectedPanelViewMode2d { get; set; }

        /// <summary>
        /// Node id of selected node in project tree
        /// </summary>
        public uint SelectedNodeIdInResultTree { get; set; }

        /// <summary>
        /// Gets list of selected objects.
        /// </summary>
        public IList<object> SelectedObjects { get; set; }
            
        /// <summary>
        /// Contains e.g. restore information for 3d view.
        /// </summary>
        public class ViewCaseDependentSettings3d
        {
            /// <summary>
            /// Set only by StoreSettingsForSelectedViewCase3d. Together with
            /// WorkingSetHasBeenStored it must be true for RestoreSettingsForSelectedViewCase3d to
            /// return anything.
            /// </summary>
            public bool ViewFilterEntriesHaveBeenStored { get; set; }
            public List<ViewFilterEntry> ViewFilterEntries { get; set; }
            /// <summary>
            /// Reset by ClearSettings3d for every mode, and by ModifySettingsOnWorkspaceModified
            /// for every mode but the current one.
            /// </summary>
            public bool WorkingSetHasBeenStored { get; set; }
            public IWorkingSet WorkingSet { get; set; }
            /// <summary>
            /// Written by StoreSettingsForViewCase3d apart from the flags and held by reference,
            /// not cloned.
            /// </summary>
            public IColorPlotDataChanged AppliedColorCoding { get; set; }
            public IViewSettings ViewSpecificSettings { get; set; }
        }

        /// <summary>
        /// Contains e.g. restore information for 2d view.
        /// </summary>
        public class ViewCaseDependentSettings2d
        {
            /// <summary>
            /// The only flag the 2D side has; SettingsForSelectedViewCaseAreStored2d checks just
            /// this one.
            /// </summary>
            public bool ViewFilterEntriesHaveBeenStored { get; set; }
            public List<ViewFilterEntry> ViewFilterEntries { get; set; }
            /// <summary>
            /// Untyped and held by reference; StoreSettingsForViewCase2d sets it apart from the
            /// filter entries.
            /// </summary>
            public object AppliedColorCoding { get; set; }
        }

        /// <summary>
        /// Stores view settings for selected view case (3d).
        /// </summary>
        /// <param name="panelViewMode">View category.</param>
        /// <param name="viewFilterEntries">View filter entries to be stored.</param>
        /// <param name="workingSet">Working set to be stored.</param>
        /// <param name="viewSpecificSettings">View settings for active CrossSection view.</param>
        public void StoreSettingsForSelectedViewCase3d(PanelViewModeEnum panelViewMode, List<ViewFilterEntry> viewFilterEntries, IWorkingSet workingSet, IViewSettings viewSpecificSettings)
        {
            // Created lazily with one empty entry per enum value, and each mode's entry is found
            // at its integer value. This assumes the enum values run from zero without gaps. For
            // example, with four modes the list has four entries and a mode whose value is 2 uses
            // the third.
            if (SettingsForAllViewCases3d == null)
            {
                SettingsForAllViewCases3d = new List<ViewCaseDependentSettings3d>();
                foreach (PanelViewModeEnum mode in Enum.GetValues(typeof (PanelViewModeEnum)))
                {
                    SettingsForAllViewCases3d.Add(new ViewCaseDependentSettings3d());
                }
            }
            // The stored working set is what workingSet.Clone() returns. The filter entries are
            // new ViewFilterEntry objects, so later edits to the caller's list do not reach them.
            // A null workingSet or viewFilterEntries throws. Both flags are set together, which is
            // what SettingsForSelectedViewCaseAreStored3d requires.
            SettingsForAllViewCases3d[(int)panelViewMode].WorkingSetHasBeenStored = true;
            SettingsForAllViewCases3d[(int)panelViewMode].WorkingSet = workingSet.Clone();
            SettingsForAllViewCases3d[(int)panelViewMode].ViewFilterEntriesHaveBeenStored = true;
            SettingsForAllViewCases3d[(int)panelViewMode].ViewFilterEntries =
                viewFilterEntries.Select(e => ViewFilterEntry.Clone(e)).ToList();
            
            // A null viewSpecificSettings overwrites any earlier stored settings for this mode
            // with null.
            SettingsForAllViewCases3d[(int)panelViewMode].ViewSpecificSettings = viewSpecificSettings != null ? viewSpecificSettings.Clone() : null;
        }

        /// <summary>
        /// Restores view settings for selected view case (3d)
        /// </summary>
        /// <param name="panelViewMode"></param>
        /// <param name="viewFilterEntriesHaveBeenStored">True when we have restored successfully filter entries ..</param>
        /// <param name="viewFilterEntries">List of view filter entries </param>
        /// <param name="workingSetHasBeenStored">True when we have restored working set successfully</param>
        /// <param name="workingSet">Working set .. </param>
        /// <param name="viewSpecificSettings">View settings for active CrossSection view.</param>
        public void RestoreSettingsForSelectedViewCase3d(PanelViewModeEnum panelViewMode, out bool viewFilterEntriesHaveBeenStored, out List<ViewFilterEntry> viewFilterEntries, out bool workingSetHasBeenStored, IWorkingSet workingSet, IViewSettings viewSpecificSettings)
        {
            // The outputs get an empty list and false first, so a caller has usable values even on
            // the early return.
            viewFilterEntries = new List<ViewFilterEntry>();
            viewFilterEntriesHaveBeenStored = false;
            workingSetHasBeenStored = false;

            // Returns unless both the working set and the filter entries were stored for this
            // mode.
            if ((SettingsForAllViewCases3d == null) || !SettingsForSelectedViewCaseAreStored3d(panelViewMode))
            {
                return;
            }
            if (SettingsForAllViewCases3d[(int)panelViewMode].WorkingSetHasBeenStored)
            {
                // The caller's workingSet is filled in place through Copy rather than replaced, so
                // it must be non-null here.
                workingSet.Copy(SettingsForAllViewCases3d[(int)panelViewMode].WorkingSet);
                workingSetHasBeenStored = true;
            }
            if (SettingsForAllViewCases3d[(int)panelViewMode].ViewFilterEntriesHaveBeenStored)
            {
                // The entries are cloned again, so the caller can edit the returned list without
                // changing the stored snapshot.
                viewFilterEntries = SettingsForAllViewCases3d[(int)panelViewMode].ViewFilterEntries.Select(e => ViewFilterEntry.Clone(e)).ToList();
                viewFilterEntriesHaveBeenStored = true;
            }

            // Restore view specific settings for active CrossSection view
            if ((SettingsForAllViewCases3d[(int) panelViewMode].ViewSpecificSettings != null)
                && (viewSpecificSettings != null))
            {
                // Applied only when both the saved settings and the caller's object exist;
                // otherwise the caller's object is left as it was.
                viewSpecificSettings.Copy(SettingsForAllViewCases3d[(int) panelViewMode].ViewSpecificSettings);
            }
        }

        /// <summary>
        /// Check if settings for selected view case are stored for 3d view
        /// </summary>
        /// <param name="panelViewMode"></param>
        /// <returns></returns>
        public bool SettingsForSelectedViewCaseAreStored3d(PanelViewModeEnum panelViewMode)
        {
            // Returns true only when both the working set flag and the filter flag are set for
            // this mode.
            if (SettingsForAllViewCases3d == null)
            {
                return false;
            }
            return SettingsForAllViewCases3d[(int)panelViewMode].WorkingSetHasBeenStored && SettingsForAllViewCases3d[(int)panelViewMode].ViewFilterEntriesHaveBeenStored;
        }

        /// <summary>
        /// Stores the colour coding by reference and touches no flags, so this alone does not make
        /// SettingsForSelectedViewCaseAreStored3d return true.
        /// </summary>
        public void StoreSettingsForViewCase3d(PanelViewModeEnum panelViewMode, IColorPlotDataChanged appliedColorCoding)
        {
            if (SettingsForAllViewCases3d == null)
            {
                SettingsForAllViewCases3d = new List<ViewCaseDependentSettings3d>();
                foreach (PanelViewModeEnum mode in Enum.GetValues(typeof (PanelViewModeEnum)))
                {
                    SettingsForAllViewCases3d.Add(new ViewCaseDependentSettings3d());
                }
            }
            
            SettingsForAllViewCases3d[(int) panelViewMode].AppliedColorCoding = appliedColorCoding;
        }

        public void RestoreSettingsForViewCase3d(PanelViewModeEnum panelViewMode, out IColorPlotDataChanged appliedColorCoding)
        {
            appliedColorCoding = null;
            // Checks the list length, so a mode whose index is past the end yields null instead of
            // an index error.
            if ((SettingsForAllViewCases3d == null) || (SettingsForAllViewCases3d.Count <= (int) panelViewMode))
            {
                return;
            }
            appliedColorCoding = SettingsForAllViewCases3d[(int) panelViewMode].AppliedColorCoding;
        }

        /// <summary>settings for 3d view</summary>
        public List<ViewCaseDependentSettings3d> SettingsForAllViewCases3d { get; set; }

        /// <summary>
        /// Create default settings for 3d view
        /// </summary>
        /// <param name="mv"></param>
        private static void CreateDefaultSettingsForAllViewCase3d(ModelView mv)
        {
            // With the list null, the next 3D store call rebuilds it with fresh empty entries.
            mv.SettingsForAllViewCases3d = null;
        }

        /// <summary>
        /// Clear view settings for 3D view.
        /// </summary>
        public void ClearSettings3d()
        {
            if (SettingsForAllViewCases3d == null)
            {
                return;
            }

            // For every mode this drops the working set flag, empties the stored working set and
            // removes the colour coding. Filter entries, their flag and ViewSpecificSettings are
            // kept, yet SettingsForSelectedViewCaseAreStored3d now returns false because it also
            // needs the working set flag.
            foreach (var perView in SettingsForAllViewCases3d)
            {
                perView.WorkingSetHasBeenStored = false;
                if (perView.WorkingSet != null)
                {
                    perView.WorkingSet.Clear();
                }

                perView.AppliedColorCoding = null;
            }
        }

        /// <summary>
        /// Throws away the saved working sets of all modes except the given one, which keeps its
        /// snapshot; filter entries and colour coding stay. For example, with modes 0 to 3 and
        /// panelViewMode 1, modes 0, 2 and 3 lose any stored working set.
        /// </summary>
        public void ModifySettingsOnWorkspaceModified(PanelViewModeEnum panelViewMode)
        {
            if (SettingsForAllViewCases3d == null)
            {
                return;
            }
            foreach (PanelViewModeEnum mode in Enum.GetValues(typeof (PanelViewModeEnum)))
            {
                // Checking the flag first skips modes whose working set was never stored and whose
                // WorkingSet is therefore still null.
                if ((mode != panelViewMode) && SettingsForAllViewCases3d[(int) mode].WorkingSetHasBeenStored)
                {
                    SettingsForAllViewCases3d[(int) mode].WorkingSetHasBeenStored = false;
                    SettingsForAllViewCases3d[(int) mode].WorkingSet.Clear();
                }
            }
        }
        /// <summary>
        /// Contains all ViewCase specific settings (2d)
        /// </summary>
        public List<ViewCaseDependentSettings2d> SettingsForAllViewCases2d { get; set; }

        #region Restore methods for 2d Panel view

        /// <summary>
        /// Builds the 2D list lazily, the same way the 3D store methods build theirs.
        /// </summary>
        public void StoreSettingsForSelectedViewCase2d(PanelViewModeEnum panelViewMode, List<ViewFilterEntry> viewFilterEntries)
        {
            if (SettingsForAllViewCases2d == null)
            {
                SettingsForAllViewCases2d = new List<ViewCaseDependentSettings2d>();
                foreach (PanelViewModeEnum mode in Enum.GetValues(typeof (PanelViewModeEnum)))
                {
                    SettingsForAllViewCases2d.Add(new ViewCaseDependentSettings2d());
                }
            }

            // A null list stores nothing and leaves this mode's earlier entries and flag as they
            // were.
            if (viewFilterEntries != null)
            {
                SettingsForAllViewCases2d[(int) panelViewMode].ViewFilterEntriesHaveBeenStored = true;
                SettingsForAllViewCases2d[(int) panelViewMode].ViewFilterEntries =
                    viewFilterEntries.Select(e => ViewFilterEntry.Clone(e)).ToList();
            }
        }

        /// <summary>
        /// Like the 3D restore, it sets the outputs first and returns clones, so the caller never
        /// holds the stored entries themselves.
        /// </summary>
        public void RestoreSettingsForSelectedViewCase2d(PanelViewModeEnum panelViewMode, out bool viewFilterEntriesHaveBeenStored, out List<ViewFilterEntry> viewFilterEntries)
        {
            viewFilterEntries = new List<ViewFilterEntry>();
            viewFilterEntriesHaveBeenStored = false;

            if ((SettingsForAllViewCases2d == null) || !SettingsForSelectedViewCaseAreStored2d(panelViewMode))
            {
                return;
            }
            if (SettingsForAllViewCases2d[(int) panelViewMode].ViewFilterEntriesHaveBeenStored)
            {
                viewFilterEntries =
                    SettingsForAllViewCases2d[(int) panelViewMode].ViewFilterEntries.Select(e => ViewFilterEntry.Clone(e))
                        .ToList();
                viewFilterEntriesHaveBeenStored = true;
            }
        }

        /// <summary>
        /// Check if settings for selected view case are stored for 2d view
        /// </summary>
        /// <param name="panelViewMode"></param>
        /// <returns></returns>
        public bool SettingsForSelectedViewCaseAreStored2d(PanelViewModeEnum panelViewMode)
        {
            // Here "stored" means only that filter entries were stored, since the 2D side keeps no
            // working set.
            if (SettingsForAllViewCases2d == null)
            {
                return false;
            }
            return SettingsForAllViewCases2d[(int)panelViewMode].ViewFilterEntriesHaveBeenStored;
        }

        /// <summary>
        /// Stores the untyped colour coding by reference, with no flag involved.
        /// </summary>
        public void StoreSettingsForViewCase2d(PanelViewModeEnum panelViewMode, object appliedColorCoding)
        {
            if (SettingsForAllViewCases2d == null)
            {
                SettingsForAllViewCases2d = new List<ViewCaseDependentSettings2d>();
                foreach (PanelViewModeEnum mode in Enum.GetValues(typeof (PanelViewModeEnum)))
                {
                    SettingsForAllViewCases2d.Add(new ViewCaseDependentSettings2d());
                }
            }

            SettingsForAllViewCases2d[(int) panelViewMode].AppliedColorCoding = appliedColorCoding;
        }

        public void RestoreSettingsForViewCase2d(PanelViewModeEnum panelViewMode, out object appliedColorCoding)
        {
            appliedColorCoding = null;
            // A mode index past the end of the list yields null rather than throwing.
            if ((SettingsForAllViewCases2d == null) || (SettingsForAllViewCases2d.Count <= (int) panelViewMode))
            {
                return;
            }
            appliedColorCoding = SettingsForAllViewCases2d[(int) panelViewMode].AppliedColorCoding;
        }

        /// <summary>
        /// Create default settings for 2d view
        /// </summary>
        public void CreateDefaultSettingsForAllViewCase2d()
        {
            // Each entry is cleared and then the list is dropped, so the next 2D store builds a
            // new list.
            ClearSettings2d();
            SettingsForAllViewCases2d = null;
        }

        /// <summary>
        /// Clear view settings for 2D view.
        /// </summary>
        public void ClearSettings2d()
        {
            if (SettingsForAllViewCases2d == null)
            {
                return;
            }

            // Every mode's colour coding, filter flag and entries are reset, and the list keeps
            // its length, so indexing by mode still works.
            foreach (var perView in SettingsForAllViewCases2d)
            {
                perView.AppliedColorCoding = null;
                perView.ViewFilterEntriesHaveBeenStored = false;
                perView.ViewFilterEntries = null;
            }
        }
        #endregion

        /// <summary>
        /// Releases references to objects in workspace (to support releasing controls that contain references to docucmnet or workspace...)
        /// </summary>
        public void ReleaseObjects()
        {
            // Only SelectedObjects is dropped; SelectedViewCase and the stored per-mode settings
            // keep their references.
            SelectedObjects = null;
        }

        /// <summary>
        /// Both HaveBeenStored flags start false. The 2D list stays at its default null and the 3D
        /// list is set to null, so per-mode settings exist only after a store call.
        /// </summary>
        public ModelView()
        {
            Camera = new CameraSettings();
            CameraHasBeenStored = false;
            CutPlanes = new CutPlanesSettings();
            CutPlanesHaveBeenStored = false;

            SelectedViewCase = null;

            SettingsForAllViewCases3d = null;
        }

        /// <summary>
        /// Adds a default camera and empty, disabled cut planes to the constructor state.
        /// CameraHasBeenStored stays false even though Camera now holds values.
        /// </summary>
        public static ModelView CreateDefaultModelView()
        {
            var mv = new ModelView();
            CreateDefaultCamera(mv);
            CreateDefaultCutPlanes(mv);
            CreateDefaultSettingsForAllViewCase3d(mv);
            return mv;
        }

        /// <summary>
        /// Sets up an orthographic view 200 wide at (-500, 500, 500) with +Z as up. LookDirection =
        /// (0, 0, 0) − (-500, 500, 500) = (500, -500, -500), pointing at the origin. FieldOfView
        /// matters only if Orthographic is later turned off, since RestoreCamera uses Width
        /// otherwise.
        /// </summary>
        private static void CreateDefaultCamera(ModelView mv)
        {
            mv.Camera.Orthographic = true;
            mv.Camera.Width = 200;
            mv.Camera.FieldOfView = 45.0;
            mv.Camera.Position = new Point3D(-500, 500, 500);
            mv.Camera.NearPlaneDistance = 1;
            mv.Camera.FarPlaneDistance = 2000;
            Point3D lookAt = new Point3D(0, 0, 0);
            mv.Camera.LookDirection = lookAt - mv.Camera.Position;
            mv.Camera.UpDirection = new Vector3D(0, 0, 1);
        }

        private static void CreateDefaultCutPlanes(ModelView mv)
        {
            mv.CutPlanes.IsEnabled = false;
            // An empty, non-null list lets RestoreCutPlanes clone it without throwing.
            mv.CutPlanes.Planes = new List<Plane>();
        }

    }
}
