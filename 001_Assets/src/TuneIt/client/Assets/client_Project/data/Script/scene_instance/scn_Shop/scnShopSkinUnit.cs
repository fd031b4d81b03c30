/*
 * One skin entry in the shop carousel, with an on card (name, price, thumbnail, body, selection
 * mark) and an off card that keeps the name, price and thumbnail but swaps in the off body.
 * SetSkinUnit stores the data and asks the resource loader for the thumbnail; UpdateSkinThumb
 * receives it later, and m_bLoadThumb keeps On, Off and Hide from touching the thumbnail until one
 * has arrived. st_live_in waits for data, writes the name and price, hides every part and enters
 * ST_LIVE; the owner then changes the look, which is recorded in m_stUnit for the Is queries.
 */
using UnityEngine;

public class scnShopSkinUnit : rsqUnity
{
	private enum SKIN_UNIT_STATE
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

	public rsq3DTextController		onSkinName;
	public rsq3DTextController		onPrice;
	public rsqMeshController		onThumb;
	public rsqMeshController		onBody;
	public rsqMeshController		onSelected;
	public rsqMeshController		offBody;

	private bool					m_bTouch = false;

	private rsqFileSkinUnit			m_pSkinUnit;
	private bool					m_bLoadThumb;

	private SKIN_UNIT_STATE			m_stUnit	= SKIN_UNIT_STATE.HIDE;

	//----------------------------

	protected override void Initialize()
	{
		m_bTouch = false;

		AddState( (int)STATE.ST_LIVE_IN,	new STATE_FUNC(st_live_in) );
		AddState( (int)STATE.ST_LIVE,		new STATE_FUNC(st_live) );

		SetStartState( (int)STATE.ST_LIVE_IN );
	}

	private void st_live_in()
	{
		if(m_pSkinUnit != null)
		{
			onSkinName.SetText(m_pSkinUnit.m_skinName);
			onPrice.SetText("" + m_pSkinUnit.m_priceCash);
			
			onSkinName.Hide();
			onPrice.Hide();
			onThumb.Hide();
			onBody.Hide();
			onSelected.Hide();
			offBody.Hide();

			ChangeObjState( (int)STATE.ST_LIVE );
		}
	}

	private void st_live()
	{
	}

	public void SetSkinUnit(rsqFileSkinUnit pSkinUnit)
	{
		m_pSkinUnit = pSkinUnit;

		int iAssetbunlde = 0;
		string tPackDirectory = string.Empty;
		// Embedded skins load from the built-in resources under the EmbedSkinPack/ folder; all
		// others load from an asset bundle with no folder prefix.
		if(m_pSkinUnit.m_bEmbed == true)
		{
			iAssetbunlde = (int)ASSET_SOURCE.RESOURCE;
			tPackDirectory = "EmbedSkinPack/";
		}
		else
		{
			iAssetbunlde = (int)ASSET_SOURCE.ASSETBUNDLE;
			tPackDirectory = string.Empty;				
		}
		
		// The file name is split into its name without extension and its extension, and the result
		// arrives later through UpdateSkinThumb.
		rsqResource.I.LoadImage(tPackDirectory + rsqFunc.GetFileName_WithoutExpansion(m_pSkinUnit.m_imgName), iAssetbunlde, rsqFunc.GetFileExpansion(m_pSkinUnit.m_imgName), false, UpdateSkinThumb, 256, 256, -1);
	}

	private void UpdateSkinThumb(Texture2D texture, object loadKey)
	{
		// A null texture leaves m_bLoadThumb false, so the thumbnail part stays as st_live_in left
		// it.
		if(texture != null)
		{
			onThumb.SetTexture(texture);
			m_bLoadThumb	= true;
		}
	}

	public rsqFileSkinUnit GetSkinUnit()
	{
		return m_pSkinUnit;
	}

	//-------------------

	public bool IsTouch()
	{
		return m_bTouch;
	}

	public void SetClearTouchInput()
	{
		m_bTouch = false;
	}

	//-------------------

	public void SetSelected()
	{
		m_stUnit = SKIN_UNIT_STATE.ON_SELECTED;
		On();
	}
	public void On()
	{
		if(m_stUnit != SKIN_UNIT_STATE.ON_SELECTED)
			m_stUnit = SKIN_UNIT_STATE.ON_NOT_SELECT;

		//-------
		onSkinName.Show();
		onPrice.Show();
		
		if(m_bLoadThumb)
			onThumb.Show();

		onBody.Show();
		onSelected.Show();
		
		// The final visibility of the selection mark is decided here by the state.
		if(m_stUnit == SKIN_UNIT_STATE.ON_NOT_SELECT)
			onSelected.Hide();
		else
			onSelected.Show();

		offBody.Hide();
	}

	public void Off()
	{
		m_stUnit = SKIN_UNIT_STATE.OFF;

		onSkinName.Show();
		onPrice.Show();
		if(m_bLoadThumb)
			onThumb.Show();
		onBody.Hide();
		onSelected.Hide();
		offBody.Show();
	}

	public void Hide()
	{
		m_stUnit = SKIN_UNIT_STATE.HIDE;

		onSkinName.Hide();
		onPrice.Hide();
		if(m_bLoadThumb)
			onThumb.Hide();
		onBody.Hide();
		onSelected.Hide();
		offBody.Hide();
	}

	public bool IsShow()
	{
		return !(m_stUnit == SKIN_UNIT_STATE.HIDE);
	}

	public bool IsOn()
	{
		return (m_stUnit == SKIN_UNIT_STATE.ON_SELECTED || m_stUnit == SKIN_UNIT_STATE.ON_NOT_SELECT);
	}

	public bool IsSelected()
	{
		return (m_stUnit == SKIN_UNIT_STATE.ON_SELECTED);
	}

	public bool IsOff()
	{
		return (m_stUnit == SKIN_UNIT_STATE.OFF);
	}

	public void SetPos(Vector3 pos)
	{
		if(m_transform == null)
			m_transform = transform;
		
		m_transform.Translate(pos - m_transform.position);
	}
}
