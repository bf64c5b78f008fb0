/// <summary>
/// One wave of enemies an arena sends in.
/// </summary>
public class WQWaveEnemySet
{
}
