/*
 * Adds a random floating drift to the object's position and exposes setters for the attached
 * camera's field of view and clip planes. While floatingRandom is set, Update writes the start
 * position plus the drift offset every frame. SetEffect_Floating turns the drift on or off and
 * resets the offset. While the drift is on, Effect_Floating moves the offset toward a random
 * target inside plus or minus floatingArea, picking a new target and duration whenever a leg ends.
 */
using UnityEngine;
using System;

public class rsqCameraController : MonoBehaviour {
	
	// Globals
	Vector3 m_floatPos = new Vector3(0, 0, 0);
	
	// Inspector
	public Vector3 floatingArea = new Vector3(1, 1, 1);
	public bool floatingRandom = false;
	
	public float floatingTimeLength = 1.0f;
	public float floatingTimeVariance = 0.2f;
	
	// Member variables
	Vector3 m_pos;
	Vector3 m_originPos;
	
	Vector3 m_floatToPos;
	Vector3 m_floatFromPos;
	float m_ctFloatEffect;
	float m_tFloatEffectLength;
	
	bool m_bFloating;
	
	//////////////////////////////////////////////////////////////////////// unity event
	void Start(){
		m_pos = transform.position;
		m_originPos = transform.position;
		
		m_bFloating = false;
	}
	
	void Update () {
	
		if(floatingRandom){
		
			if(m_bFloating){
				Effect_Floating();
			}
			
			// With floating turned off the offset stays at zero, so the object sits at its start
			// position.
			transform.position = m_pos + (m_floatPos / 1.0f);
			
		}
	}
	
	//////////////////////////////////////////////////////////////////////// member func
	public void SetFOV(float fov){
		camera.fieldOfView = fov;
	}
	
	public void SetNearDistance(float distance){
		camera.nearClipPlane = distance;
	}
	
	public void SetFarDistance(float distance){
		camera.far = distance;
	}
	
	// member func ( effect )
	public void SetEffect_Floating(bool bFloating){
		
		m_bFloating = bFloating;
		m_ctFloatEffect = 0;
		m_floatPos = new Vector3(0,0,0);
		
		if(m_bFloating){
			Start_Floating();
		}
	}
	
	void Start_Floating(){
		
		// 목표 위치 설정
		System.Random rand = new System.Random();
		double randResult = rand.NextDouble();
		
		// Maps a random value from 0 to 1 onto minus area to plus area: 0.25 with an area of 2
		// gives -2*0.75 + 2*0.25 = -1.
		m_floatToPos.x = (float)(-floatingArea.x * (1.0-randResult) + floatingArea.x * (randResult));
		
		randResult = rand.NextDouble();
		
		m_floatToPos.y = (float)(-floatingArea.y * (1.0-randResult) + floatingArea.y * (randResult));
		
		randResult = rand.NextDouble();
		
		m_floatToPos.z = (float)(-floatingArea.z * (1.0-randResult) + floatingArea.z * (randResult));
		
		// 이동 시간 설정
		randResult = rand.NextDouble();
		// The duration falls within length plus or minus variance: a length of 1, variance of 0.2
		// and random value of 0.75 give 1 + 0.4*0.25 = 1.1 seconds.
		m_tFloatEffectLength = (float)(floatingTimeLength + floatingTimeVariance*2*(randResult-0.5));

		// Resetting the clock and starting from the current offset lets the next leg continue
		// without a jump.
		m_ctFloatEffect = 0;
		
		// 초기 위치 설정
		m_floatFromPos = m_floatPos;
	}
	
	void Effect_Floating(){
	
		m_floatPos = rsqFunc.Interpolation(m_floatFromPos, m_floatToPos, m_ctFloatEffect, m_tFloatEffectLength);
	
		m_ctFloatEffect += Time.deltaTime;
	
		// When a leg ends, the next one is picked at once, so the drift never stops while it is
		// enabled.
		if(m_ctFloatEffect > m_tFloatEffectLength){
		
			Start_Floating();
		}
	
	}
}
