/*
 * Deactivates its own GameObject in Start, hiding it once play begins.
 */
using UnityEngine;

public class DisableOnPlay: MonoBehaviour
{
	void Start()
	{
		gameObject.SetActive(false);
	}
}
