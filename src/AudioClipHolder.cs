/*
 * Serializable record pairing an AudioClip with a lookup name, category, volume factor and flags;
 * SoundClipDatabase searches lists of these by name or clip name.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AudioClipHolder {
	
	public AudioCategory audioCategory;
	public float inherentVolume = 1.0f;
	public AudioClip audioClip;
	public string name;
	public bool inUse;
	public bool compressesMusic;
	
	public SoundScope soundScope;
	public List<string> tags;
	
	public AudioClipHolder(AudioCategory audioCategory, AudioClip audioClip, string name){
		
		this.audioCategory = audioCategory;
		this.audioClip = audioClip;
		this.name = name;
	}
}
