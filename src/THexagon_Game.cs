/// <summary>
/// Play status values of a saved level record.
/// </summary>
public class THexagon_Game
{
	/// <summary>
	/// A level record whose Status equals Finish counts as cleared.
	/// </summary>
	public enum TGo_Play_Status
	{
		Finish = 1
	}
}
