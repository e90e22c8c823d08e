/*
 * Maps measurements between CRecording rows and Measurement objects on top of the recording-role
 * base mapping. The value is stored in mRealValue. Its unit comes from the linked phenomenon type
 * or, when there is none, from the mMeasurementDataType code. Saving flags the row with
 * mIsMeasurement and writes the amount and, when the quantity has a unit, that unit's dimension as
 * text.
 */
using System;

namespace GALDALOR.BRIX.BRUM 
{
    public class MeasurementMapper: RecordingRoleMapper, IMeasurementFinder
    {
        public const string TYPE_CODE = "m";

        public MeasurementMapper(DA.RecordingDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry)
        { 
        }

        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }
        
        /// <summary>
        /// Builds a new object each call and marks it loading around DoLoad, which reads the row
        /// that FindRow returns for the oid. No core is assigned here.
        /// </summary>
        public Measurement Find(Guid oid) 
        {       
            Measurement measurement = (Measurement) CreateBusinessObject(oid);
            measurement.MarkLoading();            
            DoLoad(measurement, FindRow(oid)); 
            measurement.MarkLoaded();        
            return measurement;
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new Measurement(oid, MapperRegistry.UnitOfWork);
        }
        
        public override void DoLoad(IBusinessObject obj, System.Data.DataRow row) 
        {
            base.DoLoad(obj, row);     
            Measurement measurementObj = (Measurement)obj;
            DA.RecordingData.CRecording measurementRow = (DA.RecordingData.CRecording)row;            

            ///Load Phenomenon type                        
            PhenomenonTypeMapper _mapper = this.MapperRegistry.PhenomenonType();
            // A null rPhenomenonType, written by Save for a measurement without one, leaves the
            // phenomenon type unset.
            if (!measurementRow.IsrPhenomenonTypeNull())
                measurementObj.PhenomenonType = _mapper.Find(measurementRow.rPhenomenonType);

            //loadnumber : We don't have a phenomenontype but a measurementdatatype for PhenomenonTypes
            //instead of loading a  phenomenontype we will load the value as a quantity
            if (measurementObj.PhenomenonType != null)
            {
                // In this branch the phenomenon type's unit is used, and the stored data-type code
                // is ignored.
                measurementObj.Quantity = new Quantity(measurementRow.mRealValue, measurementObj.PhenomenonType.Unit);

            } else 
                measurementObj.Quantity = LoadQuantity(measurementRow);
        }

        /// <summary>
        /// Starts from a new Length named "mm". Code "L" and any unlisted code keep that Length.
        /// "W", "T" and "P" replace it with the unit the registry finds for the given symbol.
        /// </summary>
        private Quantity LoadQuantity(DA.RecordingData.CRecording measurementRow)
        {
            Unit u = new Length("mm", this.MapperRegistry.UnitOfWork);
            switch (measurementRow.mMeasurementDataType)
            {
                case "L": break;
                case "W": u = this.MapperRegistry.Unit().Find("t"); break;
                case "T": u = this.MapperRegistry.Unit().Find("s"); break;
                case "P": u = this.MapperRegistry.Unit().Find("%"); break;
            }
            return new Quantity(measurementRow.mRealValue, u);
        }
        
        public override void Save(IBusinessObject obj, System.Data.DataRow row) 
        {
            base.Save(obj, row);
            Measurement measurementObj = (Measurement)obj;
            DA.RecordingData.CRecording measurementRow = (DA.RecordingData.CRecording)row;
            // Without a PhenomenonType, rPhenomenonType keeps its previous value.
            if (measurementObj.PhenomenonType != null)
                measurementRow.rPhenomenonType = measurementObj.PhenomenonType.Oid;
            measurementRow.mIsMeasurement = true;
            // Quantity must be non-null here, because SaveQuantity reads its Amount.
            SaveQuantity(measurementObj.Quantity, measurementRow);
        }
        
        private void SaveQuantity(Quantity q, DA.RecordingData.CRecording measurementRow)
        {
            measurementRow.mRealValue = q.Amount;
            // A quantity without a unit leaves mMeasurementDataType at its previous value.
            if (q.Unit != null)
                measurementRow.mMeasurementDataType = q.Unit.Dimension.ToString();
     

        }
    }
}
