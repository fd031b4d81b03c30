/*
 * Places one legacy GUITexture/GUIText element on screen from a layout authored for a 480x320 base
 * screen, and moves it along a tree of tag anchors. Start caches the components and the screen
 * size. SettingGUI then turns m_position into a snapped normalized position through
 * GetSnapedPosition, writes it to the transform, scales the pixel inset for the chosen resize
 * option, sets text anchoring and font, and rebuilds the touch rectangle. The element can follow
 * one linked tag or interpolate between two. MoveUI_TopDown pushes its position to its own tags,
 * which in turn call MoveUI_TopDown on their children, so a move ripples down the tree.
 */
using System.Collections.Generic;
using UnityEngine;

public class midetorGUIBaseController : MonoBehaviour 
{
	/// <summary>
	/// Normalized position in the 480x320 base layout. GetSnapedPosition multiplies x by 480 and y
	/// by 320 before snapping, while z goes straight to the transform.
	/// </summary>
	public Vector3 m_position;
	/// <summary>
	/// Pixel offset of the texture in base-layout pixels; Start copies it into m_baseInset, and
	/// SetTouchArea also reads it.
	/// </summary>
	public Vector2 m_pixelInset;
	public Vector2 m_size;
	public string m_name;
	public Texture2D m_img;
	public string m_imgPath;

	/// <summary>
	/// How x is re-anchored when the real screen is not 480 pixels wide; see GetSnapedPosition.
	/// </summary>
	public GUI_COORD_SNAP m_snapX;
	public GUI_COORD_SNAP m_snapY;
	public GUI_ANCHOR m_anchor;
	/// <summary>
	/// Picks the scale rule in SettingGUI and GetScaleRate_ByWHRatio; tags read it too, to scale
	/// their offsets.
	/// </summary>
	public GUI_RESIZE_OPTION m_resizeOption;

	public bool m_bText;
	public int m_textPoint;
	/// <summary>
	/// When set and no interpolation is active, the snapped position becomes an offset from this
	/// tag's screen position.
	/// </summary>
	public midetorGUITagController m_linkingTag;
	/// <summary>
	/// Mask elements start with their texture disabled until Show enables it.
	/// </summary>
	public bool m_bMask;
	
	public Font m_text_SmallFont;
	public Material m_text_SmallFontMaterial;
	public Font m_text_MiddleFont;
	public Material m_text_MiddleFontMaterial;
	public Font m_text_LargeFont;
	public Material m_text_LargeFontMaterial;


	public int m_objectIndex = -1;
	/// <summary>
	/// Tags owned by this element. When the list is non-empty, MoveUI_TopDown skips its visibility
	/// check and forwards each real move to these tags.
	/// </summary>
	public List<midetorGUITagController> m_lTag = new List<midetorGUITagController>();

	// screen size parameters;
	public float m_text_LargeFontSizeParam = 1.7f;
	/// <summary>
	/// Thresholds compared against m_resizeRatio in InitTextFont: above the large value picks the
	/// large font, above this one the middle font.
	/// </summary>
	public float m_text_MiddleFontSizeParam = 1.4f;

	#region Private Members
	private GUITexture m_guiTexture;
	private GUIText m_guiText;
	private Transform m_tranform;
	/// <summary>
	/// Inset and size in base-layout pixels; SettingGUI multiplies every component by the resize
	/// ratio.
	/// </summary>
	private Rect m_baseInset;
	/// <summary>
	/// Screen-pixel hit rectangle; x and y hold the near edges while width and height hold the far
	/// edges, which is how IsTouch reads them.
	/// </summary>
	private Rect m_touchArea;

	/// <summary>
	/// Offset after snapping, in normalized screen units, cached until m_position changes.
	/// </summary>
	private Vector2 m_pos_snaped;
	/// <summary>
	/// Last position pushed to the tags; MoveUI_TopDown compares against it to decide whether a
	/// move is large enough to propagate.
	/// </summary>
	private Vector2 m_pos_Prev;

	/// <summary>
	/// m_position as of the last snap calculation; a mismatch triggers recomputation.
	/// </summary>
	private Vector3 m_prevPosition;
	/// <summary>
	/// Last position written to the transform; SettingGUI skips its work when the new position
	/// equals it, unless forced.
	/// </summary>
	private Vector3 m_prevPos_Screen;
	private Vector2 m_screenSize = Vector2.zero;
	/// <summary>
	/// Size of one screen pixel in normalized units, used for the 1.5-pixel move threshold.
	/// </summary>
	private Vector2 m_PosUnitPerPixel;

