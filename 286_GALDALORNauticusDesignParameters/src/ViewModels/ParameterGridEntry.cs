/*
 * Wraps one design parameter as an editable, validated grid row and keeps the row and the model
 * parameter in step in both directions. The name and expression are copied into the model only
 * while the whole row passes validation. The group name stays on the row and is reported to the
 * parent collection with its previous value. Validation adds a uniqueness rule: no other row in
 * the same parent may have the same group and parameter name. Changes made directly on the model
 * parameter are copied back into the row through its PropertyChanged event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Utils;
using GALDALOR.Nauticus.DesignParameters.Plugin.Model;
using GALDALOR.Nauticus.DesignParameters.Plugin.Model.Interfaces;
using GALDALOR.Nauticus.DesignParameters.Plugin.Properties;

namespace GALDALOR.Nauticus.DesignParameters.Plugin.ViewModels
{
    public class ParameterGridEntry : ValidatableObject, IDisposable
    {
        private const string ThisParameterAlreadyExistsMessage = "This parameter already exists";
        private readonly ParameterEntryCollection _parent;
        private IDesignParameter _designParameter;
        private bool _disposed;
        private string _expression;
        private string _groupName;
        private string _name;

        public ParameterGridEntry()
        {
        }
        
        public ParameterGridEntry(ParameterEntryCollection parent, string groupName, DesignParameter designParameter)
        {
            // DesignParameter is assigned before GroupName so that the name and expression are
            // already filled in when the group is set. Setting the group then notifies the parent,
            // and Validate sets the initial errors.
            _parent = parent;
            DesignParameter = designParameter;
            GroupName = groupName;
            Validate();
        }

        /// <summary>
        /// With no model parameter, the name and expression start as null and fail Required, so a
        /// new row shows errors until it is filled in.
        /// </summary>
        public ParameterGridEntry(ParameterEntryCollection parent, string groupName)
            : this(parent, groupName, null)
        {
        }

        [Required(ErrorMessage = "Group name is required.", AllowEmptyStrings = false)]
        [JavascriptNameValidation(ErrorMessage = "Group name is not valid.")]
        public string GroupName
        {
            get { return _groupName; }
            set
            {
                // Assigning an equal value returns early, so the parent is only notified on a real
                // change, with the group it had before.
                if (_groupName == value) return;
                var previousGroup = _groupName;
                SetValue(ref _groupName, value, () => GroupName);
                if (_parent != null) _parent.NotifyElementChanged(this, previousGroup);
            }
        }

        public IDesignParameter DesignParameter
        {
            get { return _designParameter; }
            set
            {
                // Detaching from the old parameter before switching stops an old parameter's
                // changes from overwriting this row. When the value is null, the cached name and
                // expression are kept and no events are attached.
                if (ReferenceEquals(_designParameter, value)) return;
                DetachEvents();
                _designParameter = value;
                if (_designParameter == null) return;

                _name = _designParameter.DynamicName;
                _expression = _designParameter.Expression;
                AttachEvents();
            }
        }

        [Required(ErrorMessage = "Parameter name is required.", AllowEmptyStrings = false)]
        [JavascriptNameValidation(ErrorMessage = "Parameter name is not valid.")]
        public string ParameterName
        {
            get { return _name; }
            set
            {
                SetValue(ref _name, value, () => ParameterName);
                // IsValid revalidates the whole row, uniqueness included. An invalid or duplicate
                // name stays on the row only and never reaches the model.
                if (_designParameter != null && IsValid())
                    _designParameter.DynamicName = value;
                if (_parent != null)
                    _parent.NotifyElementChanged(this, _groupName);
            }
        }


        [ExpressionRequired]
        [Required(ErrorMessage = "Expression is required.", AllowEmptyStrings = false)]
        public string Expression
        {
            get { return _expression; }
            set
            {
                SetValue(ref _expression, value, () => Expression);
                // An expression is written to the model only while every rule on the row passes,
                // not just the expression rules.
                if (_designParameter != null && IsValid())
                    _designParameter.Expression = value;
                if (_parent != null)
                    _parent.NotifyElementChanged(this, _groupName);
            }
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void ValidateProperty(ValidationContext validationContext, object value)
        {
            base.ValidateProperty(validationContext, value);

            var propName = validationContext.MemberName;
            // The uniqueness check runs after the attribute rules for the same member.
            ValidateUniquenessOfParameter(propName);
        }

        private void ValidateUniquenessOfParameter(string memberName)
        {
            // Only a change to the name or the group can create a duplicate, so edits to the
            // expression skip this check.
            if (!string.Equals(memberName, nameof(ParameterName)) &&
                !string.Equals(memberName, nameof(GroupName)))
                return;
            if (IsUnique())
                return;
            // Both properties get the same error so that both cells show it. For example, adding
            // ("Hull","L") beside an existing ("Hull","L") flags the new row's name and group. The
            // existing row is not revalidated here.
            ErrorsContainer.SetErrors(ExpressionUtilities.GetName(() => ParameterName),
                                      new List<System.ComponentModel.DataAnnotations.ValidationResult>
                                      {new System.ComponentModel.DataAnnotations.ValidationResult(ThisParameterAlreadyExistsMessage)});
            ErrorsContainer.SetErrors(ExpressionUtilities.GetName(() => GroupName),
                                      new List<System.ComponentModel.DataAnnotations.ValidationResult>
                                      {new System.ComponentModel.DataAnnotations.ValidationResult(ThisParameterAlreadyExistsMessage)});
        }

        private void AttachEvents()
        {
            if (_designParameter != null)
                _designParameter.PropertyChanged += DesignParameterPropertyChanged;
        }

        private void DetachEvents()
        {
            if (_designParameter != null)
                _designParameter.PropertyChanged -= DesignParameterPropertyChanged;
        }

        private void DesignParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler is detached while it runs, so that a listener writing back to the
            // parameter when this row raises its events cannot re-enter it. The finally block
            // reattaches it even if raising throws.
            _designParameter.PropertyChanged -= DesignParameterPropertyChanged;
            try
            {
                switch (e.PropertyName)
                {
                    // Only changes to the name and the expression are mirrored. Other property
                    // changes on the parameter are ignored.
                    case "DynamicName":
                        _name = _designParameter.DynamicName;
                        RaisePropertyChanged(ExpressionUtilities.GetName(() => ParameterName));
                        break;
                    case "Expression":
                        _expression = _designParameter.Expression;
                        RaisePropertyChanged(ExpressionUtilities.GetName(() => Expression));
                        break;
                }
            }
            finally
            {
                _designParameter.PropertyChanged += DesignParameterPropertyChanged;
            }
        }

        public bool Compare(DesignParameter parameter)
        {
            // Matches on the row's group and name against the parameter's parent name and
            // DynamicName, not on the model reference.
            return string.Equals(GroupName, parameter.Parent.Name)
                    && string.Equals(ParameterName, parameter.DynamicName);
        }

        public bool IsValid()
        {
            Validate();
            return !ErrorsContainer.HasErrors;
        }

        private bool IsUnique()
        {
            // A row with no parent is always unique. Otherwise the row only conflicts with a
            // different row that has the same name and group.
            return _parent == null || !_parent.Any(entry =>
                ParameterName == entry.ParameterName &&
                GroupName == entry.GroupName &&
                !ReferenceEquals(entry, this));
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing)
            {
                // Detaching stops the parameter from holding this row through its event after
                // disposal.
                DetachEvents();
            }
            _disposed = true;
        }
    }
}
