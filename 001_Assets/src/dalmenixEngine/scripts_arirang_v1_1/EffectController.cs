/*
 * Groups the rsqEffect components under an object so one call can start, stop, hide or time all of
 * them, forwarding to each one found in its hierarchy. After StartEffect has run, the live state
 * checks every frame whether any child transforms are left. Once none are and destroyAutomatically
 * is set, it moves to a state that destroys this object.
 */
using UnityEngine;

public class rsqEffectController : rsqUnity {

	public bool destroyAutomatically = true;
	
	// member variabls
	bool m_bAfterStart;
	
	// process variables
	enum STATE{
		ST_LIVE, ST_LIVE_OUT,
	}
	
	//////////////////////////////////////////////////////////////////////// unity event ( UnityCallBack )
	protected override void Initialize() {
	
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));
		
		SetStartState((int)STATE.ST_LIVE);
	}
	
	//////////////////////////////////////////////////////////////////////// state func
	void st_live(){
		
		// The first frame is skipped, and nothing happens until StartEffect has been called, so an
		// object created without children is not destroyed before it starts.
		if(m_bFirstFrame == false){
			if(destroyAutomatically && m_bAfterStart){
				
				// 자식 없을 경우. 스스로 제거 상태로.
				if(transform.childCount == 0){
					// Destruction runs through a separate state, so it happens on that state's
					// update rather than in this one.
					ChangeObjState((int)STATE.ST_LIVE_OUT);
				}
			}
		}
	}
	
	void st_live_out(){
		
		DestroyMySelf();
	}
	
	//////////////////////////////////////////////////////////////////////// member func
	public void StartEffect(){
		
		// The lookup repeats on every call, so effects added since the last call are included.
		rsqEffect[] effectArr = transform.GetComponentsInChildren<rsqEffect>();
		
		foreach(rsqEffect effect in effectArr){
			effect.StartEffect();
		}
		
		m_bAfterStart = true;
	}
	
	public void StopEffect(){
		
		rsqEffect[] effectArr = transform.GetComponentsInChildren<rsqEffect>();
		
		foreach(rsqEffect effect in effectArr){
			effect.StopEffect();
		}
	}
	
	public void Hide(){
		rsqEffect[] effectArr = transform.GetComponentsInChildren<rsqEffect>();
		foreach(rsqEffect effect in effectArr){
			effect.Hide();
		}
	}
	
	// member func ( virtual ) : 이펙트 조절 virtual func
	public virtual void SetLifeTime(float tTotalLife){
	
		rsqEffect[] effectArr = transform.GetComponentsInChildren<rsqEffect>();
		
		foreach(rsqEffect effect in effectArr){
			effect.SetLifeTime(tTotalLife);
		}
	}
	
	public virtual void SetImpactTime(float tImpact){
	
		rsqEffect[] effectArr = transform.GetComponentsInChildren<rsqEffect>();
		
		foreach(rsqEffect effect in effectArr){
			effect.SetImpactTime(tImpact);
		}
	}
	
	public virtual void SetEnteranceTime(float tEnterance){
	
		rsqEffect[] effectArr = transform.GetComponentsInChildren<rsqEffect>();
		
		foreach(rsqEffect effect in effectArr){
			effect.SetEnteranceTime(tEnterance);
		}
	}
}
