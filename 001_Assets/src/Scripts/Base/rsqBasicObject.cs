/*
 * Caches the object's own transform on Start and then runs the overridable BasicInitialize hook;
 * StartForce does the same on demand. SetTag ORs flags into the tag, Append reparents children
 * under the cached transform, and DestroyMySelf hides the renderer and destroys the object
 * immediately.
 */
using System;

using UnityEngine;


public class rsqBasicObject : MonoBehaviour {
	public bool preLoadedObject;
	protected RSQ_UNITY_TAG m_tag;	// object tag
	public Transform m_transform;

	#region get - function
	public RSQ_UNITY_TAG TAG {
		get {
			return m_tag;
		}
	}
	#endregion
	
	private void Start() {
		m_transform = transform;
		
		BasicInitialize();
	}
	
	protected virtual void BasicInitialize() {
		// to rsqUnityNode
	}
	
	public void DestroyMySelf() {
		System.GC.Collect();
		
		if(m_transform == null) m_transform = transform;
		if(m_transform.renderer != null) m_transform.renderer.enabled = false;
		GameObject.DestroyImmediate(m_transform.gameObject);
		
	}
	
	public void SetTag(RSQ_UNITY_TAG tag) {
		m_tag |= tag;
	}
	
	public void Append(GameObject child) {
		child.transform.parent = m_transform;
	}
	
	public void StartForce() {
		m_transform = transform;
		BasicInitialize();
	}
}
