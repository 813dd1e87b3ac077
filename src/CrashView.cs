/*
 * Destroys its own game object when a new run starts or the game returns to the main menu,
 * listening to those two GameManager events only while enabled.
 */
using UnityEngine;

public class CrashView : MonoBehaviour
{
	private bool isBeingDestroyed;

	private void OnEnable()
	{
		GameManager.OnReturnToMainMenu += OnReturnToMainMenu;
		GameManager.OnNewRun += OnNewRun;
	}

	private void OnNewRun()
	{
		DestroyEveryThing();
	}

	private void OnReturnToMainMenu()
	{
		DestroyEveryThing();
	}

	private void OnLevelFinished(bool b)
	{
		DestroyEveryThing();
	}

	private void Update()
	{
	}

	private void OnPlayerRevived(bool revived)
	{
		if (!revived)
		{
			DestroyEveryThing();
		}
	}

	private void DestroyEveryThing()
	{
		// The flag makes the teardown run once even if several events arrive before Unity removes
		// the object at the end of the frame.
		if (!isBeingDestroyed)
		{
			isBeingDestroyed = true;
			Object.Destroy(gameObject);
		}
	}

	private void OnDisable()
	{
		GameManager.OnReturnToMainMenu -= OnReturnToMainMenu;
		GameManager.OnNewRun -= OnNewRun;
	}
}
