/*
 * Adds an FEA result position to a cross-section component: a new extent holding a copy of an
 * existing scantling cross section, with its relative displacement tables emptied and rebuilt.
 * Execute registers the new extent first. It then builds one coordinate table layout and one
 * deflection table layout chosen by the ship's rule set, and finds the first cross section whose
 * ScriptId equals Scantlings. The copy gets a new ID, the layouts and one row per stiffener, and
 * its ID is written into the matching CrossSectionPosition row of the FEA result data set. Every
 * layout starts with PanelID, StiffenerID, Panel and Stiffener, the order in which
 * addStiffenerRowsToTable fills cells. All state comes through _csc and the public fields, and
 * _csc is dereferenced without a null check, so it must be set before Execute runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.CrossSection.OM;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;


namespace GALDALOR.Nauticus.Hull.CrossSection.Commands
{
        /// <summary>
        /// Command object configured through its public fields; CanExecute gates it, Execute
        /// performs the work and reports success as a bool.
        /// </summary>
        internal class CreateFeaResultPosition : GeometryBase 
        {
                /// <summary>
                /// Component that receives the new extent and supplies the ship data, the scantling
                /// cross sections and the FEA result data set; Execute and every define method read
                /// through it.
                /// </summary>
                public CrossSectionComponent _csc;
                /// <summary>
                /// Script ID given to the new extent and later used as the key into the
                /// CrossSectionPosition table; while it keeps the default "Undefined", CanExecute
                /// returns false.
                /// </summary>
                public string ScriptID = "Undefined";
                /// <summary>
                /// Display name copied onto the new extent as it stands.
                /// </summary>
                public string Name = "";
                /// <summary>
                /// Script ID of the cross section to copy; only the first cross section with
                /// exactly this ID, in extent order, is used, and if none matches Execute returns
                /// false.
                /// </summary>
                public string Scantlings = "";
                public string FrameNo;
                public bool loadFromFile;

                /// <summary>
                /// Label built from the fixed prefix and the script ID, e.g.
                /// "CreateFeaResultPosition Pos1" when ScriptID is "Pos1", or
                /// "CreateFeaResultPosition Undefined" before it is set.
                /// </summary>
                public override string ToString()
                {
                        return "CreateFeaResultPosition " + this.ScriptID;
                }

                /// <summary>
                /// Returns true when a cross section with the Scantlings ID was found, copied and
                /// linked, and false when none matched; a ship whose rule set fits none of the four
                /// branches gets an ApplicationException instead.
                /// </summary>
                public override bool Execute()
                {
                        // Make a new relative deflection structure object and link it int the csc crosssectionextents
                        MCrossSectionExtent csExtent = new MCrossSectionExtent();
                        // The extent takes the command's own ScriptID, which
                        // updateDSWithNewCrossSectionScriptID later uses to find the matching
                        // CrossSectionPosition row.
                        csExtent.ScriptId = ScriptID;
                        csExtent.Name = Name;
                        csExtent.IsTransverseBulkhead = true;     // From now on we assume that cross sections should be used with pos avg was transverse pos is remembered

                        // Registered before the rule-set check and the scantling search, so the
                        // extent stays in FeaResultsPositions, with no cross sections, when the
                        // method returns false or throws.
                        _csc.FeaResultsPositions.Add(csExtent);
                        
                        // One fresh layout instance is built here and attached to the copy below;
                        // it has to start empty because defineCoordinateTable addresses columns by
                        // index from zero.
                        MTableInfo table_Deflections_Coordinates_Info = new MTableInfo();
                        defineCoordinateTable(table_Deflections_Coordinates_Info);

                        // The deflection layout depends on the rule set; the checks run in this
                        // order, so a ship answering true to more than one check gets the layout
                        // of the first one.
                        MTableInfo table_Deflections_Info = new MTableInfo();
                        if (_csc.Ship.ShipData.IsCSRBulk())
                        {
                                // CSR bulk layout has fixed column groups, varying only with the
                                // bulk carrier notation value.
                                defineDeflectionsTableCSRBulk(table_Deflections_Info);
                        }
                        else if (_csc.Ship.ShipData.Is1A1())
                        {
                                // 1A1 layout is built from the ship's fatigue load conditions; the
                                // same instance is reused below for the 1A1 double hull bending
                                // stress table.
                                defineDeflectionsTable1A1(table_Deflections_Info);
                        }
                        else if (_csc.Ship.ShipData.IsCSR_H())
                        {
                                defineDeflectionsTableCSR_H(table_Deflections_Info);
                        }
                        else if (_csc.Ship.ShipData.IsGALRETO())
                        {
                                // GALRETO ships get the layout built from R-type load conditions.
                                defineDeflectionsTableRV5(table_Deflections_Info);
                        }
                        else
                        {
                            // Thrown after the extent has already been added, so the caller gets
                            // the exception with the empty extent left in FeaResultsPositions.
                            throw new ApplicationException("RelDef not implemented for this rule set.");
                        }
                        
                        bool found = false; // To record if we should go to next scantling pos

                        // Make a copy of the corresponding cross section from cssExtents and place it in the new relative deflection structure
                        foreach (MCrossSectionExtent extent in _csc.CrossSectionExtents)
                        {
                                // Every extent's cross sections are scanned in order, and the
                                // first match wins.
                                foreach (MCrossSection cs in extent.CrossSections)
                                {
                                        // String == is ordinal and case-sensitive, so IDs that
                                        // differ only in case do not match. A match is duplicated
                                        // with its Copy method, the same technique used when
                                        // pasting cross sections, and the copy's ID, table rows
                                        // and table layouts are then replaced.
                                        if (cs.ScriptId == Scantlings)
                                        {
                                                // Create a copy with help of technique used for pasting cross sections
                                                MCrossSection newcs = cs.Copy();

                                                // Change ID of copy to something unique
                                                List<string> Ids = new List<string>();
                                                // The existing-ID pool covers cross sections of
                                                // every FEA result position, including the new
                                                // extent, which is still empty here; IDs in the
                                                // ordinary scantling extents are not collected.
                                                foreach (MCrossSectionExtent extent2 in _csc.FeaResultsPositions)
                                                {
                                                        foreach (MCrossSection cs2 in extent2.CrossSections)
                                                        {
                                                                Ids.Add(cs2.ScriptId);
                                                        }
                                                }
                                                // GetUniqueScriptID receives only the IDs gathered
                                                // above as the existing set, together with the base
                                                // name "Scantlings".
                                                newcs.ScriptId = MPilotObject.GetUniqueScriptID(Ids.ToArray(), "Scantlings");

                                                // Clear the table data
                                                newcs.RelDispCoordTable.Rows.Clear();
                                                // All three displacement tables are emptied so rows
                                                // copied from the source do not remain under the new
                                                // layouts set below; the copy then joins the new
                                                // extent as its only cross section.
                                                newcs.RelDispAftTable.Rows.Clear();
                                                newcs.RelDispFwdTable.Rows.Clear();

                                                // Add the clone to the new relative structure deflection object
                                                csExtent.CrossSections.Add(newcs);

                                                // Set correct table structure in csc.dataset
                                                newcs.RelDispCoordTable.TableInfo = table_Deflections_Coordinates_Info;
                                                // Aft and forward tables share the same layout
                                                // instance, so any change to table_Deflections_Info
                                                // reaches both, and the 1A1 bending stress table
                                                // too.
                                                newcs.RelDispAftTable.TableInfo = table_Deflections_Info;
                                                newcs.RelDispFwdTable.TableInfo = table_Deflections_Info;
                                                // Rows are added only after each TableInfo is
                                                // assigned, so every new row is created under its
                                                // new layout; each table gets one row per stiffener
                                                // with its four identifying cells filled.
                                                addStiffenerRowsToTable(newcs, newcs.RelDispCoordTable);
                                                addStiffenerRowsToTable(newcs, newcs.RelDispAftTable);
                                                addStiffenerRowsToTable(newcs, newcs.RelDispFwdTable);

                                                // And one more for the 1A1 Dbl Hull bending stress
                                                if (_csc.Ship.ShipData.Is1A1())
                                                {
                                                        // The bending stress table may be missing on the
                                                        // copy; it is created when null and emptied
                                                        // otherwise, so it never keeps rows from the source.
                                                        if (newcs.DblHullBendStressTable == null)
                                                                newcs.DblHullBendStressTable = new MTable();
                                                        else
                                                                newcs.DblHullBendStressTable.Rows.Clear();
                                                        newcs.DblHullBendStressTable.TableInfo = table_Deflections_Info;
                                                        // Shares the deflection layout, so the bending
                                                        // stress table has exactly the same columns as the
                                                        // aft and forward tables.
                                                        addStiffenerRowsToTable(newcs, newcs.DblHullBendStressTable);
                                                }

                                                // Links the position row in the FEA result data set
                                                // to the copy's new ID; this happens only on the
                                                // path where a match was found.
                                                updateDSWithNewCrossSectionScriptID(csExtent.ScriptId, newcs.ScriptId);

                                                // done
                                                found = true;
                                                // This break leaves only the inner loop; the found
                                                // test just below ends the outer loop, so at most
                                                // one cross section is ever copied.
                                                break;
                                        }
                                }
                                // With found still false, the search moves on to the next extent.
                                if (found)
                                        break;
                        }
                        // Check flag if we should proceed or return
                        if (found == false)
                                return false;

                        // Reaching this line means a copy was made and linked; the found == false
                        // test above returns false with nothing copied and the data set unchanged.
                        return true;
                }

                /// <summary>
                /// Only the script ID is checked; Scantlings, _csc and the rule set are not, so
                /// Execute can still return false or throw after CanExecute allowed it.
                /// </summary>
                public override bool CanExecute()
                {
                        if( this.ScriptID == "Undefined" )
                                return false;

                        return true;
                }
               
                /// <summary>
                /// Bulk carrier notation value from the ship's class notation record, or 0 when
                /// that field is null; defineDeflectionsTableCSRBulk compares it with 13 to decide
                /// whether the Alt columns are added.
                /// </summary>
                public int ClassNotationBulkCarrier
                {
                        get
                        {
                                int classNotationBulkCarrier = 0;

                                // Typed data set rows throw when a null column is read through its
                                // property, so the null test has to come before reading
                                // mBulkCarrier.
                                if (!(_csc.Ship.ShipData.CVesselClassNotationsAttr.IsmBulkCarrierNull()))
                                {
                                        classNotationBulkCarrier = _csc.Ship.ShipData.CVesselClassNotationsAttr.mBulkCarrier;
                                }
                                return classNotationBulkCarrier;
                        }
                }


                /// <summary>
                /// Builds the ten-column coordinate layout: four string ID and name columns, the
                /// two ID columns hidden, followed by six visible double input columns. Settings go
                /// into four parallel arrays and are applied in one pass at the end.
                /// </summary>
                private void defineCoordinateTable(MTableInfo Table_Deflections_Info)
                {
                        // Arrays hold exactly the ten columns defined below; adding a column here
                        // means enlarging all four arrays.
                        string[] columnName = new string[10]; 
                        Type[] dataType = new Type[10];
                        MEnumColumnType[] columnType = new MEnumColumnType[10];
                        EnumColumnVisible[] columnVisibility = new EnumColumnVisible[10];

                        // i starts at -1 and is incremented before each column, so after the tenth
                        // column it is 9, the last valid index.
                        int i = -1;

                        i++;
                        columnName[i] = "PanelID";
                        dataType[i] = typeof(System.String);
                        columnType[i] = MEnumColumnType.ST;
                        columnVisibility[i] = EnumColumnVisible.Hidden;

                        i++;
                        columnName[i] = "StiffenerID";
                        dataType[i] = typeof(System.String);
                        columnType[i] = MEnumColumnType.ST;
                        columnVisibility[i] = EnumColumnVisible.Hidden;

                        i++;
                        columnName[i] = "Panel";
                        dataType[i] = typeof(System.String);
                        columnType[i] = MEnumColumnType.ST;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;

                        i++;
                        columnName[i] = "Stiffener";
                        dataType[i] = typeof(System.String);
                        columnType[i] = MEnumColumnType.ST;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;

                        i++;
                        columnName[i] = "X coord aft";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.IN;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;

                        i++;
                        columnName[i] = "X coord tbhd";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.IN;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;

                        i++;
                        columnName[i] = "X coord fwd";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.IN;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;

                        i++;
                        columnName[i] = "Y coord";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.IN;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;

                        i++;
                        columnName[i] = "Z coord";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.IN;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;

                        i++;
                        columnName[i] = "Tolerance";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.IN;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;


                       
                        // idx runs from 0 to i inclusive, ten passes here; Columns[idx] names the
                        // column just added only because the layout passed in starts with no
                        // columns.
                        for (int idx = 0; idx <= i; idx++)
                        {
                                Table_Deflections_Info.AddColumn(columnName[idx], dataType[idx]);

                                Table_Deflections_Info.Columns[idx].ColumnType = columnType[idx];
                                Table_Deflections_Info.Columns[idx].ColumnVisible = columnVisibility[idx];
                        }

                }

                /// <summary>
                /// Four identification columns plus thirteen result columns for each of the Hom,
                /// Bal and HB groups, and for Alt when ClassNotationBulkCarrier is 13. That gives 4
                /// + 3·13 = 43 columns normally and 4 + 4·13 = 56 with Alt, which exactly fills the
                /// arrays of length 56.
                /// </summary>
                private void defineDeflectionsTableCSRBulk(MTableInfo Table_Deflections_Info)
                {
                        string[] columnName = new string[56];
                        Type[] dataType = new Type[56];
                        MEnumColumnType[] columnType = new MEnumColumnType[56];
                        EnumColumnVisible[] columnVisibility = new EnumColumnVisible[56];
                        int[] decimals = new int[56];

                        // Running index of the last filled slot; its final value plus one is the
                        // column count, 43 or 56.
                        int i = -1;

                        i++;
                        columnName[i] = "PanelID";
                        dataType[i] = typeof(System.String);
                        columnType[i] = MEnumColumnType.ST;
                        columnVisibility[i] = EnumColumnVisible.Hidden;
                        decimals[i] = 0;

                        i++;
                        columnName[i] = "StiffenerID";
                        dataType[i] = typeof(System.String);
                        columnType[i] = MEnumColumnType.ST;
                        columnVisibility[i] = EnumColumnVisible.Hidden;
                        decimals[i] = 0;

                        i++;
                        columnName[i] = "Panel";
                        dataType[i] = typeof(System.String);
                        columnType[i] = MEnumColumnType.ST;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 0;

                        i++;
                        columnName[i] = "Stiffener";
                        dataType[i] = typeof(System.String);
                        columnType[i] = MEnumColumnType.ST;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 0;
                                
                        // Hom group fills indices 4 to 16: H1, H2, F1, F2, lee and weather for R1,
                        // R2, P1 and P2, then static.
                        i++;
                        columnName[i] = "Hom H1";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Hom H2";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Hom F1";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Hom F2";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Hom R1 lee";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Hom R1 weather";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Hom R2 lee";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Hom R2 weather";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Hom P1 lee";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Hom P1 weather";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Hom P2 lee";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Hom P2 weather";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        // The static column closes each thirteen-column group.
                        i++;
                        columnName[i] = "Hom static";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;


                        // Alt is inserted between Hom and Bal, so the later groups shift by 13:
                        // Bal spans 17–29 without Alt and 30–42 with it.
                        if (this.ClassNotationBulkCarrier == 13)
                        {
                                i++;
                                columnName[i] = "Alt H1";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;

                                i++;
                                columnName[i] = "Alt H2";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;

                                i++;
                                columnName[i] = "Alt F1";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;

                                i++;
                                columnName[i] = "Alt F2";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;

                                i++;
                                columnName[i] = "Alt R1 lee";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;

                                i++;
                                columnName[i] = "Alt R1 weather";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;

                                i++;
                                columnName[i] = "Alt R2 lee";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;

                                i++;
                                columnName[i] = "Alt R2 weather";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;

                                i++;
                                columnName[i] = "Alt P1 lee";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;

                                i++;
                                columnName[i] = "Alt P1 weather";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;

                                i++;
                                columnName[i] = "Alt P2 lee";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;

                                i++;
                                columnName[i] = "Alt P2 weather";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;

                                i++;
                                columnName[i] = "Alt static";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;
                        }

                        // Bal group, with the same thirteen suffixes as Hom.
                        i++;
                        columnName[i] = "Bal H1";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Bal H2";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Bal F1";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Bal F2";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Bal R1 lee";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Bal R1 weather";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Bal R2 lee";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Bal R2 weather";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Bal P1 lee";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Bal P1 weather";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Bal P2 lee";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Bal P2 weather";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "Bal static";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        // HB group ends the layout at index 42 without Alt or 55 with Alt.
                        i++;
                        columnName[i] = "HB H1";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "HB H2";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "HB F1";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "HB F2";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "HB R1 lee";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "HB R1 weather";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "HB R2 lee";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "HB R2 weather";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "HB P1 lee";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "HB P1 weather";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "HB P2 lee";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "HB P2 weather";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;

                        i++;
                        columnName[i] = "HB static";
                        dataType[i] = typeof(System.Double);
                        columnType[i] = MEnumColumnType.RS;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 2;
                       

                        // Applies name, type, visibility and decimals in array order: zero
                        // decimals for the four string columns and two for every result column.
                        for (int idx = 0; idx <= i; idx++)
                        {
                                Table_Deflections_Info.AddColumn(columnName[idx], dataType[idx]);

                                Table_Deflections_Info.Columns[idx].ColumnType = columnType[idx];
                                Table_Deflections_Info.Columns[idx].ColumnVisible = columnVisibility[idx];
                                Table_Deflections_Info.Columns[idx].NumberOfDecimals = decimals[idx];
                        }
                }

                /// <summary>
                /// Four identification columns followed by Internal, External and Static columns
                /// for each name from RelDeflUtil.LoadConditionTypes_Fatigue. With n names the
                /// layout has 4 + 3n columns, e.g. two names give 10. The arrays hold 56 entries,
                /// so up to 17 names fit (55 columns); an 18th would push i to 56 and throw
                /// IndexOutOfRangeException.
                /// </summary>
                private void defineDeflectionsTable1A1(MTableInfo Table_Deflections_Info)
                {
                        string[] columnName = new string[56];
                        Type[] dataType = new Type[56];
                        MEnumColumnType[] columnType = new MEnumColumnType[56];
                        EnumColumnVisible[] columnVisibility = new EnumColumnVisible[56];
                        int[] decimals = new int[56];

                        int i = -1;

                        i++;
                        columnName[i] = "PanelID";
                        dataType[i] = typeof(System.String);
                        columnType[i] = MEnumColumnType.ST;
                        columnVisibility[i] = EnumColumnVisible.Hidden;
                        decimals[i] = 0;

                        i++;
                        columnName[i] = "StiffenerID";
                        dataType[i] = typeof(System.String);
                        columnType[i] = MEnumColumnType.ST;
                        columnVisibility[i] = EnumColumnVisible.Hidden;
                        decimals[i] = 0;

                        i++;
                        columnName[i] = "Panel";
                        dataType[i] = typeof(System.String);
                        columnType[i] = MEnumColumnType.ST;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 0;

                        i++;
                        columnName[i] = "Stiffener";
                        dataType[i] = typeof(System.String);
                        columnType[i] = MEnumColumnType.ST;
                        columnVisibility[i] = EnumColumnVisible.ShowOn;
                        decimals[i] = 0;

                        // Each load condition adds three adjacent columns named after it, e.g. "X
                        // Internal", "X External" and "X Static" for a condition named X.
                        foreach (string loadConditionType in RelDeflUtil.LoadConditionTypes_Fatigue(_csc.Ship))
                        {
                                i++;
                                columnName[i] = loadConditionType+" Internal";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;

                                i++;
                                columnName[i] = loadConditionType + " External";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;

                                i++;
                                columnName[i] = loadConditionType + " Static";
                                dataType[i] = typeof(System.Double);
                                columnType[i] = MEnumColumnType.RS;
                                columnVisibility[i] = EnumColumnVisible.ShowOn;
                                decimals[i] = 2;
                        }


                        // Same apply loop as the CSR bulk layout; columns are addressed by index,
                        // so the layout must start empty.
                        for (int idx = 0; idx <= i; idx++)
                        {
                                Table_Deflections_Info.AddColumn(columnName[idx], dataType[idx]);

                                Table_Deflections_Info.Columns[idx].ColumnType = columnType[idx];
                                Table_Deflections_Info.Columns[idx].ColumnVisible = columnVisibility[idx];
                                Table_Deflections_Info.Columns[idx].NumberOfDecimals = decimals[idx];
                        }
                }

                /// <summary>
                /// Adds columns one by one and configures each returned MColumn, so there is no
                /// fixed cap on the column count. After the four identification columns it adds one
                /// column per pair of H-type load condition and fatigue load case, with conditions
                /// in the outer loop.
                /// </summary>
                private void defineDeflectionsTableCSR_H(MTableInfo Table_Deflections_Info)
                {
                        MColumn c = Table_Deflections_Info.AddColumn("PanelID", typeof(System.String));
                        c.ColumnType = MEnumColumnType.ST;
                        c.ColumnVisible = EnumColumnVisible.Hidden;
                        c.NumberOfDecimals = 0;

                        MColumn c1 = Table_Deflections_Info.AddColumn("StiffenerID", typeof(System.String));
                        c1.ColumnType = MEnumColumnType.ST;
                        c1.ColumnVisible = EnumColumnVisible.Hidden;
                        c1.NumberOfDecimals = 0;

                        MColumn c2 = Table_Deflections_Info.AddColumn("Panel", typeof(System.String));
                        c2.ColumnType = MEnumColumnType.ST;
                        c2.ColumnVisible = EnumColumnVisible.ShowOn;
                        c2.NumberOfDecimals = 0;

                        MColumn c3 = Table_Deflections_Info.AddColumn("Stiffener", typeof(System.String));
                        c3.ColumnType = MEnumColumnType.ST;
                        c3.ColumnVisible = EnumColumnVisible.ShowOn;
                        c3.NumberOfDecimals = 0;

                        // Example: conditions A and B with load cases whose DisplayString values
                        // are P and Q give "A P", "A Q", "B P", "B Q", for 8 columns in total.
                        foreach (string loadConditionType in RelDeflUtil.LoadConditionTypes(_csc.Ship, LoadConditionTypeEnum.H))
                        { 
                                foreach (HSRLoadCaseEntry loadCaseType in HSRLoadCase.DataSourceFatigue)
                                {
                                        MColumn c4 = Table_Deflections_Info.AddColumn(loadConditionType + " " + loadCaseType.DisplayString, typeof(System.Double));
                                        c4.ColumnType = MEnumColumnType.RS;
                                        c4.ColumnVisible = EnumColumnVisible.ShowOn;
                                        c4.NumberOfDecimals = 2;
                                }
                        }
                }
                
                /// <summary>
                /// Same structure as the CSR_H layout, except that the load conditions are
                /// requested with LoadConditionTypeEnum.R; Execute uses it for ships where
                /// IsGALRETO is true.
                /// </summary>
                private void defineDeflectionsTableRV5(MTableInfo Table_Deflections_Info)
                {
                        MColumn c = Table_Deflections_Info.AddColumn("PanelID", typeof(System.String));
                        c.ColumnType = MEnumColumnType.ST;
                        c.ColumnVisible = EnumColumnVisible.Hidden;
                        c.NumberOfDecimals = 0;

                        MColumn c1 = Table_Deflections_Info.AddColumn("StiffenerID", typeof(System.String));
                        c1.ColumnType = MEnumColumnType.ST;
                        c1.ColumnVisible = EnumColumnVisible.Hidden;
                        c1.NumberOfDecimals = 0;

                        MColumn c2 = Table_Deflections_Info.AddColumn("Panel", typeof(System.String));
                        c2.ColumnType = MEnumColumnType.ST;
                        c2.ColumnVisible = EnumColumnVisible.ShowOn;
                        c2.NumberOfDecimals = 0;

                        MColumn c3 = Table_Deflections_Info.AddColumn("Stiffener", typeof(System.String));
                        c3.ColumnType = MEnumColumnType.ST;
                        c3.ColumnVisible = EnumColumnVisible.ShowOn;
                        c3.NumberOfDecimals = 0;
                       
                        // Column names are the condition, a space and the load case display
                        // string, with the same fatigue load case set as CSR_H.
                        foreach (string loadConditionType in RelDeflUtil.LoadConditionTypes(_csc.Ship, LoadConditionTypeEnum.R))
                        { 
                                foreach (HSRLoadCaseEntry loadCaseType in HSRLoadCase.DataSourceFatigue)
                                {
                                        MColumn c4 = Table_Deflections_Info.AddColumn(loadConditionType + " " + loadCaseType.DisplayString, typeof(System.Double));
                                        c4.ColumnType = MEnumColumnType.RS;
                                        c4.ColumnVisible = EnumColumnVisible.ShowOn;
                                        c4.NumberOfDecimals = 2;
                                }
                        }
                }

                /// <summary>
                /// The true argument makes any call to this method a compile-time error; the
                /// attribute names RelDeflUtil.LoadConditionTypes_Fatigue in its place.
                /// </summary>
                [Obsolete("Use common RelDeflUtil.LoadConditionTypes_Fatigue", true)]
                private List<string> loadConditionList()
                {
                        List<string> loadConditionList = new List<string>();

                        // CSR bulk gets a fixed list of four group names; the other branches read
                        // names from the load condition table, and a rule set matching no branch
                        // yields an empty list.
                        if (_csc.Ship.ShipData.IsCSRBulk())
                        {
                                loadConditionList.Add("Homogen");
                                loadConditionList.Add("Alternate");
                                loadConditionList.Add("Ballast");
                                loadConditionList.Add("Heavy Ballast");
                        }
                        else if (_csc.Ship.ShipData.Is1A1())
                        {
                                // Select filters on mType against the enum's integer value written
                                // as a quoted literal; each matching row is cast to the typed load
                                // condition row so mName can be read.
                                foreach (DataRow drow in _csc.Ship.CompAndLoads.DataSet.CLoadConditionTable.Select("mType = '" + (int)LoadConditionTypeEnum.Fatigue_Design + "'"))
                                {
                                        CsisModel.CompAndLoadsDS.CLoadCondition loadCondition = (CsisModel.CompAndLoadsDS.CLoadCondition)drow;

                                        loadConditionList.Add(loadCondition.mName);
                                }
                        }
                        else if (_csc.Ship.ShipData.IsCSR_H() || _csc.Ship.ShipData.IsGALRETO())
                        {
                                // CSR_H and GALRETO ships share the H-type filter here.
                                foreach (DataRow drow in _csc.Ship.CompAndLoads.DataSet.CLoadConditionTable.Select("mType = '" + (int)LoadConditionTypeEnum.H + "'"))
                                {
                                        CsisModel.CompAndLoadsDS.CLoadCondition loadCondition = (CsisModel.CompAndLoadsDS.CLoadCondition)drow;

                                        loadConditionList.Add(loadCondition.mName);
                                }
                        }

                        return loadConditionList;
                }

                /// <summary>
                /// Adds one row per stiffener, walking panels in order and each panel's stiffeners
                /// in order, so a panel without stiffeners adds nothing; e.g. panels holding 3 and
                /// 0 stiffeners yield 3 rows. Result columns get no cells from this method.
                /// </summary>
                private static void addStiffenerRowsToTable(MCrossSection cs, MTable table)
                {
                        foreach (MPanel panel in cs.Panels)
                        {
                                foreach (MStiffener stiff in panel.Stiffeners)
                                {
                                        MRow row = table.AddNewRow();
                                        // Cell order follows the first four columns of every
                                        // layout built here: PanelID, StiffenerID, Panel,
                                        // Stiffener.
                                        row.AddCell(panel.ScriptId);
                                        row.AddCell(stiff.ScriptId);
                                        row.AddCell(panel.Name);
                                        row.AddCell(stiff.Name);
                                }
                        }
                }

                /// <summary>
                /// Looks for the first CrossSectionPosition row whose ScriptID equals the FEA
                /// result position ID and points its relDispScantling at the copy's ID; if no row
                /// matches, the data set is left unchanged.
                /// </summary>
                void updateDSWithNewCrossSectionScriptID(string feaResultPosScriptID, string crossSectionScripID)
                {
                        // The foreach casts each row to the typed CrossSectionPositionRow so its
                        // named columns can be read.
                        foreach (AnalysisModelDS.CrossSectionPositionRow row in _csc.FEAResultDS.CrossSectionPosition.Rows)
                        {
                                if (row.ScriptID == feaResultPosScriptID)
                                {
                                        // The value is written only when the column is null or
                                        // holds a different ID, so an equal value is never
                                        // reassigned.
                                        if (row.IsrelDispScantlingNull() || row.relDispScantling != crossSectionScripID)
                                        {
                                                row.relDispScantling = crossSectionScripID;
                                        }
                                        // Stops at the first matching row, so later rows with the
                                        // same ScriptID are not updated.
                                        break;
                                }
                        }
                }
        }
}
