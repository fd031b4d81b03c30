/*
 * Base component that caches a transform, renderer and material and drives the material's _Color
 * as a base color times a relative alpha. Start, or Initialize_Force when Start has not run, sets
 * this up and then calls the InitializeComponent hook for subclasses. A render lock makes Hide and
 * Show do nothing until it is cleared, and a plain Show enables the renderer only when
 * showWhenStart is set. Members that don't call AllocRenderer, such as SetRelativeAlpha, GetColor,
 * GetRenderQueue and SetPos, need that setup to have run first.
 */
using UnityEngine;



public class rsqTUX_ObjectBase : MonoBehaviour{

	public bool			hideFirst = false;
	public bool			useSharedMaterial = false;
	public bool			showWhenStart = false;

	public string		TUX_Name = string.Empty;

	public Transform	m_transform;

	public Renderer		m_renderer;

	public Material		m_mat;

	public Color		m_color = new Color( 1, 1, 1, 1 );

	protected bool		m_bVisible = true;
	private bool		m_bRenderLock;

	/** 상대적 알파값, 게임에서 보이지 않는 알파값에 곱하여 설정하는 알파값. */
	public Color		m_alphaRelative = new Color( 1, 1, 1, 1 );

	private Vector3		m_orgScale;

	private Color		m_orgColor;


	private void Start(){
		m_transform = transform;

		AllocRenderer();

		m_orgScale = m_transform.localScale;

		if( hideFirst == true ){
			Hide();
			// AllocRenderer has just replaced m_color with the material's own color, so this
			// writes that color back scaled by the relative alpha.
			m_mat.SetColor( "_Color", m_color * m_alphaRelative );
		}
		else{
			m_mat.SetColor( "_Color", m_color * m_alphaRelative );
		}

		InitializeComponent();
	}


	/** Start()를 실행하지 않고 강제로 인터페이스를 초기화 한다. */
	public void Initialize_Force(){
		m_transform = transform;
		AllocRenderer();

		// = = = = = = = = = = = = = = = =
		//	파라미터 설정
		// = = = = = = = = = = = = = = = =
		m_orgScale = m_transform.localScale;

		// 초기화
		if( hideFirst == true ){
			Hide();
			m_mat.SetColor( "_Color", m_color * m_alphaRelative );
		}
		else{
			m_mat.SetColor( "_Color", m_color * m_alphaRelative );
		}

		InitializeComponent();
	}


	protected virtual void InitializeComponent(){

	}


	public void SetPos( Vector3 pos ){
		m_transform.Translate( pos - transform.position, Space.World );
	}


	public void SetAngle( Vector3 angles ){
		m_transform.rotation = Quaternion.Euler( angles );
	}
	public void SetAngle( Quaternion angle ){
		m_transform.rotation = angle;
	}
	public void SetAngle( Vector3 startAngles, Vector3 endAngles, float itp ){
		m_transform.rotation = Quaternion.Slerp( Quaternion.Euler( startAngles ), Quaternion.Euler( endAngles ), itp );
	}


	public void SetScale( Vector3 scale ){
		m_transform.localScale = scale;
	}
	public void SetScale( float scale ){
		m_transform.localScale = new Vector3( scale, scale, scale );
	}
	public void SetScale_Relative( float retScale ){
		// Scales the scale recorded at setup, so an original of (2,2,2) with 0.5 gives (1,1,1).
		m_transform.localScale = m_orgScale * retScale;
	}


	public void SetColor( Color color ){
		if( AllocRenderer() == true && m_color != color ){
			// The tint is multiplied channel by channel with the material's original color: an
			// original of (1,0.5,0.5,1) times (0.5,1,1,0.8) stores (0.5,0.5,0.5,0.8), and the
			// value written is further multiplied by m_alphaRelative.
			m_color = m_orgColor * color;
			m_mat.SetColor( "_Color", m_color * m_alphaRelative );
		}
	}

	public void SetAlpha( float alpha ){
		if( AllocRenderer() == true && m_color.a != alpha ){
			// m_orgColor.a is forced to 1 in AllocRenderer, so the stored alpha equals the
			// argument; with a relative alpha of 0.5, an alpha of 0.8 is written as 0.4.
			m_color.a = m_orgColor.a * alpha;
			m_mat.SetColor( "_Color", m_color * m_alphaRelative );
		}
	}

	/** 상대적 알파값을 설정한다. */
	public void SetRelativeAlpha( float relativeAlpha ){
		m_alphaRelative.a = relativeAlpha;
		m_mat.SetColor( "_Color", m_color * m_alphaRelative );
	}
	/** 상대적 알파값을 얻어온다. */
	public float GetRelativeAlpha(){
		return m_alphaRelative.a;
	}


