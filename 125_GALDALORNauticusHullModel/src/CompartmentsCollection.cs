/*
 * Builds rule-set compartment data objects (CSRH, DNVRV5/GALRETO, HSLC, RUNAV, and MELVENIX1A1 for
 * frame queries) from rows of the ship's CSIS compartment table, and caches many of them for the
 * life of this object. A compartment can be looked up by 3D compartment, by CSIS row, by OID, by
 * frame number or by longitudinal position. The "Simple", OID and list methods build new objects
 * on every call, while the other single-compartment lookups reuse cached ones. Mirroring comes
 * from a starboard-to-port id map filled through AddCompDataMirrorMapping. The id-keyed lookups
 * read that map only the first time they see an id, so mappings must be registered before those
 * lookups run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.Common;
using System.Data;
using GALDALOR.Nauticus.Hull.CsisModel;
using CCompartment = GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCompartment;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Exposes compartment data for the CSRH, GALRETO, HSLC and RUNAV rule sets. Each rule set has
    /// three caches, and everything cached lives as long as this object.
    /// </summary>
    [RuleInterfaceVisible("CompartmentsCollection", "CompartmentsCollection", false, "Compartments")]
    public class CompartmentsCollection
    {
        /// <summary>
        /// Only stores the ship and creates empty caches; nothing is read from the CSIS model here,
        /// so construction does not depend on what the ship's compartment table holds.
        /// </summary>
        public CompartmentsCollection(Ship ship)
        {
            // Record the Ship
            this._ship = ship;

            // Per rule set, a list cache of objects matched on compartment plus mirror flag,
            // searched linearly by the GetXCompartmentData(MCompartment3D, bool) methods.
            this._cashedCompartmentsCSRH = new List<CSRHCompartmentData>();
            this._cashedCompartmentsGALRETO = new List<DNVRV5CompartmentData>();
            this._cashedCompartmentsHSLC = new List<HSLCCompartmentData>();
            this._cashedCompartmentsRUNAV = new List<RUNAVCompartmentData>();
            // Per rule set, a dictionary keyed by the requested row's CCompartment_Id for the
            // FromCsisComp lookups; a value may be built from the mapped port row rather than from
            // the row whose id is the key.
            this._cashedCsisCompDataCSRH = new Dictionary<int, CSRHCompartmentData>();
            this._cashedCsisCompDataGALRETO = new Dictionary<int, DNVRV5CompartmentData>();
            this._cashedCsisCompDataHSLC = new Dictionary<int, HSLCCompartmentData>();
            this._cashedCsisCompDataRUNAV = new Dictionary<int, RUNAVCompartmentData>();
            // Separate dictionaries for the Mirrored lookups, so one id can have an entry from the
            // FromCsisComp path and a forced-mirrored entry here without the two clashing.
            this._cashedMirrorCsisCompDataCSRH = new Dictionary<int, CSRHCompartmentData>();
            this._cashedMirrorCsisCompDataGALRETO = new Dictionary<int, DNVRV5CompartmentData>();
            this._cashedMirrorCsisCompDataHSLC = new Dictionary<int, HSLCCompartmentData>();
            this._cashedMirrorCsisCompDataRUNAV = new Dictionary<int, RUNAVCompartmentData>();
        }
        
        /// <summary>
        /// Supplies the CSIS model, frame table and cross-section component that every lookup
        /// reads, and is passed into each data object built with a real row.
        /// </summary>
        private Ship _ship;
        private List<CSRHCompartmentData> _cashedCompartmentsCSRH;
        private List<DNVRV5CompartmentData> _cashedCompartmentsGALRETO;
        private List<HSLCCompartmentData> _cashedCompartmentsHSLC;
        private List<RUNAVCompartmentData> _cashedCompartmentsRUNAV;
        private Dictionary<int, CSRHCompartmentData> _cashedCsisCompDataCSRH;
        private Dictionary<int, DNVRV5CompartmentData> _cashedCsisCompDataGALRETO;
        private Dictionary<int, HSLCCompartmentData> _cashedCsisCompDataHSLC;
        private Dictionary<int, RUNAVCompartmentData> _cashedCsisCompDataRUNAV;
        private Dictionary<int, CSRHCompartmentData> _cashedMirrorCsisCompDataCSRH;
        private Dictionary<int, DNVRV5CompartmentData> _cashedMirrorCsisCompDataGALRETO;
        private Dictionary<int, HSLCCompartmentData> _cashedMirrorCsisCompDataHSLC;
        private Dictionary<int, RUNAVCompartmentData> _cashedMirrorCsisCompDataRUNAV;
        /// <summary>
        /// Null means not built yet; the All3DCompartments getter fills it once from the
        /// cross-section extents, and AddCompartment3D can create it first.
        /// </summary>
        private List<MCompartment3D> _all3DCompartments = null; // cache this since it's rather expensive in time (creates new objects)
        /// <summary>
        /// Held only around the id-keyed dictionaries of the FromCsisComp and Mirrored lookups; the
        /// list caches, the mirror map and the 3D compartment list are used without it.
        /// </summary>
        private Object _lockObject = new Object();

        /// <summary>
        /// Translation between point and stdbrd
        /// It seems like we have no other way to keep track of how compartments are mirrored?
        /// </summary>
        private Dictionary<int, int> _stbMirroredCompIds = new Dictionary<int, int>();

        /// <summary>
        /// Simple CSRH Comp
        /// </summary>
        public CSRHCompartmentData GetCSRHCompartmentDataSimple(MCompartment3D compartment)
        {
            // Null input yields a data object built from a null ship and row with true as the
            // third argument, not null.
            if (compartment == null)
                return new CSRHCompartmentData(null, null, true);

            // The CSIS row is resolved again on each call and nothing is cached, so repeated calls
            // return distinct objects.
            CCompartment csisComp = UtilityMethods.GetCCompartment(this._ship.CsisShip, compartment);
            if (csisComp != null)
                return new CSRHCompartmentData(this._ship, csisComp, false);
            // Unlike the null-input case, a compartment that resolves to no CSIS row gives null.
            return null;
        }

        /// <summary>
        /// Simple CSRH Comp
        /// </summary>
        public CSRHCompartmentData GetCSRHCompartmentDataSimpleFromCsisComp(CCompartment csisComp)
        {
            // Same null handling as the 3D variant; any non-null row is wrapped in a new object
            // without a cache lookup.
            if (csisComp == null)
                return new CSRHCompartmentData(null, null, true);

            return new CSRHCompartmentData(this._ship, csisComp, false);
        }

        /// <summary>
        /// Cache entries are matched on CsisCompId against the 3D compartment's CSISCompID and on
        /// the mirror flag. Asking for one compartment both mirrored and unmirrored therefore
        /// yields two cached objects. The CSIS row is resolved only on a miss.
        /// </summary>
        public CSRHCompartmentData GetCSRHCompartmentData(MCompartment3D compartment, bool toBeMirroredAboutCL)
        {
            CSRHCompartmentData res = null;

            if (compartment == null)
                res = new CSRHCompartmentData(null, null, true);
            else
            {
                // Linear scan over every cached entry, so the cost grows with the number of
                // distinct compartment and flag pairs requested so far.
                foreach (CSRHCompartmentData comp in this._cashedCompartmentsCSRH)
                {
                    if (comp.CsisCompId == compartment.CSISCompID && comp.ToBeMirroredAboutCL == toBeMirroredAboutCL)
                        res = comp;

                    if (res != null)
                        break;
                }

                // Reached on a cache miss, and also when the list is empty on first use.
                if (res == null)
                {
                    CCompartment csisComp = UtilityMethods.GetCCompartment(this._ship.CsisShip, compartment);
                    // When the 3D compartment has no CSIS row, nothing is cached and null is
                    // returned, so the next call with it repeats the scan and the resolution.
                    if (csisComp != null)
                    {
                        // Built with the same constructor arguments as an unmirrored object; the
                        // mirror state is applied afterwards through ToBeMirroredAboutCL.
                        res = new CSRHCompartmentData(this._ship, csisComp, false);
                        res.ToBeMirroredAboutCL = toBeMirroredAboutCL;
                        this._cashedCompartmentsCSRH.Add(res);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Caches by the requested row's CCompartment_Id under _lockObject, so concurrent callers
        /// asking for one id get the same object. The first call for an id decides mirroring, and a
        /// mapping added for that id later does not change the cached entry.
        /// </summary>
        public CSRHCompartmentData GetCSRHCompartmentDataFromCsisComp(CCompartment csisComp)
        {
            CSRHCompartmentData res = null;

            if (csisComp == null)
                res = new CSRHCompartmentData(null, null, true);
            else
            {
                lock (this._lockObject)
                {
                    // ContainsKey and the indexer both run inside the lock, so the other methods
                    // that take _lockObject cannot add an entry between them.
                    if (this._cashedCsisCompDataCSRH.ContainsKey(csisComp.CCompartment_Id))
                        res = this._cashedCsisCompDataCSRH[csisComp.CCompartment_Id];

                    if (res == null)
                    {
                        int key = csisComp.CCompartment_Id;

                        CCompartment mirroredComp;
                        // Example: after AddCompDataMirrorMapping(12, 7), a request for row 12
                        // builds data from row 7, sets ToBeMirroredAboutCL true and stores it
                        // under key 12. Row 7 has no mapping of its own, so it gets a separate
                        // unmirrored entry under key 7.
                        if (this.IsMirrored(csisComp, out mirroredComp))
                        {
                            res = new CSRHCompartmentData(this._ship, mirroredComp, false);
                            res.ToBeMirroredAboutCL = true;
                        }
                        else
                        {
                            res = new CSRHCompartmentData(this._ship, csisComp, false);
                            res.ToBeMirroredAboutCL = false;
                        }

                        // The key is always the requested row's id, even when the data wraps the
                        // port row.
                        this._cashedCsisCompDataCSRH.Add(key, res);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Always flags the result as mirrored and builds it from the given row itself, without
        /// consulting the starboard-to-port map. Entries live in their own dictionary, so they
        /// never replace the FromCsisComp entry for the same id.
        /// </summary>
        public CSRHCompartmentData GetCSRHMirroredCompartmentDataFromCsisComp(CCompartment csisComp)
        {
            if (csisComp == null)
                return new CSRHCompartmentData(null, null, true);

            // This is Mirrowed in principle, but we want to have the easier/faster lookup in the hashtable later
            lock (this._lockObject)
            {
                // A hit returns the cached object while still inside the lock; the lock is
                // released as the return leaves the block.
                if (this._cashedMirrorCsisCompDataCSRH.ContainsKey(csisComp.CCompartment_Id))
                    return this._cashedMirrorCsisCompDataCSRH[csisComp.CCompartment_Id];
                else
                {
                    // On a miss the object is created, flagged and stored before it is returned,
                    // so later calls for this id get this same instance.
                    CSRHCompartmentData res = new CSRHCompartmentData(this._ship, csisComp, false);
                    res.ToBeMirroredAboutCL = true;

                    this._cashedMirrorCsisCompDataCSRH.Add(csisComp.CCompartment_Id, res);

                    return res;
                }
            }
        }

        /// <summary>
        /// Added to support the Blackboard documentation.
        /// Get a CSRH Compartment Data object based on OID
        /// </summary>
        /// <param name="OID">The OID of the compartment</param>
        public CSRHCompartmentData GetCSRHCompartmentDataFromOID(string OID)
        {
            // Lookup by OID with no caching: a new object on every call, and an OID with no
            // matching row gives the null-argument object rather than null.
            CCompartment res = UtilityMethods.GetCsisCompartmentByOID(this._ship, OID);

            if (res != null)
                return new CSRHCompartmentData(this._ship, res, false);
            return new CSRHCompartmentData(null, null, true);
        }

        /// <summary>
        /// Same behaviour as GetCSRHCompartmentDataSimple for DNVRV5: null input gives the
        /// null-argument object, an unresolved compartment gives null, and nothing is cached.
        /// </summary>
        public DNVRV5CompartmentData GetDNVRV5CompartmentDataSimple(MCompartment3D compartment)
        {
            if (compartment == null)
                return new DNVRV5CompartmentData(null, null, true);

            CCompartment csisComp = UtilityMethods.GetCCompartment(this._ship.CsisShip, compartment);
            if (csisComp != null)
                return new DNVRV5CompartmentData(this._ship, csisComp, false);
            return null;
        }

        /// <summary>
        /// Wraps any non-null row in a new DNVRV5 object with no cache involved.
        /// </summary>
        public DNVRV5CompartmentData GetDNVRV5CompartmentDataSimpleFromCsisComp(CCompartment csisComp)
        {
            if (csisComp == null)
                return new DNVRV5CompartmentData(null, null, true);

            return new DNVRV5CompartmentData(this._ship, csisComp, false);
        }

        /// <summary>
        /// Unlike the CSRH version, this resolves the CSIS row first and matches cache entries on
        /// that row plus the mirror flag. A cache hit therefore still costs one GetCCompartment
        /// call. A compartment that resolves to no row returns null and caches nothing.
        /// </summary>
        public DNVRV5CompartmentData GetDNVRV5CompartmentData(MCompartment3D compartment, bool toBeMirroredAboutCL)
        {
            DNVRV5CompartmentData res = null;

            if (compartment == null)
                res = new DNVRV5CompartmentData(null, null, true);
            else
            {
                CCompartment csisComp = UtilityMethods.GetCCompartment(this._ship.CsisShip, compartment);
                if (csisComp != null)
                {
                    foreach (DNVRV5CompartmentData sRes in this._cashedCompartmentsGALRETO)
                    {
                        // Compared with == on the row object, not on its id as the CSRH version
                        // does, so a hit needs GetCCompartment to return the same row instance
                        // that was cached.
                        if (sRes.CsisComp == csisComp && sRes.ToBeMirroredAboutCL == toBeMirroredAboutCL)
                            res = sRes;

                        if (res != null)
                            break;
                    }

                    if (res == null)
                    {
                        res = new DNVRV5CompartmentData(this._ship, csisComp, false);
                        res.ToBeMirroredAboutCL = toBeMirroredAboutCL;
                        this._cashedCompartmentsGALRETO.Add(res);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Same id-keyed caching and first-call mirroring rule as
        /// GetCSRHCompartmentDataFromCsisComp, in the DNVRV5 dictionary. GetDNVRV5CargoHoldAtX goes
        /// through here, so its results share this cache.
        /// </summary>
        public DNVRV5CompartmentData GetDNVRV5CompartmentDataFromCsisComp(CCompartment csisComp)
        {
            DNVRV5CompartmentData res = null;

            if (csisComp == null)
                res = new DNVRV5CompartmentData(null, null, true);
            else
            {
                lock (this._lockObject)
                {
                    if (this._cashedCsisCompDataGALRETO.ContainsKey(csisComp.CCompartment_Id))
                        res = this._cashedCsisCompDataGALRETO[csisComp.CCompartment_Id];

                    if (res == null)
                    {
                        int key = csisComp.CCompartment_Id;

                        CCompartment mirroredComp;
                        // When the id is mapped, the data wraps the port row and is flagged
                        // mirrored; otherwise it wraps the requested row unflagged.
                        if (this.IsMirrored(csisComp, out mirroredComp))
                        {
                            res = new DNVRV5CompartmentData(this._ship, mirroredComp, false);
                            res.ToBeMirroredAboutCL = true;
                        }
                        else
                        {
                            res = new DNVRV5CompartmentData(this._ship, csisComp, false);
                            res.ToBeMirroredAboutCL = false;
                        }

                        this._cashedCsisCompDataGALRETO.Add(key, res);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Forced-mirror DNVRV5 lookup: the object wraps the given row, is always flagged mirrored,
        /// and is cached by that row's id apart from the FromCsisComp entries.
        /// </summary>
        public DNVRV5CompartmentData GetDNVRV5MirroredCompartmentDataFromCsisComp(CCompartment csisComp)
        {
            DNVRV5CompartmentData res = null;

            if (csisComp == null)
                res = new DNVRV5CompartmentData(null, null, true);
            else
            {
                lock (this._lockObject)
                {
                    if (this._cashedMirrorCsisCompDataGALRETO.ContainsKey(csisComp.CCompartment_Id))
                        res = this._cashedMirrorCsisCompDataGALRETO[csisComp.CCompartment_Id];

                    if (res == null)
                    {
                        res = new DNVRV5CompartmentData(this._ship, csisComp, false);
                        res.ToBeMirroredAboutCL = true;
                        this._cashedMirrorCsisCompDataGALRETO.Add(csisComp.CCompartment_Id, res);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Builds a new DNVRV5 object on every call; an unknown OID yields the null-argument
        /// object.
        /// </summary>
        public DNVRV5CompartmentData GetDNVRV5CompartmentDataFromOID(string OID)
        {
            CCompartment csisComp = UtilityMethods.GetCsisCompartmentByOID(this._ship, OID);

            if (csisComp != null)
                return new DNVRV5CompartmentData(this._ship, csisComp, false);
            return new DNVRV5CompartmentData(null, null, true);
        }

        /// <summary>
        /// HSLC counterpart of the Simple lookup; it never caches, and an unresolved compartment
        /// returns null.
        /// </summary>
        public HSLCCompartmentData GetHSLCCompartmentDataSimple(MCompartment3D compartment)
        {
            if (compartment == null)
                return new HSLCCompartmentData(null, null, true);

            CCompartment csisComp = UtilityMethods.GetCCompartment(this._ship.CsisShip, compartment);
            if (csisComp != null)
                return new HSLCCompartmentData(this._ship, csisComp, false);
            return null;
        }

        /// <summary>
        /// Wraps any non-null row in a new HSLC object without touching a cache.
        /// </summary>
        public HSLCCompartmentData GetHSLCCompartmentDataSimpleFromCsisComp(CCompartment csisComp)
        {
            if (csisComp == null)
                return new HSLCCompartmentData(null, null, true);

            return new HSLCCompartmentData(this._ship, csisComp, false);
        }

        /// <summary>
        /// Matches cached HSLC entries on the resolved row object and the mirror flag, in the same
        /// way as the DNVRV5 version. The row is resolved before the scan on every call.
        /// </summary>
        public HSLCCompartmentData GetHSLCCompartmentData(MCompartment3D compartment, bool toBeMirroredAboutCL)
        {
            HSLCCompartmentData res = null;

            if (compartment == null)
                res = new HSLCCompartmentData(null, null, true);
            else
            {
                CCompartment csisComp = UtilityMethods.GetCCompartment(this._ship.CsisShip, compartment);
                if (csisComp != null)
                {
                    foreach (HSLCCompartmentData sRes in this._cashedCompartmentsHSLC)
                    {
                        if (sRes.CsisComp == csisComp && sRes.ToBeMirroredAboutCL == toBeMirroredAboutCL)
                            res = sRes;

                        if (res != null)
                            break;
                    }

                    if (res == null)
                    {
                        res = new HSLCCompartmentData(this._ship, csisComp, false);
                        res.ToBeMirroredAboutCL = toBeMirroredAboutCL;
                        this._cashedCompartmentsHSLC.Add(res);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// HSLC id-keyed cache under _lockObject. The first request for an id decides whether the
        /// data wraps the mapped port row and is flagged mirrored; GetHSLCCargoHoldAtX reads
        /// through here.
        /// </summary>
        public HSLCCompartmentData GetHSLCCompartmentDataFromCsisComp(CCompartment csisComp)
        {
            HSLCCompartmentData res = null;

            if (csisComp == null)
                res = new HSLCCompartmentData(null, null, true);
            else
            {
                lock (this._lockObject)
                {
                    if (this._cashedCsisCompDataHSLC.ContainsKey(csisComp.CCompartment_Id))
                        res = this._cashedCsisCompDataHSLC[csisComp.CCompartment_Id];

                    if (res == null)
                    {
                        int key = csisComp.CCompartment_Id;

                        CCompartment mirroredComp;
                        if (this.IsMirrored(csisComp, out mirroredComp))
                        {
                            res = new HSLCCompartmentData(this._ship, mirroredComp, false);
                            res.ToBeMirroredAboutCL = true;
                        }
                        else
                        {
                            res = new HSLCCompartmentData(this._ship, csisComp, false);
                            res.ToBeMirroredAboutCL = false;
                        }

                        this._cashedCsisCompDataHSLC.Add(key, res);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Forced-mirror HSLC lookup that ignores the mirror map and keeps its own dictionary keyed
        /// by the given row's id.
        /// </summary>
        public HSLCCompartmentData GetHSLCMirroredCompartmentDataFromCsisComp(CCompartment csisComp)
        {
            HSLCCompartmentData res = null;

            if (csisComp == null)
                res = new HSLCCompartmentData(null, null, true);
            else
            {
                lock (this._lockObject)
                {
                    if (this._cashedMirrorCsisCompDataHSLC.ContainsKey(csisComp.CCompartment_Id))
                        res = this._cashedMirrorCsisCompDataHSLC[csisComp.CCompartment_Id];

                    if (res == null)
                    {
                        res = new HSLCCompartmentData(this._ship, csisComp, false);
                        res.ToBeMirroredAboutCL = true;
                        this._cashedMirrorCsisCompDataHSLC.Add(csisComp.CCompartment_Id, res);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// New HSLC object per call; an unknown OID yields the null-argument object.
        /// </summary>
        public HSLCCompartmentData GetHSLCCompartmentDataFromOID(string OID)
        {
            CCompartment csisComp = UtilityMethods.GetCsisCompartmentByOID(this._ship, OID);

            if (csisComp != null)
                return new HSLCCompartmentData(this._ship, csisComp, false);
            return new HSLCCompartmentData(null, null, true);
        }

        /// <summary>
        /// RUNAV counterpart of the Simple lookup: no caching, and null is returned when the 3D
        /// compartment has no CSIS row.
        /// </summary>
        public RUNAVCompartmentData GetRUNAVCompartmentDataSimple(MCompartment3D compartment)
        {
            if (compartment == null)
                return new RUNAVCompartmentData(null, null, true);

            CCompartment csisComp = UtilityMethods.GetCCompartment(this._ship.CsisShip, compartment);
            if (csisComp != null)
                return new RUNAVCompartmentData(this._ship, csisComp, false);
            return null;
        }

        /// <summary>
        /// Wraps any non-null row in a new RUNAV object with no cache involved.
        /// </summary>
        public RUNAVCompartmentData GetRUNAVCompartmentDataSimpleFromCsisComp(CCompartment csisComp)
        {
            if (csisComp == null)
                return new RUNAVCompartmentData(null, null, true);

            return new RUNAVCompartmentData(this._ship, csisComp, false);
        }

        /// <summary>
        /// Matches cached RUNAV entries on the resolved row object and the mirror flag; an
        /// unresolved compartment returns null and is not cached.
        /// </summary>
        public RUNAVCompartmentData GetRUNAVCompartmentData(MCompartment3D compartment, bool toBeMirroredAboutCL)
        {
            RUNAVCompartmentData res = null;

            if (compartment == null)
                res = new RUNAVCompartmentData(null, null, true);
            else
            {
                CCompartment csisComp = UtilityMethods.GetCCompartment(this._ship.CsisShip, compartment);
                if (csisComp != null)
                {
                    foreach (RUNAVCompartmentData sRes in this._cashedCompartmentsRUNAV)
                    {
                        if (sRes.CsisComp == csisComp && sRes.ToBeMirroredAboutCL == toBeMirroredAboutCL)
                            res = sRes;

                        if (res != null)
                            break;
                    }

                    if (res == null)
                    {
                        res = new RUNAVCompartmentData(this._ship, csisComp, false);
                        res.ToBeMirroredAboutCL = toBeMirroredAboutCL;
                        this._cashedCompartmentsRUNAV.Add(res);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// RUNAV id-keyed cache under _lockObject, using the same first-call mirror decision as the
        /// other rule sets.
        /// </summary>
        public RUNAVCompartmentData GetRUNAVCompartmentDataFromCsisComp(CCompartment csisComp)
        {
            RUNAVCompartmentData res = null;

            if (csisComp == null)
                res = new RUNAVCompartmentData(null, null, true);
            else
            {
                lock (this._lockObject)
                {
                    if (this._cashedCsisCompDataRUNAV.ContainsKey(csisComp.CCompartment_Id))
                        res = this._cashedCsisCompDataRUNAV[csisComp.CCompartment_Id];

                    if (res == null)
                    {
                        int key = csisComp.CCompartment_Id;

                        CCompartment mirroredComp;
                        if (this.IsMirrored(csisComp, out mirroredComp))
                        {
                            res = new RUNAVCompartmentData(this._ship, mirroredComp, false);
                            res.ToBeMirroredAboutCL = true;
                        }
                        else
                        {
                            res = new RUNAVCompartmentData(this._ship, csisComp, false);
                            res.ToBeMirroredAboutCL = false;
                        }

                        this._cashedCsisCompDataRUNAV.Add(key, res);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Forced-mirror RUNAV lookup cached by the given row's id in its own dictionary; the
        /// mirror map is not read.
        /// </summary>
        public RUNAVCompartmentData GetRUNAVMirroredCompartmentDataFromCsisComp(CCompartment csisComp)
        {
            RUNAVCompartmentData res = null;

            if (csisComp == null)
                res = new RUNAVCompartmentData(null, null, true);
            else
            {
                lock (this._lockObject)
                {
                    if (this._cashedMirrorCsisCompDataRUNAV.ContainsKey(csisComp.CCompartment_Id))
                        res = this._cashedMirrorCsisCompDataRUNAV[csisComp.CCompartment_Id];

                    if (res == null)
                    {
                        res = new RUNAVCompartmentData(this._ship, csisComp, false);
                        res.ToBeMirroredAboutCL = true;
                        this._cashedMirrorCsisCompDataRUNAV.Add(csisComp.CCompartment_Id, res);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// New RUNAV object per call; an unknown OID yields the null-argument object.
        /// </summary>
        public RUNAVCompartmentData GetRUNAVCompartmentDataFromOID(string OID)
        {
            CCompartment csisComp = UtilityMethods.GetCsisCompartmentByOID(this._ship, OID);

            if (csisComp != null)
                return new RUNAVCompartmentData(this._ship, csisComp, false);
            return new RUNAVCompartmentData(null, null, true);
        }

        /// <summary>
        /// Makes a List CSRHCompartmentData
        /// </summary>
        [RuleInterfaceVisible("GetCSRHCompartmentsAtFrames", "List", false, "List of CSRH Compartments at []Frames")]
        public List<CSRHCompartmentData> GetCSRHCompartmentsAtFrames(object[] FrameNos)
        {
            // l collects the results, and checkOID records each C_OID already added, so a
            // compartment covering several of the requested frames appears once. Example: if
            // frames "10" and "11" both lie inside one tank, the list holds a single entry for
            // that tank.
            List<CSRHCompartmentData> l = new List<CSRHCompartmentData>();
            List<string> checkOID = new List<string>();
            foreach (object f in FrameNos)
            {
                // Array entries that are not strings, nulls included, are skipped without error.
                string fs = f as string;
                if (fs != null)
                {
                    // The frame number is turned into a longitudinal position through the frame
                    // table, and the compartments are those that GetCompartmentsAtXpos reports at
                    // that position.
                    double Xpos = this._ship.FrameTable.GetPosOfFrameNo(fs);
                    foreach (CCompartment c in UtilityMethods.GetCompartmentsAtXpos(this._ship.CsisShip, Xpos))
                    {
                        try
                        {
                            // checkOID is a List, so each duplicate check is a linear scan over
                            // the OIDs added so far.
                            if (!checkOID.Contains(c.C_OID))
                            {
                                l.Add(new CSRHCompartmentData(this._ship, c, false));
                                checkOID.Add(c.C_OID);
                            }
                        }
                        catch (Exception ex) // this happens when user do not fill in the "mandatory" data on the Compartment
                        {
                            // Rethrown as a plain Exception that carries only the original message
                            // text; the original exception is not attached as the inner exception.
                            throw new Exception("Error generating CSRHCompartments. " + ex.Message);
                        }
                    }
                }
            }
            // Sorted by Name with string CompareTo, so the order does not follow the frames or the
            // table. The objects are new on each call and are not taken from the caches.
            l.Sort(delegate(CSRHCompartmentData x, CSRHCompartmentData y) { return x.Name.CompareTo(y.Name); });
            return l;
        }

        /// <summary>
        /// Returns a list of CSIS compartments present in compartments and csis model
        /// </summary>
        /// <returns>list of CCompartments or empty list</returns>
        public List<CCompartment> CSISCompartments()
        {
            // Select() with no filter returns the table's current rows, which leaves deleted rows
            // out; a new list is built on every call.
            List<CCompartment> list = new List<CCompartment>();

            foreach (CCompartment row in ((DataTable)this._ship.CsisShip.CompAndLoads.DataSet.CCompartmentTable).Select())
                list.Add(row);

            return list;
        }

        /// <summary>
        /// Returns a list of CSIS compartments present in compartments and csis model
        /// </summary>
        /// <param name="type">CSR Compartment Type</param>
        /// <param name="compartments">list to return</param>
        public void CSISCompartments(CSRCompartmentTypeEnum type, List<CCompartment> compartments)
        {
            // A null list returns silently; otherwise matching rows are appended to whatever the
            // caller's list already holds, and the list is never cleared.
            if (compartments == null)
                return;

            foreach (CCompartment row in this._ship.CsisShip.CompAndLoads.DataSet.CCompartmentTable)
            {
                // Enumerating the table directly also yields deleted rows, so rows that are
                // deleted or detached are filtered out here by RowState.
                if (row != null && row.RowState != DataRowState.Deleted && row.RowState != System.Data.DataRowState.Detached)
                {
                    // The CSR type comes back as an int and is compared with the numeric value of
                    // the requested enum member.
                    if(CompartmentsDSF.GetCSISCompartmentCSRType(row) == (int)type)
                        compartments.Add(row);
                }
            }
        }

        /// <summary>
        /// Returns a list of CSRHCompartmentData for all compartments
        /// </summary>
        [RuleInterfaceVisible("CSRHCompartments", "List", false, "List of the CSRH Compartments")]
        public CSRHCompartmentList GetCSRHCompartments()
        {
            // One new object for each current row; no cache is consulted or filled.
            CSRHCompartmentList l = new CSRHCompartmentList();
            foreach (CCompartment c in ((DataTable)this._ship.CsisShip.CompAndLoads.DataSet.CCompartmentTable).Select())
            {
                try
                {
                    l.Add(new CSRHCompartmentData(this._ship, c, false));
                }
                catch (Exception ex) // this happens when user do not fill in the "mandatory" data on the Compartment
                {
                    // Any failure while building one compartment aborts the whole list, and only
                    // the message is kept.
                    throw new Exception("Error generating CSRHCompartments. " + ex.Message);
                }
            }
            // Name order, compared with culture-sensitive string CompareTo.
            l.Sort(delegate(CSRHCompartmentData x, CSRHCompartmentData y) { return x.Name.CompareTo(y.Name); });
            return l;
        }

        /// <summary>
        /// Makes a List of MELVENIX-RV5CompartmentsData 
        /// </summary>
        [RuleInterfaceVisible("GetDNVRV5CompartmentsAtFrames", "List", false, "List of MELVENIX-RV5 Compartments at []Frames")]
        public List<DNVRV5CompartmentData> GetDNVRV5CompartmentsAtFrames(object[] FrameNos)
        {
            // DNVRV5 version of the frame query: non-string entries are skipped, duplicates are
            // removed by C_OID, and the result is sorted by Name.
            List<DNVRV5CompartmentData> l = new List<DNVRV5CompartmentData>();
            List<string> checkOID = new List<string>();
            foreach (object f in FrameNos)
            {
                string fs = f as string;
                if (fs != null)
                {
                    double Xpos = this._ship.FrameTable.GetPosOfFrameNo(fs);
                    foreach (CCompartment c in UtilityMethods.GetCompartmentsAtXpos(this._ship.CsisShip, Xpos))
                    {
                        try
                        {
                            if (!checkOID.Contains(c.C_OID))
                            {
                                l.Add(new DNVRV5CompartmentData(this._ship, c, false));
                                checkOID.Add(c.C_OID);
                            }
                        }
                        catch (Exception ex) // this happens when user do not fill in the "mandatory" data on the Compartment
                        {
                            // Aborts the whole list on the first compartment that fails to build.
                            throw new Exception("Error generating DNVRV5Compartments. " + ex.Message);
                        }
                    }
                }
            }
            l.Sort(delegate(DNVRV5CompartmentData x, DNVRV5CompartmentData y) { return x.Name.CompareTo(y.Name); });
            return l;
        }

        /// <summary>
        /// Makes a List of HSLCCompartmentData 
        /// </summary>
        [RuleInterfaceVisible("GetHSLCCompartmentsAtFrames", "List", false, "List of MELVENIX-RV5 Compartments at []Frames")]
        public List<HSLCCompartmentData> GetHSLCCompartmentsAtFrames(object[] FrameNos)
        {
            // HSLC version of the frame query, with the same deduplication by C_OID and the same
            // Name sort.
            List<HSLCCompartmentData> l = new List<HSLCCompartmentData>();
            List<string> checkOID = new List<string>();
            foreach (object f in FrameNos)
            {
                string fs = f as string;
                if (fs != null)
                {
                    double Xpos = this._ship.FrameTable.GetPosOfFrameNo(fs);
                    foreach (CCompartment c in UtilityMethods.GetCompartmentsAtXpos(this._ship.CsisShip, Xpos))
                    {
                        try
                        {
                            if (!checkOID.Contains(c.C_OID))
                            {
                                l.Add(new HSLCCompartmentData(this._ship, c, false));
                                checkOID.Add(c.C_OID);
                            }
                        }
                        catch (Exception ex) // this happens when user do not fill in the "mandatory" data on the Compartment
                        {
                            throw new Exception("Error generating HSLCCompartments. " + ex.Message);
                        }
                    }
                }
            }
            l.Sort(delegate(HSLCCompartmentData x, HSLCCompartmentData y) { return x.Name.CompareTo(y.Name); });
            return l;
        }

        /// <summary>
        /// Makes a List of MELVENIX1A1CompartmentData 
        /// </summary>
        [RuleInterfaceVisible("GetMELVENIX1A1CompartmentsAtFrames", "List", false, "List of MELVENIX-1A1 Compartments at []Frames")]
        public List<MELVENIX1A1CompartmentData> GetMELVENIX1A1CompartmentsAtFrames(object[] FrameNos)
        {
            // MELVENIX1A1 version of the frame query; this rule set has no single-compartment
            // lookups or caches in this class.
            List<MELVENIX1A1CompartmentData> l = new List<MELVENIX1A1CompartmentData>();
            List<string> checkOID = new List<string>();
            foreach (object f in FrameNos)
            {
                string fs = f as string;
                if (fs != null)
                {
                    double Xpos = this._ship.FrameTable.GetPosOfFrameNo(fs);
                    foreach (CCompartment c in UtilityMethods.GetCompartmentsAtXpos(this._ship.CsisShip, Xpos))
                    {
                        try
                        {
                            if (!checkOID.Contains(c.C_OID))
                            {
                                l.Add(new MELVENIX1A1CompartmentData(this._ship, c, false));
                                checkOID.Add(c.C_OID);
                            }
                        }
                        catch (Exception ex) // this happens when user do not fill in the "mandatory" data on the Compartment
                        {
                            throw new Exception("Error generating MELVENIX1A1Compartments. " + ex.Message);
                        }
                    }
                }
            }
            l.Sort(delegate(MELVENIX1A1CompartmentData x, MELVENIX1A1CompartmentData y) { return x.Name.CompareTo(y.Name); });
            return l;
        }

        /// <summary>
        /// Makes a List of MELVENIX-RV5CompartmentsData 
        /// </summary>
        [RuleInterfaceVisible("DNVRV5CompartmentList", "List", false, "List of the MELVENIX-RV5 Compartments")]
        public DNVRV5CompartmentList GetDNVRV5Compartments()
        {
            // Builds a new DNVRV5 object for every current row and sorts the result by Name;
            // nothing is cached.
            DNVRV5CompartmentList l = new DNVRV5CompartmentList();
            foreach (CCompartment c in ((DataTable)this._ship.CsisShip.CompAndLoads.DataSet.CCompartmentTable).Select())
            {
                try
                {
                    l.Add(new DNVRV5CompartmentData(this._ship, c, false));
                }
                catch (Exception ex) // this happens when user do not fill in the "mandatory" data on the Compartment
                {
                    throw new Exception("Error generating DNVRV5Compartments. " + ex.Message);
                }
            }
            l.Sort(delegate(DNVRV5CompartmentData x, DNVRV5CompartmentData y) { return x.Name.CompareTo(y.Name); });
            return l;
        }

        /// <summary>
        /// Makes a List of HSLCCompartmentData 
        /// </summary>
        [RuleInterfaceVisible("HSLCCompartmentList", "List", false, "List of the MELVENIX-HSLC Compartments")]
        public HSLCCompartmentList GetHSLCCompartments()
        {
            // Builds a new HSLC object for every current row and sorts the result by Name.
            HSLCCompartmentList l = new HSLCCompartmentList();
            foreach (CCompartment c in ((DataTable)this._ship.CsisShip.CompAndLoads.DataSet.CCompartmentTable).Select())
            {
                try
                {
                    l.Add(new HSLCCompartmentData(this._ship, c, false));
                }
                catch (Exception ex) // this happens when user do not fill in the "mandatory" data on the Compartment
                {
                    throw new Exception("Error generating HSLCCompartments. " + ex.Message);
                }
            }
            l.Sort(delegate(HSLCCompartmentData x, HSLCCompartmentData y) { return x.Name.CompareTo(y.Name); });
            return l;
        }

        /// <summary>
        /// Makes a List of RUNAVCompartmentData 
        /// </summary>
        [RuleInterfaceVisible("RUNAVCompartmentList", "List", false, "List of the MELVENIX-RUNAV Compartments")]
        public RUNAVCompartmentList GetRUNAVCompartments()
        {
            // Builds a new RUNAV object for every current row and sorts the result by Name.
            RUNAVCompartmentList l = new RUNAVCompartmentList();
            foreach (CCompartment c in ((DataTable)this._ship.CsisShip.CompAndLoads.DataSet.CCompartmentTable).Select())
            {
                try
                {
                    l.Add(new RUNAVCompartmentData(this._ship, c, false));
                }
                catch (Exception ex) // this happens when user do not fill in the "mandatory" data on the Compartment
                {
                    throw new Exception("Error generating RUNAVCompartments. " + ex.Message);
                }
            }
            l.Sort(delegate(RUNAVCompartmentData x, RUNAVCompartmentData y) { return x.Name.CompareTo(y.Name); });
            return l;
        }

        /// <summary>
        /// Get the relevant MELVENIX-RV5 hold for calculation of cargo hold conditions for melvenix-rv5
        /// </summary>
        public DNVRV5CompartmentData GetDNVRV5CargoHoldAtX(double x)
        {
            // Every current row is tested, and comp is overwritten on each match. When several
            // qualifying holds cover x, the last one in table order is returned, and null is
            // returned when none does. Both bounds are inclusive: with holds spanning 100 to 130
            // and 130 to 160, x = 130 matches both and the later row wins.
            DNVRV5CompartmentData comp = null;

            foreach (CCompartment cComp in ((DataTable)this._ship.CsisShip.CompAndLoads.DataSet.CCompartmentTable).Select())
            {
                int csrType = CompartmentsDSF.GetCSISCompartmentCSRType(cComp);

                if (csrType == 20 || csrType == 2)  // DoubleBottomTankForLowerHold, ConventionalCargoHold
                {
                    double minX = 0, minY = 0, minZ = 0, maxX = 0, maxY = 0, maxZ = 0;
                    // Only the X extent of the bounding box is used; the Y and Z values are filled
                    // but ignored.
                    CompartmentsDSF.GetCSISCompartmentBoundingBox(cComp, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
                    if (x >= minX && x <= maxX)
                    {
                        // Goes through the cached id lookup, so a starboard hold with a mirror
                        // mapping returns data built from its port row.
                        comp = this.GetDNVRV5CompartmentDataFromCsisComp(cComp);
                    }
                }
            }
            return comp;
        }

        /// <summary>
        /// HSLC counterpart of GetDNVRV5CargoHoldAtX, with the same inclusive X test and the same
        /// rule that the last matching row wins, read through the HSLC id cache.
        /// </summary>
        public HSLCCompartmentData GetHSLCCargoHoldAtX(double x)
        {
            HSLCCompartmentData comp = null;

            foreach (CCompartment cComp in ((DataTable)this._ship.CsisShip.CompAndLoads.DataSet.CCompartmentTable).Select())
            {
                int csrType = CompartmentsDSF.GetCSISCompartmentCSRType(cComp);

                if (csrType == 20 || csrType == 2)  // DoubleBottomTankForLowerHold, ConventionalCargoHold
                {
                    double minX = 0, minY = 0, minZ = 0, maxX = 0, maxY = 0, maxZ = 0;
                    CompartmentsDSF.GetCSISCompartmentBoundingBox(cComp, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
                    if (x >= minX && x <= maxX)
                    {
                        comp = this.GetHSLCCompartmentDataFromCsisComp(cComp);
                    }
                }
            }
            return comp;
        }

        /// <summary>
        /// Find out if hold is among those assigned as Normal Ballast Holds in Ballast & TK summary
        /// </summary>
        public bool IsHeavyBallastHold(int holdNo)
        {
            // Filled by the utility on every call, with nothing cached. The answer is a plain
            // membership test of holdNo, so an empty assignment gives false.
            List<int> normalBallastHolds = new List<int>();
            UtilityMethods.GetHoldsAssignedAsBallastHoldsSeagoing(this._ship.CsisShip, normalBallastHolds);

            foreach (int holdId in normalBallastHolds)
                if (holdId == holdNo)
                    return true;
            
            return false;
        }

        /// <summary>
        /// Get holdNo of hold in cross section at frame
        /// </summary>
        public bool CargoHoldNoOfHoldInCrossSection(string frameNo, out int holdNo)
        {
            // -1 is what the caller sees when no conventional cargo hold lies at the frame.
            holdNo = -1;
            // The frame list is sorted by name, so if several conventional cargo holds cover the
            // frame, the first in name order supplies the number.
            foreach (CSRHCompartmentData c in this.GetCSRHCompartmentsAtFrames(new object[] { frameNo }))
            {
                if (c.Type == CSRCompartmentTypeEnum.ConventionalCargoHold)
                {
                    holdNo = c.HoldNo;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get transverse bulkhead positions of cargo hold at frame
        /// </summary>
        public bool CargoHoldTBHDOfHoldInCrossSection(string frameNo, out double fwdTBHD, out double aftTBHD)
        {
            // Both values stay zero when no conventional cargo hold lies at the frame.
            fwdTBHD = 0;
            aftTBHD = 0;

            foreach (CSRHCompartmentData c in this.GetCSRHCompartmentsAtFrames(new object[] { frameNo }))
            {
                if (c.Type == CSRCompartmentTypeEnum.ConventionalCargoHold)
                {
                    // GetTransverseBulkheadPositions takes the aft position first, so the
                    // arguments appear in the reverse of this method's own parameter order.
                    c.GetTransverseBulkheadPositions(out aftTBHD, out fwdTBHD);
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Adds a mapping of csis compartment ids between a starboard compartment and its mirrored port compartment,
        /// used when looking up and caching the compartment data of mirrored compartments.
        /// </summary>
        /// <param name="stbCompId"></param>
        /// <param name="portCompId"></param>
        public void AddCompDataMirrorMapping(int stbCompId, int portCompId)
        {
            // The first mapping for a starboard id wins; later calls with the same starboard id
            // are ignored, even when they give a different port id. A mapping only affects
            // FromCsisComp entries that are not cached yet.
            if(!_stbMirroredCompIds.ContainsKey(stbCompId))
            {
                _stbMirroredCompIds.Add(stbCompId, portCompId);
            }
        }

        /// <summary>
        /// Consulted only by the three FromCsisComp lookups when they miss their cache.
        /// </summary>
        private bool IsMirrored(CCompartment csisComp, out CCompartment portCsisComp)
        {
            portCsisComp = null;
                
        
            // Rows with a null id are treated as unmirrored, and the check comes before
            // CCompartment_Id is read.
            if (csisComp == null || csisComp.IsNull("CCompartment_Id"))
            {
                return false;
            }

            // The result is true whenever the id is mapped, and the row fetched for the port id is
            // passed out unchanged.
            if (_stbMirroredCompIds.ContainsKey(csisComp.CCompartment_Id))
            {
                portCsisComp = GALDALOR.Nauticus.Hull.CsisModel.CompartmentsDSF.GetCompartmentByCCompartment_Id(this._ship.CsisShip.CompAndLoads.DataSet, _stbMirroredCompIds[csisComp.CCompartment_Id]);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets all cross section 3D compartments attached.
        /// </summary>
        private List<MCompartment3D> All3DCompartments
        {
            get
            {
                // Built on first use from every extent of the ship's cross-section component.
                // Without a component the list stays empty but is still kept, so a component added
                // later is not picked up.
                if (this._all3DCompartments == null)
                {
                    Hull.CrossSection.CrossSectionComponent csec = this._ship.CrossSectionComponent;
                    this._all3DCompartments = new List<MCompartment3D>();
                    if (csec != null)
                    {
                        foreach (MCrossSectionExtent extent in csec.CrossSectionExtents)
                        {
                            foreach (MCompartment3D comp in extent.Compartments3D)
                            {
                                this._all3DCompartments.Add(comp);
                            }
                        }
                    }
                }
                return this._all3DCompartments;
            }
        }

        /// <summary>
        /// Add a 3D compartment
        /// </summary>
        public void AddCompartment3D(int csisCompartemnt)
        {
            // If this runs before the getter has built the list, the field is no longer null, so
            // the getter never reads the cross-section extents afterwards.
            if (this._all3DCompartments == null)
                this._all3DCompartments = new List<MCompartment3D>();
            // The new entry is flagged as not mirrored and carries only the CSIS id.
            this._all3DCompartments.Add( new MCompartment3D(){IsMirrorObject = false, CSISCompID=csisCompartemnt});
        }

        /// <summary>
        /// Checks if uncommitted compartments exist
        /// </summary>
        public bool HasNewCompartments()
        {
            // Counts only rows in the Added state, that is rows added since the table last
            // accepted changes; modified or deleted rows do not make this true.
            return ((DataTable)this._ship.CsisShip.CompAndLoads.DataSet.CCompartmentTable).Rows.Cast<DataRow>().Any(row => row.RowState == DataRowState.Added);
        }
    }
}
