using System;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore.ConceptModel
{
    /// <summary>
    /// Holds back the render requests of a concept while a batch of changes is made to it; one request is made when
    /// the scope is disposed.
    /// </summary>
    public sealed class EventUpdateNotificationScope : IDisposable
    {
        private Concept concept;

        private EventUpdateNotificationScope(Concept concept)
        {
            this.concept = concept;
            concept.SuspendRenderRequests();
        }

        public static EventUpdateNotificationScope Begin(IEventAggregator eventAggregator, Concept concept)
        {
            return new EventUpdateNotificationScope(concept);
        }

        public void Dispose()
        {
            concept?.ResumeRenderRequests();
            concept = null;
        }
    }
}
