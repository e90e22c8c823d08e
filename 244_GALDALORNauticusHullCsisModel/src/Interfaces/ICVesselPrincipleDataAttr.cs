/*
 * Declares the principal-data columns of a vessel record. These are an id, a key string, a set of
 * doubles, three ints and one rule text string. Every column except mShipID comes with an Is…Null
 * test and a Set…Null clear, so an unset value can be told from a stored zero.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{
    public interface ICVesselPrincipleDataAttr
    {
        string mShipID { get; set; }
        double mLrule { get; set; }
        double mLpp { get; set; }
        double mB { get; set; }
        double mD { get; set; }
        double mT { get; set; }
        double mCb { get; set; }
        double mCwp { get; set; }
        /// <summary>
        /// The rule edition and class code are ints and mRuleClassText is a string. Check their
        /// null flags before use, because an unset int reads back as a plain number.
        /// </summary>
        int mRuleEdition { get; set; }
        int mRuleClassCode { get; set; }
        string mRuleClassText { get; set; }
        double mLll { get; set; }
        string C_OID { get; set; }
        double mHullGeoTopOfBilge { get; set; }
        double mFwdXofLll { get; set; }
        double mDll { get; set; }
        int mNumberOfIslands { get; set; }

        bool IsmLruleNull();
        void SetmLruleNull();

        bool IsmLppNull();
        void SetmLppNull();

        bool IsmBNull();
        void SetmBNull();

        bool IsmDNull();
        void SetmDNull();

        bool IsmTNull();
        void SetmTNull();

        bool IsmCbNull();
        void SetmCbNull();

        bool IsmCwpNull();
        void SetmCwpNull();

        bool IsmRuleEditionNull();
        void SetmRuleEditionNull();

        bool IsmRuleClassCodeNull();
        void SetmRuleClassCodeNull();

        bool IsmRuleClassTextNull();
        void SetmRuleClassTextNull();

        bool IsmLllNull();
        void SetmLllNull();

        bool IsC_OIDNull();
        void SetC_OIDNull();

        bool IsmHullGeoTopOfBilgeNull();
        void SetmHullGeoTopOfBilgeNull();

        bool IsmFwdXofLllNull();
        void SetmFwdXofLllNull();

        bool IsmDllNull();
        void SetmDllNull();

        /// <summary>
        /// The pair for mNumberOfIslands is spelled IsmNumberOfIslandNull and
        /// SetmNumberOfIslandNull, without the final s; search for that spelling when you implement
        /// or call it.
        /// </summary>
        bool IsmNumberOfIslandNull();
        void SetmNumberOfIslandNull();
    }
}
