/*
 * Walks depth-first from a start inertia through the inertias connected to it and calls the
 * supplied IElementExecute once for each one. TvcDataModelHelper.FindAllConnectedInertia supplies
 * the neighbours from the model. A visited list stops cycles, and an optional Scope limits which
 * neighbours are followed.
 */
using System.Collections.Generic;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    public class TvcElementVisit
    {
        public IList<Element> Scope { get; set; }
        private readonly ITvcModel _model;
        private readonly IElementExecute _execute;
        /// <summary>
        /// This list is shared by every StartVisit call on the instance and is never cleared, so a
        /// second walk skips the inertias that an earlier walk already reached.
        /// </summary>
        private readonly List<Inertia> _visitedInertia = new List<Inertia>();

        public TvcElementVisit(ITvcModel model, IElementExecute execute)
        {
            this._model = model;
            this._execute = execute;
        }
        public void StartVisit(Inertia startInertia)
        {
            StartVisit(startInertia, _visitedInertia);            
        }

        private void StartVisit(Inertia inertia, ICollection<Inertia> visitedInertia)
        {
            if (inertia == null)
            {
                return;
            }

            if (visitedInertia.Contains(inertia))
            {
                return;
            }

            _execute.Execute(inertia);
            visitedInertia.Add(inertia);

            foreach (var i in TvcDataModelHelper.FindAllConnectedInertia(_model, inertia))
            {
                // A null Scope puts no limit on the walk. The start inertia is executed even when
                // it lies outside Scope, because only the neighbours are checked.
                if (Scope == null || Scope.Contains(i))
                {
                    StartVisit(i, visitedInertia);
                }
            }
        }
    }
}
