/// <summary>
/// How a dungeon ended, handed to each warrior when the dungeon is over.
/// </summary>
public class DungeonGameplayEndData
{
	public enum DungeonResult
	{
		Success,
		Failure,
		Quit
	}

	public DungeonGameplayEndData(DungeonResult result)
	{
		m_result = result;
	}

	public DungeonResult Result
	{
		get
		{
			return m_result;
		}
	}

	DungeonResult m_result;
}
