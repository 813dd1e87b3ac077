/*
 * Plays UI sounds for tutorial events: a click when each hint is shown, a shrink sound when the
 * swipe, gatling, pounder and multi-pounder hints end, and a click plus applause for the end
 * screen. It is a plain class rather than a component, so it subscribes in its constructor and
 * stays subscribed until its owner calls Kill. Kill detaches every handler and clears the
 * SoundSystem reference, and after that the click and shrink handlers play nothing.
 */
using UnityEngine;

public class TutorialSoundHandler
{
	SoundSystem soundSystem;
	
	public TutorialSoundHandler()
	{
		// SoundSystem.Instance is read once here, and every later sound goes through this cached
		// reference.
		soundSystem = SoundSystem.Instance;
		
		TutorialDirector.OnShowCoreHint += OnPlayClickSound;
		TutorialDirector.OnShowEndScreen += OnPlayEndScreenSounds;
		TutorialDirector.OnShowGatlingHint += OnPlayClickSound;
		TutorialDirector.OnShowMultiPounderHint += OnPlayClickSound;
		TutorialDirector.OnShowPounderHint += OnPlayClickSound;
		TutorialDirector.OnShowShardHint += OnPlayClickSound;
		TutorialDirector.OnShowSwipeHint += OnPlayClickSound;
		
		TutorialDirector.OnEndGatlingHint += OnPlayShrinkSound;
		TutorialDirector.OnEndMultiPounderHint += OnPlayShrinkSound;
		TutorialDirector.OnEndPounderHint += OnPlayShrinkSound;
		TutorialDirector.OnEndSwipeHint += OnPlayShrinkSound;
	}
	
	public void Kill()
	{
		soundSystem = null;
		
		TutorialDirector.OnShowCoreHint -= OnPlayClickSound;
		TutorialDirector.OnShowEndScreen -= OnPlayEndScreenSounds;
		TutorialDirector.OnShowGatlingHint -= OnPlayClickSound;
		TutorialDirector.OnShowMultiPounderHint -= OnPlayClickSound;
		TutorialDirector.OnShowPounderHint -= OnPlayClickSound;
		TutorialDirector.OnShowShardHint -= OnPlayClickSound;
		TutorialDirector.OnShowSwipeHint -= OnPlayClickSound;

		TutorialDirector.OnEndGatlingHint -= OnPlayShrinkSound;
		TutorialDirector.OnEndMultiPounderHint -= OnPlayShrinkSound;
		TutorialDirector.OnEndPounderHint -= OnPlayShrinkSound;
		TutorialDirector.OnEndSwipeHint -= OnPlayShrinkSound;
	}
	
	void OnPlayEndScreenSounds()
	{
		soundSystem.SoundManager.PlaySound("UIClick", 1.0f);
		soundSystem.SoundManager.PlaySound("UIApplause", 1.0f);			
	}
	
	public void OnPlayClickSound()
	{
		if(soundSystem != null)
		{
			soundSystem.SoundManager.PlaySound("UIClick", 1.0f);
		}
	}

	public void OnPlayShrinkSound()
	{	
		if(soundSystem != null)
		{
			soundSystem.SoundManager.PlaySound("UIShrink", 1.0f);
		}
	}
}