	private bool m_bItpMove;
	private midetorGUITagController[] m_itpLinkTag;
	private float m_tItp;

    /// <summary>
    /// Ratio chosen by the last SettingGUI; it scales the touch area and selects the font size.
    /// </summary>
    private float m_resizeRatio = 1.0f;
	/// <summary>
	/// Inset set by the last SettingGUI. SetScale uses it as its base and SetOriginalScale restores
	/// it, so repeated scaling does not compound.
	/// </summary>
	private Rect m_calculatedPixelInset;

	/// <summary>
	/// When true, MoveUI_TopDown rebuilds the touch area after each propagated move.
	/// </summary>
	private bool m_bTouched;
	private bool m_bVisible;

	public Color m_text_InitColor = Color.white;
	#endregion

	// Use this for initialization
	void Start ()
	{
		m_tranform = transform;
		m_guiTexture = m_tranform.guiTexture;
		m_guiText = m_tranform.guiText;

		m_screenSize.x = (float)Screen.width;
		m_screenSize.y = (float)Screen.height;

		// The two slots hold the interpolation endpoints; SetITP writes into this array, so it can
		// only be used after Start has run.
		m_itpLinkTag = new midetorGUITagController[2];
		m_itpLinkTag[0] = null;
		m_itpLinkTag[1] = null;

		// base inset size is 480 : 320 = 1.5 base
		m_baseInset = new Rect(m_pixelInset.x, m_pixelInset.y, m_size.x, m_size.y);

		m_resizeRatio = 1.0f;

		// One pixel in normalized units; on a 960-wide screen x is about 0.00104.
		m_PosUnitPerPixel.x = 1.0f / (float)Screen.width;
		m_PosUnitPerPixel.y = 1.0f / (float)Screen.height;

		if(m_guiTexture != null)
		{
			m_guiTexture.texture = m_img;
		
			// if this unit is for mask, turn false at first
			if(m_bMask == true)
				m_guiTexture.enabled = false;
		}

		// Differs from m_position in every component, so the first GetSnapedPosition call computes
		// the snap instead of returning the zeroed cache.
		m_prevPosition = m_position + Vector3.one;
		m_prevPos_Screen = new Vector3(-500,-500, 0);

		// Forced so the inset, text anchor, touch area and font are set even though nothing has
		// moved yet.
		SettingGUI(true);
	}

