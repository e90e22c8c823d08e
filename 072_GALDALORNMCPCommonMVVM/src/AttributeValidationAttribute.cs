/*
 * Validation attributes that reject a number below a fixed lower bound. The combined attribute
 * also rejects null and reports which of the two checks failed.
 */
using GALDALOR.Brix.Units;
using System;
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.NMCP.Common.MVVM
{
  public class LargerEqualThanNumberAttribute : ValidationAttribute
  {
    private double _number;

    public LargerEqualThanNumberAttribute(double number)
    {
      _number = number;
    }

    public override string FormatErrorMessage(string name)
    {
      return string.Format("{0} must be larger than or equal to {1:0.0}", name, _number);
    }

    /// <summary>
    /// Only quantities, doubles and integers are bounded, and any other type passes. For example,
    /// with number 0, a Quantity whose Amount is -0.5 fails.
    /// </summary>
    public override bool IsValid(object value)
    {
      //volume quantity may be null
      if (value == null)
      {
        return true;
      }

      Type type = value.GetType();
      if (ReflectionHelper.IsQuantity(type) && ((Quantity)value).Amount < _number)
      {
        return false;
      }
      if (ReflectionHelper.IsDouble(type) && (double)value < _number)
      {
        return false;
      }
      if (ReflectionHelper.IsInteger(type) && (int)value < _number)
      {
        return false;
      }

      return true;
    }
  }

  public class RequiredAndLargerEqualThanNumberAttribut : ValidationAttribute
  {
    private readonly LargerEqualThanNumberAttribute _largerEqualThanNumber;
    private readonly RequiredAttribute _required;
    /// <summary>
    /// Holds the outcome of the latest IsValid call, so FormatErrorMessage must run after IsValid
    /// on the same instance to pick the required message or the bound message.
    /// </summary>
    private bool _isNull;

    public RequiredAndLargerEqualThanNumberAttribut(double number)
    {
      _required = new RequiredAttribute();
      _largerEqualThanNumber = new LargerEqualThanNumberAttribute(number);
    }

    public override string FormatErrorMessage(string name)
    {
      if (_isNull)
      {
        return _required.FormatErrorMessage(name);
      }
      else
      {
        return _largerEqualThanNumber.FormatErrorMessage(name);
      }
    }

    public override bool IsValid(object value)
    {
      if (value == null)
      {
        _isNull = true;
        return false;
      }
      _isNull = false;
      return _largerEqualThanNumber.IsValid(value);
    }
  }
}
