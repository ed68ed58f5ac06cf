/*
 * Holds a switch status with a measured value and its unit, and renders the value as text,
 * optionally converted into another unit through Units.Convert before it is formatted with a
 * chosen number of decimals.
 */
using System;
using System.Text;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace LANTAFEN.Core.Module
{
  public struct SwitchAction
  {
    private SwitchStatus _status;
    private TValue _value;

    private SelreFen.Application.Core.Unit _unit;

    public SwitchStatus Status
    {
      get
      {
        return _status;
      }
      set
      {
        _status = value;
      }
    }

    public TValue Value
    {
      get
      {
        return _value;
      }
      set
      {
        _value = value;
      }
    }

    public SelreFen.Application.Core.Unit Unit
    {
      get
      {
        return _unit;
      }
      set
      {
        _unit = value;
      }
    }

    /// <summary>
    /// Wraps the raw double and its decimals into a TValue and hands off to the other constructor.
    /// </summary>
    public SwitchAction(SwitchStatus status, double value, int decimals, SelreFen.Application.Core.Unit unit)
      : this(status, new TValue(value, decimals), unit)
    {

    }

    public SwitchAction(SwitchStatus status, TValue value, SelreFen.Application.Core.Unit unit)
    {
      this._value = value;
      this._unit = unit;
      this._status = status;
    }

    public override string ToString()
    {
      return ConvertToString(null, 0);
    }

    public string ToString(SelreFen.Application.Core.Unit unit, int decimals)
    {
      return ConvertToString(unit, decimals);
    }

    /// <summary>
    /// Converts only when both units are present and their Ids differ. A matching Id keeps the
    /// value and uses this unit's name. A missing unit on either side leaves the unit text empty,
    /// so the plain ToString() gives the value with 0 decimals followed by a trailing space.
    /// </summary>
    private string ConvertToString(SelreFen.Application.Core.Unit unit, int decimals)
    {
      TValue temp = this.Value;
      string unitString = string.Empty;
      double newValue;

      if ((unit != null) && (this.Unit != null))
      {
        if (this.Unit.Id != unit.Id)
        {
          newValue = SelreFen.Application.Core.Units.Convert(temp.Value, this.Unit, unit);
          temp = new TValue(newValue, decimals);
          unitString = unit.Name;
        }
        else
          unitString = this.Unit.Name;
      }

      string text = TextConverter.Format(temp.ToDouble(), decimals);
      return string.Format("{0} {1}", text, unitString);
    }
  }
}
