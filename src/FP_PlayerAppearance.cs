using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The look of a loaded player: the uniform of its UniformID, whose base colour tints the player's renderers.
/// </summary>
public class FP_PlayerAppearance
{
	private FP_PlayerAttributes _player;
	private List<Renderer> _hidden = new List<Renderer>();

	public GT_Uniform Uniform;
	public int AppliedUniformID;

	public FP_PlayerAppearance(FP_PlayerAttributes player)
	{
		_player = player;
	}

	/// <summary>
	/// Applies the player's current UniformID and shows the player, ending hiddenUntilUniformApplied.
	/// </summary>
	public void UpdateAppearance()
	{
		AppliedUniformID = _player.UniformID;
		Uniform = GT2_Uniforms.LoadUniform(AppliedUniformID);
		foreach (Renderer r in _player.GetComponentsInChildren<Renderer>(true))
		{
			if (Uniform != null && r.material != null)
			{
				r.material.color = Uniform.BaseUpperC;
			}
		}
		_player.hiddenUntilUniformApplied = false;
		SetVisible(true);
	}

	/// <summary>
	/// Hiding turns off the renderers that are on; showing turns back on only those.
	/// </summary>
	public void SetVisible(bool visible)
	{
		if (!visible)
		{
			foreach (Renderer r in _player.GetComponentsInChildren<Renderer>(true))
			{
				if (r.enabled)
				{
					r.enabled = false;
					_hidden.Add(r);
				}
			}
			return;
		}
		foreach (Renderer r in _hidden)
		{
			if (r != null)
				r.enabled = true;
		}
		_hidden.Clear();
	}
}
