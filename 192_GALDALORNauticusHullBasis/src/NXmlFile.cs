using System.Data;
using System.Globalization;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.Basis
{
    /// <summary>
    /// The class NXmlFile has been desined as a specialized class for 
    /// extracting curve point coordinate from the geometry intersecion XML file
    /// that has been returned from the CmdHullGeometry* class methods. 
    /// The XML file is  created by the CmdHullR.dll Hull Geometry command lib.
    /// 
    /// Performance note: The DataSet.ReadXml()-method detects syntax error
    /// in the XML file. By extracting XML data to a DataTable type the 
    /// DataTable.Load() method may be used instead. This is faster as some of the 
    /// syntax detecting is omitted.
    /// </summary>
    internal class NXmlFile
    {
        #region Methods

        public static PolyLine3DList GetPolylineList(string xmlFile)
        {
            // ReadXml builds the tables from the file's structure. The file is expected to contain
            // a Point table with HullGeometry_Id, X, Y and Z columns.
            DataSet ds = new DataSet();
            ds.ReadXml(xmlFile);

            PolyLine3DList polylist = new PolyLine3DList();
            if (ds.Tables.Contains("Point"))
            {
                foreach (DataRow dr in ds.Tables["Point"].Rows)
                {
                    // HullGeometry_Id gives the curve index. The list grows so that this index
                    // exists, which means an id with no points leaves an empty curve in its place.
                    int id = (int)dr["HullGeometry_Id"];
                    while (id >= polylist.Count)
                    {
                        polylist.Add(new PolyLine3D());
                    }
                    // Coordinates are parsed with the invariant culture, so a comma decimal
                    // separator in the machine locale does not change the result.
                    double x = double.Parse((string)dr["X"], NumberStyles.Float, CultureInfo.InvariantCulture);
                    double y = double.Parse((string)dr["Y"], NumberStyles.Float, CultureInfo.InvariantCulture);
                    double z = double.Parse((string)dr["Z"], NumberStyles.Float, CultureInfo.InvariantCulture);
                    // X and Y are negated to turn the library's axes into this API's axes, while Z
                    // is kept. For example, the file point (10, 2, 3) is stored as (-10, -2, 3).
                    polylist[id].Add(-x, -y, z);
                }
            }

            return polylist;
        }

        #endregion
    }
}
