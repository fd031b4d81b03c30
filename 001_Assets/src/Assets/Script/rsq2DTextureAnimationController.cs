/*
 * Plays a sprite-sheet animation by writing one rectangle per frame into the material's
 * _SpriteArea vector. On its first state update it loads frame rectangles from animationData
 * through rsqScript, converts them from pixels to UV, takes the renderer's material and either
 * plays or stops, then moves to the live state. The live state advances frames at FPS and repaints
 * only when the frame index changes. Play, Stop and Pause only change the play state and the
 * counters that the live state reads, and the color, alpha and texture setters share the cached
 * material.
 */
using UnityEngine;
using System.Collections.Generic;




/** 2D 스프라이트 텍스쳐 애니메이션 재생기 */
public class rsq2DTextureAnimationController : rsqUnity{

	public	TextAsset				animationData;

	public	float					FPS = 30.0f;
	
	public	bool					loop = true;
	public	bool					automaticallyStart = true;
	public	bool					useSharedMaterial = false;


	/** 애니메이션 초 단위 */
	private	float					m_tAni;
	private	int						m_iAni;
	private	int						m_iPrevAni;

	private	int						m_width;
	private	int						m_height;
	private	int						m_length;

	private	rsqScript				m_script;

	/** 애니메이션의 UV 좌표 */
	private	List<Vector4>			m_lArea = new List<Vector4>();

	/** 재생중인 재생기에 연결된 Material */
	private	Material				m_mat;

	private	PLAY_2D_ANI				m_stPlay = PLAY_2D_ANI.STOP;

	/** End state */
	private	bool					m_bEnd;

	private	Color					m_color;
	private	Renderer				m_renderer;



	/// <summary>
	/// Registers the two states and starts in ST_READY, so the data load runs once before any frame
	/// is drawn.
	/// </summary>
	protected override void Initialize(){
		m_script = new rsqScript();

		AddState( (int)STATE.ST_READY,	st_ready );
		AddState( (int)STATE.ST_LIVE,	st_live );
		SetStartState( (int)STATE.ST_READY );
	}


	private void st_ready(){
		if( m_script.Load( animationData ) == 1 ){
			if( m_script.IsEnd() == false ){
				m_script.NextParse();
				m_width = m_script.GetParsedData_Int( "Width", 512 );
				m_height = m_script.GetParsedData_Int( "Height", 512 );
				m_length = m_script.GetParsedData_Int( "Length", 1 );

				m_lArea.Clear();

				Vector4 area;
				for( int i=0; i<m_length; i++ ){
					// Frames are looked up by their index as a string key, "0", "1" and so on, and
					// a missing key gives a zero rectangle.
					area = m_script.GetParsedData_Vector4( string.Empty + i, Vector4.zero );
					area.x /= m_width;
					area.z /= m_width;

					// 좌상단 기준의 영역을 좌하단 기준의 UV 좌표로 변환
					area.y += area.w;
					area.y /= m_height;
					area.w /= m_height;

					// Example with Width and Height of 512 and a rectangle (64,128,32,64): x
					// becomes 0.125, z becomes 0.0625, y becomes (128+64)/512 = 0.375 and then 1 -
					// 0.375 = 0.625, and w becomes 0.125, so y ends as the bottom edge in
					// bottom-up UV.
					area.y = 1.0f - area.y;

					m_lArea.Add( area );
				}
			}
			m_script.Close();

			m_mat = m_transform.renderer.material;
			// -1 never matches a frame index, so the first live update always pushes the current
			// frame.
			m_iPrevAni = -1;

			if( automaticallyStart == true ){
				Play();
			}
			else{
				Stop();
			}
		}

		ChangeObjState( (int)STATE.ST_LIVE );
	}


	private void st_live(){
		bool bAni = false;
		if( m_bFirstFrame == true ){
			bAni = true;
			m_tAni = 0;
		}

		if( m_stPlay == PLAY_2D_ANI.PLAY ){
			m_tAni += Time.deltaTime;
			// At most one frame is advanced per update, and subtracting the interval keeps the
			// leftover time, so at 30 FPS a 0.05 s update advances one frame and carries about
			// 0.017 s.
			if( m_tAni > 1.0f / FPS ){
				m_tAni -= 1.0f / FPS;
				bAni = true;
				m_iAni++;

				if( m_iAni >= m_length ){
					if( loop == true ){
						m_iAni = 0;
					}
					else{
						// Without looping, the index is stepped back to the last frame, which
						// stays shown, and IsEnd starts returning true.
						m_iAni--;
						m_stPlay = PLAY_2D_ANI.STOP;
						m_bEnd = true;
					}
				}
			}
		}

		// 플레이 애니가 서로 달라질 때 실행
		if( m_iPrevAni != m_iAni ){ bAni = true; }
		if( bAni == true ){
			m_mat.SetVector( "_SpriteArea", m_lArea[m_iAni] );
			m_iPrevAni = m_iAni;
		}
	}