	/// <summary>
	/// Recomputes placement and size. With bUpdateForce false it only does work when the snapped
	/// position differs from the one last written, so callers can run it often.
	/// </summary>
	public void SettingGUI(bool bUpdateForce)
	{
		int nScreenW = (int)m_screenSize.x;
		int nScreenH = (int)m_screenSize.y;
		
		Vector2 posScaled = GetSnapedPosition();
		// Recording this as the last propagated position keeps MoveUI_TopDown from treating it as
		// a fresh move.
		m_pos_Prev = posScaled;

		Vector3 tagPosScreen = new Vector3(posScaled.x, posScaled.y, m_position.z);

		if(m_prevPos_Screen != tagPosScreen || bUpdateForce == true)
		{
			m_tranform.position = tagPosScreen;
			
			// resize
			float baseRatio = 1.5f;
			// Aspect ratio compared against the 3:2 base; 1136x640 gives about 1.775.
			float whRatio = (float)nScreenW / (float)nScreenH;
			
			float retRatio = 1.0f;
			
			float resW = 1.0f;
			float resH = 1.0f;
			float Ratio = 1.0f;
			
			switch(m_resizeOption)
			{
				case GUI_RESIZE_OPTION.NO_RESIZE :
				{	// nothing
				}
					break;
				case GUI_RESIZE_OPTION.BASED__WIDTH_480 :
				{
					// For example, a 960-pixel-wide screen gives Ratio 2, which doubles every
					// inset value below.
					Ratio = (float)nScreenW / 480.0f;
					
					resW = m_baseInset.width;
					resH = m_baseInset.height;
					
					retRatio = Ratio;
				}
					break;
				case GUI_RESIZE_OPTION.BASED__HEIGHT_320 :
				{
					Ratio = (float)nScreenH / 320.0f;
					
					resW = m_baseInset.width;
					resH = m_baseInset.height;
					
					retRatio = Ratio;
				}
					break;
				case GUI_RESIZE_OPTION.BASED__SHORT_RATIO_AXIS :  // height
				{
					// Screens wider than 3:2 scale by height and narrower ones by width; 1136x640
					// takes the height branch with Ratio 640/320 = 2.
					if(whRatio > baseRatio)
					{
						Ratio = nScreenH / 320.0f;
						
						resW = m_baseInset.height;
						resH = m_baseInset.height;
						
						retRatio = Ratio;
					}
					else
					{
						Ratio = nScreenW / 480.0f;
						
						resW = m_baseInset.width;
						resH = m_baseInset.width;
						
						retRatio = Ratio;
					}
				}
					break;
				case GUI_RESIZE_OPTION.BASED__LONG_RATIO_AXIS : // width
				{
					// The reverse of the short-axis case: narrower-than-3:2 screens scale by
					// height, others by width.
					if(whRatio < baseRatio)
					{
						Ratio = nScreenH / 320.0f;
						
						resW = m_baseInset.height;
						resH = m_baseInset.height;
						
						retRatio = Ratio;
					}
					else
					{
						Ratio = nScreenW / 480.0f;
						
						resW = m_baseInset.width;
						resH = m_baseInset.width;
						
						retRatio = Ratio;
					}
				}
					break;

				default:
					break;
			}
			
			m_resizeRatio = retRatio;
			
			if(m_guiTexture != null)
			{
				// Offset and size are both scaled, so a base inset of (-32, -32, 64, 64) at Ratio
				// 2 becomes (-64, -64, 128, 128). NO_RESIZE leaves Ratio at 1.
				Rect pixelInsetRect = new Rect(m_baseInset.x*Ratio, m_baseInset.y*Ratio, m_baseInset.width*Ratio, m_baseInset.height*Ratio);
				m_guiTexture.pixelInset = pixelInsetRect;

				m_calculatedPixelInset = m_guiTexture.pixelInset;
			}

			if(m_guiText != null)
			{
				// Maps the nine anchor options onto a text anchor and a matching alignment; any
				// other value leaves the text settings unchanged.
				switch(m_anchor)
				{
					case GUI_ANCHOR.CENTER:
					{
						m_guiText.anchor = TextAnchor.MiddleCenter;
						m_guiText.alignment = TextAlignment.Center;
					}
						break;
					case GUI_ANCHOR.L:
					{
						m_guiText.anchor = TextAnchor.MiddleLeft;
						m_guiText.alignment = TextAlignment.Left;
					}
						break;
					case GUI_ANCHOR.T:
					{
						m_guiText.anchor = TextAnchor.UpperCenter;
						m_guiText.alignment = TextAlignment.Center;
					}
						break;
					case GUI_ANCHOR.R:
					{
						m_guiText.anchor = TextAnchor.MiddleRight;
						m_guiText.alignment = TextAlignment.Right;
					}
						break;
					case GUI_ANCHOR.B:
					{
						m_guiText.anchor = TextAnchor.LowerCenter;
						m_guiText.alignment = TextAlignment.Center;
					}
						break;
					case GUI_ANCHOR.LB:
					{
						m_guiText.anchor = TextAnchor.LowerLeft;
						m_guiText.alignment = TextAlignment.Left;
					}
						break;
					case GUI_ANCHOR.LT:
					{
						m_guiText.anchor = TextAnchor.UpperLeft;
						m_guiText.alignment = TextAlignment.Left;
					}
						break;
					case GUI_ANCHOR.RT:
					{
						m_guiText.anchor = TextAnchor.UpperRight;
						m_guiText.alignment = TextAlignment.Right;
					}
						break;
					case GUI_ANCHOR.RB:
					{
						m_guiText.anchor = TextAnchor.LowerRight;
						m_guiText.alignment = TextAlignment.Right;
					}
						break;
				}
			}
			
			// Zero x/y scale makes the pixel inset alone set the on-screen size of the legacy GUI
			// element.
			m_tranform.localScale = new Vector3(0, 0, 1);
			
			// Runs after the transform and m_resizeRatio are updated, because the touch rectangle
			// is built from both.
			SetTouchArea();

			InitTextFont();

			m_prevPos_Screen = tagPosScreen;
		}
	}

