/*
 * Destroys its own GameObject when a revive event reports failure; a successful revive leaves it
 * alone.
 */
using UnityEngine;

public class PlayerExposiveMeshJumper : MonoBehaviour 
{
	void OnEnable()
	{
		GameManager.OnPlayerRevived += OnPlayerRevived;
	}
	
	void OnDisable()
	{
		GameManager.OnPlayerRevived -= OnPlayerRevived;
	}
	
	private void OnPlayerRevived(bool b)
	{
		if (!b)
		{
			Destroy(this.gameObject);
		}
	}
}