	public void SetTintColor( Color color ){
		if( AllocRenderer() == true ){
			m_mat.SetColor( "_TintColor", color );
		}
	}
	public Color GetColor(){
		return m_mat.GetColor( "_Color" );
	}


	public void SetTexture( Texture2D texture ){
		if( AllocRenderer() == true ){
			m_mat.SetTexture( "_MainTex", texture );
		}
	}


	public void SetShaderFloat( string paramName, float value ){
		m_mat.SetFloat( paramName, value );
	}


	public void AddRenderQueue( int add ){
		if( AllocRenderer() == true ){
			m_mat.renderQueue += add;
		}
	}
	public void SetRenderQueue( int renderQueue ){
		if( AllocRenderer() == true ){
			m_mat.renderQueue = renderQueue;
		}
	}
	public int GetRenderQueue(){
		return m_mat.renderQueue;
	}



	/** UI를 숨기고 켜질 수 없도록 막는다. */
	public void Hide( bool bRenderLock ){
		// Hides before locking, so with true the object ends hidden and later Hide or Show calls
		// are ignored until an unlock.
		Hide();
		if( bRenderLock == true ){
			m_bRenderLock = true;
		}
	}
	public void Hide(){
		if( m_bRenderLock == false ){
			AllocRenderer();
			m_renderer.enabled = false;
			m_bVisible = false;
		}
	}
	/** UI를 숨기고 켜질 수 없게 막은 상태를 해제한다. */
	public void Hide_RenderUnlock(){
		AllocRenderer();
		m_renderer.enabled = false;
		m_bRenderLock = false;
		m_bVisible = false;
	}

	public void Show(){
		if( m_bRenderLock == false ){
			Show( false );
		}
	}
	public void Show( bool bForce ){
		if( m_bRenderLock == false ){
			AllocRenderer();
			// Without bForce, the renderer is enabled only when showWhenStart is set; otherwise
			// the call changes nothing.
			if( showWhenStart == true || bForce == true ){
				m_renderer.enabled = true;
				m_bVisible = true;
			}
		}
	}
	/** UI를 강제로 켜고, 켜질수 없게 막은 상태를 해제한다. (인자 없이 부르면 강제로 켠다) */
	public void Show_RenderUnlock(){
		Show_RenderUnlock( true );
	}
	public void Show_RenderUnlock( bool bForce ){
		AllocRenderer();
		if( showWhenStart == true || bForce == true ){
			m_renderer.enabled = true;
			m_bVisible = true;
		}
		m_bRenderLock = false;
	}


	/** 렌더를 강제로 막는다. */
	public void LockRender(){
		m_bRenderLock = true;
	}
	/** 렌더가 강제로 막힌 상태를 해제한다. */
	public void UnlockRender(){
		m_bRenderLock = false;
	}


	/** 다른 씬에서 오브젝트를 잠시 사용하지 못하게 처리 */
	virtual public void SleepObject(){
	}
	/** 다른 씬에서 오브젝트 사용을 끝내고 깨우기 */
	virtual public void WakeObject(){
	}


	/// <summary>
	/// Returns false only when no Renderer exists. The first material fetch records the material's
	/// _Color, with alpha forced to 1, as the original color and resets m_color to it, and later
	/// calls reuse the cached material.
	/// </summary>
	private bool AllocRenderer(){
		if( m_renderer == null ){
			if( renderer == null ){
				return false;
			}
			else{
				m_renderer = renderer;
			}
		}

		if( m_mat == null ){
			if( useSharedMaterial == true ){
				m_mat = m_renderer.sharedMaterial;
			}
			else{
				m_mat = m_renderer.material;
			}

			m_orgColor = m_mat.GetColor( "_Color" );
			m_orgColor.a = 1.0f;
			m_color = m_orgColor;
		}
		return true;
	}
	/// <summary>
	/// Unlike AllocRenderer, this always fetches the material again and resets both colors,
	/// discarding any tint set earlier.
	/// </summary>
	public bool AllocRenderer_Force(){
		if( m_renderer == null ){
			if( renderer == null ){
				return false;
			}
			else{
				m_renderer = renderer;
			}
		}

		if( useSharedMaterial == true ){
			m_mat = m_renderer.sharedMaterial;
		}
		else{
			m_mat = m_renderer.material;
		}

		m_orgColor = m_mat.GetColor( "_Color" );
		m_orgColor.a = 1.0f;
		m_color = m_orgColor;

		return true;
	}
}
