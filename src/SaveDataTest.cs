/*
 * A MonoBehaviour whose Start is empty.
 */
using UnityEngine;

public class SaveDataTest : MonoBehaviour {
	
	void Start () {
	}
}
