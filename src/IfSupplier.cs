/*
 * Each time it is enabled, compares UI.supplier with the configured name and shows or hides its
 * object. With the default flags it hides itself on a match.
 */
using UnityEngine;

[System.Serializable]
public class IfSupplier : MonoBehaviour {
	public string supplier = "Desura";
	public bool deactivate = true;
	public bool activate;
	
	void OnEnable() {
		if (UI.supplier == supplier) {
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