    /// <summary>
    /// Lets an editor tool lay out the element for a chosen screen size without Start. It caches
    /// the components, uses the given size, makes each tag recompute its offset scale for that
    /// size, then forces SettingGUI.
    /// </summary>
    public void SettingGUI_FromEditor(int screenWidth, int screenHeight)
    {
        m_tranform = transform;
        m_guiTexture = m_tranform.guiTexture;
        m_guiText = m_tranform.guiText;

        m_screenSize.x = (float)screenWidth;
        m_screenSize.y = (float)screenHeight;

        // base inset size is 480 : 320 = 1.5 base
        m_baseInset = new Rect(m_pixelInset.x, m_pixelInset.y, m_size.x, m_size.y);
        if (m_guiTexture != null)
        {
            m_guiTexture.texture = m_img;
        }

        midetorGUITagController tag;
        for (int i = 0; i < m_lTag.Count; ++i)
        {
            tag = m_lTag[i];
            tag.CalculateScreenRatioParam_FromEditor(screenWidth, screenHeight);
        }

        SettingGUI(true);
    }

	public void Show()
	{
		if(m_guiTexture != null)
			m_guiTexture.enabled = true;
		if(m_guiText != null)
			m_guiText.enabled = true;

		// activate
		if(m_lTag.Count == 0 && m_bVisible == false)
		{
			// A leaf element that becomes visible is repositioned once. The components are enabled
			// first because MoveUI_TopDown returns early for a leaf whose texture and text are all
			// disabled.
			bool bContentted = false;
			// contented
			if(m_guiTexture != null || m_guiText != null)
				bContentted = true;

			if(bContentted == true)
			{
				MoveUI_TopDown();
			}
		}

		m_bVisible = true;
	}
	
	public void Hide()
	{
		if(m_guiTexture != null)
			m_guiTexture.enabled = false;
		if(m_guiText != null)
			m_guiText.enabled = false;

		m_bVisible = false;
	}

