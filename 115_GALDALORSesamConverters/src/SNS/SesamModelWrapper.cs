/*
 * Gives id-keyed access to the card arrays of a SesamObjectModel. The constructor builds one
 * CardsLookupCache for each of ten card types, keyed by that type's id field, and stores the
 * caches in a dictionary keyed by card Type. The typed getters all go through GetCard, which picks
 * the cache by the type argument and asks it for the id. Requesting an unregistered type throws,
 * and GetCardOrNull is the way to tolerate absent ids.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.SesamModel;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Eccentricity;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Materials;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Transformation;


namespace GALDALOR.Sesam.Converters.SNS
{
    public class SesamModelWrapper
    {
        private readonly SesamObjectModel sesam;
        /// <summary>
        /// Returns the same model instance that was passed to the constructor.
        /// </summary>
        public SesamObjectModel OldModel
        {
            get { return sesam; }
        }
        // Generic collection for most of previously searched already
        // any added cached should be initialized in initialize cache
        Dictionary<System.Type, object> cardsCaches = new Dictionary<System.Type, object>();

        /// <summary>
        /// InitializeCaches must run here, before any getter is used.
        /// </summary>
        public SesamModelWrapper(SesamObjectModel sesam)
        {
            this.sesam = sesam;
            InitializeCaches();
        }
        
        public GNODE GetNodeById(int nodeId)
        {
            return this.GetCard<GNODE>(nodeId);
        }

        public GELREF1 GetElementPropertyReference(int elementId)
        {
            return this.GetCard<GELREF1>(elementId);
        }

        public MGSPRNG GetGroundSpring(int materialId)
        {
            return this.GetCard<MGSPRNG>(materialId);
        }

        public GBEAMG GetProfileProperties(int profileNo)
        {
            return this.GetCard<GBEAMG>(profileNo);
        }

        public GUNIVEC GetWebVector(int gunivecId)
        {
            return this.GetCard<GUNIVEC>(gunivecId);
        }

        public GECCEN GetEccentricity(int eccentricityId)
        {
            return this.GetCard<GECCEN>(eccentricityId);
        }

        /// <summary>
        /// GCOORD cards are keyed by NODENO, so the argument is a node number.
        /// </summary>
        public GCOORD GetGcoord(int nodeInternalId)
        {
            return this.GetCard<GCOORD>(nodeInternalId);
        }

        public GELMNT1 GetElementGeometry(int elementId)
        {
            return this.GetCard<GELMNT1>(elementId);
        }

        /// <summary>
        /// Wraps the gcoord with point 3D.
        /// </summary>
        /// <param name="internalId">Internal ID of the gcord.</param>
        public Point3D GetGcoordPoint(int internalId)
        {
            // No null check here; a missing card is handled however GetCard handles it.
            var gCoord = GetGcoord(internalId);
            var point = gCoord.GetPoint3D();
            return point;
        }

        /// <summary>
        /// Returns thickness for element geometry configuration number
        /// </summary>
        public double GetElementThickness(int geono)
        {
            // GELTH is keyed by GEONO; only the thickness TH is returned.
            return GetCard<GELTH>(geono).TH;
        }

        public TDLOAD GetTdloadOrNull(int loadcaseId)
        {
            // Load cases without a TDLOAD card give null here.
            return GetCardOrNull<TDLOAD>(loadcaseId);
        }

        private void InitializeCaches()
        {
            // Replaces the dictionary created by the field initializer.
            cardsCaches = new Dictionary<System.Type, object>();
            // Each entry pairs a card Type with a cache of that type's array and an id selector. A
            // new card type needs an entry here or GetCache throws, and adding a Type twice makes
            // Dictionary.Add throw.
            cardsCaches.Add(typeof(GNODE),
                            new CardsLookupCache<int, GNODE>(sesam._arGNODE, card => card.NODENO));
            cardsCaches.Add(typeof(GCOORD),
                            new CardsLookupCache<int, GCOORD>(sesam._arGCOORD, card => card.NODENO));
            cardsCaches.Add(typeof(GELMNT1),
                            new CardsLookupCache<int, GELMNT1>(sesam._arGELMNT1, card => card.ELNO));
            cardsCaches.Add(typeof(GECCEN),
                            new CardsLookupCache<int, GECCEN>(sesam._arGECCEN, card => card.ECCNO));
            cardsCaches.Add(typeof(GUNIVEC),
                            new CardsLookupCache<int, GUNIVEC>(sesam._arGUNIVEC, card => card.TRANSNO));
            cardsCaches.Add(typeof(GELREF1),
                            new CardsLookupCache<int, GELREF1>(sesam._arGELREF1, card => card.ELNO));
            // GBEAMG and GELTH both key on GEONO but live in separate caches, chosen by type.
            cardsCaches.Add(typeof(GBEAMG),
                            new CardsLookupCache<int, GBEAMG>(sesam._arGBEAMG, card => card.GEONO));
            cardsCaches.Add(typeof(MGSPRNG),
                            new CardsLookupCache<int, MGSPRNG>(sesam._arMGSPRNG, card => card.Matno));
            cardsCaches.Add(typeof(TDLOAD),
                            new CardsLookupCache<int, TDLOAD>(sesam._arTDLOAD, card => card.LID));
            cardsCaches.Add(typeof(GELTH),
                            new CardsLookupCache<int, GELTH>(sesam._arGELTH, card => card.GEONO));
        }

        public TCard GetCard<TCard>(int id)
        {
            CardsLookupCache<int, TCard> cache = GetCache<int, TCard>();
            return cache.GetCard(id);
        }

        public TCard GetCardOrNull<TCard>(int id) where TCard : class
        {
            CardsLookupCache<int, TCard> cache = GetCache<int, TCard>();
            // Checking ContainsId first lets absent ids return null instead of going to GetCard.
            if (!cache.ContainsId(id))
            {
                return null;
            }

            return cache.GetCard(id);
        }

        private CardsLookupCache<TId, TCard> GetCache<TId, TCard>()
        {
            System.Type cardType = typeof(TCard);
            // Thrown for any card type not registered in InitializeCaches.
            if (!cardsCaches.ContainsKey(cardType))
            {
                throw new System.Exception("No cache for such card");
            }

            // The cast only succeeds when TId matches the registered key type, int for every cache
            // here.
            var result = (CardsLookupCache<TId, TCard>)cardsCaches[cardType];
            return result;
        }
    }
}
