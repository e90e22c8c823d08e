/*
 * Looks up a cross-section definition by its integer type in an XML library under the install
 * folder, then exposes the matching row, its compartment default rows and its image. Set Type to a
 * nonzero value and call LoadTypeInfo before using the other members, because they read the row
 * that LoadTypeInfo stores. Each LoadTypeInfo call rereads the whole XML file.
 */
using GALDALOR.Nauticus.Hull.Basis.IO;

namespace GALDALOR.Nauticus.Hull.Basis
{
    public class CrossSectionType
    {
        public CrossSectionType()
        {
        }

        public int Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }

        public void LoadTypeInfo()
        {
            System.Exception exception = new System.Exception("Type not set!");

            // Zero counts as "not set"; it is the default value of m_Type until Type is assigned.
            if (m_Type == 0)
            {
                throw exception;
            }

            string fileName = HullPath.InstallDir();

            fileName += @"\CSLib\CSLib.xml";

            m_CSLibDS = new CrossSectionLibDS();

            m_CSLibDS.ReadXml(fileName);

            int rowCount = m_CSLibDS.CCrossSection.Rows.Count;

            // The scan stops at the first row whose mType matches, so if a type is listed twice,
            // the earlier row in the file wins.
            for (int i = 0; i < rowCount; i++)
            {
                CrossSectionLibDS.CCrossSectionRow CSRow = (CrossSectionLibDS.CCrossSectionRow)m_CSLibDS.CCrossSection.Rows[i];

                if (CSRow.mType == m_Type)
                {
                    m_CSRow = CSRow;
                    break;
                }
            }

            // A null row here means no match was stored, so the type is rejected.
            if (m_CSRow == null)
            {
                System.Exception exc = new System.Exception("Invalid crossection type!");

                throw exc;
            }
        }

        public CrossSectionLibDS.CCrossSectionRow CCrossSectionRow
        {
            get
            {
                return m_CSRow;
            }
        }

        public int CompartmentCount
        {
            get
            {
                // If LoadTypeInfo has not stored a row, m_CSRow is null and this throws
                // NullReferenceException.
                CrossSectionLibDS.CCompDefaultDataRow[] compDefaults = m_CSRow.GetCCompDefaultDataRows();

                return compDefaults.Length;
            }
        }

        public CrossSectionLibDS.CCompDefaultDataRow GetCompartmentRow(int i)
        {
            CrossSectionLibDS.CCompDefaultDataRow[] compDefaults = m_CSRow.GetCCompDefaultDataRows();

            // Valid indexes run from zero to CompartmentCount minus one.
            return compDefaults[i];
        }

        public System.Drawing.Bitmap GetBitmap()
        {
            if (m_Type == 0)
            {
                throw new System.Exception("Type not set!");
            }

            string fileName = HullPath.InstallDir();

            // The image name comes from the loaded row and is resolved in the same CSLib folder as
            // the XML file.
            string imageName = m_CSRow.mBitmapName;

            fileName += @"\CSLib\" + imageName;

            if (!System.IO.File.Exists(fileName))
            {
                throw new System.IO.FileNotFoundException("Could not open image file", fileName);
            }

            // The caller owns the returned bitmap and should dispose it, since it keeps the image
            // file open until then.
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(fileName);

            return bitmap;
        }

        private int m_Type;

        private CrossSectionLibDS m_CSLibDS;

        private CrossSectionLibDS.CCrossSectionRow m_CSRow;
    }
}
