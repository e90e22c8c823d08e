/*
 * Contract for one vessel's ship data. Load it by id, from a file or from a stream, or create it
 * empty. Then read the typed rows, query it through the Is… predicates and the attribute getters
 * and setters, and write it back out. DataSet holds the data that the typed row properties expose.
 */
using System;
using System.IO;

namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{
    public interface ICsisShipData
    {
        string VesselId { get; set; }
        DateTime LastModifiedUTC { get; }
        int RuleEdition { get; }
        RuleCategories RuleCategoryEnum { get; }
        HSLCRestrictedServiceTypes HSLCServiceCode { get; }
        RUNAVRestrictedServiceTypes RUNAVServiceCode { get; }
        ShipDataDS.CVessel CVessel { get; }
        ShipDataDS.CVesselClassNotationsAttr CVesselClassNotationsAttr { get; }
        ShipDataDS.CVesselFlareAttr CVesselFlareAttr { get; }
        ShipDataDS.CVesselShipDataAttr CVesselShipDataAttr { get; }
        ShipDataDS.CVesselPrincipleDataAttr CVesselPrincipleDataAttr { get; }
        ShipDataDS.CVesselEndBhdAttr CVesselEndBhdAttr { get; }
        ShipDataDS.CVesselMomentAttr CVesselMomentAttr { get; }
        ShipDataDS.CVesselMaterialAttr CVesselMaterialAttr { get; }
        ShipDataDS.CVesselHSLCAttr CVesselHSLCAttr { get; }
        ShipDataDS.CIceClassDataAttrRow CIceClassDataAttr { get; }
        bool HasSteelCoilLoads { get; }
        bool HasLargeDeckOpenings { get; }
        ShipDataDS DataSet { get; }

        /// <summary>
        /// Yes/no classifiers the caller queries to choose rule paths; each one returns a single
        /// bool, and the interface leaves how it is decided to the implementation.
        /// </summary>
        bool Is1A1();
        bool IsLargeShip();
        bool IsSmallShip();
        bool IsCSRTank();
        bool IsCSRBulk();
        bool IsCSR_H();
        bool IsGALRETO();
        bool IsTanker();
        bool IsChemicalTanker();
        bool IsProductTanker();
        bool IsSupplyVessel();
        bool IsBulkCarrier();
        bool IsContainer();
        bool IsContainerOrSlenderShip();
        bool IsHSLC();
        bool IsOffshoreUnit();
        /// <summary>
        /// LoadData reports success as a bool, but ReadFile and ReadStream return nothing. Any
        /// failure from the latter two must come back some other way than a return value.
        /// </summary>
        bool LoadData(string vesselId);
        void ReadFile(string filename);
        void ReadStream( Stream stream );
        void LoadEmptyData(string vesselId, string vesselName);
        void WriteFile(string filename);
        void WriteStream( Stream stream );
        void WriteFile();

        /// <summary>
        /// Each getter is keyed by an AttrShip id and typed by its method name. Each setter returns
        /// an int whose meaning is defined by the implementing type.
        /// </summary>
        bool GetBool(AttrShip attributeId);
        int SetBool(AttrShip attributeId, bool value);

        double GetDouble(AttrShip attributeId);
        int SetDouble(AttrShip attributeId, double value);

        int GetLong(AttrShip attributeId);
        int SetLong(AttrShip attributeId, int value);

        string GetString(AttrShip attributeId);
        int SetString(AttrShip attributeId, string value);
    }
}
