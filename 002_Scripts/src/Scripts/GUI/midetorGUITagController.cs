/*
 * Holds an anchor point placed relative to a parent midetorGUIBaseController, with its offset
 * m_position scaled per axis for the screen's aspect ratio. GetTagPos_ScreenSpace pulls the
 * parent's snapped position and caches the result. SetTagPos_TopDown takes a position pushed from
 * the parent, caches it and calls MoveUI_TopDown on every child element, so moves spread down the
 * tree. GetTagPos_FromLastMove returns the cache once either method has filled it.
 */
using System.Collections.Generic;
using UnityEngine;

public class midetorGUITagController : MonoBehaviour 
{
	public string m_name;
	public Vector3 m_position;
	public Rect m_rectTextureSpace;
	/// <summary>
	/// With no parent, the tag's position is its raw m_position, with no scaling.
	/// </summary>
	public midetorGUIBaseController m_parentTexture;

	public int m_parentIndex = -1;
	public int m_objectIndex = -1;

	public List<midetorGUIBaseController> m_lChildTexture = new List<midetorGUIBaseController>();

	/// <summary>
	/// Last computed screen-space position; valid only once m_bScreenSpaceAdapt is true.
	/// </summary>
	private Vector2 m_pos_lastScreenSpace;
	private bool m_bScreenSpaceAdapt = false;
    private Vector2 m_paramScreenRatio = Vector2.one;

	/// <summary>
	/// Base size used until Start reads the real screen.
	/// </summary>
	private int m_screenWidth = 480;
	private int m_screenHeight = 320;

	// Use this for initialization
	void Start () 
	{
		m_screenWidth = Screen.width;
		m_screenHeight = Screen.height;

		CalculateScreenRatioParam();
	}

	public void SetScreenRatioParam(Vector2 ratioParam)
	{
		m_paramScreenRatio = ratioParam;
	}

	/// <summary>
	/// Mirrors the parent's resize option: the axis not used as the size reference is multiplied by
	/// 1.5 / aspect, so WIDTH_480 on 1136x640 gives (1, about 0.845). Does nothing without a
	/// parent.
	/// </summary>
	void CalculateScreenRatioParam()
	{
		if(m_parentTexture != null)
		{
			float baseRatio = 1.5f;
			float whRatio = (float)m_screenWidth / (float)m_screenHeight;
			
			float retRatio = baseRatio / whRatio;

			switch(m_parentTexture.m_resizeOption)
			{
			case GUI_RESIZE_OPTION.NO_RESIZE :		
				{
					m_paramScreenRatio = Vector2.one;
				}
				break;
			case GUI_RESIZE_OPTION.BASED__WIDTH_480 :
				{
					m_paramScreenRatio = new Vector2(1.0f, baseRatio/whRatio);
				}
				break;
			case GUI_RESIZE_OPTION.BASED__HEIGHT_320 :
				{
					m_paramScreenRatio = new Vector2(baseRatio/whRatio, 1.0f);
				}
				break;
			case GUI_RESIZE_OPTION.BASED__SHORT_RATIO_AXIS :
				{
					if(whRatio > baseRatio)
					{
						m_paramScreenRatio = new Vector2(baseRatio/whRatio, 1.0f);
					}
					else
					{
						m_paramScreenRatio = new Vector2(1.0f, baseRatio/whRatio);
					}
				}
				break;
			case GUI_RESIZE_OPTION.BASED__LONG_RATIO_AXIS :
				{
					if(whRatio < baseRatio)
					{
						m_paramScreenRatio = new Vector2(baseRatio/whRatio, 1.0f);
					}
					else
					{
						m_paramScreenRatio = new Vector2(1.0f, baseRatio/whRatio);
					}
				}
				break;
			}
		}
	}

    public void CalculateScreenRatioParam_FromEditor(int screenWidth, int screenHeight)
    {
        m_screenWidth = screenWidth;
        m_screenHeight = screenHeight;

        CalculateScreenRatioParam();
    }

	public Vector2 GetTagPos_ScreenSpace()
	{
		if(m_parentTexture != null)
		{
			m_bScreenSpaceAdapt = true;

			m_pos_lastScreenSpace.x =  m_position.x * m_paramScreenRatio.x + m_parentTexture.GetSnapedPosition().x;
			m_pos_lastScreenSpace.y =  m_position.y * m_paramScreenRatio.y + m_parentTexture.GetSnapedPosition().y;

			return m_pos_lastScreenSpace;
		}
		else
		{
			// The cache flag is not set here, so without a parent GetTagPos_FromLastMove
			// recomputes each time.
			m_pos_lastScreenSpace.x =  m_position.x;
			m_pos_lastScreenSpace.y =  m_position.y;
			
			return m_pos_lastScreenSpace;
		}
	}

	#region Link Child Texture
	public void AddChildTexture(midetorGUIBaseController childTexture)
	{
		m_lChildTexture.Add(childTexture);
	}

	public void ClearChildTexture()
	{
		m_lChildTexture.Clear();
	}
	#endregion

	public Vector2 GetTagPos_FromLastMove()
	{
		if(m_bScreenSpaceAdapt == true)
		{
			return m_pos_lastScreenSpace;
		}
		else
		{
			return GetTagPos_ScreenSpace();
		}
	}

	public void SetTagPos_TopDown(Vector2 directPos)
	{
		if(m_parentTexture != null)
		{
			m_bScreenSpaceAdapt = true;

			m_pos_lastScreenSpace.x =  m_position.x * m_paramScreenRatio.x + directPos.x;
			m_pos_lastScreenSpace.y =  m_position.y * m_paramScreenRatio.y + directPos.y;
		}
		else
		{
			m_pos_lastScreenSpace.x =  m_position.x;
			m_pos_lastScreenSpace.y =  m_position.y;
		}

		// Children move after the cache is updated, since their MoveUI_TopDown reads it through
		// GetTagPos_FromLastMove.
		for(int i = 0; i < m_lChildTexture.Count; ++i)
		{
			m_lChildTexture[i].MoveUI_TopDown();
		}
	}
}
