/*
 * Stores the named properties of one item as strings or raw bytes, and converts typed values to
 * and from those strings with the invariant culture, so numbers always use '.' as the decimal
 * mark. Callers write with the AddValue overloads and read back with the matching typed getters.
 * Names match case-insensitively. Reads go through GetString, which records in a shared flag
 * whether the last lookup found the name. GetInt32 and GetEnum check that flag right after their
 * own lookup to decide whether to return the default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SynoDor.Serialization;

[Serializable]
internal class DbSerializeItemProperties
{
    /// <summary>
    /// Kept in insertion order; every lookup scans it linearly and takes the first entry whose name
    /// matches.
    /// </summary>
    private readonly List<DbSerializeItem> _items = new();

    /// <summary>
    /// Set by each GetString call and meaningful only right after it, since any later lookup
    /// overwrites it.
    /// </summary>
    private bool _propertyFound;

    public DbSerializeItemProperties(int index)
    {
        Id = index;
    }

    public int Id { get; private set; }

    public IEnumerable<DbSerializeItem> AllProperties()
    {
        return _items;
    }

    public void AddValue(string name, string value)
    {
        // An existing name keeps its position and only its value is replaced, so writing a string
        // value twice never leaves two string entries.
        var item = _items.Find(i => string.Equals(i.PropertyName, name, StringComparison.InvariantCultureIgnoreCase));
        if (item == null)
            _items.Add(new DbSerializeItem { PropertyName = name, PropertyValue = value });
        else
            item.PropertyValue = value;
    }

    public void AddValue(string name, byte[] value)
    {
        // Appends without checking for an existing name, unlike the string overload.
        _items.Add(new DbSerializeItem { PropertyName = name, PropertyValueByteArray = value });
    }

    public void AddValue(string name, double value)
    {
        AddValue(name, value.ToString(CultureInfo.InvariantCulture));
    }

    public void AddValue(string name, int value)
    {
        AddValue(name, value.ToString(CultureInfo.InvariantCulture));
    }

    public void AddValue(string name, bool value)
    {
        AddValue(name, value ? "true" : "false");
    }

    public void AddValue(string name, Color value)
    {
        // Stored alpha first: A=255, R=10, G=20, B=30 becomes "255,10,20,30", the order GetColor
        // reads back.
        AddValue(name, $"{value.A},{value.R},{value.G},{value.B}");
    }

    public void AddValue(string name, Enum value)
    {
        // Stored as the enum's integer value, which GetEnum turns back into the member of the
        // requested type.
        AddValue(name, Convert.ToInt32(value));
    }

    public void AddValue(string name, IEnumerable<double> values)
    {
        // Uses '|' as the separator, so 1.5 and 2 give "1.5|2"; GetDoubleArray splits on the same
        // character.
        AddValue(name, string.Join("|", values.Select(p => p.ToString(CultureInfo.InvariantCulture)).ToArray()));
    }

    public void AddValue(string name, IEnumerable<int> values)
    {
        AddValue(name, string.Join(",", values.Select(p => p.ToString(CultureInfo.InvariantCulture)).ToArray()));
    }

    public void AddValue(string name, Point value)
    {
        // Invariant formatting keeps '.' as the decimal mark, so the comma stays free to act as
        // the separator: (3, 4.5) gives "3,4.5", which GetPoint splits back into two parts.
        AddValue(name, FormattableString.Invariant($"{value.X},{value.Y}"));
    }

    public void AddValue(string name, Size value)
    {
        AddValue(name, FormattableString.Invariant($"{value.Width},{value.Height}"));
    }

    public Point GetPoint(string name)
    {
        var arrayvalue = GetString(name).Split(',');
        return new Point(Convert.ToDouble(arrayvalue[0], NumberFormatInfo.InvariantInfo),
            Convert.ToDouble(arrayvalue[1], NumberFormatInfo.InvariantInfo));
    }

    public Size GetSize(string name)
    {
        var arrayvalue = GetString(name).Split(',');
        return new Size(Convert.ToDouble(arrayvalue[0], NumberFormatInfo.InvariantInfo),
            Convert.ToDouble(arrayvalue[1], NumberFormatInfo.InvariantInfo));
    }

    public bool Exists(string name)
    {
        return _items.Find(i => string.Equals(i.PropertyName, name, StringComparison.InvariantCultureIgnoreCase)) != null;
    }

    public string GetString(string name)
    {
        var item = _items.Find(i => string.Equals(i.PropertyName, name, StringComparison.InvariantCultureIgnoreCase));
        if (item == null)
        {
            _propertyFound = false;
            // A missing name reads as an empty string, not null; the flag is the only way to tell
            // it apart from a stored empty value.
            return "";
        }

        _propertyFound = true;
        return item.PropertyValue;
    }

    public double GetDouble(string name)
    {
        return Convert.ToDouble(GetString(name), NumberFormatInfo.InvariantInfo);
    }

    public double GetVersion()
    {
        return GetDouble("VERSION");
    }

    public double[] GetDoubleArray(string name)
    {
        var value = GetString(name);

        // An empty or missing value yields an empty array instead of failing to parse the empty
        // text.
        if (string.IsNullOrEmpty(value))
        {
            return Array.Empty<double>();
        }

        var arrayvalue = value.Split('|');
        var ret = new double[arrayvalue.Count()];
        for (var i = 0; i < arrayvalue.Length; i++)
        {
            ret[i] = Convert.ToDouble(arrayvalue[i], NumberFormatInfo.InvariantInfo);
        }

        return ret;
    }

    public int[] GetIntArray(string name)
    {
        var value = GetString(name);
        if (string.IsNullOrEmpty(value))
        {
            return Array.Empty<int>();
        }

        var arrayvalue = value.Split(',');
        var ret = new int[arrayvalue.Count()];
        for (var i = 0; i < arrayvalue.Length; i++)
        {
            ret[i] = Convert.ToInt32(arrayvalue[i], NumberFormatInfo.InvariantInfo);
        }

        return ret;
    }

    public byte[] GetByteArray(string name)
    {
        var item = _items.Find(i => string.Equals(i.PropertyName, name, StringComparison.InvariantCultureIgnoreCase));
        return item.PropertyValueByteArray;
    }

    public int GetInt32(string name, int defaultValue)
    {
        var value = GetString(name);
        // Checked after GetString so that a missing name returns the default, while a value that
        // is present but not numeric still throws from Convert.
        if (!_propertyFound)
        {
            return defaultValue;
        }

        return Convert.ToInt32(value, NumberFormatInfo.InvariantInfo);
    }

    public bool GetBoolean(string name)
    {
        return Convert.ToBoolean(GetString(name), NumberFormatInfo.InvariantInfo);
    }

    public T GetEnum<T>(string name, T defaultValue)
    {
        // The 0 passed here never reaches the caller for a missing name, because the flag check
        // below returns defaultValue instead.
        var value = GetInt32(name, 0);
        if (!_propertyFound)
        {
            return defaultValue;
        }

        return (T)Enum.ToObject(typeof(T), value);
    }

    public Color GetColor(string name)
    {
        var arrayvalue = GetString(name).Split(',');
        var a = Convert.ToByte(arrayvalue[0]);
        var r = Convert.ToByte(arrayvalue[1]);
        var g = Convert.ToByte(arrayvalue[2]);
        var b = Convert.ToByte(arrayvalue[3]);
        return Color.FromArgb(a, r, g, b);
    }
}
