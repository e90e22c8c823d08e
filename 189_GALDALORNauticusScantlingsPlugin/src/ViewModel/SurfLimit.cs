/*
 * Turns a text limit definition into reference geometry and measures distances to it. Each change
 * to PointDef runs TryParse, which splits the text on commas. Three parts become X, Y and Z
 * expressions; a single part is run as a script and classified as a point, curve or surface. The
 * outcome is written to Info, HasError, RefObject and AllPoints, and ValueChanged is raised.
 * DistanceTo then returns the shortest distance from a given point to any entry in AllPoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class SurfLimit : Observable
    {
        private string _pointDef;
        private string _info;
        /// <summary>
        /// Points from the last successful parse; DistanceTo searches them.
        /// </summary>
        internal List<PointInput> AllPoints { get; } = new();
        public event EventHandler ValueChanged;
        /// <summary>
        /// One expression per axis; TryParse gives each its own comma-separated part and reads back
        /// Error, Expression and ToolTipMillimeter.
        /// </summary>
        private HullExpression X = new() { Direction = GALDALOR.Commons.SurfaceGeometry.EnumCoordinate.X };
        private HullExpression Y = new() { Direction = GALDALOR.Commons.SurfaceGeometry.EnumCoordinate.Y };
        private HullExpression Z = new() { Direction = GALDALOR.Commons.SurfaceGeometry.EnumCoordinate.Z };
        public SurfLimit()
        {
            // Splitting an empty string gives zero parts, so a new limit starts with the format
            // message and HasError set.
            PointDef = string.Empty;
        }
        public SurfLimit(PointInput pt)
        {
            AllPoints = new();
            X = new() { Direction = GALDALOR.Commons.SurfaceGeometry.EnumCoordinate.X };
            Y = new() { Direction = GALDALOR.Commons.SurfaceGeometry.EnumCoordinate.Y };
            Z = new() { Direction = GALDALOR.Commons.SurfaceGeometry.EnumCoordinate.Z };
            // A point backed by a concept is written by its scriptable name so TryParse resolves
            // it as a script; otherwise coordinates are written in millimetres, and X becomes a
            // frame number when the workspace has a frame table.
            if (pt.PointConcept != null)
            {
                PointDef = pt.PointConcept.ScriptableName;
            }
            else if (ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace is PluginWorkspace ws
                && ws.Children.OfType<IFrameTable>().FirstOrDefault() is IFrameTable ft)
            {
                //Using Table instead of location
                PointDef = $"{ft.GetFrameNoAtPos(pt.XinMeter * 1000)}, {Math.Round(pt.YinMeter * 1000)}, {Math.Round(pt.ZinMeter * 1000)}";
            }
            else
            {
                // Metres become rounded millimetres, e.g. Y = 2.5 m gives 2500.
                PointDef = $"{Math.Round(pt.XinMeter * 1000)}, {Math.Round(pt.YinMeter * 1000)}, {Math.Round(pt.ZinMeter * 1000)}";
            }
        }
        public SurfLimit(PointConcept pt)
        {
            PointDef = pt.ScriptableName;
        }
        public SurfLimit(CurveConcept curve)
        {
            PointDef = curve.ScriptableName;
        }
        public SurfLimit(SurfaceConcept surf)
        {
            PointDef = surf.ScriptableName;
            // Assigned after PointDef, so it replaces the "Surface <name>" text that TryParse set
            // through SetInfo.
            Info = "Surface";
        }

        public string PointDef
        {
            get => _pointDef;
            set
            {
                // Assigning identical text neither reparses nor raises ValueChanged.
                if (_pointDef == value)
                    return;

                _pointDef = value;
                RaisePropertyChanged(nameof(PointDef));
                TryParse();
            }
        }

        /// <summary>
        /// The object returned by the script for a single-part definition; null after any other
        /// parse.
        /// </summary>
        public object RefObject { get; private set; }
        public string Info
        {
            get => _info;
            set
            {
                if (_info == value)
                    return;

                _info = value;
                RaisePropertyChanged(nameof(Info));
            }
        }

        public bool IsValid { get; private set; }
        public bool HasError { get; private set; }

        private void TryParse()
        {
            // "12, 0, 3500" gives three parts and "P1" gives one; "1,,2" gives two because empty
            // entries are dropped, and two parts take the format-error branch.
            var values = _pointDef.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Cleared first so a coordinate entry does not keep the object from an earlier script
            // result.
            RefObject = null;
            if (values.Length == 3)
            {
                X.ExpressionUI = values[0];
                Y.ExpressionUI = values[1];
                Z.ExpressionUI = values[2];
                List<string> errors = new();
                // Only distinct messages are kept, so an error repeated on two axes is shown once.
                if (!string.IsNullOrWhiteSpace(X.Error) && !errors.Contains(X.Error))
                    errors.Add(X.Error);
                if (!string.IsNullOrWhiteSpace(Y.Error) && !errors.Contains(Y.Error))
                    errors.Add(Y.Error);
                if (!string.IsNullOrWhiteSpace(Z.Error) && !errors.Contains(Z.Error))
                    errors.Add(Z.Error);
                if (errors.Count > 0)
                {
                    HasError = true;
                    Info = string.Join("\n", errors.ToArray());
                }
                else
                {
                    HasError = false;
                    Info = $"Point ({X.ToolTipMillimeter}, {Y.ToolTipMillimeter}, {Z.ToolTipMillimeter})";
                    // A valid coordinate entry replaces the list with the single point built from
                    // the three expressions.
                    AllPoints.Clear();
                    AllPoints.Add(new PointInput(X.Expression, Y.Expression, Z.Expression));
                }
            }
            else if (values.Length == 1)
            {
                try
                {
                    HasError = false;
                    // If no container or scripting service is available, val is null and the
                    // "Wrong input" branch runs; exceptions from the script are shown through the
                    // catch below.
                    var val = ServiceContainer.Current?.Resolve<GALDALOR.Commons.ModelCore.IScriptingService>()?.Execute(_pointDef);
                    RefObject = val;
                    if (val is PointConcept pt)
                    {
                        SetInfo(pt);
                    }
                    else if (val is CurveConcept cc)
                    {
                        SetInfo(cc);
                    }
                    else if(val is SurfaceConcept sc)
                    {
                        SetInfo(sc);
                    }
                    else
                    {
                        // Reached for a null result or any type other than point, curve or
                        // surface.
                        Info = "Wrong input.\nUse \"x, y, z\" or point by scriptable name.";
                        HasError = true;
                    }
                }
                catch (Exception ex)
                {
                    HasError = true;
                    Info = ex.Message;
                }
            }
            else
            {
                Info = "Point must be defined as X, Y, Z (separated by comma ,)";
                HasError = true;
            }
            // HasError's setter raises no notification, so one notification is raised here after
            // every parse.
            RaisePropertyChanged(nameof(HasError));
            ValueChanged?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Shows X as a frame number when the workspace has a frame table, otherwise in
        /// millimetres, then makes this point the only entry in AllPoints.
        /// </summary>
        private void SetInfo(PointConcept pt)
        {
            //Using Table instead of location
            if (ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace is PluginWorkspace ws
                && ws.Children.OfType<IFrameTable>().FirstOrDefault() is IFrameTable ft)
            {
                Info = $"Point reference ({ft.GetFrameNoAtPos(pt.X.ValueInMillimeter)}, {pt.Y.ValueInMillimeter.ToString("0")} mm, {pt.Z.ValueInMillimeter.ToString("0")} mm)";
            }
            else
            {
                Info = $"Point reference ({pt.X.ValueInMillimeter.ToString("0")} mm, {pt.Y.ValueInMillimeter.ToString("0")} mm, {pt.Z.ValueInMillimeter.ToString("0")} mm)";
            }
            AllPoints.Clear();
            AllPoints.Add(pt);
        }
        private void SetInfo(CurveConcept obj)
        {
            Info = "Curve " + obj.Name;
            AllPoints.Clear();
            GALDALOR.Commons.SurfaceGeometry.CurvePoint pt;
            // Each defining point of the curve is stored, so DistanceTo measures to the nearest of
            // those points.
            foreach (var childItem in obj.Curve.CurvePoints)
            {
                pt = childItem;
                AllPoints.Add(pt);
            }
        }
        private void SetInfo(SurfaceConcept obj)
        {
            Info = "Surface " + obj.Name;
            // A surface adds no points, so DistanceTo returns double.MaxValue for it.
            AllPoints.Clear();
        }

        /// <summary>
        /// Returns double.MaxValue when HasError is set or AllPoints is empty; otherwise returns
        /// the smallest distance found.
        /// </summary>
        internal double DistanceTo(GALDALOR.Commons.SurfaceGeometry.PointObject ptc)
        {
            double min = double.MaxValue;
            if (!HasError)
            {
                foreach (var item in AllPoints)
                {
                    // Entries with a concept use its point; others are built from their
                    // coordinates in metres.
                    if (item.PointConcept != null)
                    {
                        double d = ptc.DistanceTo(item.PointConcept.Point);
                        if (d < min)
                            min = d;
                    }
                    else
                    {
                        double d = ptc.DistanceTo(new OBBEBEX.One.Geometry.Point3D(item.X.ValueInMeter, item.Y.ValueInMeter, item.Z.ValueInMeter));
                        if (d < min)
                            min = d;
                    }
                }
            }
            return min;
        }
    }
}
