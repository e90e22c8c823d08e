/*
 * Each length parameter of the rules data is a read-only property. On first read it builds a
 * RelationalProperty from this object, the property's own name and the
 * CreateParameterWithoutDataFlow<LengthParameter> factory, stores it in a field of its own and
 * returns its Value. Later reads return the stored RelationalProperty's Value. Every property has
 * its own field, so the properties are independent: they can be read in any order, and reading one
 * never builds another.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    /// <summary>
    /// The rules data's length parameters over their relational fields, created on first use as the other plugins' lengths are.
    /// </summary>
    public partial class RulesData
    {
        /// <summary>
        /// First read: _hMax is null, so _hMax?.Value is null and the ?? branch runs. The
        /// assignment yields the new RelationalProperty, which stays in _hMax and whose Value is
        /// returned. Next read: _hMax is set, so its Value is returned directly when it isn't null.
        /// </summary>
        public LengthParameter HMax { get { return _hMax?.Value ?? (_hMax = new RelationalProperty<LengthParameter>(this, nameof(HMax), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// When the stored RelationalProperty's Value is null, the ?? branch runs again and a new
        /// RelationalProperty replaces the one in the field; this repeats on every read for as long
        /// as Value stays null.
        /// </summary>
        public LengthParameter HMbMax { get { return _hMbMax?.Value ?? (_hMbMax = new RelationalProperty<LengthParameter>(this, nameof(HMbMax), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// nameof(HMeasured) becomes the string "HMeasured" at compile time, so renaming the
        /// property through the compiler changes the name passed as well.
        /// </summary>
        public LengthParameter HMeasured { get { return _hMeasured?.Value ?? (_hMeasured = new RelationalProperty<LengthParameter>(this, nameof(HMeasured), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// No setter: the LengthParameter can't be swapped through HMin, only read, and any change
        /// goes through the object returned.
        /// </summary>
        public LengthParameter HMin { get { return _hMin?.Value ?? (_hMin = new RelationalProperty<LengthParameter>(this, nameof(HMin), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// CreateParameterWithoutDataFlow&lt;LengthParameter&gt; is passed as a method group, so
        /// the getter hands over a delegate and doesn't call the factory itself.
        /// </summary>
        public LengthParameter LBalH { get { return _lBalH?.Value ?? (_lBalH = new RelationalProperty<LengthParameter>(this, nameof(LBalH), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter LCoGASub { get { return _lCoGASub?.Value ?? (_lCoGASub = new RelationalProperty<LengthParameter>(this, nameof(LCoGASub), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// RB and RH differ in one letter, but nameof gives the distinct strings "RB" and "RH", and
        /// each keeps its own field, so neither reads the other's value.
        /// </summary>
        public LengthParameter RB { get { return _rb?.Value ?? (_rb = new RelationalProperty<LengthParameter>(this, nameof(RB), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter RH { get { return _rh?.Value ?? (_rh = new RelationalProperty<LengthParameter>(this, nameof(RH), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// RH, RH1 and RH2 are separate entries named "RH", "RH1" and "RH2", and nothing in this
        /// code links their values.
        /// </summary>
        public LengthParameter RH1 { get { return _rh1?.Value ?? (_rh1 = new RelationalProperty<LengthParameter>(this, nameof(RH1), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter RH2 { get { return _rh2?.Value ?? (_rh2 = new RelationalProperty<LengthParameter>(this, nameof(RH2), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// The field is _raHcg, but the name passed is "RaHcg", taken from the property, so only
        /// renaming the property changes the name.
        /// </summary>
        public LengthParameter RaHcg { get { return _raHcg?.Value ?? (_raHcg = new RelationalProperty<LengthParameter>(this, nameof(RaHcg), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter RaVcg { get { return _raVcg?.Value ?? (_raVcg = new RelationalProperty<LengthParameter>(this, nameof(RaVcg), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// Each of the Vessel properties builds only its own RelationalProperty; reading VesselB
        /// leaves VesselD and the rest unbuilt.
        /// </summary>
        public LengthParameter VesselB { get { return _vesselB?.Value ?? (_vesselB = new RelationalProperty<LengthParameter>(this, nameof(VesselB), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter VesselD { get { return _vesselD?.Value ?? (_vesselD = new RelationalProperty<LengthParameter>(this, nameof(VesselD), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter VesselLRule { get { return _vesselLRule?.Value ?? (_vesselLRule = new RelationalProperty<LengthParameter>(this, nameof(VesselLRule), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter VesselLpp { get { return _vesselLpp?.Value ?? (_vesselLpp = new RelationalProperty<LengthParameter>(this, nameof(VesselLpp), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter VesselT { get { return _vesselT?.Value ?? (_vesselT = new RelationalProperty<LengthParameter>(this, nameof(VesselT), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// The field _btank differs from mBTank in case and prefix; only nameof(mBTank), "mBTank",
        /// reaches RelationalProperty, so renaming the field alone leaves the passed name as it is.
        /// </summary>
        public LengthParameter mBTank { get { return _btank?.Value ?? (_btank = new RelationalProperty<LengthParameter>(this, nameof(mBTank), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mBreadth { get { return _breadth?.Value ?? (_breadth = new RelationalProperty<LengthParameter>(this, nameof(mBreadth), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mBreadthPlateParallelSigL { get { return _breadthPlateParallelSigL?.Value ?? (_breadthPlateParallelSigL = new RelationalProperty<LengthParameter>(this, nameof(mBreadthPlateParallelSigL), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mBreadthPlateTransverseSigL { get { return _breadthPlateTransverseSigL?.Value ?? (_breadthPlateTransverseSigL = new RelationalProperty<LengthParameter>(this, nameof(mBreadthPlateTransverseSigL), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mBslash { get { return _bslash?.Value ?? (_bslash = new RelationalProperty<LengthParameter>(this, nameof(mBslash), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mBsuperstructure { get { return _bsuperstructure?.Value ?? (_bsuperstructure = new RelationalProperty<LengthParameter>(this, nameof(mBsuperstructure), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mCurvature { get { return _curvature?.Value ?? (_curvature = new RelationalProperty<LengthParameter>(this, nameof(mCurvature), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mDepth { get { return _depth?.Value ?? (_depth = new RelationalProperty<LengthParameter>(this, nameof(mDepth), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mGZ { get { return _gz?.Value ?? (_gz = new RelationalProperty<LengthParameter>(this, nameof(mGZ), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// mH1SlashTank to mH3Tank each own a field, so the order in which they are first read
        /// doesn't matter.
        /// </summary>
        public LengthParameter mH1SlashTank { get { return _h1slashtank?.Value ?? (_h1slashtank = new RelationalProperty<LengthParameter>(this, nameof(mH1SlashTank), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mH1Tank { get { return _h1tank?.Value ?? (_h1tank = new RelationalProperty<LengthParameter>(this, nameof(mH1Tank), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mH2SlashTank { get { return _h2slashtank?.Value ?? (_h2slashtank = new RelationalProperty<LengthParameter>(this, nameof(mH2SlashTank), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mH2Tank { get { return _h2tank?.Value ?? (_h2tank = new RelationalProperty<LengthParameter>(this, nameof(mH2Tank), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mH3SlashTank { get { return _h3slashtank?.Value ?? (_h3slashtank = new RelationalProperty<LengthParameter>(this, nameof(mH3SlashTank), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mH3Tank { get { return _h3tank?.Value ?? (_h3tank = new RelationalProperty<LengthParameter>(this, nameof(mH3Tank), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// mHeight and mHeightDeck are separate names, "mHeight" and "mHeightDeck", even though one
        /// is a prefix of the other.
        /// </summary>
        public LengthParameter mHeight { get { return _height?.Value ?? (_height = new RelationalProperty<LengthParameter>(this, nameof(mHeight), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mHeightDeck { get { return _heightdeck?.Value ?? (_heightdeck = new RelationalProperty<LengthParameter>(this, nameof(mHeightDeck), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mLength { get { return _length?.Value ?? (_length = new RelationalProperty<LengthParameter>(this, nameof(mLength), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mLsPillar { get { return _lsPillar?.Value ?? (_lsPillar = new RelationalProperty<LengthParameter>(this, nameof(mLsPillar), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mRplate { get { return _rplate?.Value ?? (_rplate = new RelationalProperty<LengthParameter>(this, nameof(mRplate), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// nameof keeps the identifier verbatim, underscore included, so the name passed here is
        /// "mRuNaval_T".
        /// </summary>
        public LengthParameter mRuNaval_T { get { return _ruNaval_T?.Value ?? (_ruNaval_T = new RelationalProperty<LengthParameter>(this, nameof(mRuNaval_T), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// The mRuYacht_ properties keep their fields under the same names less the leading m, such
        /// as _ruYacht_APMast; the name passed is still the property's own.
        /// </summary>
        public LengthParameter mRuYacht_APMast { get { return _ruYacht_APMast?.Value ?? (_ruYacht_APMast = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_APMast), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mRuYacht_BW { get { return _ruYacht_BW?.Value ?? (_ruYacht_BW = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_BW), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mRuYacht_CappingW { get { return _ruYacht_CappingW?.Value ?? (_ruYacht_CappingW = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_CappingW), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mRuYacht_CompositeSx { get { return _ruYacht_CompositeSx?.Value ?? (_ruYacht_CompositeSx = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_CompositeSx), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mRuYacht_CompositeSy { get { return _ruYacht_CompositeSy?.Value ?? (_ruYacht_CompositeSy = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_CompositeSy), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mRuYacht_DistFPtoForestay { get { return _ruYacht_DistFPtoForestay?.Value ?? (_ruYacht_DistFPtoForestay = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_DistFPtoForestay), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mRuYacht_DistMasttoForestay { get { return _ruYacht_DistMasttoForestay?.Value ?? (_ruYacht_DistMasttoForestay = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_DistMasttoForestay), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mRuYacht_L1 { get { return _ruYacht_L1?.Value ?? (_ruYacht_L1 = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_L1), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mRuYacht_LoadWidth { get { return _ruYacht_LoadWidth?.Value ?? (_ruYacht_LoadWidth = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_LoadWidth), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mRuYacht_SkinCoreT { get { return _ruYacht_SkinCoreT?.Value ?? (_ruYacht_SkinCoreT = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_SkinCoreT), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mRuYacht_StringerCoreH { get { return _ruYacht_StringerCoreH?.Value ?? (_ruYacht_StringerCoreH = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_StringerCoreH), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mRuYacht_StringerCoreW { get { return _ruYacht_StringerCoreW?.Value ?? (_ruYacht_StringerCoreW = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_StringerCoreW), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// mRuYacht_T and mRuYacht_TH are distinct strings, "mRuYacht_T" and "mRuYacht_TH", each
        /// with its own field.
        /// </summary>
        public LengthParameter mRuYacht_T { get { return _ruYacht_T?.Value ?? (_ruYacht_T = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_T), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mRuYacht_TH { get { return _ruYacht_TH?.Value ?? (_ruYacht_TH = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_TH), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mRuYacht_UnsupportedL { get { return _ruYacht_UnsupportedL?.Value ?? (_ruYacht_UnsupportedL = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_UnsupportedL), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mRuYacht_WebBondingW { get { return _ruYacht_WebBondingW?.Value ?? (_ruYacht_WebBondingW = new RelationalProperty<LengthParameter>(this, nameof(mRuYacht_WebBondingW), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mScantLen { get { return _scantLen?.Value ?? (_scantLen = new RelationalProperty<LengthParameter>(this, nameof(mScantLen), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mSpacing { get { return _spacing?.Value ?? (_spacing = new RelationalProperty<LengthParameter>(this, nameof(mSpacing), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mSpacingA { get { return _spacinga?.Value ?? (_spacinga = new RelationalProperty<LengthParameter>(this, nameof(mSpacingA), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// The name passed is "mTDammage", exactly as the property is spelled, since nameof copies
        /// the identifier unchanged.
        /// </summary>
        public LengthParameter mTDammage { get { return _TDammage?.Value ?? (_TDammage = new RelationalProperty<LengthParameter>(this, nameof(mTDammage), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mTLC { get { return _TLC?.Value ?? (_TLC = new RelationalProperty<LengthParameter>(this, nameof(mTLC), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mTSC { get { return _TSC?.Value ?? (_TSC = new RelationalProperty<LengthParameter>(this, nameof(mTSC), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mTSidePlating { get { return _tsideplating?.Value ?? (_tsideplating = new RelationalProperty<LengthParameter>(this, nameof(mTSidePlating), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// "mTmin" is a prefix of the names that follow it but is a different string, so each of
        /// those properties has its own RelationalProperty.
        /// </summary>
        public LengthParameter mTmin { get { return _tmin?.Value ?? (_tmin = new RelationalProperty<LengthParameter>(this, nameof(mTmin), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mTminChainLocker { get { return _tminChainLocker?.Value ?? (_tminChainLocker = new RelationalProperty<LengthParameter>(this, nameof(mTminChainLocker), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mTminFlatPlateKeel { get { return _tminFlatPlateKeel?.Value ?? (_tminFlatPlateKeel = new RelationalProperty<LengthParameter>(this, nameof(mTminFlatPlateKeel), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mTminOther { get { return _tminOther?.Value ?? (_tminOther = new RelationalProperty<LengthParameter>(this, nameof(mTminOther), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mTminShellZGreaterzC0 { get { return _tminShellZGreaterzC0?.Value ?? (_tminShellZGreaterzC0 = new RelationalProperty<LengthParameter>(this, nameof(mTminShellZGreaterzC0), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mTminShellZLowerzC0 { get { return _tminShellZLowerzC0?.Value ?? (_tminShellZLowerzC0 = new RelationalProperty<LengthParameter>(this, nameof(mTminShellZLowerzC0), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// mTnet and mTnetWheel keep separate fields, _tnet and _tnetwheel, so reading one never
        /// builds the other.
        /// </summary>
        public LengthParameter mTnet { get { return _tnet?.Value ?? (_tnet = new RelationalProperty<LengthParameter>(this, nameof(mTnet), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mTnetWheel { get { return _tnetwheel?.Value ?? (_tnetwheel = new RelationalProperty<LengthParameter>(this, nameof(mTnetWheel), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// An instance field that starts null in every RulesData, so each instance builds its own
        /// RelationalProperty on the first read of mUnsupportedSpan.
        /// </summary>
        private RelationalProperty<LengthParameter> _unsupportedSpan;
        /// <summary>
        /// The getter only assigns _unsupportedSpan, never clears it, so once set it stays set
        /// unless its Value reads as null.
        /// </summary>
        public LengthParameter mUnsupportedSpan { get { return _unsupportedSpan?.Value ?? (_unsupportedSpan = new RelationalProperty<LengthParameter>(this, nameof(mUnsupportedSpan), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// mXPos, mYPos and mZPos are three independent entries; setting up one coordinate doesn't
        /// create the others.
        /// </summary>
        public LengthParameter mXPos { get { return _xpos?.Value ?? (_xpos = new RelationalProperty<LengthParameter>(this, nameof(mXPos), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// mXPosFullSLStart and mXPosSLStart are distinct names with their own fields, so each
        /// one's first read builds only its own RelationalProperty.
        /// </summary>
        public LengthParameter mXPosFullSLStart { get { return _xposFullSLStart?.Value ?? (_xposFullSLStart = new RelationalProperty<LengthParameter>(this, nameof(mXPosFullSLStart), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mXPosSLStart { get { return _xposSLStart?.Value ?? (_xposSLStart = new RelationalProperty<LengthParameter>(this, nameof(mXPosSLStart), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mYPos { get { return _ypos?.Value ?? (_ypos = new RelationalProperty<LengthParameter>(this, nameof(mYPos), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mYTank { get { return _ytank?.Value ?? (_ytank = new RelationalProperty<LengthParameter>(this, nameof(mYTank), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mZC0 { get { return _zc0?.Value ?? (_zc0 = new RelationalProperty<LengthParameter>(this, nameof(mZC0), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mZNeutral { get { return _zneutral?.Value ?? (_zneutral = new RelationalProperty<LengthParameter>(this, nameof(mZNeutral), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        public LengthParameter mZPos { get { return _zpos?.Value ?? (_zpos = new RelationalProperty<LengthParameter>(this, nameof(mZPos), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
        /// <summary>
        /// The field _zT differs from the property mZT in case and prefix; the name passed is
        /// "mZT".
        /// </summary>
        public LengthParameter mZT { get { return _zT?.Value ?? (_zT = new RelationalProperty<LengthParameter>(this, nameof(mZT), CreateParameterWithoutDataFlow<LengthParameter>)).Value; } }
    }
}
