/*
 * Collects values of several types as strings, in call order, and joins them into one labeled,
 * comma-separated line. Reset clears the values but keeps the name, and ToString rebuilds the line
 * on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ValueRecorder
{
    List<string> valueList;
    string valueName = string.Empty;

    #region Constructors
    public ValueRecorder()
    {
        valueList = new List<string>();
    }

    public ValueRecorder(string valName)
    {
        valueName = valName;
        valueList = new List<string>();
    }
    #endregion

    public void Reset()
    {
        valueList.Clear();
    }

    public void AddValue(string value)
    {
        valueList.Add(value);
    }

    public void AddValue(int value)
    {
        valueList.Add(value.ToString());
    }

    public void AddValue(float value)
    {
        AddValue(value, 2);
    }

    /// <summary>
    /// Precision 2 turns 3.14159 into "3.14". Formatting uses the invariant culture, so the decimal
    /// separator is a point whatever the device's culture, never the join delimiter.
    /// </summary>
    public void AddValue(float value, int precision)
    {
        string format = "0.";
        for (int i = 0; i < precision; i++)
        {
            format += "0";
        }

        valueList.Add(value.ToString(format, System.Globalization.CultureInfo.InvariantCulture));
    }

    public void AddValue(bool value)
    {
        valueList.Add(value.ToString());
    }

    /// <summary>
    /// Unity formats vectors as "(x, y)" with a comma between components, so these items contain
    /// the join delimiter themselves.
    /// </summary>
    public void AddValue(Vector2 value)
    {
        valueList.Add(value.ToString());
    }

    public void AddValue(Vector3 value)
    {
        valueList.Add(value.ToString());
    }

    public override string ToString()
    {
        string final = valueName + ": ";

        foreach (string item in valueList)
        {
            final += item + ",";
        }

        // Drops the trailing comma; with no values it removes the space after the colon instead,
        // giving e.g. "speed:".
        if (final.Length > 0)
            final = final.Remove(final.Length - 1);

        return final;
    }
}
