/*
 * Writes the hull ultimate-strength results for one cross-section position into an HDF5 result
 * file through ResultDataBaseHandler. Three writers each build an MTableInfo column schema and a
 * single MTable row keyed by the x position. They store the schema under HDF5Group plus
 * "/MetaDataTables/" and the row as a table under HDF5Group. Four further writers only build and
 * store schemas, named S3MetaData, U3MetaData, CurvedMetaData and CN301MetaData, and no rows for
 * them are built here. No state is shared: every method creates its own schema and table from its
 * arguments alone. Within each method the cells of a row are matched to columns by position, so
 * the order of AddColumn calls and AddCell calls has to stay identical.
 */
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.CrossSection;
using System;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent
{
    /// <summary>
    /// Declares no fields, so every call works only from its arguments. WriteResults2HDF5 is the
    /// one non-private member, and all the others are private helpers that it calls in a fixed
    /// sequence. The helpers that build schemas only are static, because they read nothing but the
    /// file name and the group.
    /// </summary>
    public class HULSCalcHDF5
    {
        #region hews

        /// <summary>
        /// Output result to HDF5 file
        /// </summary>
        internal void WriteResults2HDF5(
            double XPos,
            HgCrossSectionalSelectedData data,
            HULSInput InputMomentHog, 
            HULSInput InputMomentSag, 
            HULSInput InputShear,
            HULSresults HULSResults,
            string HDF5fileName, 
            string HDF5Group)
        {
            // Writes the three result tables first and the four schema-only tables after them. All
            // seven calls receive the same file name and group. Nothing here catches exceptions,
            // so if one writer throws, the remaining calls are skipped and nothing already written
            // is undone by this method.
            WriteEffectiveCrossSectionalDataToHDF5(XPos, HULSResults, HDF5fileName, HDF5Group);
            // Only this writer uses the three HULSInput objects. The parameter list takes the hog
            // input before the sag input, but the table written here puts the sag block first, so
            // the two arguments must stay matched by name and not by position.
            WriteHULSResultsToHDF5(XPos, InputMomentHog, InputMomentSag, InputShear, HULSResults, HDF5fileName, HDF5Group);
            // The selected cross-section data is used only here, where the parameter is named Net,
            // to fill the general section properties.
            WriteGeneralCrossSectionalDataToHDF5(XPos, data, HULSResults, HDF5fileName, HDF5Group);
            // The four schema writers ignore XPos and the results entirely. Each call of
            // WriteResults2HDF5 therefore writes the same four schemas again, under the same
            // names, whatever position is being reported.
            WriteS3MetaData(HDF5fileName, HDF5Group);
            // Same pattern as the S3 schema, with the U3 column layout and table name
            // "U3MetaData".
            WriteU3MetaData(HDF5fileName, HDF5Group);
            // Writes the schema named "CurvedMetaData", which uses short column names and has a
            // much smaller result section.
            WriteCurvedMetaData(HDF5fileName, HDF5Group);
            // Writes the schema named "CN301MetaData", the smallest of the four schema-only
            // tables.
            WriteCN301MetaData(HDF5fileName, HDF5Group);
        }

        #endregion //hews

        #region hdf5probably

        /// <summary>
        /// Builds the column description for the table stored as "S3MetaData" and writes only that
        /// description; no rows are added. The columns run in this order: identifiers and frame
        /// number, panel end coordinates, panel and stiffener geometry, material values, load
        /// inputs, the UC and BS result blocks, eight requirement triples, and finally the error
        /// and warning codes. That makes 73 columns, so colNo ends at 72.
        /// </summary>
        private static void WriteS3MetaData(string HDF5fileName, string HDF5Group)
        {
            // colNo starts at -1 so that the pre-increment after the first AddColumn gives index
            // 0. The rule throughout is that every AddColumn is followed by exactly one ++colNo
            // before any property is set. If an increment is dropped, every later setting is
            // applied to the previous column.
            int colNo = -1;
            MTableInfo info = new MTableInfo();
            // RowID is typed as an Index column and hidden with ShowOff. ID is also an Index
            // column, but its visibility is left unset, so it keeps whatever default MTableInfo
            // gives a new column.
            info.AddColumn("RowID", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Index;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("ID", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Index;
            // FrameNo is marked as the X axis. All four schema writers give FrameNo this AxisX
            // type, with zero decimals.
            info.AddColumn("FrameNo", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.AxisX;
            // The start and end y/z coordinates of the panel are stored with one decimal each.
            // This four-column block appears in the same order in all four schemas.
            info.AddColumn("yStart", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("zStart", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("yEnd", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("zEnd", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("PanelID", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            // The panel and stiffener description columns follow. They use zero decimals for
            // counts, type codes and boundary codes, and one decimal for lengths and thicknesses.
            info.AddColumn("PanelOrientation", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("PanelLength", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("StiffenerSpacing", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("PlateThickness", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("NoPrimaryStiffeners", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("StiffenerType", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("StiffenerBoundary", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            // The primary stiffener section dimensions (height, web thickness, flange width,
            // flange thickness) are shown with zero decimals. The matching secondary stiffener
            // dimensions further down are shown with one decimal.
            info.AddColumn("StiffenerHeight", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("WebThickness", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("FlangeWidth", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("FlangeThickness", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            // TiltAngle is the one geometry column here with two decimals.
            info.AddColumn("TiltAngle", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 2;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("NoSecondaryStiffeners", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("SecondaryStiffenerType", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("SecondaryStiffenerBoundary", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("SecondaryStiffenerHeight", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("SecondaryStiffenerWebThickness", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("SecondaryStiffenerFlangeWidth", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("SecondaryStiffenerFlangeThickness", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            // The material block is EModulus, PoissonsRatio and the yield stresses for plate and
            // stiffener. PoissonsRatio gets two decimals, so a ratio such as 0.3 displays as 0.30.
            info.AddColumn("EModulus", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("PoissonsRatio", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 2;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("YieldStressPlate", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("YieldStressStiffener", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            // The six load input columns, Sigma1 through InPlaneSupport, are each marked ShowOff.
            // The stored values stay in the table, but the display flag is off.
            info.AddColumn("Sigma1", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("Sigma21", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("Sigma22", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("Tau12", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("Pressure", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("InPlaneSupport", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            // The UC result block is five user columns. The four stress columns have their
            // visibility unset, and the usage factor column is hidden and shown with three
            // decimals, so 0.8734 displays as 0.873.
            info.AddColumn("UCSigma1", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.AddColumn("UCSigma21", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.AddColumn("UCSigma22", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.AddColumn("UCTau12", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.AddColumn("UCUsageFactor", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 3;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            // The BS block mirrors the UC block column for column. Here the four stress columns
            // are set ShowOn explicitly, and the usage factor is again hidden with three decimals.
            info.AddColumn("BSSigma1", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("BSSigma21", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("BSSigma22", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("BSTau12", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("BSUsageFactor", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 3;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;

            // From here on each column sets only ColumnType and visibility, leaving
            // NumberOfDecimals at the MTableInfo default. The columns come in triples: an int
            // ReqOK flag, then the required value, then the actual value. There are eight triples:
            // plate slenderness, plate aspect ratio, web slenderness, flange slenderness,
            // web-flange ratio, secondary stiffener aspect ratio, secondary web slenderness and
            // secondary flange slenderness. Any code that writes S3 rows must supply the values in
            // this same order.
            info.AddColumn("PlateSlendernessReqOK",typeof(int));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("PlateSlendernessReq", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("PlateSlendernessActual", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("PlateAspectRatioReqOK", typeof(int));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("PlateAspectRatioReq", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("PlateAspectRatioActual", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("WebSlendernessReqOK", typeof(int));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("WebSlendernessReq", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("WebSlendernessActual", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("FlangeSlendernessReqOK", typeof(int));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("FlangeSlendernessReq", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("FlangeSlendernessActual", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("WebFlangeRatioReqOK", typeof(int));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("WebFlangeRatioReq", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("WebFlangeRatioActual", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("SecStiffAspectRatioReqOK", typeof(int));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("SecStiffAspectRatioReq", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            // This column is named SecStiffAspectActual, without "Ratio", unlike the Req and ReqOK
            // columns of the same triple. Whatever reads the column names must use it exactly as
            // written here.
            info.AddColumn("SecStiffAspectActual", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("SecWebSlendernessReqOK", typeof(int));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("SecWebSlendernessReq", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("SecWebSlendernessActual", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("SecFlangeSlendernessReqOK", typeof(int));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("SecFlangeSlendernessReq", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("SecFlangeSlendernessActual", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            // ErrorCode and WarningCode take default(EnumColumnVisible), the zero value of that
            // enum. Which named member that zero value is depends on the enum's declaration.
            info.AddColumn("ErrorCode", typeof(int));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = default(EnumColumnVisible);
            info.AddColumn("WarningCode", typeof(int));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = default(EnumColumnVisible);
            // The schema is stored under the group path with "/MetaDataTables" appended. For a
            // group of "Run/Pos1", for example, the path becomes "Run/Pos1/MetaDataTables" and the
            // table name is "S3MetaData".
            ResultDataBaseHandler.WriteMetaDataToHDF5(HDF5fileName, HDF5Group + "/MetaDataTables", "S3MetaData", info);
        }

        /// <summary>
        /// Builds and writes the schema stored as "U3MetaData". Compared with S3 it has no
        /// stiffener columns: it carries plate length, width and thickness, five stress inputs and
        /// four rotational support values. Its result section has the UC and BS blocks, only two
        /// requirement triples, and the error and warning codes in different places.
        /// </summary>
        private static void WriteU3MetaData(string HDF5fileName, string HDF5Group)
        {
            // Uses the same -1 start and one-increment-per-column rule as the S3 schema. Every
            // property line below applies to the column added just before it.
            int colNo = -1;
            MTableInfo info = new MTableInfo();
            // RowID here is given the Double column type and hidden. The ID column that follows is
            // the Index column.
            info.AddColumn("RowID", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("ID", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Index;
            info.AddColumn("FrameNo", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.AxisX;
            info.AddColumn("yStart", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("zStart", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("yEnd", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("zEnd", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("PanelID", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("PlateLength", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("PlateWidth", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("PlateThickness", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("EModulus", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("PoissonsRatio", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 2;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("YieldStressPlate", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            // There are five stress input columns (Sigma11, Sigma12, Sigma21, Sigma22, Tau12),
            // followed by Pressure. All of them are hidden with ShowOff.
            info.AddColumn("Sigma11", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("Sigma12", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("Sigma21", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("Sigma22", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("Tau12", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("Pressure", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            // InPlaneSupport and the four rotational support values (left, right, upper, lower)
            // are shown with ShowOn and one decimal. In the S3 schema, by contrast, InPlaneSupport
            // is hidden.
            info.AddColumn("InPlaneSupport", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("RotationalSupportLeftValue", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("RotationalSupportRightValue", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("RotationalSupportUpperValue", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("RotationalSupportLowerValue", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            // The UC block lists UCSigma12 before UCSigma11. The BS block lists BSSigma11 first.
            // Since rows are matched by position, each block's own order is the one that row data
            // must follow.
            info.AddColumn("UCSigma12", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.AddColumn("UCSigma11", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.AddColumn("UCSigma21", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.AddColumn("UCSigma22", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.AddColumn("UCTau12", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.AddColumn("UCUsageFactor", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 3;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("BSSigma11", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("BSSigma12", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("BSSigma21", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("BSSigma22", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("BSTau12", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            // The BS usage factor column is hidden, with three decimals, like its UC counterpart
            // above.
            info.AddColumn("BSUsageFactor", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 3;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;

            // ErrorCode comes before the requirement triples here, while WarningCode is the last
            // column. In the S3 schema both codes come last, so the two layouts cannot share
            // row-building code unchanged.
            info.AddColumn("ErrorCode", typeof(int));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = default(EnumColumnVisible);
            // Two ReqOK/Req/Actual triples follow, one for slenderness and one for aspect ratio.
            // Like the triples in S3, they set only type and visibility.
            info.AddColumn("SlendernessReqOK", typeof(int));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("SlendernessReq", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("SlendernessActual", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("AspectRatioReqOK", typeof(int));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("AspectRatioReq", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("AspectRatioActual", typeof(double));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOn;
            info.AddColumn("WarningCode", typeof(int));
            info.Columns[++colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = default(EnumColumnVisible);
            // Stored next to the S3 schema in the same MetaDataTables group, under the name
            // "U3MetaData".
            ResultDataBaseHandler.WriteMetaDataToHDF5(HDF5fileName, HDF5Group + "/MetaDataTables", "U3MetaData", info);
        }

        /// <summary>
        /// Builds and writes the schema stored as "CurvedMetaData". The geometry and material
        /// columns use the short names given below. There are only two stress inputs, Sigma11 and
        /// Tau12, and only a UC result block: there is no BS block, no requirement triples and no
        /// error or warning code columns.
        /// </summary>
        private static void WriteCurvedMetaData(string HDF5fileName, string HDF5Group)
        {
            // Uses the same counter rule as the other schema writers: one ++colNo after each
            // AddColumn, starting from -1.
            int colNo = -1;
            MTableInfo info = new MTableInfo();
            // RowID is set to two decimals and the Double type, and hidden. ID is given the Double
            // type, not Index.
            info.AddColumn("RowID", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 2;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("ID", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("FrameNo", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.AxisX;
            info.AddColumn("yStart", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("zStart", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("yEnd", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("zEnd", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("PanelID", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            // The columns from L through fys set only decimals and type, so their visibility stays
            // at the default. Every one of them has one decimal except hw, which has two.
            info.AddColumn("L", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("s", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("t", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("tw", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("hw", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 2;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("bf", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("tf", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("r", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("stiffenerType", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("loadCase", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("bucklingMode", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("E", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("ny", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("fy", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("fys", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            // Sigma11 and Tau12 are the only load inputs in this schema, and both are hidden.
            info.AddColumn("Sigma11", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("Tau12", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            // UC_Sigma11 and UC_Tau12 spell their prefix with an underscore, unlike the UCSigma
            // names in the S3 and U3 schemas. Readers that look up columns by name must use the
            // exact form given here.
            info.AddColumn("UC_Sigma11", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.AddColumn("UC_Tau12", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            // The usage factor column here is hidden and set to one decimal.
            info.AddColumn("UCUsageFactor", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            // Stored as "CurvedMetaData" under the same MetaDataTables path as the other schemas.
            ResultDataBaseHandler.WriteMetaDataToHDF5(HDF5fileName, HDF5Group + "/MetaDataTables", "CurvedMetaData", info);

        }

        /// <summary>
        /// Builds and writes the schema stored as "CN301MetaData". After the shared identifier,
        /// frame and coordinate columns come dimensions under short names (L1, L2, t, Lc, Wc), then
        /// two int code columns, three material columns, a single stress input Sigma11 and a single
        /// result column UC_Sigma11.
        /// </summary>
        private static void WriteCN301MetaData(string HDF5fileName, string HDF5Group)
        {
            // Follows the same counting rule: colNo is advanced once per added column, starting
            // from -1.
            int colNo = -1;
            MTableInfo info = new MTableInfo();
            info.AddColumn("RowID", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 2;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("ID", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double; 
            info.AddColumn("FrameNo", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.AxisX;
            info.AddColumn("yStart", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("zStart", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("yEnd", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("zEnd", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("PanelID", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 0;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("L1", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("L2", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("t", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("Lc", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("Wc", typeof(double));
            // Wc is the only dimension in this schema with two decimals; the others have one.
            info.Columns[++colNo].NumberOfDecimals = 2;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;            
            info.AddColumn("loadCase", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("plateType", typeof(int));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("E", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("ny", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.AddColumn("fy", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            // Sigma11 is hidden. The final column, UC_Sigma11, is a user column with its
            // visibility left unset.
            info.AddColumn("Sigma11", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.Double;
            info.Columns[colNo].ColumnVisible = EnumColumnVisible.ShowOff;
            info.AddColumn("UC_Sigma11", typeof(double));
            info.Columns[++colNo].NumberOfDecimals = 1;
            info.Columns[colNo].ColumnType = MEnumColumnType.UserColumn;
            // This is the last of the four schema-only writes made by WriteResults2HDF5.
            ResultDataBaseHandler.WriteMetaDataToHDF5(HDF5fileName, HDF5Group + "/MetaDataTables", "CN301MetaData", info);

        }

        /// <summary>
        /// Builds a one-row table of effective section properties for the sag and hog cases, writes
        /// its schema as "EffectiveCrossSectionMetaData", and writes the row as the table
        /// "EffectiveCrossSection". The layout is FrameNo, eight sag columns, eight hog columns and
        /// one shear column, 18 in total, and the row supplies exactly 18 cells in that order.
        /// </summary>
        private void WriteEffectiveCrossSectionalDataToHDF5(double xPosition, HULSresults HULSresults, string HDF5fileName, string HDF5Group)
        {
            MTableInfo info = new MTableInfo();
            // Same counter pattern under the name i. Here only NumberOfDecimals is set, so
            // ColumnType and visibility stay at their defaults for every column, FrameNo included.
            int i = -1;
            info.AddColumn("FrameNo", typeof(double));
            info.Columns[++i].NumberOfDecimals = 2;
            info.AddColumn("Effective area, sag", typeof(double));
            info.Columns[++i].NumberOfDecimals = 0;
            info.AddColumn("Effective deck area, sag", typeof(double));
            info.Columns[++i].NumberOfDecimals = 0;
            // The I_eff columns get three decimals to go with the division by 10^8 when the row is
            // filled. The Z columns get three decimals to go with the division by 10^6.
            info.AddColumn("I_effSag", typeof(double));
            info.Columns[++i].NumberOfDecimals = 3;
            info.AddColumn("Zb_effSag", typeof(double));
            info.Columns[++i].NumberOfDecimals = 3;
            info.AddColumn("Zd_effSag", typeof(double));
            info.Columns[++i].NumberOfDecimals = 3;
            info.AddColumn("Zib_effSag", typeof(double));
            info.Columns[++i].NumberOfDecimals = 3;
            info.AddColumn("zn, Sag", typeof(double));
            info.Columns[++i].NumberOfDecimals = 0;
            info.AddColumn("Redundancy, sag", typeof(double));
            info.Columns[++i].NumberOfDecimals = 2;
            info.AddColumn("Effective area, hog", typeof(double));
            info.Columns[++i].NumberOfDecimals = 0;
            info.AddColumn("Effective deck area, hog", typeof(double));
            info.Columns[++i].NumberOfDecimals = 0;
            info.AddColumn("I_effHog", typeof(double));
            info.Columns[++i].NumberOfDecimals = 3;
            info.AddColumn("Zb_effHog", typeof(double));
            info.Columns[++i].NumberOfDecimals = 3;
            info.AddColumn("Zd_effHog", typeof(double));
            info.Columns[++i].NumberOfDecimals = 3;
            info.AddColumn("Zib_effHog", typeof(double));
            info.Columns[++i].NumberOfDecimals = 3;
            info.AddColumn("zn, Hog", typeof(double));
            info.Columns[++i].NumberOfDecimals = 0;
            info.AddColumn("Redundancy, hog", typeof(double));
            info.Columns[++i].NumberOfDecimals = 2;
            info.AddColumn("Effective shear area", typeof(double));
            info.Columns[++i].NumberOfDecimals = 0;

            // The table reuses the same info object, so the schema written as metadata below is
            // exactly the one that describes this table.
            MTable table = new MTable();
            table.TableInfo = info;
            // AddCell appends values in sequence. A missing or extra cell would shift every later
            // value into the wrong column, which is why the cells below follow the column list one
            // for one.
            MRow row = table.AddNewRow();
            row.AddCell(xPosition);
            row.AddCell(HULSresults.AreaEffSagPuls);
            row.AddCell(HULSresults.AreaDeckEffSagPuls);
            // The raw moment of inertia is scaled down by 10^8 before it is stored. For example,
            // 3.2e10 is written as 320 and displayed as 320.000.
            row.AddCell(HULSresults.IEffSagPuls / Math.Pow(10, 8));
            // The three Z values are each scaled down by 10^6. For example, a ZbEffSagPuls of
            // 4.5e9 is written as 4500.
            row.AddCell(HULSresults.ZbEffSagPuls / Math.Pow(10, 6));
            row.AddCell(HULSresults.ZdEffSagPuls / Math.Pow(10, 6));
            row.AddCell(HULSresults.ZibEffSagPuls / Math.Pow(10, 6));
            // The neutral axis height zn is written unscaled, with zero decimals.
            row.AddCell(HULSresults.znEffSagPuls);
            // The "Redundancy, sag" cell is filled with 0.0 rather than with a value taken from
            // HULSresults.
            row.AddCell(0.0);
            row.AddCell(HULSresults.AreaEffHogPuls);
            row.AddCell(HULSresults.AreaBottEffHogPuls);
            row.AddCell(HULSresults.IEffHogPuls / Math.Pow(10, 8));
            row.AddCell(HULSresults.ZbEffHogPuls / Math.Pow(10, 6));
            row.AddCell(HULSresults.ZdEffHogPuls / Math.Pow(10, 6));
            row.AddCell(HULSresults.ZibEffHogPuls / Math.Pow(10, 6));
            row.AddCell(HULSresults.znEffHogPuls);
            // These two cells fill "Redundancy, hog" and "Effective shear area" with 0.0, which
            // brings the row to 18 cells.
            row.AddCell(0.0);
            row.AddCell(0.0);
            // The schema is written before the table. The metadata path here ends with a trailing
            // slash, "/MetaDataTables/", while the schema-only writers use "/MetaDataTables"
            // without it.
            ResultDataBaseHandler.WriteMetaDataToHDF5(HDF5fileName, HDF5Group + "/MetaDataTables/", "EffectiveCrossSectionMetaData", info);
            // The table itself goes directly under HDF5Group, with 0 and xPosition as the last two
            // arguments. The other two table writers in this class pass the same pair.
            ResultDataBaseHandler.WriteMTableToHDF5(HDF5fileName, HDF5Group, "EffectiveCrossSection", table, 0, xPosition);
        }

        /// <summary>
        /// Builds a one-row table in three blocks of nine columns each, for sag moment, hog moment
        /// and shear force. Each block holds the still-water load, the wave load, the capacity from
        /// HULSresults, three gamma factors from the input, the usage factor as a percentage, an
        /// int RuleOK flag and a status string. With FrameNo in front, that makes 28 columns.
        /// </summary>
        private void WriteHULSResultsToHDF5(
            double xPosition, 
            HULSInput InputMomentHog, 
            HULSInput InputMomentSag, 
            HULSInput InputShear, 
            HULSresults HULSresults, 
            string HDF5fileName,
            string HDF5Group)
        {
            MTable table = new MTable();
            table.TableInfo = new MTableInfo();
            // i tracks the index of the newest column. Every property assignment below depends on
            // it matching the number of columns added so far, minus one.
            int i = -1;
            table.TableInfo.AddColumn("FrameNo", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            // FrameNo is marked as the X axis by setting the _columnType member directly. The
            // other columns in this table leave their type at the default.
            table.TableInfo.Columns[i]._columnType = MEnumColumnType.AxisX;

            // HULS sag
            table.TableInfo.AddColumn("Ms_sag, [kNm]", typeof(double));
            // In the sag block the three gamma columns and eta_Rule^sag are hidden, as are the
            // RuleOK and Status columns.
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Mw_sag, [kNm]", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Mu_sag, [kNm]", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Gamma_s^M_sag", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            table.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.ShowOff;
            table.TableInfo.AddColumn("Gamma_w^M_sag", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            table.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.ShowOff;
            table.TableInfo.AddColumn("Gamma_m^M_sag", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            table.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.ShowOff;
            table.TableInfo.AddColumn("eta_Rule^sag", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            table.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.ShowOff;
            table.TableInfo.AddColumn("RuleOK_sag", typeof(int));
            table.TableInfo.Columns[++i].ColumnVisible = EnumColumnVisible.ShowOff;
            table.TableInfo.AddColumn("Status_sag", typeof(string));
            table.TableInfo.Columns[++i].ColumnVisible = EnumColumnVisible.ShowOff;

            // HULS hog
            table.TableInfo.AddColumn("Ms_hog, [kNm]", typeof(double));
            // The hog block differs from the sag block in its display flags: its gamma columns are
            // ShowOn, eta_Rule^hog has no visibility set, RuleOK is hidden, and Status has no
            // properties set at all.
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Mw_hog, [kNm]", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Mu_hog, [kNm]", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Gamma_s^M_hog", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            table.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.ShowOn;
            table.TableInfo.AddColumn("Gamma_w^M_hog", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            table.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.ShowOn;
            table.TableInfo.AddColumn("Gamma_m^M_hog", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            table.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.ShowOn;
            table.TableInfo.AddColumn("eta_Rule^hog", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            table.TableInfo.AddColumn("RuleOK_hog", typeof(int));
            table.TableInfo.Columns[++i].ColumnVisible = EnumColumnVisible.ShowOff;
            // No property is set on Status_hog, but i is still advanced so that it counts this
            // column. Without that increment, every setting in the shear block would land one
            // column too early, starting with the Qs decimals being applied to Status_hog.
            table.TableInfo.AddColumn("Status_hog", typeof(string)); i++;

            // HULS shear
            table.TableInfo.AddColumn("Qs, [kN]", typeof(double));
            // The shear block has the same shape and the same display flags as the sag block, with
            // forces in place of moments.
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Qw, [kN]", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Qu, [kN]", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Gamma_s^Q", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            table.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.ShowOff;
            table.TableInfo.AddColumn("Gamma_w^Q", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            table.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.ShowOff;
            table.TableInfo.AddColumn("Gamma_m^Q", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            table.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.ShowOff;
            table.TableInfo.AddColumn("eta_Rule^shear", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            table.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.ShowOff;
            table.TableInfo.AddColumn("RuleOK_shear", typeof(int));
            table.TableInfo.Columns[++i].ColumnVisible = EnumColumnVisible.ShowOff;
            table.TableInfo.AddColumn("Status_shear", typeof(string));
            table.TableInfo.Columns[++i].ColumnVisible = EnumColumnVisible.ShowOff;

            // HULS sag
            MRow row = table.AddNewRow();
            // The row is filled in column order: FrameNo first, then the sag block taken from
            // InputMomentSag and the sag capacity MuSagPuls.
            row.AddCell(xPosition);
            row.AddCell(InputMomentSag.Load_SW);
            row.AddCell(InputMomentSag.Load_wave);
            row.AddCell(HULSresults.MuSagPuls);
            row.AddCell(InputMomentSag.Gamma_SW);
            row.AddCell(InputMomentSag.Gamma_wave);
            row.AddCell(InputMomentSag.Gamma_capacity);
            // The usage factor is stored as a percentage. A factor of 0.87 is written as 87.00 in
            // eta_Rule^sag.
            row.AddCell(HULSresults.UsageFactor_sag * 100);
            // A check passes only when the usage factor is above MConst.TOLERANCE and no more than
            // 1 + MConst.TOLERANCE. So 0.87 gives OK, 0.0 gives Not OK, and 1.02 gives Not OK
            // whenever the tolerance is below 0.02. The same test is repeated for hog and shear.
            if (HULSresults.UsageFactor_sag <= 1 + MConst.TOLERANCE && HULSresults.UsageFactor_sag > MConst.TOLERANCE)
            {
                // Both branches append exactly two cells, the int flag and the status text. That
                // keeps the following hog block aligned with its columns whichever branch runs.
                row.AddCell(1);
                row.AddCell("OK");
            }
            else
            {
                row.AddCell(0);
                row.AddCell("Not OK");
            }

            // HULS hog
            row.AddCell(InputMomentHog.Load_SW);
            // The hog block takes its loads and gamma factors from InputMomentHog and its capacity
            // from MuHogPuls, in the same cell order as the sag block.
            row.AddCell(InputMomentHog.Load_wave);
            row.AddCell(HULSresults.MuHogPuls);
            row.AddCell(InputMomentHog.Gamma_SW);
            row.AddCell(InputMomentHog.Gamma_wave);
            row.AddCell(InputMomentHog.Gamma_capacity);
            // This is the hog usage factor as a percentage. The condition on the next line is the
            // same tolerance window used for sag.
            row.AddCell(HULSresults.UsageFactor_hog * 100);
            if (HULSresults.UsageFactor_hog <= 1 + MConst.TOLERANCE && HULSresults.UsageFactor_hog > MConst.TOLERANCE)
            {
                row.AddCell(1);
                row.AddCell("OK");
            }
            else
            {
                row.AddCell(0);
                row.AddCell("Not OK");
            }

            // HULS shear
            row.AddCell(InputShear.Load_SW);
            // The shear block takes its loads and factors from InputShear and its capacity from
            // HULSresults.Qu.
            row.AddCell(InputShear.Load_wave);
            row.AddCell(HULSresults.Qu);
            row.AddCell(InputShear.Gamma_SW);
            row.AddCell(InputShear.Gamma_wave);
            row.AddCell(InputShear.Gamma_capacity);
            row.AddCell(HULSresults.UsageFactor_shear * 100);
            // The same pass window applies to shear, and this if/else adds the last two of the
            // row's 28 cells.
            if (HULSresults.UsageFactor_shear <= 1 + MConst.TOLERANCE && HULSresults.UsageFactor_shear > MConst.TOLERANCE)
            {
                row.AddCell(1);
                row.AddCell("OK");
            }
            else
            {
                row.AddCell(0);
                row.AddCell("Not OK");
            }

            // The schema is stored as "HULSMetaData" and the row as the table "HULS". Both come
            // from the same TableInfo object, so they cannot disagree.
            ResultDataBaseHandler.WriteMetaDataToHDF5(HDF5fileName, HDF5Group + "/MetaDataTables/", "HULSMetaData", table.TableInfo);
            ResultDataBaseHandler.WriteMTableToHDF5(HDF5fileName, HDF5Group, "HULS", table, 0, xPosition);
        }

        /// <summary>
        /// Builds a one-row table of the section properties taken from the selected cross-section
        /// data. It writes the schema as "GeneralCrossSectionMetaData" and the row as the table
        /// "GeneralCrossSection". The table has 19 columns, and the row supplies 19 cells in the
        /// same order.
        /// </summary>
        private void WriteGeneralCrossSectionalDataToHDF5(double xPosition, HgCrossSectionalSelectedData Net, HULSresults HULSresults, string HDF5fileName, string HDF5Group)
        {
            MTable table = new MTable();
            table.TableInfo = new MTableInfo();
            // Only NumberOfDecimals is set for each column, with the same one-increment-per-column
            // counter used in the other writers.
            int i = -1;
            table.TableInfo.AddColumn("FrameNo", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            table.TableInfo.AddColumn("Area", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Bottom area", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Deck area", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Moment of inertia", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 3;
            table.TableInfo.AddColumn("Section modulus, bottom", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 3;
            table.TableInfo.AddColumn("Section modulus, deck at CL", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 3;
            table.TableInfo.AddColumn("z, deck at CL", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Section modulus, deck line", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 3;
            table.TableInfo.AddColumn("z, deck line", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Section modulus, mean deck height", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 3;
            table.TableInfo.AddColumn("z, mean deck height", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Neutral axis", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            // The last six columns, the two average buckling stresses and the four moments, are
            // declared here. The row fills all six with 0.0.
            table.TableInfo.AddColumn("Average buckling stress at bottom", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            table.TableInfo.AddColumn("Average buckling stress at deck", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 2;
            table.TableInfo.AddColumn("Moment at yield stress, bottom, sag", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Moment at PULS-ULS, deck, sag", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Moment at PULS-ULS, bottom, hog", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            table.TableInfo.AddColumn("Moment at yield stress, deck, hog", typeof(double));
            table.TableInfo.Columns[++i].NumberOfDecimals = 0;
            MRow row = table.AddNewRow();
            // After FrameNo and the total area, the bottom area and deck area cells are both
            // written as 0.0.
            row.AddCell(xPosition);
            row.AddCell(Net.Area);
            row.AddCell(0.0); // bottom area
            row.AddCell(0.0); // deck area
            // MomentY is scaled down by 10^8, the same factor used for I_eff in the effective
            // table, so the two inertia columns are on one scale.
            row.AddCell(Net.MomentY / Math.Pow(10, 8));
            // Each section modulus is scaled down by 10^6 and followed by the z height where it
            // applies. The heights themselves are written unscaled.
            row.AddCell(Net.SectionModulusAtBottom / Math.Pow(10, 6));
            row.AddCell(Net.SectionModulusAtDeckCL / Math.Pow(10, 6));
            row.AddCell(Net.DeckCLPoint.Z);
            row.AddCell(Net.SectionModulusAtDeckLine / Math.Pow(10, 6));
            row.AddCell(Net.zDeckLine);
            row.AddCell(Net.SectionModulusAtDeckMid / Math.Pow(10, 6));
            row.AddCell(Net.zDeckMean);
            // The "Neutral axis" column is filled from the z coordinate of the section centroid.
            row.AddCell(Net.Centroid.Z);
            // These six 0.0 cells fill the buckling stress and moment columns, bringing the row to
            // its 19 cells.
            row.AddCell(0.0);
            row.AddCell(0.0);
            row.AddCell(0.0);
            row.AddCell(0.0);
            row.AddCell(0.0);
            row.AddCell(0.0);

            // As in the other table writers, the schema goes under "/MetaDataTables/" and the row
            // table goes directly under HDF5Group.
            ResultDataBaseHandler.WriteMetaDataToHDF5(HDF5fileName, HDF5Group + "/MetaDataTables/", "GeneralCrossSectionMetaData", table.TableInfo);
            ResultDataBaseHandler.WriteMTableToHDF5(HDF5fileName, HDF5Group, "GeneralCrossSection", table, 0, xPosition);
        }

        #endregion //hdf5probably

    }
}
