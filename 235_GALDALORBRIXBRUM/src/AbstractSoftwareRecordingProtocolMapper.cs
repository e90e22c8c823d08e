/*
 * Specialises the recording protocol mapper for software recording protocols. Their rows share the
 * protocol table but carry type code "s" and extra columns for set and get expressions, an
 * activation rule, attribute and nesting flags, serialised simple properties and a recording type
 * name. Name lookups follow the same three stages as the base mapper but accept only rows tagged
 * "s". DoLoad and Save call the base version first and then handle the extra columns, storing most
 * absent values as database nulls.
 */
using System;
using GALDALOR.BRIX.BRUM.DA;
using System.Data;

namespace GALDALOR.BRIX.BRUM
{
    public class AbstractSoftwareRecordingProtocolMapper : AbstractRecordingProtocolMapper
    {
        /// <summary>
        /// TypeCode returns this, so the inherited Save tags rows with "s" and FindInDataSet
        /// accepts only such rows.
        /// </summary>
        private const string TYPE_CODE = "s";
        public override string TypeCode
        {
	        get
	        {
                return AbstractSoftwareRecordingProtocolMapper.TYPE_CODE;
	        }
        }
        	
        public AbstractSoftwareRecordingProtocolMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base (dataSetHolder, mapperRegistry)
        {
        }        
		#region Public Find Methods
		/// <summary>
		/// Hides the base Find(Guid) rather than overriding it; callers get this version only
		/// through a reference typed as this mapper.
		/// </summary>
		public new SoftwareRecordingProtocol Find(Guid oid)
        {
			return (SoftwareRecordingProtocol) this.AbstractFind(oid);
		}

        /// <summary>
        /// Does the same scan as the base mapper but only over SoftwareRecordingProtocol instances,
        /// with an exact name match where the first hit wins.
        /// </summary>
        private SoftwareRecordingProtocol FindInNewObjects(string name)
        {
            IdentityMap newObjects = this.MapperRegistry.UnitOfWork.NewObjects;
            foreach (object obj in newObjects.Values)
            {
                if (obj is SoftwareRecordingProtocol)
                {
                    SoftwareRecordingProtocol test = (SoftwareRecordingProtocol)obj;
                    if (test.Name == name)
                    {
                        return test;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Uses the same name view as the base mapper, but only returns a row of this mapper's
        /// protocol kind, the type code its Save writes.
        /// </summary>
        private DataRowView FindInDataSet(string name)
        {
            DataView view = RecordingKnownledgeDataSetHolder.RecordingProtocolNameView;
            // FindRows returns every row with the name, so when a "p" row and an "s" row share a
            // name, both are examined and only the "s" row is returned.
            foreach (DataRowView rowView in view.FindRows(name))
            {
                if (((RecordingKnownledgeData.CRecordingProtocol)rowView.Row).mTypeCode == this.TypeCode)
                    return rowView;
            }
            return null;
                                              
        }

        /// <summary>
        /// Uses the same order as the base lookup: new objects, loaded rows, then a single Fill if
        /// the holder is not yet filled, followed by a second search.
        /// </summary>
        public new SoftwareRecordingProtocol Find(string name)
        {
            SoftwareRecordingProtocol result;

            result = FindInNewObjects(name);
            if (result != null)
                return result;

            DataRowView row = FindInDataSet(name);
            if (row != null)
                return Find((Guid)row["C_OID"]);

            if (!RecordingKnownledgeDataSetHolder.Filled)
                RecordingKnownledgeDataSetHolder.Fill();

            row = FindInDataSet(name);
            if (row != null)
                return Find((Guid)row["C_OID"]);

            return null;
        }

        #endregion
		#region Protected Methods
		public override IBusinessObject CreateBusinessObject(System.Guid oid)
		{
            // You can not create these, they are abstract
            throw new Exception("Can't create abstract type");
		}

        public override void DoLoad (IBusinessObject obj, DataRow row)
        {
            // The base load runs first, so name, extended protocol and association lists are
            // already set before these columns are read.
            base.DoLoad(obj, row);
			RecordingKnownledgeData.CRecordingProtocol recordingProtocolRow = (RecordingKnownledgeData.CRecordingProtocol)row;
			SoftwareRecordingProtocol protocol = (SoftwareRecordingProtocol)obj;
            protocol.SimplePropertiesXml = recordingProtocolRow.mSimpleProperties;
            // Each optional column is copied only when it is not null, so a null column leaves the
            // object's current value in place.
            if (!recordingProtocolRow.IsmSetExpressionNull())
                protocol.SetExpression = recordingProtocolRow.mSetExpression;
            if (!recordingProtocolRow.IsmGetExpressionNull())
                protocol.GetExpression = recordingProtocolRow.mGetExpression;
            if (!recordingProtocolRow.IsmActivationRuleNull())
                protocol.ActivationRule = recordingProtocolRow.mActivationRule;
            if (!recordingProtocolRow.IsmIsAttributeNull())
                protocol.IsAttribute = recordingProtocolRow.mIsAttribute;
            if (!recordingProtocolRow.IsmIsNestedNull()) 
                protocol.IsNested = recordingProtocolRow.mIsNested ;
            if (!recordingProtocolRow.IsmRecordingTypeNull())
                protocol.RecordDataTypeName = recordingProtocolRow.mRecordingType;
        }

        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save(obj, row);
            SoftwareRecordingProtocol protocol = (SoftwareRecordingProtocol)obj;
            RecordingKnownledgeData.CRecordingProtocol recordingProtocolRow = (RecordingKnownledgeData.CRecordingProtocol)row;
            // Null properties become database nulls, which DoLoad then skips on reload.
            if (protocol.SetExpression != null)
                recordingProtocolRow.mSetExpression = protocol.SetExpression;
            else
                recordingProtocolRow.SetmSetExpressionNull();
            if (protocol.GetExpression != null)
                recordingProtocolRow.mGetExpression = protocol.GetExpression;
            else
                recordingProtocolRow.SetmGetExpressionNull();
            if (protocol.ActivationRule != null)
                recordingProtocolRow.mActivationRule = protocol.ActivationRule;
            else
                recordingProtocolRow.SetmActivationRuleNull();
            recordingProtocolRow.mIsAttribute = protocol.IsAttribute;
            recordingProtocolRow.mIsNested = protocol.IsNested;
            // Written as is, without the null handling applied to the columns above.
            recordingProtocolRow.mSimpleProperties = protocol.SimplePropertiesXml;
            
            // Both a null and an empty name are stored as a null column, and DoLoad then leaves
            // RecordDataTypeName untouched.
            if (!string.IsNullOrEmpty(protocol.RecordDataTypeName))
                recordingProtocolRow.mRecordingType = protocol.RecordDataTypeName;
            else
                recordingProtocolRow.SetmRecordingTypeNull();
        }
        
        #endregion
	}
}
