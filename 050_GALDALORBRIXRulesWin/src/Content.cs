using System;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// What an editor tab shows: the data object and the action string it was opened with.
    /// </summary>
    public class Content
    {
        public Content(Object data, string action)
        {
            Data = data;
            Action = action;
        }

        public Object Data { get; set; }
        public string Action { get; set; }
    }
}
