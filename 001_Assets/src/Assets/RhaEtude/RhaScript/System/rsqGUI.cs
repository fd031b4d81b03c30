/*
 * A MonoBehaviour base for GUI elements that adjusts the GUITexture and/or GUIText found on its
 * own object. Start runs first: it caches the transform and both components, creates the texture
 * table with the initial texture stored under key 0, and then runs ReScaleSize once. After that,
 * each frame calls the virtual UpdateGUI for subclasses to fill in. Position is read and written
 * through the transform's x and y in normalized screen units, and rsqFunc converts to and from
 * pixels. Size and anchor are written straight into the texture's pixel inset.
 */
using UnityEngine;
using System.Collections.Generic;

public class rsqGUI : MonoBehaviour
{
	protected Transform m_transform;
	protected float m_depth;
	protected GUITexture m_guiImg;
	protected GUIText m_guiText;
	/// <summary>
	/// Maps caller-chosen keys to textures for ChangeTexture. It is created only in Start, so
	/// AddTexture and ChangeTexture need Start to have run first.
	/// </summary>
	protected Dictionary<int, Texture> m_lTexture;
//-----------------------------------------------
	void Start()
	{
		m_transform	= transform;
		m_guiImg	= m_transform.GetComponent<GUITexture>();
		m_guiText	= m_transform.GetComponent<GUIText>();
		m_lTexture	= new Dictionary<int, Texture>();

		if( m_guiImg != null )
		{
			// Key 0 holds the starting texture so it can be switched back to. For that reason a
			// later AddTexture with key 0 throws, because Dictionary.Add rejects duplicate keys.
			m_lTexture.Add(0, m_guiImg.texture);
		}

		ReScaleSize();
	}
	void Update() 
	{
		UpdateGUI();
	}

//-----------------------------------------------
	protected virtual void Initialize() {}

	protected virtual void UpdateGUI() {}

	protected virtual void ReScaleSize() 
	{
		if( m_guiImg != null )
		{
			// Each inset value is multiplied by its axis factor once at startup. For example, with
			// a width factor of 1.5, an inset x of 10 and a width of 100 become 15 and 150.
			Rect pRect = new Rect( 	  m_guiImg.pixelInset.x		* rsqDefine.CONVERT_TO_BASE_SCREEN__WIDTH , 
									  m_guiImg.pixelInset.y		* rsqDefine.CONVERT_TO_BASE_SCREEN__HEIGHT, 
									  m_guiImg.pixelInset.width	* rsqDefine.CONVERT_TO_BASE_SCREEN__WIDTH , 
									  m_guiImg.pixelInset.height* rsqDefine.CONVERT_TO_BASE_SCREEN__HEIGHT);
			m_guiImg.pixelInset = pRect;
		}

		if( m_guiText != null )
		{
			// A font size of 0 is left alone, since Unity treats 0 as the font's default size. The
			// int cast truncates, so 15 * 1.5 = 22.5 becomes 22.
			if( m_guiText.fontSize != 0 ) m_guiText.fontSize = (int)(m_guiText.fontSize * rsqDefine.CONVERT_TO_BASE_SCREEN__HEIGHT);
		}
	}
//-----------------------------------------------
	public void AddTexture(int key, Texture newTexture)
	{
		m_lTexture.Add(key, newTexture);
	}
	public void ChangeTexture(int key)
	{
		try
		{
			// A missing key or a null GUITexture throws here, and the empty catch turns that into
			// a no-op that keeps the current texture.
			m_guiImg.texture = m_lTexture[key];
		}
		catch(System.Exception)
		{
		}
	}    

	public void SetTextureWidth(int width)
	{
		if( m_guiImg != null )
		{
			// Only the width is replaced; x, y and height are kept. The value goes in as is and is
			// not put through the startup scale factors.
			Rect pRect = new Rect(m_guiImg.pixelInset.x , m_guiImg.pixelInset.y, width, m_guiImg.pixelInset.height);
			m_guiImg.pixelInset = pRect;
		}
	}
	public int GetTextureWidth()
	{	
		if( m_guiImg != null )
		{
			return (int)m_guiImg.pixelInset.width;
		}
		else 
			return 0;
	}
	public void SetTextureHeight(int height)
	{
		if( m_guiImg != null )
		{
			Rect pRect = new Rect(m_guiImg.pixelInset.x , m_guiImg.pixelInset.y, m_guiImg.pixelInset.width, height);
			m_guiImg.pixelInset = pRect;
		}
	}
	public int GetTextureHeight()
	{	
		if( m_guiImg != null )
		{
			return (int)m_guiImg.pixelInset.height;
		}
		else 
			return 0;
	}
//-----------------------------------------------
	public void SetTextureAnchorX(int x)
	{	
		if( m_guiImg != null )
		{
			Rect pRect = new Rect(x , m_guiImg.pixelInset.y, m_guiImg.pixelInset.width, m_guiImg.pixelInset.height);
			m_guiImg.pixelInset = pRect;
		}
	}
	public void SetTextureAnchorY(int y)
	{	
		if( m_guiImg != null )
		{
			Rect pRect = new Rect(m_guiImg.pixelInset.x , y, m_guiImg.pixelInset.width, m_guiImg.pixelInset.height);
			m_guiImg.pixelInset = pRect;
		}
	}

//-----------------------------------------------
	public GUITexture CurrentTexture
	{ 
		get 
		{ 
			if(m_guiImg != null) return m_guiImg;
			else 				 return null;
		}
	}
	public GUIText CurrentText
	{ 
		get 
		{ 
			if(m_guiText != null) return m_guiText;
			else 				  return null;
		}
	}

	public void SetPosition_Normal(Vector2 normalPos)
	{
		// Translate moves by the difference to the target, using the object's local axes by
		// default, so the object lands on the target x and y when it is unrotated.
		m_transform.Translate(new Vector3(normalPos.x - m_transform.position.x, normalPos.y - m_transform.position.y, 0.0f)); //Z값은 변하지 않는다.
	}
	public void SetPosition_Pixel(Vector2 pixelPos)
	{
		// The pixel position is first converted to normalized units, and the same offset move is
		// then applied.
		Vector2 NormalPos = rsqFunc.ScreenPixelToNormal(pixelPos);
		m_transform.Translate(new Vector3(NormalPos.x - m_transform.position.x, NormalPos.y - m_transform.position.y, 0.0f)); //Z값은 변하지 않는다.
	}
	public Vector2 GetPosition_Normal()
	{
		return new Vector2(m_transform.position.x, m_transform.position.y);
	}
	public Vector2 GetPosition_Pixel()
	{
		return rsqFunc.ScreenNormalToPixel(new Vector2(m_transform.position.x, m_transform.position.y));
	}

	public void SetDepth(float depth)
	{
	}
	public float GetDepth()
	{
		return m_transform.position.z;
	}

	public void Show()
	{
		// Show and Hide toggle only the GUITexture. Any GUIText on the object stays as it is.
		m_guiImg.enabled = true;
	}
	public void Hide()
	{
		m_guiImg.enabled = false;
	}
}
