/*
 * Moves and scales its object as a unit. The local scale captured in Initialize is the base that
 * SetScale multiplies per axis, and SetPos moves the object to a world position.
 */
using UnityEngine;

public class rsqGroupController : rsqUnity {

	// process variables
	enum STATE{
		ST_LIVE,
	}
	
	/// <summary>
	/// Base scale; it stays at one until Initialize captures the real local scale.
	/// </summary>
	Vector3 m_orgScale = Vector3.one;
	
	//////////////////////////////////////////////////////////////////////// unity event	
	protected override void Initialize() {
		
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		
		m_orgScale = transform.localScale;
		
		SetStartState((int)STATE.ST_LIVE);
	}
	
	//////////////////////////////////////////////////////////////////////// state func
	void st_live(){
		
	}
	
	
	//////////////////////////////////////////////////////////////////////// member func
	public void SetPos(Vector3 pos){
		
		if(m_transform == null)
		{
			m_transform = transform;
		}
		
		// Translating by the world-space difference lands the object exactly on pos and carries
		// its children along.
		m_transform.Translate(pos - m_transform.position, Space.World);
	}
	
	public void SetScale(Vector3 scaleParam){
		
		if(m_transform == null)
		{
			m_transform = transform;
		}
		
		// Example: a base of (2,2,2) with the parameter (1,1.5,1) gives (2,3,2).
		m_transform.localScale = new Vector3(
			m_orgScale.x * scaleParam.x,
			m_orgScale.y * scaleParam.y,
			m_orgScale.z * scaleParam.z);
	}
}
