/*
 * Plays one of six flipbook hit animations, each on its own mesh with its own image list and frame
 * rate. StartEffect chooses the type, shows image 0 on that mesh, hides the other five meshes and
 * arms the timer. The state machine's st_live then advances one image per frame period using
 * Time.deltaTime, and hides every mesh once the images run out. The two flip types also set a
 * group transform's scale and rotation from one of four preset pairs, chosen by a 1-based
 * direction.
 */
using UnityEngine;

public class rsqSquareEffect : rsqUnity {
	
	public rsqGameTotalSystem	gameBase;

	public rsqMeshController	mesh_Excellent;

	public Texture2D[]			image_Excellent;
	public int					FPS_Excellent = 30;

	public rsqMeshController	mesh_Normal;

	public Texture2D[]			image_Normal;
	public int					FPS_Normal = 30;

	public rsqMeshController	mesh_Excellent_Flip;

	public Texture2D[]			image_Excellent_Flip;
	public int					FPS_Excellent_Flip = 30;

	public rsqMeshController	mesh_Normal_Flip;

	public Texture2D[]			image_Normal_Flip;
	public int					FPS_Normal_Flip = 30;

	public rsqMeshController	mesh_Miss;

	public Texture2D[]			image_Miss;
	public int					FPS_Miss = 30;

	public rsqMeshController	mesh_LongEnd;

	public Texture2D[]			image_LongEnd;
	public int					FPS_LongEnd = 30;

	public Transform			flipGroup_Excellent;
	public Transform			flipGroup_Normal;

	/// <summary>
	/// Both arrays are indexed by flipDirection-1. Initialize reads four entries of flipAngle, so
	/// it needs at least four.
	/// </summary>
	public Vector3[]			flipScale = new Vector3[4];
	public Vector3[]			flipAngle = new Vector3[4];
	/// <summary>
	/// Built once in Initialize from flipAngle, so later edits to flipAngle do not change the
	/// rotation applied.
	/// </summary>
	Quaternion[]				m_flipAngle = new Quaternion[4];

	private HIT_EFFECT_TYPE		m_curEffect;

	/// <summary>
	/// Seconds each image stays up, which is 1/FPS for the current type; at FPS 30 that is about
	/// 0.033 s.
	/// </summary>
	private float				m_tSecPerFrame;

	/// <summary>
	/// m_tAni is the time gathered toward the next image and m_iAni is the index of the image on
	/// screen.
	/// </summary>
	private float				m_tAni;
	private int					m_iAni;

	/// <summary>
	/// True from StartEffect until the last image has had its period; st_live does nothing while it
	/// is false.
	/// </summary>
	private bool				m_bAni;
	/// <summary>
	/// Image count of the current type; when m_iAni reaches it, the animation ends.
	/// </summary>
	private int					m_lengthAni;

	private enum STATE {
		ST_LIVE_IN = 0,
		ST_LIVE,
	}

	protected override void Initialize() {
		m_bAni = false;

		for (int i = 0; i < 4; ++i) {
			m_flipAngle[i] = Quaternion.Euler(flipAngle[i]);
		}

		AddState((int)STATE.ST_LIVE_IN,	new STATE_FUNC(st_live_in));
		AddState((int)STATE.ST_LIVE,	new STATE_FUNC(st_live));

		SetStartState((int)STATE.ST_LIVE_IN);
	}

	/// <summary>
	/// Runs on entering ST_LIVE_IN: it clears any visible mesh and stops animation before switching
	/// to ST_LIVE, where it stays.
	/// </summary>
	void st_live_in() {
		Hide();

		m_bAni = false;

		ChangeObjState((int)STATE.ST_LIVE);
	}

