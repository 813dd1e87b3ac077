/*
 * Declares Start and Update callbacks whose bodies are both empty.
 */
using UnityEngine;

public class TutorialCollectibleLayer : MonoBehaviour {
    void Start()
    {
	    
    }
    
    void Update()
    {
	    
    }
}
