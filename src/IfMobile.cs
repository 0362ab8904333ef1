/*
 * At Awake, shows or hides its object depending on UI.mobile. With the default flags it is hidden
 * when UI.mobile is true and shown otherwise.
 */
using UnityEngine;

[System.Serializable]
public class IfMobile : MonoBehaviour {
	public bool deactivate = true;
	public bool activate;
	
	/// <summary>
	/// If both flags are set, the later call wins in each branch, so the object ends active either
	/// way.
	/// </summary>
	void Awake() {
		if (UI.mobile) {
			if (deactivate)
				gameObject.SetActive(false);
			if (activate)
				gameObject.SetActive(true);
		} else {
			if (activate)
				gameObject.SetActive(false);
			if (deactivate)
				gameObject.SetActive(true);
		}
	}
}
