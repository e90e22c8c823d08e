/*
 * Describes one named, numbered set together with its display state. Name and Number together
 * define equality and the hash code, so two instances with the same pair match in comparisons and
 * dictionaries while visibility and color are ignored. Every property setter goes through
 * SetValue, so a change raises a notification under the property name. New instances start visible
 * and purple.
 */
using System;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore;
using System.Runtime.Serialization;

namespace GALDALOR.HydroD.HydroModeling
{
    public class SetInfo : WorkspaceObjectSlimAttachDetachNotifications, IEquatable<SetInfo>
    {
        /// <summary>
        /// Visibility defaults to true in both constructors; here the name stays null and the
        /// number stays 0.
        /// </summary>
        public SetInfo()
        {
            this.isVisible = true;
        }

        public SetInfo(string name, int number)
        {
            this.isVisible = true;
            this.Name = name;
            this.Number = number;
        }

        /// <summary>
        /// The set name as string. Can contain several levels.
        /// </summary>
        [DataMember]
        [Scriptable]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                SetValue(ref this.name, value, "Name");
            }
        }

        /// <summary>
        /// A null argument yields false. Names are compared with ordinal, case-sensitive string
        /// equality, so "Deck" and "deck" are different sets.
        /// </summary>
        public bool Equals(SetInfo other)
        {
            if (other == null)
            {
                return false;
            }
            return (this.Name == other.Name && this.Number == other.Number);
        }

        /// <summary>
        /// Any object that is not a SetInfo, including null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            SetInfo other = obj as SetInfo;
            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }
        /// <summary>
        /// Combines the same two fields that Equals compares, so equal sets share a hash. Changing
        /// Name or Number after the set is put in a hash-based collection leaves the entry filed
        /// under its old hash.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(Name, Number);
        }

        /// <summary>
        /// Returns the name alone, so the result is null while no name is set.
        /// </summary>
        public override string ToString() => Name;

        /// <summary>
        /// User defined or calculated set tag. 0 if unset.
        /// </summary>
        public int Number
        {
            get
            {
                return this.number;
            }
            set
            {
                SetValue(ref this.number, value, "Number");
            }
        }

        /// <summary>
        /// Indicates whether set is visible in graphical presentation.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool IsVisible
        {
            get
            {
                return this.isVisible;
            }
            set
            {
                SetValue(ref this.isVisible, value, "IsVisible");
            }
        }

        /// <summary>
        /// RGB color, defines the graphical representation of the set.
        /// </summary>
        [DataMember]
        [Scriptable]
        public GALDALOR.Sesam.Commons.ConceptCore.Color Color
        {
            get
            {
                return this.color;
            }
            set
            {
                SetValue(ref this.color, value, "Color");
            }
        }

        #region Fields
        private bool isVisible;
        private string name;
        private int number;
        /// <summary>
        /// Every set starts purple until a color is assigned.
        /// </summary>
        private GALDALOR.Sesam.Commons.ConceptCore.Color color = GALDALOR.Commons.Graphics.Colors.Purple;
        #endregion Fields
    }
}
