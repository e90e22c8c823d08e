/*
 * Builds a tree of status nodes from result tables. Each input row gives a position, read as a
 * double or parsed from a string. A child keyed by a name plus that position is looked up by
 * ScriptId, or created, under a parent, one to three levels deep, and the row is appended to the
 * StatusTable of the deepest node. Rows sharing the same keys therefore collect in one table.
 * GetStatusObject performs every lookup, and UpdateAllLevel4MinMaxValues later refreshes the
 * tables three levels down.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public class MStatus : MPilotObject
    {
        /// <summary>
        /// Direct children of this node; GetStatusObject searches only this list, not deeper
        /// levels.
        /// </summary>
        List<MStatus> _statusList = new List<MStatus>();
        /// <summary>
        /// Set true for nodes keyed by position and false for the deeper nodes keyed by names.
        /// </summary>
        public bool UseXPosInName { get; set; }
     public double XPos { get; set; }
        public MStatusObjectTypes ObjectType { get; set; }

        public List<MStatus> StatusList
        {
            get { return _statusList; }
            set { _statusList = value; }
        }
        public MTable StatusTable { get; set; }
        public string Info { get; set; }


        /// <summary>
        /// Groups the rows of inputTable under parentStatus, one child per distinct value in
        /// filterColumn, and appends each row to that child's table. For example, name "Frame "
        /// with value 12.5 gives the key "Frame12.5" before GetUniqueScriptID. Returns true once
        /// every row is processed.
        /// </summary>
        public static bool SetTableInChildOfParentStatus(string filterColumn, MTable inputTable, string nameOfChildStatus, MStatus parentStatus, MStatusObjectTypes childStatusObject)
        {
            // Reading must be initialised before incrementRow, and each loop pass advances one
            // row, so currentRow is row i throughout the pass.
            inputTable.initializeReading();
            for (Int32 i = 0; i < inputTable.NumberOfRows; i++)
            {
                inputTable.incrementRow();
                Object ob = inputTable.objectFromCell(filterColumn);
                Double XPos = 0.0;
                // A Double cell is used as is. A String is parsed with '.' as the decimal
                // separator whatever the machine culture, so "12.5" gives 12.5. Any other cell
                // type leaves XPos at 0.0.
                if (ob.GetType() == typeof(Double))
                {
                    XPos = ((Double)ob);
                }
                else if (ob.GetType() == typeof(String))
                {
                    String doubleString = ob.ToString();
                    NumberFormatInfo provider = new NumberFormatInfo();
                    provider.NumberDecimalSeparator = ".";
                    XPos = Convert.ToDouble(doubleString, provider);
                }


                // InvariantCulture keeps '.' in the key regardless of culture. Removing spaces
                // makes "Frame 12.5" and "Frame12.5" give the same key.
                String unikName = nameOfChildStatus + XPos.ToString(CultureInfo.InvariantCulture);
                unikName = unikName.Replace(" ", string.Empty);
                unikName = GetUniqueScriptID(unikName);
                // Looked up in the parent's list, so a second row with the same position reuses
                // the node and its table.
                MStatus statusObject = parentStatus.GetStatusObject(unikName);
                if (statusObject == null)
                {
                    // A new child takes the parent's Info and a table with the input's TableInfo,
                    // so added rows share the input's column layout.
                    statusObject = new MStatus() { ScriptId = unikName, Name = nameOfChildStatus, UseXPosInName = true, XPos = XPos, ObjectType = childStatusObject, Info = parentStatus.Info };
                    parentStatus.StatusList.Add(statusObject);
                    statusObject.StatusTable = new MTable() { TableInfo = inputTable.TableInfo };
                }
                else if (statusObject.StatusTable == null)
                {
                    statusObject.StatusTable = new MTable() { TableInfo = inputTable.TableInfo };
                }
                statusObject.StatusTable.AddRow(inputTable.currentRow);
            }
            return true;
        }

        /// <summary>
        /// Linear search of direct children by exact ScriptId; returns the first match, or null if
        /// none matches or the list is empty.
        /// </summary>
        public MStatus GetStatusObject(string scriptIdp)
        {
            foreach (MStatus aMStatus in _statusList)
            {
                if (aMStatus.ScriptId ==  scriptIdp)
                {
                    return aMStatus;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds three levels under this node: a position node from the "FrameNo" cell, which is
        /// cast straight to Double, then a childChildName node, then a childChildChildName node.
        /// Only the last level holds the rows. All levels are typed GlobalULS.
        /// </summary>
        internal bool SetTableInChildChildChildOfParentStatus(MTable inputTable, string nameOfChildStatus, string childChildName, string childChildChildName)
        {
            inputTable.initializeReading();
            for (Int32 i = 0; i < inputTable.NumberOfRows; i++)
            {
                inputTable.incrementRow();
                Double XPos = (Double)inputTable.objectFromCell("FrameNo");

                String unikName = nameOfChildStatus + XPos.ToString(CultureInfo.InvariantCulture);
                unikName = unikName.Replace(" ", string.Empty);
                unikName = GetUniqueScriptID(unikName);
                MStatus statusObject = GetStatusObject(unikName);
                if (statusObject == null)
                {
                    statusObject = new MStatus() { ScriptId = unikName, Name = nameOfChildStatus, UseXPosInName = true, XPos = XPos, ObjectType = MStatusObjectTypes.GlobalULS, Info = this.Info };
                    this.StatusList.Add(statusObject);
                }

                // Each level's key is the parent's key plus the space-stripped name, so the same
                // name under two positions still gives two distinct keys.
                String childChildUnikName = unikName + childChildName.Replace(" ", string.Empty);
                childChildUnikName = GetUniqueScriptID(childChildUnikName);
                MStatus childChildStatusObject = statusObject.GetStatusObject(childChildUnikName);
                if (childChildStatusObject == null)
                {
                    childChildStatusObject = new MStatus() { Name = childChildName, ScriptId = childChildUnikName, UseXPosInName = false, XPos = XPos, ObjectType = MStatusObjectTypes.GlobalULS, Info = this.Info };
                    statusObject.StatusList.Add(childChildStatusObject);
                }

                String childChildChildUnikName = childChildUnikName + childChildChildName.Replace(" ", string.Empty);
                childChildChildUnikName = GetUniqueScriptID(childChildChildUnikName);
                MStatus statusObject2 = childChildStatusObject.GetStatusObject(childChildChildUnikName);
                if (statusObject2 == null)
                {
                    statusObject2 = new MStatus() { Name = childChildChildName, ScriptId = childChildChildUnikName, UseXPosInName = false, XPos = XPos, ObjectType = MStatusObjectTypes.GlobalULS, Info = this.Info };
                    childChildStatusObject.StatusList.Add(statusObject2);
                    // Only the leaf gets a table, and only when it is created; later rows with the
                    // same keys append to that table.
                    statusObject2.StatusTable = new MTable() { TableInfo = inputTable.TableInfo };
                }

                statusObject2.StatusTable.AddRow(inputTable.currentRow);
            }
            return true;
        }



        /// <summary>
        /// Two levels under this node: a position node from the "XPos" cell, then a load-condition
        /// node from the "LoadCond" cell. The load-condition node holds the rows. Both levels are
        /// typed Stiffener.
        /// </summary>
        internal bool SetFatigueLoadCondTableInChildOfParentStatus(MTable inputTable, string nameOfChildStatus)
        {
            inputTable.initializeReading();
            for (Int32 i = 0; i < inputTable.NumberOfRows; i++)
            {
                inputTable.incrementRow();
                Object ob = inputTable.objectFromCell("XPos");
                Double XPos = 0.0;
                if (ob.GetType() == typeof(Double))
                {
                    XPos = ((Double)ob);
                }
                else if (ob.GetType() == typeof(String))
                {
                    String doubleString = ob.ToString();
                    NumberFormatInfo provider = new NumberFormatInfo();
                    provider.NumberDecimalSeparator = ".";
                    XPos = Convert.ToDouble(doubleString, provider);
                }


                String unikName = nameOfChildStatus + XPos.ToString(CultureInfo.InvariantCulture);
                unikName = unikName.Replace(" ", string.Empty);
                unikName = GetUniqueScriptID(unikName);
                MStatus statusObject = GetStatusObject(unikName);
                if (statusObject == null)
                {
                    statusObject = new MStatus() { ScriptId = unikName, Name = nameOfChildStatus, UseXPosInName = true, XPos = XPos, ObjectType = MStatusObjectTypes.Stiffener, Info = this.Info };
                    this.StatusList.Add(statusObject);
                }

                // The LoadCond cell is cast to String. Spaces are removed only for the key; the
                // node's Name keeps the original text.
                String loahCondName = (String)(inputTable.objectFromCell("LoadCond"));
                String loadCondUnikName = unikName + loahCondName.Replace(" ", string.Empty);
                loadCondUnikName = GetUniqueScriptID(loadCondUnikName);
                MStatus statusObject2 = statusObject.GetStatusObject(loadCondUnikName);
                if (statusObject2 == null)
                {
                    statusObject2 = new MStatus() { Name = loahCondName, ScriptId = loadCondUnikName, UseXPosInName = false, XPos = XPos, ObjectType = MStatusObjectTypes.Stiffener, Info = this.Info };
                    statusObject.StatusList.Add(statusObject2);
                    statusObject2.StatusTable = new MTable() { TableInfo = inputTable.TableInfo };
                }

                statusObject2.StatusTable.AddRow(inputTable.currentRow);
            }
            return true;
        }

        /// <summary>
        /// Three levels under this node: position, load condition and hot spot. Only the hot-spot
        /// node holds rows, so the load-condition node here is created without a table.
        /// </summary>
        internal bool SetFatigueHotSpotDetailInChildOfParentStatus(MTable inputTable, string nameOfChildStatus)
        {
            inputTable.initializeReading();
            for (Int32 i = 0; i < inputTable.NumberOfRows; i++)
            {
                inputTable.incrementRow();
                Object ob = inputTable.objectFromCell("XPos");
                Double XPos = 0.0;
                if (ob.GetType() == typeof(Double))
                {
                    XPos = ((Double)ob);
                }
                else if (ob.GetType() == typeof(String))
                {
                    String doubleString = ob.ToString();
                    NumberFormatInfo provider = new NumberFormatInfo();
                    provider.NumberDecimalSeparator = ".";
                    XPos = Convert.ToDouble(doubleString, provider);
                }


                String unikName = nameOfChildStatus + XPos.ToString(CultureInfo.InvariantCulture);
                unikName = unikName.Replace(" ", string.Empty);
                unikName = GetUniqueScriptID(unikName);
                MStatus statusObject = GetStatusObject(unikName);
                if (statusObject == null)
                {
                    statusObject = new MStatus() { ScriptId = unikName, Name = nameOfChildStatus, UseXPosInName = true, XPos = XPos, ObjectType = MStatusObjectTypes.Stiffener, Info = this.Info };
                    this.StatusList.Add(statusObject);
                }

                String loahCondName = (String)(inputTable.objectFromCell("LoadCond"));
                String loadCondUnikName = unikName + loahCondName.Replace(" ", string.Empty);
                loadCondUnikName = GetUniqueScriptID(loadCondUnikName);
                MStatus statusObject2 = statusObject.GetStatusObject(loadCondUnikName);
                if (statusObject2 == null)
                {
                    statusObject2 = new MStatus() { Name = loahCondName, ScriptId = loadCondUnikName, UseXPosInName = false, XPos = XPos, ObjectType = MStatusObjectTypes.Stiffener, Info = this.Info };
                    statusObject.StatusList.Add(statusObject2);
                }


                // The HotSpot cell is cast to Int32. For example, 3 gives Name "HS 3" and adds
                // "HS3" to the key.
                Int32 hotSpot = (Int32)(inputTable.objectFromCell("HotSpot"));
                String hotSpotName = "HS " + hotSpot.ToString();
                String hotSpotUnikName = loadCondUnikName + hotSpotName.Replace(" ", string.Empty);
                hotSpotUnikName = GetUniqueScriptID(hotSpotUnikName);
                MStatus statusObject3 = statusObject2.GetStatusObject(hotSpotUnikName);
                if (statusObject3 == null)
                {
                    statusObject3 = new MStatus() { Name = hotSpotName, ScriptId = hotSpotUnikName, UseXPosInName = false, XPos = XPos, ObjectType = MStatusObjectTypes.Stiffener, Info = this.Info };
                    statusObject2.StatusList.Add(statusObject3);
                    statusObject3.StatusTable = new MTable() { TableInfo = inputTable.TableInfo };
                }

                statusObject3.StatusTable.AddRow(inputTable.currentRow);
            }
            return true;
        }

        /// <summary>
        /// Appends every input row to this node's own table, with no grouping. The table is created
        /// with the input's TableInfo on the first call only, so repeated calls keep adding rows to
        /// it.
        /// </summary>
        internal bool SetFatigueAllPositionsInChildOfParentStatus(MTable inputTable)
        {
            if (this.StatusTable == null)
            {
                this.StatusTable = new MTable() { TableInfo = inputTable.TableInfo };
            }
            inputTable.initializeReading();
            for (Int32 i = 0; i < inputTable.NumberOfRows; i++)
            {
                inputTable.incrementRow();
                this.StatusTable.AddRow(inputTable.currentRow);
            }
            return true;
        }


        /// <summary>
        /// Walks exactly three levels below parentStatus and calls SetMinMaxValues on each
        /// third-level table. That is the depth where SetTableInChildChildChildOfParentStatus and
        /// SetFatigueHotSpotDetailInChildOfParentStatus store rows. A null parent does nothing, and
        /// the method returns true in every case.
        /// </summary>
        internal static bool UpdateAllLevel4MinMaxValues(MStatus parentStatus)
        {
            if(parentStatus != null)
            {
                foreach(MStatus sObject in parentStatus.StatusList)
                {
                    foreach(MStatus sObject2 in sObject.StatusList)
                    {
                        foreach (MStatus sObject3 in sObject2.StatusList)
                        {
                            sObject3.StatusTable.SetMinMaxValues();
                        }
                    }
                }
            }
            return true;
        }


        
        
    }

}
