/// <summary>
/// Ease of the GoTween animators and the Reparo repairs; each value stands for the LeanTweenType of the same name.
/// </summary>
public enum GoTweenAnimTypes
{
	Linear,
	EaseInQuad,
	EaseOutQuad,
	EaseInOutQuad,
	EaseInOutSine,
	EaseOutBack,
	EaseOutBounce,
	Punch
}
