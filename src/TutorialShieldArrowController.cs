/*
 * Shows and hides two tutorial arrows and starts or stops their Animator when TutorialDirector
 * raises its shield-arrow events. The Animator is fetched in OnEnable before the handlers are
 * attached. Each handler does nothing at all if no Animator was found.
 */
using UnityEngine;

[RequireComponent (typeof (Animator))]
public class TutorialShieldArrowController : MonoBehaviour 
{
	public GameObject arrow1;
	public GameObject arrow2;
	
	private Animator animator;
	void OnEnable()
	{
		animator = gameObject.GetComponent<Animator>();
		
		TutorialDirector.OnShowShieldArrows += OnShowShieldArrows;
		TutorialDirector.OnHideShieldArrows += OnHideShieldArrows;
	}	
	
	void OnDisable()
	{
		TutorialDirector.OnShowShieldArrows -= OnShowShieldArrows;
		TutorialDirector.OnHideShieldArrows -= OnHideShieldArrows;
	}
	
	void OnShowShieldArrows()
	{
		if(animator != null)
		{
			arrow1.SetActive(true);
			arrow2.SetActive(true);
			
			animator.enabled = true;
		}
	}

	void OnHideShieldArrows()
	{
		if(animator != null)
		{
			arrow1.SetActive(false);
			arrow2.SetActive(false);
			
			// Hiding turns off the Animator together with the arrows, and the show handler turns
			// it back on.
			animator.enabled = false;
		}
	}
}
