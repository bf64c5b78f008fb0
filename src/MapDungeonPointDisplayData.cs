/*
 * Display data for one dungeon point on the map, made through Create and released through Destroy.
 * Completion drives what it reports: the mesh path and a suffixed name. TransformValues pulls
 * points lying far below ground back up to height zero.
 */
using UnityEngine;

public class MapDungeonPointDisplayData : MapSpawnableDisplayData
{
	#region DataMembers

	[SerializeField]
	private bool m_isCompleted;
	[SerializeField]
	private bool m_isVisibleOnTheMap;

	/// <summary>
	/// Without SerializeField these private paths are not saved by Unity, so they hold values only
	/// when code sets them, as Create does.
	/// </summary>
	private string m_regularMeshTemplate = string.Empty;
	private string m_completedMeshTemplate = string.Empty;

	#endregion

	#region Properties

	public bool IsCompleted
	{
		get { return m_isCompleted; }
		set { m_isCompleted = value; }
	}

	public bool IsVisibleOnTheMap
	{
		get { return m_isVisibleOnTheMap; }
		set { m_isVisibleOnTheMap = value; }
	}

	public string RegularMeshTemplate
	{
		get { return m_regularMeshTemplate; }
		set { m_regularMeshTemplate = value; }
	}

	public string CompletedMeshTemplate
	{
		get { return m_completedMeshTemplate; }
		set { m_completedMeshTemplate = value; }
	}

	public string TemplateMeshPath
	{
		get { return IsCompleted ? CompletedMeshTemplate : RegularMeshTemplate; }
	}

	public override string Name
	{
		get
		{
			// Reads the Unity object name plus "_Completed" while completed, so "GenericDungeon"
			// becomes "GenericDungeon_Completed"; the setter stores the plain name.
			return base.name + (IsCompleted ? "_Completed" : string.Empty);
		}
		set { base.name = value; }
	}

	public override SerializableTransform TransformValues
	{
		get
		{
			var transVal = base.TransformValues;

			// A stored point at (3, -7, 4) is reported as (3, 0, 4), with scale and rotation kept;
			// the stored value itself stays unchanged.
			if (transVal.Position.y < -5f)
			{
				return new SerializableTransform(new Vector3(transVal.Position.x, 0f, transVal.Position.z), transVal.Scale, transVal.Rotation);
			}

			return transVal;
		}
		set
		{
			base.TransformValues = value;
		}
	}

	#endregion

	#region Methods

	public static MapDungeonPointDisplayData Create (string dungeonName, Vector3 location, bool isCompleted, MapDungeonQuest.eDungeonType dungeonType)
	{
		var newDungeon = CreateInstance<MapDungeonPointDisplayData>();
		newDungeon.IsCompleted = isCompleted;
		newDungeon.RegularMeshTemplate = MapDungeonTypeMeshes.GetRegularMeshPath(dungeonType);
		newDungeon.CompletedMeshTemplate = MapDungeonTypeMeshes.GetCompletedMeshPath(dungeonType);

		newDungeon.TransformValues = new SerializableTransform(location, Vector3.one, Quaternion.identity);
		newDungeon.name = dungeonName;
		return newDungeon;
	}

	public static void Destroy (MapDungeonPointDisplayData displayData)
	{
		// Drops the template mesh reference held by the base before the asset itself is destroyed.
		displayData.TemplateMesh = null;
		UnityEngine.Object.Destroy(displayData);
	}

	#endregion
}
