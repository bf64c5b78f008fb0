/// <summary>
/// Looks up a region by name in the map config. If several regions match, the last one wins, and if
/// none match, Region stays null.
/// </summary>
public class RegionCompleteAchievementData
{
  public RegionCompleteAchievementData( string regionName, MapConfigData mapConfigData )
  {
    foreach( MapRegionConfigData lRegion in mapConfigData.Regions )
    {
      if( lRegion.RegionName == regionName )
        m_region = lRegion;
    }
  }

  public MapRegionConfigData Region
  {
    get{ return m_region; }
  }
  
  MapRegionConfigData m_region;
}
