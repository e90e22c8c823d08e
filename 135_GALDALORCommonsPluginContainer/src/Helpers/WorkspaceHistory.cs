/*
 * Holds a date, signature and description, with no behaviour of its own.
 */
using System;

namespace GALDALOR.Commons.Plugin.Container.Helpers
{
    public class WorkspaceHistory
    {
        public DateTime Date { get; set; }
        public string Signature { get; set; }
        public string Description { get; set; }
    }
}
