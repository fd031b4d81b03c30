/*
 * Draws one carousel skin entry whose thumbnail, name and body meshes follow a hide, off, on or
 * on-and-selected state. SetSkinUnit stores the skin and loads its thumbnail; the live-in state
 * then sets the name, hides every part and moves to an idle live state. The list drives it through
 * Hide, Off, On, SetSelected, SetUse and SetPos.
 */
using UnityEngine;

public class scnMySpaceSkinUnit : rsqUnity
{
	private	enum STATE
	{
		ST_LIVE_IN = 0,
		ST_LIVE,
	}

	// Object
	public rsq3DTextController	onSkinName;
	public rsqMeshController	onThumb;
	public rsqMeshController	onBody;
	public rsqMeshController	onSelected;
	public rsqMeshController	offBody;
	public rsqMeshController	useIcon;

	private bool m_bTouch								= false;
	private rsqFileSkinUnit m_pSkinUnit					= null;
	private bool m_bLoadThumb							= false;
	private bool m_bUse									= false;

	private enum SKIN_UNIT_STATE
	{
		OFF	= 0,
		ON_NOT_SELECT,
		ON_SELECTED,
		HIDE,
	}
	/// <summary>
	/// Starts hidden, so IsShow is false until the list turns the button on or off.
	/// </summary>
	private SKIN_UNIT_STATE m_stUnit					= SKIN_UNIT_STATE.HIDE;

	protected override void Initialize()
	{
		m_bTouch										= false;
		AddState((int)STATE.ST_LIVE_IN	, new STATE_FUNC(this.st_live_in));
		AddState((int)STATE.ST_LIVE	, new STATE_FUNC(this.st_live));
		SetStartState((int)STATE.ST_LIVE_IN);
	}

	private void st_live_in()
	{
		// Stays in this state until SetSkinUnit has stored a skin, since the name comes from it.
		if(null != m_pSkinUnit)
		{
			onSkinName.SetText(m_pSkinUnit.m_skinName);
			onSkinName.Hide();
			onThumb.Hide();
			onBody.Hide();
			onSelected.Hide();
			offBody.Hide();
			useIcon.Hide();
			ChangeObjState((int)STATE.ST_LIVE);
		}
	}

	private void st_live()
	{
	}

	public void SetSkinUnit(rsqFileSkinUnit pSkinUnit)
	{
		m_pSkinUnit = pSkinUnit;

		// embed: 1, file: 0
		int nEmbedder = 0;
		string path = string.Empty;
		// Embedded skins load with flag 1 under the EmbedSkinPack/ prefix, others with flag 0 from
		// the bare name; the name is split into base and extension and requested at 256 by 256.
		if(m_pSkinUnit.m_bEmbed)
		{
			nEmbedder = 1;
			path = "EmbedSkinPack/";
		}
		else
		{
			nEmbedder = 0;
		}
		int result = rsqResource.I.LoadImage(path + rsqFunc.GetFileName_WithoutExpansion(m_pSkinUnit.m_imgName), nEmbedder, rsqFunc.GetFileExpansion(m_pSkinUnit.m_imgName), false, null, 256, 256);
		
		// Only a result of 1 sets the texture; otherwise the thumbnail is never shown, because On
		// and Off check m_bLoadThumb.
		if(1 == result)
		{
			onThumb.SetTexture((Texture2D)rsqResource.I.GetLoadObject());
			m_bLoadThumb = true;
		}
	}
	public rsqFileSkinUnit GetSkinUnit()
	{
		return m_pSkinUnit;
	}

	public bool IsTouch()
	{
		return m_bTouch;
	}

	public void SetClearTouchInput()
	{
		m_bTouch = false;
	}

	public void SetSelected()
	{
		m_stUnit = SKIN_UNIT_STATE.ON_SELECTED;
		On();
	}

	public void On()
	{
		// A selected button keeps its selection when turned on again; any other state becomes
		// on-but-not-selected, and the selection frame shows only when selected.
		if(SKIN_UNIT_STATE.ON_SELECTED != m_stUnit)
			m_stUnit = SKIN_UNIT_STATE.ON_NOT_SELECT;	
		
		onSkinName.Show();
		if(m_bLoadThumb)
			onThumb.Show();

		onBody.Show();
		onSelected.Show();
		
		if(SKIN_UNIT_STATE.ON_NOT_SELECT == m_stUnit)
			onSelected.Hide();
		else
			onSelected.Show();

		offBody.Hide();
		
		if(m_bUse)
			useIcon.Show();
		else
			useIcon.Hide();
	}
	
	public void Off()
	{
		// Turning off drops any selection, so the next On shows the button unselected.
		m_stUnit = SKIN_UNIT_STATE.OFF;
		
		onSkinName.Show();
		if(m_bLoadThumb)
			onThumb.Show();

		onBody.Hide();
		onSelected.Hide();
		offBody.Show();

		if(m_bUse)
			useIcon.Show();
		else
			useIcon.Hide();
	}

	public void Hide()
	{
		m_stUnit = SKIN_UNIT_STATE.HIDE;

		onSkinName.Hide();
		if(m_bLoadThumb)
			onThumb.Hide();
		onBody.Hide();
		onSelected.Hide();
		offBody.Hide();
		useIcon.Hide();
	}

	public bool IsShow()
	{
		return (SKIN_UNIT_STATE.HIDE != m_stUnit);
	}

	public bool IsOn()
	{
		return (SKIN_UNIT_STATE.ON_SELECTED == m_stUnit || SKIN_UNIT_STATE.ON_NOT_SELECT == m_stUnit);
	}

	public bool IsSelected()
	{
		return (SKIN_UNIT_STATE.ON_SELECTED == m_stUnit);
	}

	public bool IsOff()
	{
		return (SKIN_UNIT_STATE.OFF == m_stUnit);
	}

	public void SetUse(bool bUse)
	{
		m_bUse = bUse;

		if(m_bUse)
			useIcon.Show();
		else
			useIcon.Hide();
	}

	public bool IsUse()
	{
		return m_bUse;
	}

	public void SetPos(Vector3 pos)
	{
		if(null == m_transform)
			m_transform = transform;
		
		// Translating by the world-space offset puts the button exactly at pos; the transform is
		// cached on first use.
		m_transform.Translate(pos - m_transform.position, Space.World);
	}
}