	/// <summary>
	/// Returns the element's normalized screen position: the snapped offset, plus the blended
	/// position of two tags or the linked tag's position when either is set.
	/// </summary>
	public Vector2 GetSnapedPosition()
	{
		// position snap
		if(m_position != m_prevPosition)
		{
			m_pos_snaped.x = m_position.x;
			m_pos_snaped.y = m_position.y;

			// Back to base-layout pixels, so x 0.25 becomes 120.
			Vector2 pos_snaped_abs = new Vector2(m_position.x*480.0f, m_position.y*320.0f);

			// should be initialized at loading first. @ but only case editor execution
			if(m_screenSize.x == 0 || m_screenSize.y == 0)
			{
				// Falls back to the base size when called before Start has read the screen, so the
				// snap math never divides by zero.
				m_screenSize.x = 480.0f;
				m_screenSize.y = 320.0f;
			}
			
			int nScreenW = (int)m_screenSize.x;
			int nScreenH = (int)m_screenSize.y;

			// snap process
			switch(m_snapX)
			{
			case GUI_COORD_SNAP.ABSOLUTE:
			{	// nothing
			}
				break;
			case GUI_COORD_SNAP.MIN_SNAP:
			{
				// Keeps the distance from the left edge in pixels: 120 base pixels on a 960-wide
				// screen gives 0.125.
				float pos_snap_x = pos_snaped_abs.x / nScreenW;
				m_pos_snaped.x = pos_snap_x;
			}
				break;
			case GUI_COORD_SNAP.MAX_SNAP:
			{
				// Keeps the distance from the right edge: x 0.75 is 120 pixels from the right in
				// the base, and on a 960-wide screen gives (960 - 120) / 960 = 0.875.
				float pos_snap_x = (float)((nScreenW - (480.0f - pos_snaped_abs.x)) / nScreenW);
				m_pos_snaped.x = pos_snap_x;
			}
				break;
			case GUI_COORD_SNAP.CENTER_SNAP:
			{
				// Keeps the pixel distance from the center: base x 120 lies 120 left of 240, so on
				// a 960-wide screen this is 840/960 = 0.875. The branch below then gives 0.375,
				// which is 360 = 480 - 120 pixels.
				float pos_snap_x = (float)((nScreenW) - Mathf.Abs(240.0f - pos_snaped_abs.x)) / nScreenW;

				if(pos_snaped_abs.x < 240.0f)
				{
					// center - abs
					m_pos_snaped.x = pos_snap_x - 0.5f;
				}
				else
				{
					// center + abs
					m_pos_snaped.x = 1.0f - pos_snap_x + 0.5f;
				}

			}
				break;
		}// end x snap
		
			switch(m_snapY)
			{
			case GUI_COORD_SNAP.ABSOLUTE:
			{	// nothing
			}
				break;
			case GUI_COORD_SNAP.MIN_SNAP:
			{
				// The y snaps mirror x, using the 320 base height and its 160 center.
				float pos_snap_y = pos_snaped_abs.y / nScreenH;
				m_pos_snaped.y = pos_snap_y;
			}
				break;
			case GUI_COORD_SNAP.MAX_SNAP:
			{
				float pos_snap_y = (float)((nScreenH - (320.0f - pos_snaped_abs.y)) / nScreenH);
				m_pos_snaped.y = pos_snap_y;
			}
				break;
			case GUI_COORD_SNAP.CENTER_SNAP:
			{
				float pos_snap_y = (float)((nScreenH) - Mathf.Abs(160.0f - pos_snaped_abs.y)) / nScreenH;

				if(pos_snaped_abs.y < 160.0f)
				{
					// center - abs
					m_pos_snaped.y = pos_snap_y - 0.5f;
				}
				else
				{
					// center + abs
					m_pos_snaped.y = 1.0f - pos_snap_y + 0.5f;
				}
			}
				break;
			}// end y snap

			m_prevPosition = m_position;
		}

		/**
			interpolatable moving
		*/
		if(m_bItpMove == true)
		{
			// Interpolation takes priority over m_linkingTag, and both endpoints must have been
			// set by SetITP.
			Vector2 posA = m_itpLinkTag[0].GetTagPos_ScreenSpace();
			Vector2 posB = m_itpLinkTag[1].GetTagPos_ScreenSpace();

			// Linear blend of the two tag positions: t 0.25 between (0.2, 0.5) and (0.6, 0.5)
			// gives (0.3, 0.5), and the snapped offset is added after.
			Vector2 posC = posA*(1.0f-m_tItp) + posB*m_tItp;

			posC.x += m_pos_snaped.x;
			posC.y += m_pos_snaped.y;

			return posC;
		}
		
		if(m_linkingTag != null)
		{
			Vector2 posTag = m_linkingTag.GetTagPos_ScreenSpace();

			posTag.x += m_pos_snaped.x;
			posTag.y += m_pos_snaped.y;

			return posTag;
		}

		return m_pos_snaped;
	}

	/// <summary>
	/// Returns per-axis factors that undo the aspect change on the axis not used as the size
	/// reference; 1136x640 gives 1.5/1.775, about 0.845. NO_RESIZE and any unlisted option return
	/// (1, 1).
	/// </summary>
	public Vector2 GetScaleRate_ByWHRatio()
	{
		float baseRatio = 1.5f;
		float whRatio = m_screenSize.x / m_screenSize.y;
		
		float retRatio = baseRatio / whRatio;
		
		Vector2 retScale = Vector2.one;

		Debug.Log("Screen Size : " + m_screenSize.x + " / " + m_screenSize.y);

		switch(m_resizeOption)
		{
		case GUI_RESIZE_OPTION.BASED__WIDTH_480 : // all figure is based on the width
		{
			retScale.y = retRatio;
		}
			break;
		case GUI_RESIZE_OPTION.BASED__HEIGHT_320 : // all figure is based on the height
		{
			retScale.x = retRatio;
		}
			break;
		case GUI_RESIZE_OPTION.BASED__SHORT_RATIO_AXIS :
		{
			if(whRatio > baseRatio)
			{
				retScale.x = retRatio;
			}
			else
			{
				retScale.y = retRatio;
			}
		}
			break;
		case GUI_RESIZE_OPTION.BASED__LONG_RATIO_AXIS :
		{
			if(whRatio > baseRatio)
			{
				retScale.y = retRatio;
			}
			else
			{
				retScale.x = retRatio;
			}
		}
			break;
		}

		return retScale;
	}

