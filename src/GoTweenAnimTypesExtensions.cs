using System;

/// <summary>
/// Lets the GoTween and Reparo classes hand their GoTweenAnimTypes straight to LTDescr.setEase.
/// </summary>
public static class GoTweenAnimTypesExtensions
{
	public static LTDescr setEase(this LTDescr descr, GoTweenAnimTypes easeType)
	{
		return descr.setEase((LeanTweenType)Enum.Parse(typeof(LeanTweenType), easeType.ToString(), true));
	}
}
