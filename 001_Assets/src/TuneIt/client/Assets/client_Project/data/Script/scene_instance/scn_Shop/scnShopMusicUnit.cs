/*
 * One music entry in the shop list, drawn either as a full on card (title, singer, price, body,
 * selection mark), as a reduced off card (title and body), or hidden entirely. SetMusicUnit must
 * supply the data; st_live_in then fills the title and singer texts, hides every part and moves to
 * ST_LIVE. After that the owner switches the look with On, Off, Hide and SetSelected, each of
 * which records the choice in m_stUnit so the Is queries can report it.
 */
using UnityEngine;

public class scnShopMusicUnit : rsqUnity
{
	private enum MUSIC_UNIT_STATE
	{
		OFF,
		ON_NOT_SELECT,
		ON_SELECTED,
		HIDE,
	}

	private enum STATE
	{
		ST_LIVE_IN,
		ST_LIVE,
	}

	public rsq3DTextController		onTitle;
	public rsq3DTextController		onSinger;
	public rsq3DTextController		onPrice;
	public rsqMeshController		onBody;
	public rsqMeshController		onSelected;
	public rsq3DTextController		offTitle;
	public rsqMeshController		offBody;
	
	private bool					m_bTouch = false;
	
	private rsqFileMusicUnit		m_pMusicUnit;
	private MUSIC_UNIT_STATE		m_stUnit	= MUSIC_UNIT_STATE.HIDE;
	
	//----------------------------
	
	protected override void Initialize()
	{
		m_bTouch				= false;
		
		AddState( (int)STATE.ST_LIVE_IN,	new STATE_FUNC(st_live_in) );
		AddState( (int)STATE.ST_LIVE,		new STATE_FUNC(st_live) );
		
		SetStartState( (int)STATE.ST_LIVE_IN );
	}
	
	private void st_live_in()
	{
		// With no data the state is not changed, so the unit stays in ST_LIVE_IN until
		// SetMusicUnit has been called.
		if(m_pMusicUnit != null)
		{
			onTitle.SetText(m_pMusicUnit.m_title);
			onSinger.SetText(m_pMusicUnit.m_singer);
			offTitle.SetText(m_pMusicUnit.m_title);
			
			onTitle.Hide();
			onSinger.Hide();
			onPrice.Hide();
			onBody.Hide();
			onSelected.Hide();
			offTitle.Hide();
			offBody.Hide();
			
			ChangeObjState( (int)STATE.ST_LIVE );
		}
	}
	
	private void st_live()
	{
	}
	
	public void SetMusicUnit(rsqFileMusicUnit pMusicUnit)
	{
		m_pMusicUnit = pMusicUnit;
	}
	
	public rsqFileMusicUnit GetMusicUnit()
	{
		return m_pMusicUnit;
	}
	
	
	public bool IsTouch()
	{
		return m_bTouch;
	}
	
	public void SetClearTouchInput()
	{
		m_bTouch = false;
	}
	
	//-------------------------------------------------------------------
	
	public void SetSelected()
	{
		m_stUnit = MUSIC_UNIT_STATE.ON_SELECTED;
		On();
	}
	
	public void On()
	{
		// A selected unit stays selected through On; only Off or Hide clear it, so SetSelected
		// followed by On still shows the selection mark.
		if(m_stUnit != MUSIC_UNIT_STATE.ON_SELECTED)
			m_stUnit = MUSIC_UNIT_STATE.ON_NOT_SELECT;
		
		//-------
		onBody.Show();
		onPrice.Show();
		onSinger.Show();
		onTitle.Show();
		
		if(m_stUnit == MUSIC_UNIT_STATE.ON_NOT_SELECT)
			onSelected.Hide();
		else
			onSelected.Show();
		
		offBody.Hide();
		offTitle.Hide();
	}
	
	public void Off()
	{
		m_stUnit = MUSIC_UNIT_STATE.OFF;
		
		onBody.Hide();
		onPrice.Hide();
		onSinger.Hide();
		onTitle.Hide();
		onSelected.Hide();
		
		offBody.Show();
		offTitle.Show();
	}
	
	public void Hide()
	{
		m_stUnit = MUSIC_UNIT_STATE.HIDE;
		
		onBody.Hide();
		onPrice.Hide();
		onSinger.Hide();
		onTitle.Hide();
		onSelected.Hide();

		offBody.Hide();
		offTitle.Hide();
	}
	
	public bool IsShow()
	{
		return !(m_stUnit == MUSIC_UNIT_STATE.HIDE);
	}
	
	public bool IsOn()
	{
		return (m_stUnit == MUSIC_UNIT_STATE.ON_SELECTED || m_stUnit == MUSIC_UNIT_STATE.ON_NOT_SELECT);
	}
	
	public bool IsSelected()
	{
		return (m_stUnit == MUSIC_UNIT_STATE.ON_SELECTED);
	}
	
	public bool IsOff()
	{
		return (m_stUnit == MUSIC_UNIT_STATE.OFF);
	}
	
	public void SetPos(Vector3 pos)
	{
		if(m_transform == null)
			m_transform = transform;
		
		// Moves by the offset from the current world position, e.g. from (1,0,0) to a pos of
		// (4,2,0) it translates by (3,2,0).
		m_transform.Translate(pos - m_transform.position);
	}
}
