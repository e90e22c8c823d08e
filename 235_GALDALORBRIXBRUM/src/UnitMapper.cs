/*
 * Dispatches units stored in CUnitTable to one of several per-kind unit mappers chosen by the
 * row's type code. The constructor builds all of them with the shared holder and registry, and
 * each is exposed through a property. Creating an object reads the row's type code and lets the
 * selected mapper build the concrete unit.
 */
#region using

using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

#endregion

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// Summary description for UnitMapper.
    /// </summary>
    public class UnitMapper : AbstractUnitMapper, IUnitFinder, IFinder
    {
        /// <summary>
        /// Sub-mappers built once in the constructor and handed out by the properties below.
        /// </summary>
        private LengthMapper lengthMapper;
        private PercentageMapper percentageMapper;
        private FrameMapper frameMapper;
        private CurrencyMapper currencyMapper;
        private WeightMapper weigthMapper;
        private TimeMapper timeMapper;
        private CompositeUnitMapper compositeUnitMapper;
        private AbstractUnitMapper abstractUnitMapper;

        /// <summary>
        /// TYPE CODES of Subclass having such a TypeCode need to be
        /// Diclosed here due to serialization reason
        /// </summary>
        public override string TypeCode
        {
            get { return "u"; }
        }

        /// <summary>
        /// Constructor.
        /// Creates all Subs
        /// </summary>
        /// <param name="dataSetHolder"></param>
        /// <param name="mapperRegistry"></param>
        public UnitMapper(
            RecordingKnownledgeDataSetHolder dataSetHolder,
            MapperRegistry mapperRegistry)
           : base(dataSetHolder, mapperRegistry)
        {
            // All sub-mappers share this holder and registry, so they read the same unit table.
            this.lengthMapper = new LengthMapper(dataSetHolder, mapperRegistry);
            this.percentageMapper = new PercentageMapper(dataSetHolder, mapperRegistry);
            this.frameMapper = new FrameMapper(dataSetHolder, mapperRegistry);
            this.currencyMapper = new CurrencyMapper(dataSetHolder, mapperRegistry);
            this.weigthMapper = new WeightMapper(dataSetHolder, mapperRegistry);
            this.timeMapper = new TimeMapper(dataSetHolder, mapperRegistry);
            this.compositeUnitMapper = new CompositeUnitMapper(dataSetHolder, mapperRegistry);
            this.abstractUnitMapper = new AbstractUnitMapper(dataSetHolder, mapperRegistry);
        }

        /// <summary>
        /// The direct cast throws InvalidCastException when the holder is of another type.
        /// </summary>
        protected override DataTable Table
        {
            get
            {
                RecordingKnownledgeDataSetHolder holder = (RecordingKnownledgeDataSetHolder)this.DataSetHolder;
                return holder.RecordingKnownledgeData.CUnitTable;
            }
        }

        public LengthMapper LengthMapper { get { return this.lengthMapper; } }
        public PercentageMapper PercentageMapper { get { return this.percentageMapper; } }
        public FrameMapper FrameMapper { get { return this.frameMapper; } }
        public CurrencyMapper CurrencyMapper { get { return this.currencyMapper; } }
        public WeightMapper WeightMapper { get { return this.weigthMapper; } }
        public TimeMapper TimeMapper { get { return this.timeMapper; } }
        public CompositeUnitMapper CompositeUnitMapper { get { return this.compositeUnitMapper; } }
        public AbstractUnitMapper AbstractUnitMapper { get { return this.abstractUnitMapper; } }

        /// <summary>
        /// Unlike RecordingProtocolMapper, a missing row is not fetched here, and the method
        /// returns null.
        /// </summary>
        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            DataRow row = this.FindRow(oid);
            if (row == null)
                return null;

            string typeCode = TypeCodeForRow(row);
            return this.MapperBy(typeCode).CreateBusinessObject(oid);
        }


        /// <summary>
        /// Maps one-letter type codes to sub-mappers, e.g. "l" to LengthMapper and "y" to
        /// CompositeUnitMapper. TimeMapper.TYPE_CODE is a constant, so it works as a case label and
        /// resolves to "t". A code with no case throws.
        /// </summary>
        public Mapper MapperBy(string typeCode)
        {
            switch (typeCode)
            {
                case "l":
                    return this.LengthMapper;
                case "p":
                    return this.PercentageMapper;
                case "z":
                    return this.FrameMapper;
                case "c":
                    return this.CurrencyMapper;
                case "w":
                    return this.WeightMapper;
                case "u":
                    return this.WeightMapper;
                case TimeMapper.TYPE_CODE:
                    return this.TimeMapper;
                case "y":
                    return this.CompositeUnitMapper;
                default:
                    throw new Exception("unknown type");
            }
        }
    }
}