	/// <summary>
	/// Builds the hit rectangle in screen pixels from the transform position and the inset scaled
	/// by m_resizeRatio. For example, x 0.5 on a 960-wide screen is 480, and inset x -32 with width
	/// 64 at ratio 2 gives edges 416 and 544.
	/// </summary>
	void SetTouchArea()
	{
		Vector2 retAxis;

		Vector3 worldBasedPos = m_tranform.position;

		float screenW = m_screenSize.x;
		float screenH = m_screenSize.y;
		
		retAxis = new Vector2((float)(worldBasedPos.x * screenW), (float)(m_tranform.position.y * screenH));
		
		m_touchArea = new Rect(retAxis.x + m_pixelInset.x*m_resizeRatio, retAxis.y + m_pixelInset.y*m_resizeRatio, retAxis.x + (m_pixelInset.x+m_size.x)*m_resizeRatio, retAxis.y + (m_pixelInset.y+m_size.y)*m_resizeRatio);
	}

	// when touch happen
	public bool IsTouch(Vector2 touchPos)
	{
		// Comparisons are strict, so a touch exactly on an edge misses; width and height are
		// compared as far edges, matching SetTouchArea.
		if(touchPos.x > m_touchArea.x && touchPos.x < m_touchArea.width)
			if(touchPos.y > m_touchArea.y && touchPos.y < m_touchArea.height)
				return true;
		
		return false;
	}
	
	// when other object touch finish
	public void SetTextColor(Color color)
	{
		if(m_guiText != null)
		{
			m_guiText.material.color = color;
		}
	}
	
	public void SetTextAlpha(float alpha)
	{
		if(m_guiText != null)
		{
			// Only alpha changes; the material's RGB is kept.
			Color matColor = m_guiText.material.color;
			matColor.a = alpha;
			m_guiText.material.color = matColor;
		}
	}

	public void SetInitTextColor()
	{
		if(m_guiText != null)
		{
			m_guiText.material.color = Color.white;
		}
	}

	public void SetText(string text)
	{
		if(m_guiText != null)
		{
			m_guiText.text = text;
		}
	}

	/// <summary>
	/// Chooses the text font by m_resizeRatio: 2.0 takes the large font, 1.5 the middle one and 1.0
	/// the small one. A size only applies when both its font and material are set. Above the large
	/// threshold without a large font, the current font stays.
	/// </summary>
	void InitTextFont()
	{
		if(m_guiText != null)
		{
			if(m_resizeRatio > m_text_LargeFontSizeParam)
			{
				if(m_text_LargeFont != null && m_text_LargeFontMaterial != null)
				{
					m_guiText.font = m_text_LargeFont;
					m_guiText.material = m_text_LargeFontMaterial;
				}
			}
			else if(m_resizeRatio > m_text_MiddleFontSizeParam && m_text_MiddleFont != null && m_text_MiddleFontMaterial != null)
			{
				m_guiText.font = m_text_MiddleFont;
				m_guiText.material = m_text_MiddleFontMaterial;
			}
			else if(m_text_SmallFont != null && m_text_SmallFontMaterial != null)
			{
				m_guiText.font = m_text_SmallFont;
				m_guiText.material = m_text_SmallFontMaterial;
			}
		}
	}

	// when other object touch start
	public void SetImageAlpha(float alpha)
	{
		if(m_guiTexture != null)
		{
			// Alpha is halved, so 1 gives 0.5, and the RGB is set to mid grey.
			m_guiTexture.color = new Color(0.5f, 0.5f, 0.5f, alpha*0.5f);
		}
	}
	
	public void SetImageColor(Color color)
	{
		if(m_guiTexture != null)
		{
			m_guiTexture.color = color;
		}
	}

	public void SetImage(Texture2D img)
	{
		if(m_guiTexture != null && img != null)
		{
			m_guiTexture.texture = img;
		}
	}

	/// <summary>
	/// Switches GetSnapedPosition and MoveUI_TopDown to blending between tagA and tagB at tITP,
	/// where 0 is tagA and 1 is tagB; both tags must stay non-null while this is active.
	/// </summary>
	public void SetITP(midetorGUITagController tagA, midetorGUITagController tagB, float tITP)
	{
		m_bItpMove = true;

		m_itpLinkTag[0] = tagA;
		m_itpLinkTag[1] = tagB;

		m_tItp = tITP;
	}

