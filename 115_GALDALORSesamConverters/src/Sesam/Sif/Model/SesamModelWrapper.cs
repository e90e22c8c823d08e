/*
 * Wraps a SesamObjectModel and gives id-based access to its cards. At construction it builds one
 * CardsLookupCache per supported card type, each keyed by an id field chosen for that type. The
 * typed getters all go through GetCard or GetCardOrNull, which find the cache by the requested
 * card type. Load case descriptions can also be read in bulk from the model container without
 * going through a cache.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Materials;
using GALDALOR.Sesam.Converters.Sesam.Sif.Nodes;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;
using GALDALOR.Sesam.Converters.Sesam.Sif.Transformation;
using GALDALOR.Sesam.Converters.Sesam.Sif.Eccentricity;
using GALDALOR.Sesam.Converters.Sesam.Sif.Loads;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Model
{
    public class SesamModelWrapper
    {
        /// <summary>
        /// Source model whose card containers feed every cache; it also backs CardBasedObjectModel
        /// and GetAllLoadCaseDescriptions.
        /// </summary>
        private readonly SesamObjectModel sesamObjectModel;
        /// <summary>
        /// Maps a card type to its CardsLookupCache&lt;int, card&gt;, stored as object so caches
        /// for different card types fit in one dictionary; GetCache casts them back.
        /// InitializeCaches replaces the instance created here.
        /// </summary>
        private Dictionary<Type, object> cardsCaches = new Dictionary<Type, object>();

        public SesamModelWrapper(SesamObjectModel sesam)
        {
            this.sesamObjectModel = sesam;
            // Caches are built eagerly here, so the wrapper is ready for lookups as soon as it is
            // constructed.
            InitializeCaches();
        }

        public CardBasedObjectModel CardBasedObjectModel
        {
            get { return sesamObjectModel;}
        }

        public Gnode GetNodeById(int nodeId)
        {
            return this.GetCard<Gnode>(nodeId);
        }

        public Gelref1 GetElementPropertyReference(int elementId)
        {
            return this.GetCard<Gelref1>(elementId);
        }

        public Mgsprng GetGroundSpring(int materialId)
        {
            return this.GetCard<Mgsprng>(materialId);
        }

        public Gbeamg GetProfileProperties(int profileNo)
        {
           return this.GetCard<Gbeamg>(profileNo);
        }

        public Gunivec GetWebVector(int gunivecId)
        {
            return this.GetCard<Gunivec>(gunivecId);
        }

        public Geccen GetEccentricity(int eccentricityId)
        {
            return this.GetCard<Geccen>(eccentricityId);
        }

        /// <summary>
        /// The Gcoord cache is keyed by NODENO, so the id passed here must match the NODENO stored
        /// on the coordinate card.
        /// </summary>
        public Gcoord GetGcoord(int nodeInternalId)
        {
            return this.GetCard<Gcoord>(nodeInternalId);
        }

        public Gelmnt1 GetElementGeometry(int elementId)
        {
            return this.GetCard<Gelmnt1>(elementId);
        }

        /// <summary>
        /// Uses GetCard rather than GetCardOrNull, so there is no null check before GetPoint3D.
        /// </summary>
        public Point3D GetGcoordPoint(int internalId)
        {
            return GetGcoord(internalId).GetPoint3D();
        }

        /// <summary>
        /// Looks up by GEONO, the same key the Gbeamg cache uses, so one geometry number selects a
        /// thickness card here and a beam profile in GetProfileProperties.
        /// </summary>
        public double GetElementThickness(int geono)
        {
            return this.GetCard<GELTH>(geono).TH;
        }

        /// <summary>
        /// This is the only typed getter that tolerates an absent id: it returns null when the
        /// Tdload cache lacks the load case instead of calling GetCard.
        /// </summary>
        public Tdload GetTdloadOrNull(int loadcaseId)
        {
            return this.GetCardOrNull<Tdload>(loadcaseId);
        }

        /// <summary>
        /// Registers one cache per supported card type, each keyed by the field chosen in its
        /// lambda. Nodes and element geometries use IdInternal, and the other types use their own
        /// number fields. GetCache throws for any card type not added here.
        /// </summary>
        private void InitializeCaches()
        {
            cardsCaches = new Dictionary<Type, object>();
            cardsCaches.Add(typeof(Gnode), new CardsLookupCache<int, Gnode>(sesamObjectModel.GetContainer<Gnode>(),
                card => card.IdInternal));
            cardsCaches.Add(typeof(Gcoord), new CardsLookupCache<int, Gcoord>(sesamObjectModel.GetContainer<Gcoord>(),
                                                                              card => card.NODENO));
            cardsCaches.Add(typeof(Gelmnt1),
                            new CardsLookupCache<int, Gelmnt1>(sesamObjectModel.GetContainer<Gelmnt1>(),
                                                               card => card.IdInternal));
            cardsCaches.Add(typeof(Geccen),
                            new CardsLookupCache<int, Geccen>(sesamObjectModel.GetContainer<Geccen>(),
                                                              card => card.ECCNO));
            cardsCaches.Add(typeof(Gunivec),
                            new CardsLookupCache<int, Gunivec>(sesamObjectModel.GetContainer<Gunivec>(),
                                                               card => card.TRANSNO));
            cardsCaches.Add(typeof(Gelref1),
                            new CardsLookupCache<int, Gelref1>(sesamObjectModel.GetContainer<Gelref1>(),
                                                               card => card.ELNO));
            cardsCaches.Add(typeof(Gbeamg),
                            new CardsLookupCache<int, Gbeamg>(sesamObjectModel.GetContainer<Gbeamg>(),
                                                              card => card.GEONO));
            cardsCaches.Add(typeof(Mgsprng),
                            new CardsLookupCache<int, Mgsprng>(sesamObjectModel.GetContainer<Mgsprng>(),
                                                               card => card.Matno));
            cardsCaches.Add(typeof(Tdload),
                new CardsLookupCache<int, Tdload>(sesamObjectModel.GetContainer<Tdload>(),
                                                                   card => card.LID));
            cardsCaches.Add(typeof(GELTH),
                            new CardsLookupCache<int, GELTH>(sesamObjectModel.GetContainer<GELTH>(),
                                                             card => card.GEONO));

        }

        /// <summary>
        /// Resolves the cache by TCard and delegates to its GetCard, so the result for an id the
        /// cache lacks is whatever CardsLookupCache.GetCard does.
        /// </summary>
        public TCard GetCard<TCard>(int id)
        {
            return GetCache<int, TCard>().GetCard(id);
        }

        /// <summary>
        /// The class constraint allows null to be returned. ContainsId is checked first, so GetCard
        /// is never reached for a missing id.
        /// </summary>
        public TCard GetCardOrNull<TCard>(int id) where TCard : class
        {
            var cache = GetCache<int, TCard>();
            if (!cache.ContainsId(id))
            {
                return null;
            }
            return cache.GetCard(id);
        }

        /// <summary>
        /// Fails in two ways: an unregistered card type throws a plain Exception, and a TId other
        /// than the registered int would fail the cast. Every caller in this class passes int.
        /// </summary>
        private CardsLookupCache<TId, TCard> GetCache<TId, TCard>()
        {
            Type cardType = typeof(TCard);
            if (!cardsCaches.ContainsKey(cardType))
            {
                throw new Exception("No cache for such card");
            }
            return (CardsLookupCache<TId, TCard>) cardsCaches[cardType];
        }

        /// <summary>
        /// Reads the Tdload container straight from the model instead of the keyed cache, so it
        /// returns the cards as the container holds them.
        /// </summary>
        public IList<Tdload> GetAllLoadCaseDescriptions()
        {
            return sesamObjectModel.GetContainer<Tdload>();
        }
    }
}
