/*
 * One point-pack tile with an on look (number, background, buy button, playing coin animation) and
 * an off look (its own number and background), sharing a price text. SetPointData stores the pack,
 * writes the price, maps the size index and draws the off look. st_live_in later writes the point
 * count into both numbers and shows the tile, so SetPointData has to come first because st_live_in
 * reads the pack without a null check. m_bOn picks which look Show draws, and On and Off set it
 * then redraw. While live, a buy-button release sets the flag that IsTouch returns.
 */
using UnityEngine;

public class scnShopPointUnit : rsqUnity
{
	private enum STATE
	{
		ST_LIVE_IN,
		ST_LIVE,
	}

	public rsq3DNumberController	numPoint_On;
	public rsq3DNumberController	numPoint_Off;
	
	public rsqMeshController		bgMesh_On;
	public rsqMeshController		bgMesh_Off;
	
	public rsqAnimationController	m_coinAnimation;

	public rsq3DTextController		textCash;
	public rsqUIButtonController	buyButton;
	
	private rsqFilePointUnit		m_pPointUnit;
	
	private bool					m_bSelected;
	
	private POINT_SIZE_LEVEL		m_pointSizeLevel;
	
	bool	m_bOn = false;
	
	protected override void Initialize()
	{
		numPoint_On.enabled = true;
      	numPoint_Off.enabled = true;
		textCash.enabled = true;
		bgMesh_On.enabled = true;
      	bgMesh_Off.enabled = true;
		buyButton.enabled = true;
		Hide();
		
		AddState( (int)STATE.ST_LIVE_IN,	new STATE_FUNC(st_live_in) );
		AddState( (int)STATE.ST_LIVE,		new STATE_FUNC(st_live) );
		
		SetStartState( (int)STATE.ST_LIVE_IN );
	}
	
	private void st_live_in()
	{
		numPoint_On.enabled = true;
		numPoint_Off.enabled = true;

		numPoint_On.SetNumber(m_pPointUnit.GetPoint());
		numPoint_Off.SetNumber(m_pPointUnit.GetPoint());
		
		Show();
		ChangeObjState( (int)STATE.ST_LIVE );
	}
	
	private void st_live()
	{
		// Recomputed on every run of this state, so IsTouch is true only while the button reports
		// UP.
		if(buyButton.GetButtonTouchState() == TOUCH_STATE.UP)
		{
			m_bSelected = true;
		}
		else
		{
			m_bSelected = false;
		}
	}
	
	public void SetPointData(rsqFilePointUnit pPointUnit, int pointSizeLevel)
	{
		m_pPointUnit = pPointUnit;
		// E.g. a price of 0.99 gives the text "US 0.99$".
		textCash.SetText("US " + m_pPointUnit.m_priceCASH + "$");
		
        // 0 to 3 map to SMALL through X_LARGE; any other value, negatives included, gives
        // XX_LARGE.
        if		(pointSizeLevel == 0)  m_pointSizeLevel = POINT_SIZE_LEVEL.SMALL;
		else if	(pointSizeLevel == 1)  m_pointSizeLevel = POINT_SIZE_LEVEL.MEDIUM;
		else if	(pointSizeLevel == 2)  m_pointSizeLevel = POINT_SIZE_LEVEL.LARGE;
		else if	(pointSizeLevel == 3)  m_pointSizeLevel = POINT_SIZE_LEVEL.X_LARGE;
		else						   m_pointSizeLevel = POINT_SIZE_LEVEL.XX_LARGE;
		
		Off();
	}
	
	public bool IsTouch()
	{
		return m_bSelected;
	}
	
	public rsqFilePointUnit GetPointData()
	{
		return m_pPointUnit;
	}
	
	public void InitTouch()
	{
		m_bSelected		= false;
	}
	
	//------------------
	public void SetPos(Vector3 pos)
	{
		if(m_transform == null)
			m_transform = transform;
		
		m_transform.Translate(pos - m_transform.position);
	}
	
	public void Show()
	{
		numPoint_On.enabled = true;
		numPoint_Off.enabled = true;

		bgMesh_On.enabled = true;
		bgMesh_Off.enabled = true;
		buyButton.enabled = true;
		
		textCash.Show();

		m_coinAnimation.Show();
		
		if(m_bOn)
		{
			numPoint_On.Show();
			bgMesh_On.Show();
			buyButton.Show();
			m_coinAnimation.Play();
			
			numPoint_Off.Hide();
			bgMesh_Off.Hide();
		}
		else
		{
			numPoint_On.Hide();
			bgMesh_On.Hide();
			buyButton.InitTouchState();
			buyButton.Hide();
			m_coinAnimation.Rewind();
			m_coinAnimation.Stop();
			
			numPoint_Off.Show();
			bgMesh_Off.Show();
		}
		
	}
	
	public void Hide()
	{
		textCash.Hide();

		//---
		numPoint_On.Hide();
		bgMesh_On.Hide();
		buyButton.InitTouchState();
		buyButton.Hide();
		
		//---
		numPoint_Off.Hide();
		bgMesh_Off.Hide();
		
		m_coinAnimation.Hide();
		
        // Hiding also clears the selected flag, so a hidden tile reports no touch until st_live
        // sets it again.
        InitTouch();
	}
	
	public void On()
	{
		m_bOn = true;
		
		Show();
	}
	
	public void Off()
	{
		m_bOn = false;
		
		Show();
	}
	
	public bool IsOn()
	{
		// Reports the buy button's own state, not m_bOn.
		return buyButton.IsOn();
	}
	
	public void HideBuyButton()
	{
		buyButton.Hide();
		buyButton.SetProjectTouchArea();
		InitTouch();
	}
	
	public void ShowBuyButton()
	{
		buyButton.Show();
		buyButton.SetProjectTouchArea();
	}
	
	public POINT_SIZE_LEVEL GetPointSizeLevel()
	{
		return m_pointSizeLevel;
	}
}
