using UnityEngine;

/// <summary>
/// Base of the inventory screen panels: a panel finds its parts and adds its listeners once, when it
/// wakes.
/// </summary>
public abstract class InventoryBasePanel : MonoBehaviour
{
	protected virtual void Awake()
	{
		CreateListeners();
	}

	protected virtual void CreateListeners()
	{
	}
}