	/// <summary>
	/// At most one image step per update, even when deltaTime spans several periods; the leftover
	/// time carries into the next update.
	/// </summary>
	void st_live() {
		if (m_bAni) {
			bool isFrameChop = false;

			m_tAni += Time.deltaTime;
			if (m_tAni > m_tSecPerFrame) {
				m_tAni -= m_tSecPerFrame;

				isFrameChop = true;
				++m_iAni;

				// Example with 6 images: index 5 is the last one drawn; when it becomes 6 the
				// meshes hide and no texture is set, so the image array is never read at index 6.
				if (m_iAni >= m_lengthAni) {
					isFrameChop = false;

					Hide();
					m_bAni = false;
				}
			}
	
			// Only the mesh of the current type gets the new image; the others were hidden by
			// StartEffect.
			if (isFrameChop) {
				switch (m_curEffect) {
				case HIT_EFFECT_TYPE.EXCELLENT:
					mesh_Excellent.SetTexture(image_Excellent[m_iAni]);
					break;
				case HIT_EFFECT_TYPE.NORMAL:
					mesh_Normal.SetTexture(image_Normal[m_iAni]);
					break;
				case HIT_EFFECT_TYPE.EXCELLENT_FLIP:
					mesh_Excellent_Flip.SetTexture(image_Excellent_Flip[m_iAni]);
					break;
				case HIT_EFFECT_TYPE.NORMAL_FLIP:
					mesh_Normal_Flip.SetTexture(image_Normal_Flip[m_iAni]);
					break;
				case HIT_EFFECT_TYPE.MISS:
					mesh_Miss.SetTexture(image_Miss[m_iAni]);
					break;
				case HIT_EFFECT_TYPE.LONG_END:
					mesh_LongEnd.SetTexture(image_LongEnd[m_iAni]);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Restarts from image 0 even if an animation is running. flipDirection is read only by the two
	/// flip types and must be 1 to 4 to index the four presets.
	/// </summary>
	public void StartEffect(HIT_EFFECT_TYPE hitEffectType, int flipDirection) {
		switch (hitEffectType) {
		case HIT_EFFECT_TYPE.EXCELLENT:
			m_tSecPerFrame = 1f / FPS_Excellent;
			m_curEffect = HIT_EFFECT_TYPE.EXCELLENT;
			m_lengthAni = image_Excellent.Length;
			
			mesh_Excellent.SetTexture(image_Excellent[0]);
			mesh_Excellent.Show();
			mesh_Normal.Hide();
			mesh_Miss.Hide();
			mesh_Excellent_Flip.Hide();
			mesh_Normal_Flip.Hide();
			mesh_LongEnd.Hide();
			break;
		case HIT_EFFECT_TYPE.NORMAL:
			m_tSecPerFrame = 1f / FPS_Normal;
			m_curEffect = HIT_EFFECT_TYPE.NORMAL;
			m_lengthAni = image_Normal.Length;
			
			mesh_Normal.SetTexture(image_Normal[0]);
			mesh_Normal.Show();
			mesh_Excellent.Hide();
			mesh_Miss.Hide();
			mesh_Excellent_Flip.Hide();
			mesh_Normal_Flip.Hide();
			mesh_LongEnd.Hide();
			break;
		case HIT_EFFECT_TYPE.EXCELLENT_FLIP:
			m_tSecPerFrame = 1f / FPS_Excellent_Flip;
			m_curEffect = HIT_EFFECT_TYPE.EXCELLENT_FLIP;
			m_lengthAni = image_Excellent_Flip.Length;
			
			mesh_Excellent_Flip.SetTexture(image_Excellent_Flip[0]);
			mesh_Excellent_Flip.Show();
			mesh_Excellent.Hide();
			mesh_Normal.Hide();
			mesh_Miss.Hide();
			mesh_Normal_Flip.Hide();
			mesh_LongEnd.Hide();

			// Direction 1 selects entry 0; scale and rotation are set on the group transform
			// rather than on the mesh itself.
			flipGroup_Excellent.localScale = flipScale[flipDirection-1];
			flipGroup_Excellent.localRotation = m_flipAngle[flipDirection-1];
			break;
		case HIT_EFFECT_TYPE.NORMAL_FLIP:
			m_tSecPerFrame = 1f / FPS_Normal;
			m_curEffect = HIT_EFFECT_TYPE.NORMAL_FLIP;
			m_lengthAni = image_Normal_Flip.Length;
			
			mesh_Normal_Flip.SetTexture(image_Normal_Flip[0]);
			mesh_Normal_Flip.Show();
			mesh_Excellent.Hide();
			mesh_Normal.Hide();
			mesh_Miss.Hide();
			mesh_Excellent_Flip.Hide();
			mesh_LongEnd.Hide();

			flipGroup_Normal.localScale = flipScale[flipDirection-1];
			flipGroup_Normal.localRotation = m_flipAngle[flipDirection-1];
			break;
		case HIT_EFFECT_TYPE.MISS:
			m_tSecPerFrame = 1f / FPS_Miss;
			m_curEffect = HIT_EFFECT_TYPE.MISS;
			m_lengthAni = image_Miss.Length;
			
			mesh_Miss.SetTexture(image_Miss[0]);
			mesh_Miss.Show();
			mesh_Excellent.Hide();
			mesh_Normal.Hide();
			mesh_Excellent_Flip.Hide();
			mesh_Normal_Flip.Hide();
			mesh_LongEnd.Hide();
			break;
		case HIT_EFFECT_TYPE.LONG_END:
			m_tSecPerFrame = 1f / FPS_LongEnd;
			m_curEffect = HIT_EFFECT_TYPE.LONG_END;
			m_lengthAni = image_LongEnd.Length;
			
			mesh_LongEnd.SetTexture(image_LongEnd[0]);
			mesh_LongEnd.Show();
			mesh_Excellent.Hide();
			mesh_Normal.Hide();
			mesh_Miss.Hide();
			mesh_Excellent_Flip.Hide();
			mesh_Normal_Flip.Hide();
			break;
		}

		// Reset after the switch, so the first step to image 1 comes one full period after this
		// call.
		m_iAni = 0;
		m_tAni = 0;

		m_bAni = true;
	}

	/// <summary>
	/// Hides all six meshes whatever the current type.
	/// </summary>
	void Hide() {
			mesh_Excellent.Hide();
			mesh_Normal.Hide();
			mesh_Miss.Hide();
			mesh_Excellent_Flip.Hide();
			mesh_Normal_Flip.Hide();
			mesh_LongEnd.Hide();
	}
}
