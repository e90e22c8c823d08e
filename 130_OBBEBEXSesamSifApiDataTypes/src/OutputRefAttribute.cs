/*
 * Marks a property, possibly several times, with the card type it refers to, exposed through
 * TypeOfCard.
 */
using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    internal sealed class OutputRefAttribute : Attribute
    {
        private readonly Type _typeOfCard;

        public OutputRefAttribute(Type type)
        {
            _typeOfCard = type;
        }

        public Type TypeOfCard => _typeOfCard;
    }
}
