using UnityEngine;

/// <summary>
/// The game's named colours and the team uniform palette.
/// </summary>
public class GT_Colors
{
	/// <summary>
	/// A team's uniform colour, stored as its palette index (Teams row).
	/// </summary>
	public enum UniformColors
	{
	}

	public static Color GTBrightGreen = new Color(0.27f, 0.93f, 0.2f, 1f);

	private static readonly Color[] _uniformPalette =
	{
		Color.black, Color.white, Color.red, Color.blue, new Color(0f, 0.5f, 0.1f, 1f),
		Color.yellow, new Color(1f, 0.5f, 0f, 1f), new Color(0.45f, 0.1f, 0.6f, 1f), Color.grey
	};

	/// <summary>
	/// Palette colour of the index; indexes outside the palette give white.
	/// </summary>
	public static Color GTGetUniformColor(UniformColors c)
	{
		int index = (int)c;
		if (index < 0 || index >= _uniformPalette.Length)
			return Color.white;
		return _uniformPalette[index];
	}
}
