using System;

using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Defines the <see cref="EventArgs" />.
    /// </summary>
    public class ErrorArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorArgs"/> class.
        /// </summary>
        /// <param name="message">The message<see cref="string"/>.</param>
        /// <param name="card">The card<see cref="SifCard"/>.</param>
        public ErrorArgs(string message, SifCard card)
        {
            // Carries an error message together with the card that caused it.
            Message = message;
            Card = card;
        }

        /// <summary>
        /// Gets the Card.
        /// </summary>
        public SifCard Card { get; private set; }

        /// <summary>
        /// Gets the Message.
        /// </summary>
        public string Message { get; private set; }
    }
}
