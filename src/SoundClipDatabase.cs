/*
 * Keeps a serialized list of AudioClipHolder entries. On enable, it copies each entry's name and
 * clip asset name into two arrays at the same indexes. GetClip searches the name array and
 * GetHolderFromClipName searches the clip-name array; both then read the list at the matching
 * index, so those indexes go stale if the list changes after OnEnable.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundClipDatabase : MonoBehaviour {
	
	public List<AudioClipHolder> audioClipDatabase;
	
	public string[] idList;
	public string[] clipNameList;
	
	public int lastIndex;
	
	void OnEnable(){
		
		// Entries without a clip leave a null slot in clipNameList, which keeps both arrays
		// aligned with the list.
		idList = new string[audioClipDatabase.Count];
		clipNameList = new string[audioClipDatabase.Count];
		for (int i = 0; i < audioClipDatabase.Count; i++) {
			
			AudioClipHolder audio = audioClipDatabase[i];
			idList[i] = audio.name;
			if (audio.audioClip != null) {
				clipNameList[i] = audio.audioClip.name;
			}	
		}
	}
	
	void OnDestroy()
	{
		// Walks backwards so RemoveAt never shifts an index not yet visited.
		for (int i = audioClipDatabase.Count - 1; i > - 1; i--) {
			
			AudioClipHolder clip = audioClipDatabase[i];
			clip.audioClip = null;
			clip = null;
			audioClipDatabase.RemoveAt(i);
		}
		// After destroy, GetClip finds nothing and logs a miss, and GetHolderFromClipName throws
		// because clipNameList is null.
		audioClipDatabase = null;
		idList = null;
		clipNameList = null;
		lastIndex = -1;
	}
	
	public AudioClip GetClip(string name){
		
		float v;
		bool b;
		return GetClip(name, out v, out b);
	}
	
	public AudioClipHolder GetHolderFromClipName(string clipName){
		
		AudioClipHolder clipHolder = null;
		for (int i = 0; i < clipNameList.Length ; i++) {
			
			if (clipName == clipNameList[i]) {
				
				clipHolder = audioClipDatabase[i];
				return clipHolder;
			}			
		}
		
		return null;
	}
	
	public AudioClip GetClip(string name,out float volume,out bool hasSideChain){
		
		AudioClip audioClip = null;
		volume = 0.0f;
		hasSideChain = false;
		
		if (idList != null) {
			
			// The first match wins, so a duplicated name always returns the earlier entry; on a
			// miss the out values stay 0 and false.
			for (int i = 0; i < idList.Length; i++){
				
				if (name == idList[i] && (object)audioClipDatabase != null && audioClipDatabase[i] != null) {
					
					audioClip = audioClipDatabase[i].audioClip;
					volume = audioClipDatabase[i].inherentVolume;
					hasSideChain = audioClipDatabase[i].compressesMusic;
					return audioClip;
				}
			}
		}
		
		DebugWrapper.Log("[SoundClipDatabase] Clip " + name + " doesn't exist in the Sound Database! ");
		
		return null;
	}
}
