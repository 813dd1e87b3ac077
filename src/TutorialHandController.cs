/*
 * Hides the tutorial hint hands when TutorialDirector raises the end event for each hint. The
 * handlers are attached in OnEnable and detached in OnDisable, so only an enabled component
 * reacts. Each handler switches off renderers rather than deactivating the objects, so the hands
 * stay in the scene but are no longer drawn.
 */
using UnityEngine;

public class TutorialHandController : MonoBehaviour 
{
	public GameObject swipeHand;
	public GameObject gatlingHand;
	public GameObject gatlingHandQuad;
	public GameObject gatlingHandVis;
	public GameObject pounderHand;
	public GameObject multiPounderHand;

	/// <summary>
	/// Every subscription here is matched by one in OnDisable, so the static events do not keep
	/// calling into a disabled or destroyed component.
	/// </summary>
	void OnEnable () 
	{
		TutorialDirector.OnEndSwipeHint += OnEndSwipeHint;
		TutorialDirector.OnEndGatlingHint += OnEndGatlingHint;
		TutorialDirector.OnEndPounderHint += OnEndPounderHint;
		TutorialDirector.OnEndMultiPounderHint += OnEndMultiPounderHint;
	}

	void OnDisable()
	{
		TutorialDirector.OnEndSwipeHint -= OnEndSwipeHint;
		TutorialDirector.OnEndGatlingHint -= OnEndGatlingHint;
		TutorialDirector.OnEndPounderHint -= OnEndPounderHint;
		TutorialDirector.OnEndMultiPounderHint -= OnEndMultiPounderHint;
	}

	void OnEndSwipeHint()
	{
		swipeHand.renderer.enabled = false;
	}

	/// <summary>
	/// The gatling hint is drawn by three objects, so all three renderers must be turned off
	/// together.
	/// </summary>
	void OnEndGatlingHint()
	{
		gatlingHand.renderer.enabled = false;
		gatlingHandQuad.renderer.enabled = false;
		gatlingHandVis.renderer.enabled = false;
	}

	void OnEndPounderHint()
	{
		pounderHand.renderer.enabled = false;
	}

	void OnEndMultiPounderHint()
	{
		multiPounderHand.renderer.enabled = false;
	}

}
