/*
 * Base view model for the panel-creation dialogs. It holds the panel name, axis labels, axis,
 * surface function types and watertight flag, and every setter except DialogTitle raises a change.
 * Derived dialogs call SetRelevantYPositions or SetRelevantZPositions. These look up the YZ grid
 * of the workspace's girders-and-bulkheads object and list the scriptable names of its Y or Z grid
 * lines as position expressions.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CreateGirdersAndStringersViewModel : Observable
    {
        private string _dialogTitle = "";
        private string _panelName = "";
        private string _axisNameStart = "";
        private string _axisNameEnd = "";

        private EnumIntersectPlane _axis;
        private EnumSurfaceFunctionType _functionType;
        private EnumSurfaceFunctionTypeLevel2 _functionType2;
        private BoolParameter _waterTight = new BoolParameter();

        public string DialogTitle
        {
            get
            {
                return _dialogTitle;
            }
            set
            {
                _dialogTitle = value;
            }
        }

        public string PanelName
        {
            get
            {
                return _panelName;
            }
            set
            {
                // Null or empty names are rejected with an exception that has an empty message, so
                // derived constructors must pass a non-empty name.
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("");
                }
                _panelName = value;
                RaisePropertyChanged("PanelName");
            }

        }
        public string AxisNameStart
        {
            get
            {
                return _axisNameStart;
            }
            set
            {
                _axisNameStart = value;
                RaisePropertyChanged("AxisNameStart");
            }
        }

        public string AxisNameEnd
        {
            get
            {
                return _axisNameEnd;
            }
            set
            {
                _axisNameEnd = value;
                RaisePropertyChanged("AxisNameEnd");
            }
        }

        public EnumIntersectPlane Axis
        {
            get
            {
                return _axis;
            }
            set
            {
                _axis = value;
                RaisePropertyChanged("Axis");
            }
        }

        public EnumSurfaceFunctionType FunctionType
        {
            get
            {
                return _functionType;
            }
            set
            {
                _functionType = value;
                RaisePropertyChanged("FunctionType");
            }
        }

        public EnumSurfaceFunctionTypeLevel2 FunctionType2
        {
            get
            {
                return _functionType2;
            }
            set
            {
                _functionType2 = value;
                RaisePropertyChanged("FunctionType2");
            }
        }
        public BoolParameter WaterTight
        {

            get
            {
                return _waterTight;
            }

            set
            {
                _waterTight = value;
                RaisePropertyChanged("WaterTight");
            }
        }

        /// <summary>
        /// Rebuilt by the two Set methods and null until one of them runs.
        /// </summary>
        public List<string> RelevantYzGridExpressions { get; set; }

        /// <summary>
        /// Returns null when there is no plugin workspace or the workspace holds no
        /// girders-and-bulkheads object. Otherwise returns the grid of the first such object.
        /// </summary>
        public YZGrid GetYzGrid()
        {
            var ws = PluginWorkspace.CurrentInstance();
            if (ws == null)
            {
                return null;
            }

            GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads girdersAndBulkheads = ws.Children.OfType<GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();

            if (girdersAndBulkheads == null)
            {
                return null;
            }
            return girdersAndBulkheads.YZGrid;
        }

        protected void SetRelevantYPositions()
        {
            // A fresh empty list is set before the lookup, so after this call the property is
            // never null, only empty when no grid exists.
            RelevantYzGridExpressions = new List<string>();

            var grid = GetYzGrid();
            if (grid == null)
            {
                return;
            }
            foreach (var v in grid.GridLinesY)
            {
                RelevantYzGridExpressions.Add(v.ScriptableName);
            }

        }

        protected void SetRelevantZPositions()
        {
            RelevantYzGridExpressions = new List<string>();

            var grid = GetYzGrid();
            if (grid == null)
            {
                return;
            }
            foreach (var v in grid.GridLinesZ)
            {
                RelevantYzGridExpressions.Add(v.ScriptableName);
            }

            // Tells bindings that the list was replaced.
            RaisePropertyChanged("RelevantYzGridExpressions");
        }
    }
}
