/*
 * Declares the column set of one vessel's moment record. It holds an id, a key string, one bool
 * flag and a long list of double values for sag, hog, shear, torsion, fatigue, harbour and flood
 * cases. Every column except mShipID has an Is…Null and Set…Null pair. A caller can therefore tell
 * an unset value from a stored zero or false, and can clear it again. Nothing in the interface
 * ties one value to another, so any rule linking them lies with the implementing type.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{
    public interface ICVesselMomentAttr
    {
        /// <summary>
        /// The identifier shared with the other per-vessel attribute interfaces; it is the only
        /// member here with no null pair, so this interface gives no way to test or clear it.
        /// </summary>
        string mShipID { get; set; }
        double mUtfactSWSag { get; set; }
        double mUtfactSWHog { get; set; }
        double mSWSag { get; set; }
        double mSWHog { get; set; }
        double mWMSag { get; set; }
        double mWMHog { get; set; }
        /// <summary>
        /// One of three bools among the doubles; together with mOffshoreOSC102Req and
        /// mOffshoreUseOSC102, it is the state a caller reads as a flag rather than a magnitude.
        /// </summary>
        bool mSaggingMinHogging { get; set; }
        double mTorsionalBimomentWave { get; set; }
        double mTorsionalBimomentSW { get; set; }
        double mHorizontalWave { get; set; }
        bool mOffshoreOSC102Req { get; set; }
        bool mOffshoreUseOSC102 { get; set; }
        /// <summary>
        /// A string key on the record, separate from mShipID; it has its own null pair below.
        /// </summary>
        string C_OID { get; set; }
        double mSWSagHarbour { get; set; }
        double mSWHogHarbour { get; set; }
        double mSWFatFullLoad { get; set; }
        double mSWFatBallast { get; set; }
        double mSWFatHBallast { get; set; }
        double mSWFatAlternate { get; set; }
        double mSWFatHomogenous { get; set; }
        double mSWFloodSag { get; set; }
        double mSWFloodHog { get; set; }
        double mShearSWPositiveHarbour { get; set; }
        double mShearSWNegativeHarbour { get; set; }
        double mShearWPositiveHarbour { get; set; }
        double mShearWNegativeHarbour { get; set; }
        /// <summary>
        /// This plain positive/negative shear group sits between the harbour group above and the
        /// flood group below; the three groups use the same four-name pattern, so a new load case
        /// should follow it.
        /// </summary>
        double mShearSWPositive { get; set; }
        double mShearSWNegative { get; set; }
        double mShearWPositive { get; set; }
        double mShearWNegative { get; set; }
        double mShearSWPositiveFlood { get; set; }
        double mShearSWNegativeFlood { get; set; }
        double mShearWPositiveFlood { get; set; }
        double mShearWNegativeFlood { get; set; }
        double mSW_Torsion { get; set; }
        double mWave_FAT_FullLoad { get; set; }
        double mWave_FAT_Ballast { get; set; }
        double mWave_FAT_HBallast { get; set; }
        double mWave_FAT_Alternate { get; set; }
        double mWave_FAT_Homo { get; set; }
        double mWave_FAT_Horizontal { get; set; }
        double mWave_FAT_Torsion { get; set; }
        double mWave_FAT_SAG { get; set; }
        double mWave_FAT_HOG { get; set; }
        double mWave_Harbour_SAG { get; set; }
        double mWave_Harbour_HOG { get; set; }
        double mWave_Flood_SAG { get; set; }
        double mWave_Flood_HOG { get; set; }
        double mWave_Torsion { get; set; }

        /// <summary>
        /// Each property has an Is…Null test and a Set…Null clear. For a double, the getter cannot
        /// return null, so test the flag before trusting a value such as 0.0. Clear a value with
        /// Set…Null rather than writing 0, which would be stored as real data.
        /// </summary>
        bool IsmUtfactSWSagNull();
        void SetmUtfactSWSagNull();

        bool IsmUtfactSWHogNull();
        void SetmUtfactSWHogNull();

        bool IsmSWSagNull();
        void SetmSWSagNull();

        bool IsmSWHogNull();
        void SetmSWHogNull();

        bool IsmWMSagNull();
        void SetmWMSagNull();

        bool IsmWMHogNull();
        void SetmWMHogNull();

        /// <summary>
        /// For the bool column, the null pair adds a third state, unset, beside true and false.
        /// </summary>
        bool IsmSaggingMinHoggingNull();
        void SetmSaggingMinHoggingNull();

        bool IsmTorsionalBimomentWaveNull();
        void SetmTorsionalBimomentWaveNull();

        bool IsmTorsionalBimomentSWNull();
        void SetmTorsionalBimomentSWNull();

        bool IsmHorizontalWaveNull();
        void SetmHorizontalWaveNull();

        bool IsmOffshoreOSC102ReqNull();
        void SetmOffshoreOSC102ReqNull();

        bool IsmOffshoreUseOSC102Null();
        void SetmOffshoreUseOSC102Null();

        /// <summary>
        /// The string key also has a null test, so an empty or missing key can be told apart
        /// through this call rather than by comparing the text.
        /// </summary>
        bool IsC_OIDNull();
        void SetC_OIDNull();

        bool IsmSWSagHarbourNull();
        void SetmSWSagHarbourNull();

        bool IsmSWHogHarbourNull();
        void SetmSWHogHarbourNull();

        /// <summary>
        /// The fatigue doubles from here to mSWFatHomogenous each keep their own null flag, so any
        /// subset of load cases can be left unset.
        /// </summary>
        bool IsmSWFatFullLoadNull();
        void SetmSWFatFullLoadNull();

        bool IsmSWFatBallastNull();
        void SetmSWFatBallastNull();

        bool IsmSWFatHBallastNull();
        void SetmSWFatHBallastNull();

        bool IsmSWFatAlternateNull();
        void SetmSWFatAlternateNull();

        bool IsmSWFatHomogenousNull();
        void SetmSWFatHomogenousNull();

        bool IsmSWFloodSagNull();
        void SetmSWFloodSagNull();

        bool IsmSWFloodHogNull();
        void SetmSWFloodHogNull();

        bool IsmShearSWPositiveHarbourNull();
        void SetmShearSWPositiveHarbourNull();

        bool IsmShearSWNegativeHarbourNull();
        void SetmShearSWNegativeHarbourNull();

        bool IsmShearWPositiveHarbourNull();
        void SetmShearWPositiveHarbourNull();

        bool IsmShearWNegativeHarbourNull();
        void SetmShearWNegativeHarbourNull();

        bool IsmShearSWPositiveNull();
        void SetmShearSWPositiveNull();

        bool IsmShearSWNegativeNull();
        void SetmShearSWNegativeNull();

        bool IsmShearWPositiveNull();
        void SetmShearWPositiveNull();

        bool IsmShearWNegativeNull();
        void SetmShearWNegativeNull();

        bool IsmShearSWPositiveFloodNull();
        void SetmShearSWPositiveFloodNull();

        bool IsmShearSWNegativeFloodNull();
        void SetmShearSWNegativeFloodNull();

        bool IsmShearWPositiveFloodNull();
        void SetmShearWPositiveFloodNull();

        bool IsmShearWNegativeFloodNull();
        void SetmShearWNegativeFloodNull();

        bool IsmSW_TorsionNull();
        void SetmSW_TorsionNull();

        /// <summary>
        /// The wave fatigue group has its own pairs, matching one for one the properties declared
        /// above; a property added above needs a pair added here too.
        /// </summary>
        bool IsmWave_FAT_FullLoadNull();
        void SetmWave_FAT_FullLoadNull();

        bool IsmWave_FAT_BallastNull();
        void SetmWave_FAT_BallastNull();

        bool IsmWave_FAT_HBallastNull();
        void SetmWave_FAT_HBallastNull();

        bool IsmWave_FAT_AlternateNull();
        void SetmWave_FAT_AlternateNull();

        bool IsmWave_FAT_HomoNull();
        void SetmWave_FAT_HomoNull();

        bool IsmWave_FAT_HorizontalNull();
        void SetmWave_FAT_HorizontalNull();

        bool IsmWave_FAT_TorsionNull();
        void SetmWave_FAT_TorsionNull();

        bool IsmWave_FAT_SAGNull();
        void SetmWave_FAT_SAGNull();

        bool IsmWave_FAT_HOGNull();
        void SetmWave_FAT_HOGNull();

        bool IsmWave_Harbour_SAGNull();
        void SetmWave_Harbour_SAGNull();

        bool IsmWave_Harbour_HOGNull();
        void SetmWave_Harbour_HOGNull();

        bool IsmWave_Flood_SAGNull();
        void SetmWave_Flood_SAGNull();

        bool IsmWave_Flood_HOGNull();
        void SetmWave_Flood_HOGNull();

        /// <summary>
        /// The last pair closes the list. An implementing type must supply every Is/Set pair
        /// declared above, or it will not compile against this interface.
        /// </summary>
        bool IsmWave_TorsionNull();
        void SetmWave_TorsionNull();
    }
}
