/// <summary>
/// Game flow constants shared by the scene scripts.
/// </summary>
public class GameFlow_Base
{
	#region Game Types
	/// <summary>
	/// The values of GT_Game.GameType.
	/// </summary>
	public static class GameType
	{
		public const int Tourney = 1;
		public const int Tutorial = 2;
	}
	#endregion
}
