using System.Globalization;
using UnityEngine;

/// <summary>
/// Writes a colour as "r,g,b,a" with round-trip floats in the invariant culture, so it reads back
/// exactly on any device.
/// </summary>
public static class ColorStringConverter {

    public static string ColorToString(Color color) {
        return string.Join(",", new string[] {
            color.r.ToString("R", CultureInfo.InvariantCulture),
            color.g.ToString("R", CultureInfo.InvariantCulture),
            color.b.ToString("R", CultureInfo.InvariantCulture),
            color.a.ToString("R", CultureInfo.InvariantCulture)
        });
    }

    public static Color StringToColor(string value) {
        string[] parts = value.Split(',');
        return new Color(
            float.Parse(parts[0], CultureInfo.InvariantCulture),
            float.Parse(parts[1], CultureInfo.InvariantCulture),
            float.Parse(parts[2], CultureInfo.InvariantCulture),
            float.Parse(parts[3], CultureInfo.InvariantCulture));
    }
}
