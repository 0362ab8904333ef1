/*
 * On Awake, an object that is active in the hierarchy is detached from its parent and moved to
 * scene root.
 */
using UnityEngine;

[System.Serializable]
public class UnparentFromRoom : MonoBehaviour {
	
	
	public virtual void  Awake (){
		if ( gameObject.activeInHierarchy )
			transform.parent = null;
	}
}
