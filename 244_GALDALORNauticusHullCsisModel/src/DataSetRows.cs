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
