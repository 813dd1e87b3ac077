/*
 * Plays an Animation clip by hand, one sampled pose per call: GetShotAnim moves one frame forward
 * every frameDisplayInterval calls and restarts at a random start frame after slicedClipLength
 * frames, while StopAnim samples idleFrame, passed directly as a time in seconds.
 */
using UnityEngine;

public class AnimationSampler : MonoBehaviour {
	
	public Animation animationToSample;
	private int frameCounter;
	public int frameDisplayInterval;
	public int startFrameLowerLimit;
	public int startFrameUpperLimit;
	private int startFrame;
	private float stopTime;
	private float timeCounter;
	
	
	public int slicedClipLength;
	private int frame;
	public int idleFrame;
	
	private int counter;
	
	public void StopAnim(){
	gameObject.SampleAnimation(animationToSample.clip , idleFrame);	
	}
	
	public void GetShotAnim(){
		counter++;
		// frameDisplayInterval must be nonzero, because the modulo divides by it.
		if(counter % frameDisplayInterval == 0){
			frame++;
		}
		if(frame > slicedClipLength){
			frame = 0;
			// Random.Range with int arguments excludes the upper limit.
			startFrame = Random.Range(startFrameLowerLimit, startFrameUpperLimit); 
		}
		// The frame index becomes seconds by dividing by the frame rate. For example, start 12
		// plus frame 3 at 30 fps samples 0.5 s.
		gameObject.SampleAnimation(animationToSample.clip , (startFrame+frame) / animationToSample.clip.frameRate  );
	}
}
