using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A helmet icon tinted in a uniform's helmet colours.
/// </summary>
public class Helmet2 : MonoBehaviour
{
	public Image helmetBase;
	public Image helmetTrim;

	public void SetHelmetColorsFromUniform(GT_Uniform uniform)
	{
		helmetBase.color = uniform.HelmetBaseC;
		helmetTrim.color = uniform.HelmetTrimC;
	}
}
