/// <summary>
/// Reads uniforms from the Uniforms table.
/// </summary>
public class GT2_Uniforms
{
	/// <summary>
	/// The uniform with this id, or null when there is none.
	/// </summary>
	public static GT_Uniform LoadUniform(int uniformID)
	{
		SQLiteQuery q = DB.Query("SELECT * FROM Uniforms WHERE nUniformID = ?", uniformID);
		GT_Uniform uniform = q.Step() ? GT_Uniform.UniformFromQueryResult(q) : null;
		q.Release();
		if (uniform == null)
		{
			UnityEngine.Debug.LogError("No uniform " + uniformID);
		}
		return uniform;
	}
}
