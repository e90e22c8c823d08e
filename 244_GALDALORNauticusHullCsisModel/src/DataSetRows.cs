using System.Linq;
namespace GALDALOR.Nauticus.Hull.CsisModel
{
    public partial class ShipDataDS
    {
        public partial class FingerprintDataTable
        {
            /// <summary>
            /// Schema version of the last save (the "Modified" row 1, else the "Created" row 0), as written by
            /// Misc.UpdateFingerprint; "0.0" for data saved before fingerprints were written.
            /// </summary>
            public string Version => Misc.FingerprintVersion(this);
        }

        public partial class CMaterialsDataTable
        {
            /// <summary>The id after the highest one in use (1 for an empty table).</summary>
            public int NextFreeId() => Count == 0 ? 1 : this.Max(r => r.mId) + 1;

            /// <summary>
            /// The yield of the material with the given id; the yield of material 1 (the basis steel) when there is
            /// no such material.
            /// </summary>
            public double GetYieldFromId(int id) => (FindBymId(id) ?? FindBymId(1))?.mYield ?? 0;
        }

        public partial class CMaterialsDataTable
        {
            /// <summary>
            /// Adds a material with its values in the order of the ship data's materials: id, name, yield, modulus of
            /// elasticity, tensile strength, density, shear modulus, material type, temper, filler, then the material
            /// factors welded and unwelded.
            /// </summary>
            public CMaterialsRow AddCMaterialsRow(int mId, string mName, double mYield, double mModulusElasticity, double mTensileStrength,
                double mDensity, double mShearModulus, int mMaterialTypeId, string mTemper, string mFiller, double mf1_welded, double mf1_unwelded)
            {
                var row = NewCMaterialsRow();
                row.mId = mId;
                row.mName = mName;
                row.mYield = mYield;
                row.mModulusElasticity = mModulusElasticity;
                row.mTensileStrength = mTensileStrength;
                row.mDensity = mDensity;
                row.mShearModulus = mShearModulus;
                row.mMaterialTypeId = mMaterialTypeId;
                if (mTemper != null) row.mTemper = mTemper;
                if (mFiller != null) row.mFiller = mFiller;
                row.mf1_welded = mf1_welded;
                row.mf1_unwelded = mf1_unwelded;
                Rows.Add(row);
                return row;
            }
        }

        public partial class CWeldingDefaultsDataTable
        {
            /// <summary>
            /// Adds the welding defaults: the gap expression, whether weld sizes are reduced, then the deposit yields for
            /// steels of yield 235, 265 to 355 and 390.
            /// </summary>
            public CWeldingDefaultsRow AddCWeldingDefaultsRow(string mTgap, bool mReducedWeldSize, int mRehWeld235, int mRehWeld265to355, int mRehWeld390)
            {
                var row = NewCWeldingDefaultsRow();
                row.mTgap = mTgap;
                row.mReducedWeldSize = mReducedWeldSize;
                row.mRehWeld235 = mRehWeld235;
                row.mRehWeld265to355 = mRehWeld265to355;
                row.mRehWeld390 = mRehWeld390;
                Rows.Add(row);
                return row;
            }
        }

        public partial class CSlotsDataTable
        {
            /// <summary>
            /// Adds a slot with its values in the order of the ship data's slots.
            /// </summary>
            public CSlotsRow AddCSlotsRow(int mIdNo, string mItem, string mProfileType, double mRTop, double mRBot, bool mPos1Conn, bool mPos2Conn,
                bool mPos1CollarPlate, bool mPos2CollarPlate, double mPos1HTop, double mPos1HBot, double mPos2HTop, double mPos2HBot, int mMat1,
                int mMat2, bool mFlange, double mPos1Offset, double mPos2Offset, double mPos1Thickness, double mPos2Thickness, double mFlangeThickness,
                int mMatFlange, double mWidthCollarPlate, double mWidthCollarPlateMinusFlange)
            {
                var row = NewCSlotsRow();
                row.mIdNo = mIdNo;
                row.mItem = mItem;
                row.mProfileType = mProfileType;
                row.mRTop = mRTop;
                row.mRBot = mRBot;
                row.mPos1Conn = mPos1Conn;
                row.mPos2Conn = mPos2Conn;
                row.mPos1CollarPlate = mPos1CollarPlate;
                row.mPos2CollarPlate = mPos2CollarPlate;
                row.mPos1HTop = mPos1HTop;
                row.mPos1HBot = mPos1HBot;
                row.mPos2HTop = mPos2HTop;
                row.mPos2HBot = mPos2HBot;
                row.mMat1 = mMat1;
                row.mMat2 = mMat2;
                row.mFlange = mFlange;
                row.mPos1Offset = mPos1Offset;
                row.mPos2Offset = mPos2Offset;
                row.mPos1Thickness = mPos1Thickness;
                row.mPos2Thickness = mPos2Thickness;
                row.mFlangeThickness = mFlangeThickness;
                row.mMatFlange = mMatFlange;
                row.mWidthCollarPlate = mWidthCollarPlate;
                row.mWidthCollarPlateMinusFlange = mWidthCollarPlateMinusFlange;
                Rows.Add(row);
                return row;
            }
        }