	/** 재생, 정지 상태였다면 처음부터 재생 */
	public void Play(){
		// Resuming from pause keeps the current frame but resets the timer and forces a repaint,
		// and resuming from stop restarts at frame 0; if it is already playing, nothing is reset.
		if( m_stPlay == PLAY_2D_ANI.PAUSE ){
			m_tAni = 0;
			m_iPrevAni = -1;
		}
		else if( m_stPlay == PLAY_2D_ANI.STOP ){
			m_tAni = 0;
			m_iAni = 0;
			m_iPrevAni = -1;
		}
		m_bEnd = false;
		m_stPlay = PLAY_2D_ANI.PLAY;

		ChangeObjState( (int)STATE.ST_LIVE );
	}


	/** 중지 */
	public void Stop(){
		// m_iPrevAni is left as is, so if another frame was showing, the next live update repaints
		// frame 0.
		m_tAni = 0;
		m_iAni = 0;

		m_stPlay = PLAY_2D_ANI.STOP;
	}


	/** 일시 중지 */
	public void Pause(){
		m_stPlay = PLAY_2D_ANI.PAUSE;
	}


	/** 끝난 상태인지 확인 */
	public bool IsEnd(){
		return m_bEnd;
	}

	/** 반복 재생 여부 설정 */
	public void SetLoop( bool bLoop ){
		loop = bLoop;
	}

	/** 재생 상태 반환 */
	public PLAY_2D_ANI GetPlayState(){
		return m_stPlay;
	}


	public void SetScale( float scale ){
		if( m_transform == null ){
			m_transform = transform;
		}
		m_transform.localScale = new Vector3( scale, scale, scale );
	}

	public void SetPos( Vector3 pos ){
		if( m_transform == null ){
			m_transform = transform;
		}
		transform.Translate( pos - transform.position, Space.World );
	}

	public void SetAngle( float angle, Vector3 axis ){
		if( m_transform == null ){
			m_transform = transform;
		}
		m_transform.rotation = Quaternion.AngleAxis( angle, axis );
	}

	public void SetColor( Color color ){
		m_color = color;

		if( m_mat != null ){
			m_mat.SetColor( "_Color", m_color );
		}
		else{
			// This branch runs only while m_mat is still null; once st_ready has taken the
			// renderer's own material, useSharedMaterial no longer changes which material is used.
			if( m_renderer == null ){
				m_renderer = transform.renderer;
			}
			if( useSharedMaterial == true ){
				m_mat = m_renderer.sharedMaterial;
			}
			else{
				m_mat = m_renderer.material;
			}
			m_mat.SetColor( "_Color", m_color );
		}
	}
	/// <summary>
	/// Changes only RGB and keeps the stored alpha.
	/// </summary>
	public void SetColor( float r, float g, float b ){
		m_color.r = r;
		m_color.g = g;
		m_color.b = b;

		if( m_mat != null ){
			m_mat.SetColor( "_Color", m_color );
		}
		else{
			if( m_renderer == null ){
				m_renderer = transform.renderer;
			}
			if( useSharedMaterial == true ){
				m_mat = m_renderer.sharedMaterial;
			}
			else{
				m_mat = m_renderer.material;
			}
			m_mat.SetColor( "_Color", m_color );
		}
	}

	/** 알파를 컬러에 저장하고 머티리얼에 적용 */
	public void SetAlpha( float alpha ){
		m_color.a = alpha;

		if( m_mat != null ){
			m_mat.SetColor( "_Color", m_color );
		}
		else{
			if( m_renderer == null ){
				m_renderer = transform.renderer;
			}
			if( useSharedMaterial == true ){
				m_mat = m_renderer.sharedMaterial;
			}
			else{
				m_mat = m_renderer.material;
			}
			m_mat.SetColor( "_Color", m_color );
		}
	}

	public void SetTexture( Texture2D texture ){
		if( m_mat != null ){
			m_mat.SetTexture( "_MainTex", texture );
		}
		else{
			if( m_renderer == null ){
				m_renderer = transform.renderer;
			}
			if( useSharedMaterial == true ){
				m_mat = m_renderer.sharedMaterial;
			}
			else{
				m_mat = m_renderer.material;
			}
			m_mat.SetTexture( "_MainTex", texture );
		}
	}

	public void Hide(){
		if( m_renderer != null ){
			m_renderer.enabled = false;
		}
		else if( transform.renderer != null ){
			transform.renderer.enabled = false;
		}
	}
	public void Show(){
		if( m_renderer != null ){
			m_renderer.enabled = true;
		}
		else if( transform.renderer != null ){
			transform.renderer.enabled = true;
		}
	}

	public bool IsVisible(){
		if( m_renderer != null ){
			return m_renderer.enabled;
		}
		else if( transform.renderer != null ){
			return transform.renderer.enabled;
		}
		return false;
	}


	private enum STATE{
		ST_READY,
		ST_LIVE,
	}
}
