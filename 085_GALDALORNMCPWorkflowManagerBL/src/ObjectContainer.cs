/*
 * Tracks the open calculations, each with a dirty flag, in one process-wide dictionary keyed by
 * calculation OID, and picks the data back end from the application configuration. Add and remove
 * calls go straight to the concurrent dictionary, while the members that read all values or pick
 * by index also take a lock among themselves. A null calculation is logged as an error and
 * otherwise ignored. GenerateExcitationLibrary hands the request to the Sqlite or Entity Framework
 * utility according to CurrentMode.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BL
{
    public static class ObjectContainer
    {
        private static ConnectionMode currentMode = ConnectionMode.EntityFramework;

        private const string aBRUMAssembly = "GALDALOR.NMCP.WorkflowManager.BRUM";
        private const string SqliteAssembly = "GALDALOR.NMCP.WorkflowManager.Sqlite";

        private static readonly object _activatedCalculationsLock = new object();
        /// <summary>
        /// Keyed by OID, so a calculation is held at most once; the state objects are mutable, and
        /// dirty flags change in place.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, CalculationState> _activatedCalculationsByOid =
            new ConcurrentDictionary<Guid, CalculationState>();

        public static ConnectionMode CurrentMode
        {
            get
            {
                // The setting is read on every access, so a configuration change is seen on the
                // next call.
                string datasource = ConfigurationManager.AppSettings[Constants.DATASOURCETYPE_KEY];
                // A missing or unrecognized value stays EntityFramework; for example, "sqlite"
                // selects Sqlite, but "Postgres" selects EntityFramework.
                ConnectionMode result = ConnectionMode.EntityFramework;

                if (datasource != null && datasource.Equals(Constants.DATASOURCETYPE_SQLITE_VALUE, StringComparison.OrdinalIgnoreCase))
                {
                    result = ConnectionMode.Sqlite;
                }
                else if (datasource != null && datasource.Equals(Constants.DATASOURCETYPE_MSSQL_EF, StringComparison.OrdinalIgnoreCase))
                {
                    result = ConnectionMode.EntityFramework;
                }
                else if (datasource != null && datasource.Equals(Constants.DATASOURCETYPE_MSSQL_VALUE, StringComparison.OrdinalIgnoreCase))
                {
                    result = ConnectionMode.NoConnection;
                }

                ConnectionModeChanged(currentMode, result);
                currentMode = result;
                return result;
            }
        }




        /// <summary>
        /// Builds a new dictionary from each calculation to its dirty flag on every call; editing
        /// it changes nothing here.
        /// </summary>
        public static IDictionary<ICalculation, bool> ActivatedCalculations
        {
            get
            {
                lock (_activatedCalculationsLock)
                {
                    return _activatedCalculationsByOid.Values
                        .ToDictionary(state => state.Calculation, state => state.IsDirty);
                }
            }
        }

        /// <summary>
        /// Keeps only machine or torsional vibration calculations whose first attachment, if it is
        /// named, does not have an Excel extension; data.XLSX excludes a calculation, and one
        /// without attachments is kept.
        /// </summary>
        public static IList<ICalculation> GetOpenedGenericCalculations()
        {
            lock (_activatedCalculationsLock)
            {
                return _activatedCalculationsByOid.Values
                    .Select(state => state.Calculation)
                    .Where(calc =>
                    {
                        bool isSupportedTool = calc.ToolType == ToolType.MachineVibration ||
                                               calc.ToolType == ToolType.TorsionalVibration;

                        bool hasCompatibleAttachment = true;
                        string fileName = calc.Attachments?.FirstOrDefault()?.FileName;
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            string fileType = System.IO.Path.GetExtension(fileName);
                            hasCompatibleAttachment = !(fileType.Equals(".xls", StringComparison.OrdinalIgnoreCase) ||
                                                        fileType.Equals(".xlsx", StringComparison.OrdinalIgnoreCase) ||
                                                        fileType.Equals(".xlsm", StringComparison.OrdinalIgnoreCase) ||
                                                        fileType.Equals(".xlsb", StringComparison.OrdinalIgnoreCase));
                        }

                        return isSupportedTool && hasCompatibleAttachment;
                    })
                    .ToList();
            }
        }

        public static void AddActivatedCalculation(ICalculation calculation)
        {
            if (calculation == null)
            {
                var logger = new Logger();
                logger.Error(typeof(ObjectContainer), "Failed to add activated calculation due to null reference.");
                return;
            }
            // TryAdd ignores an OID that is already present, so the existing dirty flag is kept
            // rather than reset to false.
            _activatedCalculationsByOid.TryAdd(calculation.OID, new CalculationState { Calculation = calculation, IsDirty = false });
        }

        public static void RemoveActivatedCalculation(ICalculation calculation)
        {
            if (calculation == null)
            {
                var logger = new Logger();
                logger.Error(typeof(ObjectContainer), "Failed to remove activated calculation due to null reference.");
                return;
            }

            // Removing an OID that is not present does nothing.
            _activatedCalculationsByOid.TryRemove(calculation.OID, out _);
        }

        public static void RemoveActivatedCalculationAt(int index)
        {
            lock (_activatedCalculationsLock)
            {
                // The index counts positions in a snapshot of the values, whose order the
                // concurrent dictionary does not define, so it need not match the order of adding.
                var statesSnapshot = _activatedCalculationsByOid.Values.ToList();
                if (index < 0 || index >= statesSnapshot.Count)
                {
                    var logger = new Logger();
                    logger.Error(typeof(ObjectContainer), $"Failed to remove activated calculation at index {index} due to out of range.");
                    return;
                }

                ICalculation calculation = statesSnapshot[index].Calculation;
                _activatedCalculationsByOid.TryRemove(calculation.OID, out _);
            }
        }

        public static void SetDirtyFlag(ICalculation calculation, bool isDirty)
        {
            if (calculation == null)
            {
                var logger = new Logger();
                logger.Error(typeof(ObjectContainer), "Failed to set dirty flag for calculation due to null reference.");
                return;
            }

            // A calculation that was never added is ignored; no entry is created.
            if (_activatedCalculationsByOid.TryGetValue(calculation.OID, out var state))
            {
                state.IsDirty = isDirty;
            }
        }

        public static bool GetDirtyFlag(ICalculation calculation)
        {
            if (calculation == null)
            {
                var logger = new Logger();
                logger.Error(typeof(ObjectContainer), "Failed to get dirty flag for calculation due to null reference.");
                return false;
            }
            // An unknown calculation reports false, the same as a clean one.
            return _activatedCalculationsByOid.TryGetValue(calculation.OID, out var state) && state.IsDirty;
        }

        public static IExcitationLibrary GenerateExcitationLibrary(ExcitationLibraryType type)
        {
            // CurrentMode re-reads the configuration here; NoConnection falls through and returns
            // null.
            switch (CurrentMode)
            {
                case ConnectionMode.Sqlite:
                    return GALDALOR.NMCP.WorkflowManager.Sqlite.Utility.GenerateExcitationLibrary(type);
                case ConnectionMode.EntityFramework:
                    return GALDALOR.NMCP.WorkflowManager.EntityFramework.Utility.GenerateExcitationLibrary(type);
            }
            return null;
        }
        private static void ConnectionModeChanged(ConnectionMode oldMode,ConnectionMode newMode)
        {
            if (oldMode == newMode)
                return;
        }

        /// <summary>
        /// A class rather than a struct, so SetDirtyFlag changes the stored entry without replacing
        /// it.
        /// </summary>
        private class CalculationState
        {
            public ICalculation Calculation { get; set; }

            public bool IsDirty { get; set; }
        }
    }


}