	public void DisableITP()
	{
		if(m_bItpMove == true)
		{
			m_bItpMove = false;

			m_itpLinkTag[0] = null;
			m_itpLinkTag[1] = null;

			m_tItp = 0.0f;
		}
	}

	public void SetLinkTag(midetorGUITagController nextTag)
	{
		m_linkingTag = nextTag;
	}

	/// <summary>
	/// Called from a parent tag after it moves. Recomputes the position from the tags' cached last
	/// positions rather than walking up the tree, always writes it to the transform, and forwards
	/// it to its own tags only when it moved more than 1.5 pixels on either axis.
	/// </summary>
	public void MoveUI_TopDown()
	{
		// if not contented, return;
		if(m_lTag.Count == 0)
		{
			// contented
			bool bContented = true;
			if(m_guiTexture != null && m_guiTexture.enabled == true)
				bContented = false;
			if(m_guiText != null && m_guiText.enabled == true)
				bContented = false;
			
			// execute first
			if(bContented == true)
			{
				// skip once to execute update fisrt timing
				return;
			}
		}

		Vector2 posTag = m_pos_snaped;

		bool bDirty = false;

		if(m_bItpMove == true)
		{
			Vector2 posA = m_itpLinkTag[0].GetTagPos_FromLastMove();
			Vector2 posB = m_itpLinkTag[1].GetTagPos_FromLastMove();
			
			posTag = posA*(1.0f-m_tItp) + posB*m_tItp;
			posTag += m_pos_snaped;
		}
		else
		{
			if(m_linkingTag != null)
			{
				posTag = m_linkingTag.GetTagPos_FromLastMove() + m_pos_snaped;
			}
		}


		// The threshold is 1.5 pixels in normalized units, about 0.00156 on a 960-wide screen, so
		// sub-pixel jitter does not ripple through the tree.
		if(Mathf.Abs(m_pos_Prev.x - posTag.x) > m_PosUnitPerPixel.x*1.5f || Mathf.Abs(m_pos_Prev.y - posTag.y) > m_PosUnitPerPixel.y*1.5f)
		{
			m_pos_Prev = posTag;
			bDirty = true;
		}

		m_prevPos_Screen.x = posTag.x;
		m_prevPos_Screen.y = posTag.y;
		m_prevPos_Screen.z = m_position.z;
		m_tranform.position = m_prevPos_Screen;

		if(bDirty == true)
		{
			for(int i = 0; i < m_lTag.Count; ++i)
			{
				// Each tag then calls MoveUI_TopDown on its child elements, which continues the
				// cascade.
				m_lTag[i].SetTagPos_TopDown(posTag);
			}

			if(m_bTouched == true)
				SetTouchArea();
		}
	}

	/// <summary>
	/// Replaces only the inset height, in screen pixels; this object must have a GUITexture.
	/// </summary>
	public void SetHeight(int height)
	{
		Rect bgInset = m_guiTexture.pixelInset;
		Rect newInset = new Rect(bgInset.x, m_guiTexture.pixelInset.y, m_guiTexture.pixelInset.width, height);
		m_guiTexture.pixelInset = newInset;
	}

	public void SetScale(Vector2 scaleFactor)
	{
		if(m_guiTexture != null)
		{
			// Scaling starts from the inset of the last SettingGUI, so calling it twice with 0.5
			// still gives half size, not a quarter.
			Rect newInset = new Rect(m_calculatedPixelInset.x*scaleFactor.x, m_calculatedPixelInset.y*scaleFactor.y, m_calculatedPixelInset.width*scaleFactor.x, m_calculatedPixelInset.height*scaleFactor.y);

			m_guiTexture.pixelInset = newInset;
		}
	}

	public void SetOriginalScale()
	{
		if(m_guiTexture != null)
		{
			m_guiTexture.pixelInset = m_calculatedPixelInset;
		}
	}

	/// <summary>
	/// Enables touch-area refresh in MoveUI_TopDown; IsTouch itself does not read this flag.
	/// </summary>
	public void SetTouchable(bool bTouch)
	{
		m_bTouched = bTouch;
	}
}
