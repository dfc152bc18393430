/*
 * Caches this GameObject's InputField when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameManager : MonoBehaviour {

    InputField inputField;
    string inputValue;

	void Start ()
    {
        inputField = GetComponent<InputField>();
	}
}
