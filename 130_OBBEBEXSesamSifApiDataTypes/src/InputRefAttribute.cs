namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;

    /// <summary>An attribute that names the input card types a property refers to.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class InputRefAttribute : Attribute
    {
        #region Fields

        /// <summary>
        /// Holds the array passed in without copying it.
        /// </summary>
        private readonly Type[] _typesOfCards;

        #endregion

        #region Constructors and Destructors

        /// <summary>Creates a new instance of the <see cref="InputRefAttribute" /> class.</summary>
        /// <param name="typesOfCards">The input card types.</param>
        public InputRefAttribute(params Type[] typesOfCards)
        {
            _typesOfCards = typesOfCards;
        }

        #endregion

        #region Public Properties

        /// <summary>Gets the input card types.</summary>
        public Type[] TypesOfCards => _typesOfCards;

        #endregion
    }
}
