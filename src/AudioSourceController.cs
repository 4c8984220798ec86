/*
 * Removes its own game object once the attached audio clip's full length has elapsed after Start.
 */
using UnityEngine;
using System.Collections;

public class AudioSourceController : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(audio.clip.length);
		Destroy(gameObject);
	}
}
