/*
 * Declares the software recording protocol mapper for typed data; its only behaviour of its own is
 * reporting type code "d", and everything else comes from AbstractSoftwareRecordingProtocolMapper.
 */
using GALDALOR.BRIX.BRUM.DA;
namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for SoftwareTypedDataRecordingProtocolMapper.
	/// </summary>
	public class SoftwareTypedDataRecordingProtocolMapper : AbstractSoftwareRecordingProtocolMapper
	{
		private const string TYPE_CODE="d";

        #region TypeCode Member
        public override string TypeCode
        {
            get { return SoftwareTypedDataRecordingProtocolMapper.TYPE_CODE; }
        }
        #endregion

        public SoftwareTypedDataRecordingProtocolMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) {}
	}
}
