/*
 * Moves one boost button sprite between three positions with a small state machine: hidden,
 * sliding in from the IN tag to CENTER, resting at CENTER, then sliding out to the OUT tag before
 * hiding again. SetButonMoveSetting must supply the tags and timing first, since they start at
 * zero. SetAniLiveIN and SetAniLiveOUT start a slide; the state functions advance it on each frame
 * and write the position to the transform.
 */
using UnityEngine;
public class rsqGameUIBoostButtonUnit : rsqUnity {
	
	
	//**********************************************************************************
	private enum POS_TAG
	{
		IN = 0,
		CENTER = 1,
		OUT = 2,
	}
	
	
	private enum STATE {
		ST_HIDE		= 0,
		ST_LIVE_IN  = 1,
		ST_LIVE     = 2,
		ST_LIVE_OUT = 3,
	}
	//**********************************************************************************
	public rsqSubTextureAnimationController buttonAnimation;
	
	
	private Vector3 m_pos;
	private Vector3 m_pos_Prev;
	private Vector3 m_pos_Next;
	private float m_tMove;
	private bool m_bAni;
	private Vector3[] m_posTag = new Vector3[3];
	private float m_tMoveLength = 1f;
	private float m_accMove = 1f;
	
	
	
	
	
	
	protected override void Initialize () {
		
		AddState((int)STATE.ST_HIDE, st_hide);
		AddState((int)STATE.ST_LIVE_IN, st_live_in);
		AddState((int)STATE.ST_LIVE, st_live);
		AddState((int)STATE.ST_LIVE_OUT, st_live_out);
		
		SetStartState((int)STATE.ST_HIDE);
	}
	
	private void st_hide()
	{
		if(m_bFirstFrame)
		{
			buttonAnimation.Stop();
			buttonAnimation.Hide();
		}
	}
	
	private void st_live_in()
	{
		if(m_bFirstFrame)
		{
			buttonAnimation.Play();
			buttonAnimation.Show();
		}
		
		// m_bAni is set by SetAniLiveIN. When the move time runs out, the position snaps exactly
		// to CENTER before switching to ST_LIVE.
		if(m_bAni)
		{
			m_tMove += Time.deltaTime;
			if(m_tMove < m_tMoveLength)
				m_pos = rsqFunc.Interpolation_Acc(m_pos_Prev, m_pos_Next, m_tMove, m_tMoveLength, m_accMove);
			else
			{
				m_tMove = 0f;
				m_bAni = false;
				m_pos = m_posTag[(int)POS_TAG.CENTER];
				ChangeObjState((int)STATE.ST_LIVE);
			}
		}
		
		// Translating by the difference in world space places the object exactly at m_pos.
		m_transform.Translate(m_pos-m_transform.position, Space.World);
	}
	
	private void st_live()
	{
		if(m_bFirstFrame)
		{
			buttonAnimation.Play();
			buttonAnimation.Show();
			
			m_pos = m_posTag[(int)POS_TAG.CENTER];
			m_transform.Translate(m_pos-m_transform.position, Space.World);
		}
	}
	
	private void st_live_out()
	{
		if(m_bFirstFrame)
		{
			buttonAnimation.Play();
			buttonAnimation.Show();
		}
		
		if(m_bAni)
		{
			m_tMove += Time.deltaTime;
			if(m_tMove < m_tMoveLength)
				m_pos = rsqFunc.Interpolation_Acc(m_pos_Prev, m_pos_Next, m_tMove, m_tMoveLength, m_accMove);
			else
			{
				m_tMove = 0f;
				m_bAni = false;
				m_pos = m_posTag[(int)POS_TAG.OUT];
				ChangeObjState((int)STATE.ST_HIDE);
			}
		}
		
		m_transform.Translate(m_pos-m_transform.position, Space.World);
	}
	
	
	
	public void SetButonMoveSetting(Vector3 pos_IN, Vector3 pos_CENTER, Vector3 pos_OUT, float tMoveLength, float accMove)
	{
		m_posTag[(int)POS_TAG.IN] = pos_IN;
		m_posTag[(int)POS_TAG.CENTER] = pos_CENTER;
		m_posTag[(int)POS_TAG.OUT] = pos_OUT;
		
		m_pos = m_posTag[(int)POS_TAG.IN];
		
		m_tMoveLength = tMoveLength;
		m_accMove = accMove;
	}
	
	public void SetAniLiveIN()
	{
		// From hidden or sliding out, the slide starts at the IN tag; when the unit is already in
		// or live, it starts from the current position, so the motion restarts without a jump.
		if(GetObjState() == (int)STATE.ST_HIDE || GetObjState() == (int)STATE.ST_LIVE_OUT)
			m_pos_Prev = m_posTag[(int)POS_TAG.IN];
		else
			m_pos_Prev = m_pos;
		
		m_pos_Next = m_posTag[(int)POS_TAG.CENTER];
		m_tMove = 0f;
		m_bAni = true;
		
		ChangeObjState((int)STATE.ST_LIVE_IN);
	}
	
	public void SetAniLiveOUT()
	{
		// Ignored in ST_HIDE and ST_LIVE_OUT, so a unit that is already hidden or leaving is not
		// restarted.
		if(GetObjState() == (int)STATE.ST_LIVE || GetObjState() == (int)STATE.ST_LIVE_IN)
		{
			m_pos_Prev = m_pos;
			m_pos_Next = m_posTag[(int)POS_TAG.OUT];
			m_tMove = 0f;
			m_bAni = true;
			ChangeObjState((int)STATE.ST_LIVE_OUT);
		}
	}
}