        public partial class CMaterialsRow
        {
            /// <summary>
            /// Materials 1 to 6 are the basis steels every ship data holds; the others are defined by the user.
            /// </summary>
            public bool IsUserDefined => mId > 6;
        }

        public partial class CSlotsDataTable
        {
            /// <summary>The slot number after the highest one in use (1 for an empty table).</summary>
            public int NextFreeId() => Count == 0 ? 1 : this.Max(r => r.mIdNo) + 1;
        }

        public partial class CSlotsRow
        {
            /// <summary>
            /// A hash of the slot's values, its number left out (and its name too if asked), so that slots alike
            /// in all else hash the same.
            /// </summary>
            public string GetUniqueHash(bool excludeName = false)
            {
                object[] array = new object[ItemArray.Length];
                ItemArray.CopyTo(array, 0);
                array[Table.Columns.IndexOf("mIdNo")] = 0;
                if (excludeName)
                {
                    array[Table.Columns.IndexOf("mItem")] = string.Empty;
                }
                using (var md5 = System.Security.Cryptography.MD5.Create())
                {
                    string serializedData = System.Text.Json.JsonSerializer.Serialize(array);
                    return System.BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(serializedData)));
                }
            }
        }

        public partial class CEndConnectionsDataTable
        {
            /// <summary>The id after the highest one in use (1 for an empty table).</summary>
            public int NextFreeId() => Count == 0 ? 1 : this.Max(r => r.mId) + 1;
        }

        public partial class CWeldingsDataTable
        {
            /// <summary>The id after the highest one in use (1 for an empty table).</summary>
            public int NextFreeId() => Count == 0 ? 1 : this.Where(r => !r.IsmIdNull()).Select(r => r.mId).DefaultIfEmpty(0).Max() + 1;
        }
    }

    public partial class CompAndLoadsDS
    {
        public partial class FingerprintDataTable
        {
            public string Version => Misc.FingerprintVersion(this);
        }

        public partial class CCompartment
        {
            /// <summary>
            /// 2D compartments are prismatic holds; every other compartment is 3D.
            /// </summary>
            public bool Is3DCompartment => !CompartmentsDSF.GetCSISCompartmentPrismaticHold(this);

            /// <summary>
            /// The compartment's geometry attribute row (one per compartment), or null when there is none.
            /// </summary>
            public CCompGeometryAttr GetCCompGeometryAttr => GetCCompGeometryAttrRows().FirstOrDefault();
        }

        public partial class CCompGeometryAttr
        {
            public MemberInfoEnum GetMemberInfo(string memberName) => MemberInfoDSF.GetMemberInfo(this, memberName);

            public void SetMemberInfo(string memberName, MemberInfoEnum info) => MemberInfoDSF.SetMemberInfo(this, memberName, info);

            /// <summary>
            /// True when the user has entered a test height.
            /// </summary>
            public bool IsmTestHeightUserInpDefined => !IsmTestHeightUserInpNull();
        }
    }

    public partial class FrameTableDS
    {
        public partial class CFrametable
        {
            public double GetPosOfFrameNo(string frameNo) => csisFrameTableDSF.GetPosOfFrameNo(this, frameNo);
        }

        public partial class CFrameSectionDataTable
        {
            /// <summary>
            /// Adds a frame section under its frame table, with the values in the order the frame table
            /// plugin gives them.
            /// </summary>
            public CFrameSection AddCFrameSection(CFrametable parentCFrametable, string mName, string mMOID, int mRuleCode,
                string mShipID, string mFrameNo, double mFrameSpacing, int mIndex, string C_OID, string rContainedIn)
            {
                return AddCFrameSection(C_OID, mMOID, mShipID, mName, mRuleCode, rContainedIn, mFrameNo, mFrameSpacing, mIndex,
                    parentCFrametable);
            }

            /// <summary>
            /// Adds a frame section with the values in column order (written here, as the generator leaves out an
            /// Add method whose name and count of arguments stand in this file).
            /// </summary>
            public CFrameSection AddCFrameSection(string C_OID, string mMOID, string mShipID, string mName, int mRuleCode,
                string rContainedIn, string mFrameNo, double mFrameSpacing, int mIndex, CFrametable parentCFrametable)
            {
                var row = NewCFrameSection();
                row.ItemArray = new object[] { C_OID, mMOID, mShipID, mName, mRuleCode, rContainedIn, mFrameNo, mFrameSpacing, mIndex,
                    parentCFrametable?[CFrametable_IdColumn.ColumnName] };
                Rows.Add(row);
                return row;
            }
        }
    }
}
