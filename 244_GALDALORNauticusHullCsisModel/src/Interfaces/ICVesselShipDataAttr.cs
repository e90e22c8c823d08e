/*
 * Declares the general ship-data columns of a vessel record, mixing bools, doubles, two ints, an
 * id and a key string. Each column except mShipID has an Is…Null and Set…Null pair. These let a
 * caller keep "not given" apart from false or zero, and reset a value to that state.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{
    public interface ICVesselShipDataAttr
    {
        /// <summary>
        /// The id links this record to the other per-vessel attribute sets. It alone has no null
        /// pair, so this interface gives no way to test or clear it.
        /// </summary>
        string mShipID {  get; set; }
        bool mBilge {  get; set; }
        bool mRollDamping {  get; set; }
        double mTr {  get; set; }
        double mGm {  get; set; }
        double mRoDC {  get; set; }
        /// <summary>
        /// mDecks and mBFreeboard are the only ints here. Everything else numeric is double, so
        /// take care that a value assigned to either fits an int.
        /// </summary>
        int mDecks {  get; set; }
        bool mDWFreeboard {  get; set; }
        double mV {  get; set; }
        double mTma {  get; set; }
        double mTmf {  get; set; }
        double mThba {  get; set; }
        double mThbf {  get; set; }
        int mBFreeboard {  get; set; }
        string C_OID {  get; set; }
        double mFatDesignlife {  get; set; }
        double mFatFE {  get; set; }
        double mTnba {  get; set; }
        double mTnbf {  get; set; }
        double mTd {  get; set; }
        /// <summary>
        /// The conversion-related columns are a bool and a double. The interface itself does not
        /// tie the age value to the bool, so any such rule belongs to the caller.
        /// </summary>
        double mAgeAtConversion { get; set; }
        bool mConversion { get; set; }
        double mDeepestEqWLDamaged { get; set; }
        double mT_Fe { get; set; }
        double mT_Ff { get; set; }
        bool mAlternateDensityLE1p78 {  get; set; }
        double mZBulkheadDeck {  get; set; }

        /// <summary>
        /// Each null pair keeps one flag per column. Setting a value and clearing it use separate
        /// members, so a caller that wants to clear a value must call Set…Null rather than assign a
        /// default.
        /// </summary>
        bool IsmBilgeNull();
        void SetmBilgeNull();

        bool IsmRollDampingNull();
        void SetmRollDampingNull();

        bool IsmTrNull();
        void SetmTrNull();

        bool IsmGmNull();
        void SetmGmNull();

        bool IsmRoDCNull();
        void SetmRoDCNull();

        bool IsmDecksNull();
        void SetmDecksNull();

        bool IsmDWFreeboardNull();
        void SetmDWFreeboardNull();

        bool IsmVNull();
        void SetmVNull();

        bool IsmTmaNull();
        void SetmTmaNull();

        bool IsmTmfNull();
        void SetmTmfNull();

        bool IsmThbaNull();
        void SetmThbaNull();

        bool IsmThbfNull();
        void SetmThbfNull();

        bool IsmBFreeboardNull();
        void SetmBFreeboardNull();

        bool IsC_OIDNull();
        void SetC_OIDNull();

        bool IsmFatDesignlifeNull();
        void SetmFatDesignlifeNull();

        bool IsmFatFENull();
        void SetmFatFENull();

        bool IsmTnbaNull();
        void SetmTnbaNull();

        bool IsmTnbfNull();
        void SetmTnbfNull();

        bool IsmTdNull();
        void SetmTdNull();

        bool IsmAgeAtConversionNull();
        void SetmAgeAtConversionNull();

        bool IsmConversionNull();
        void SetmConversionNull();

        bool IsmDeepestEqWLDamagedNull();
        void SetmDeepestEqWLDamagedNull();

        bool IsmT_FeNull();
        void SetmT_FeNull();

        bool IsmT_FfNull();
        void SetmT_FfNull();

        bool IsmAlternateDensityLE1p78Null();
        void SetmAlternateDensityLE1p78Null();

        /// <summary>
        /// The final pair; it matches the last property, mZBulkheadDeck, added after the others.
        /// </summary>
        bool IsmZBulkheadDeckNull();
        void SetmZBulkheadDeckNull();
    }
}
