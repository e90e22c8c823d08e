using System;

using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules
{
    // ================================================================================
    #region Event classes for rule objects
    // ================================================================================


    /// <summary>
    /// Container for event arguments for rulebase events.
    /// </summary>
    public class RulebaseEventArgs : EventArgs
    {
        #region Private memmbers

        private Rulebase _rulebase;
        private RulebaseEventTypes _eventType;
        private string _eventMessage;

        #endregion

        #region Construction

        internal RulebaseEventArgs(Rulebase rulebase, RulebaseEventTypes eventType)
        {
            _rulebase = rulebase;
            _eventType = eventType;
            // Without a message the text is an empty string, never null.
            _eventMessage = "";
        }

        internal RulebaseEventArgs(Rulebase rulebase, RulebaseEventTypes eventType, string eventMessage)
        {
            _rulebase = rulebase;
            _eventType = eventType;
            _eventMessage = eventMessage;
        }


        #endregion

        #region Public properties

        /// <summary>
        /// The rulebase the event has occurred on.
        /// </summary>
        public Rulebase Rulebase
        {
            get
            {
                return _rulebase;
            }
        }

        /// <summary>
        /// The type of event.
        /// </summary>
        public RulebaseEventTypes EventType
        {
            get
            {
                return _eventType;
            }
        }

        /// <summary>
        /// The event message. May be empty.
        /// </summary>
        public string Message
        {
            get
            {
                return _eventMessage;
            }
        }


        #endregion
    }

    /// <summary>
    /// Container for event arguments of rule object events.
    /// </summary>
    public class RuleEventArgs : EventArgs
    {
        #region Private memmbers

        /// <summary>
        /// Any RuleObject can be the source, not only a Rule.
        /// </summary>
        private RuleObject _rule;
        private RuleEventTypes _eventType;
        private string _eventMessage;

        #endregion

        #region Construction

        internal RuleEventArgs(RuleObject rule, RuleEventTypes eventType)
        {
            _rule = rule;
            _eventType = eventType;
            // Same rule as the rulebase event: an empty message, not null.
            _eventMessage = "";
        }

        internal RuleEventArgs(RuleObject rule, RuleEventTypes eventType, string eventMessage)
        {
            _rule = rule;
            _eventType = eventType;
            _eventMessage = eventMessage;
        }


        #endregion

        #region Public properties

        /// <summary>
        /// The rule on which the event occurred.
        /// </summary>
        public RuleObject Rule
        {
            get
            {
                return _rule;
            }
        }

        /// <summary>
        /// The event type.
        /// </summary>
        public RuleEventTypes EventType
        {
            get
            {
                return _eventType;
            }
        }

        /// <summary>
        /// Event message. May be empty.
        /// </summary>
        public string Message
        {
            get
            {
                return _eventMessage;
            }
        }


        #endregion
    }

    #endregion // Event classes for rule objects
}
