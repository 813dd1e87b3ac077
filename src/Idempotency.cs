/*
 * Drives this object's collider from UIManager's activate event. The collider is enabled when UI
 * is reported off and disabled when UI is reported on, and it is disabled again each time the
 * component is enabled. UIOn reads that state back.
 */
using UnityEngine;

public class Idempotency : MonoBehaviour 
{
	private Collider col;

	private void Awake()
	{
		col = gameObject.GetComponent<Collider>();
	}

	private void OnEnable()
	{
		col.enabled = false;
		UIManager.OnActivateUI += OnActivateUI;
	}

	private void OnDisable()
	{
		UIManager.OnActivateUI -= OnActivateUI;
	}
	
	public void ActivateUI()
	{
		UIManager.TriggerActivateUI(true);
	}
	
	public void DeactivateUI()
	{
		UIManager.TriggerActivateUI(false);
	}
	
	private void OnActivateUI(bool activate)
	{
		if(activate)
		{
			col.enabled = false;
		}
		else
		{
			col.enabled = true;
		}
	}
	
	public bool UIOn
	{
		get { return !col.enabled; }
	}
}
