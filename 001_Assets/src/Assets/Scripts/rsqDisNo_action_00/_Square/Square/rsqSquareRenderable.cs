/*
 * Draws a note's flipbook on one mesh from the time left until the note's target moment. SetBPM
 * turns BPM into seconds per image and into lead-in and lead-out lengths. Each frame the caller
 * runs InitNoteRender, then SetNoteRender or SetNotRenderCancel, and lastly CompleteNoteRender.
 * CompleteNoteRender compares this frame's flags in m_pRenderFrame_Next with the applied flags in
 * m_pRenderFrame_Prev and sets texture and colour only for newly flagged images. The SetHoldRate
 * overloads do nothing here and are overridden by subclasses.
 */
using UnityEngine;

public class rsqSquareRenderable : rsqUnity {
	
	public rsqGameTotalSystem	gameBase;

	public rsqMeshController	noteMesh;

	public Texture2D[]			image_Note;
	/// <summary>
	/// When isAdaptColorToNote is set, it needs at least as many entries as image_Note, since it is
	/// read at the same index.
	/// </summary>
	public Color[] 				color_Note;

	/// <summary>
	/// Index of the image shown at the target moment: images before it play during the lead-in and
	/// the rest during the lead-out.
	/// </summary>
	public int 					targetFrame;
	public bool					isAdaptColorToNote = true;
	public int					baseFPS = 30;

	/// <summary>
	/// One flag per image: Prev holds what was last applied, and Next holds what this frame asked
	/// for.
	/// </summary>
	protected bool[]			m_pRenderFrame_Prev;
	protected bool[]			m_pRenderFrame_Next;

	protected float				m_tLength_LiveIn;
	protected float				m_tLength_LiveOut;
	
	protected float				m_tSecPerFrame;
	
	/// <summary>
	/// Number of images from targetFrame to the end; with 20 images and targetFrame 8 it is 12.
	/// </summary>
	protected int				m_nLastFrame;

	/// <summary>
	/// m_iCurFrame is the image flagged this frame and m_iPrevFrame the one from the frame before;
	/// -1 means none.
	/// </summary>
	protected int				m_iCurFrame = -1;
	protected int				m_iPrevFrame = -1;
	
	protected bool				m_bShowFrame_Prev;
	protected bool				m_bShowFrame_Cur;

	protected int				m_nNote;

	/// <summary>
	/// Set true at the end of each CompleteNoteRender and cleared by SetNoteRender, so it is true
	/// only in frames with no note input.
	/// </summary>
	protected bool				m_bNoInput = false;
	protected bool				m_bNoInput_PrevAndHide = false;

	private enum STATE : int {
		ST_LIVE_IN = 0,
		ST_LIVE,
	}

	/// <summary>
	/// The flag arrays are sized from image_Note here, so the image list must not change length
	/// after Initialize.
	/// </summary>
	protected override void Initialize() {
		
		m_pRenderFrame_Prev = new bool[image_Note.Length];
		m_pRenderFrame_Next = new bool[image_Note.Length];

		m_bShowFrame_Prev = false;
		m_bShowFrame_Cur = false;

		m_nNote = image_Note.Length;

		AddState((int)STATE.ST_LIVE_IN, new STATE_FUNC(st_live_in));
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));

		SetStartState((int)STATE.ST_LIVE_IN);
	}

	protected virtual void st_live_in() {

		ChangeObjState((int)STATE.ST_LIVE);
	}

	void st_live() {

		// On the first ST_LIVE frame all flags are cleared, the mesh hidden and both indices reset
		// to -1.
		if (m_bFirstFrame) {

			for (int i = 0; i < image_Note.Length; ++i) {
				m_pRenderFrame_Prev[i] = false;
				m_pRenderFrame_Next[i] = false;
				noteMesh.Hide();
			}

			m_bNoInput = true;
			m_iCurFrame = -1;
			m_iPrevFrame = -1;

			m_nLastFrame = image_Note.Length - targetFrame;
		}
	}

	/// <summary>
	/// Example: baseFPS 30 at BPM 120 gives 1/30 s per image; at BPM 150 it gives (1/30)*0.8, about
	/// 0.027 s. With targetFrame 8 and 20 images, the lead-in is 8 periods and the lead-out 12.
	/// </summary>
	public void SetBPM(float BPM) {
		m_tSecPerFrame = (1.0f / baseFPS) * (120.0f / BPM);

		m_tLength_LiveIn = m_tSecPerFrame * targetFrame;
		
		m_tLength_LiveOut = m_tSecPerFrame * (image_Note.Length - targetFrame);
		
		m_nLastFrame = image_Note.Length - targetFrame;
	}

	/// <summary>
	/// Starts a frame: it moves the current index to previous and clears this frame's requests.
	/// </summary>
	public virtual void InitNoteRender() {
		for (int i = 0; i < image_Note.Length; ++i) {
			m_pRenderFrame_Next[i] = false;
		}
		
		m_iPrevFrame = m_iCurFrame;
		m_iCurFrame = -1;
		
		m_bShowFrame_Cur = false;
	}

	public virtual void SetNoteRender(float tNote) {
		int iFrame = 0;

		// Example with 0.05 s per image, targetFrame 8 and 20 images (lead-in 0.4 s, lead-out 0.6
		// s): tNote 0.12 gives 8-(int)2.4 = 6, and tNote -0.12 gives (int)2.4+8 = 10.
		if (tNote > 0) {
			iFrame = targetFrame - (int)(tNote * targetFrame / m_tLength_LiveIn);
		}
		else {
			iFrame = (int)((-tNote) * m_nLastFrame / m_tLength_LiveOut) + targetFrame;
		}

		// An index outside the flipbook, such as a negative one from a tNote of 0.45 or more in
		// that example, flags nothing but still counts as input.
		if (iFrame >= 0 && iFrame < image_Note.Length) {
			m_pRenderFrame_Next[iFrame] = true;
			m_iCurFrame = iFrame;

			m_bShowFrame_Cur = true;
		}

		m_bNoInput = false;
	}

	/// <summary>
	/// Withdraws only the image flagged by the latest SetNoteRender of this frame.
	/// </summary>
	public virtual void SetNotRenderCancel() {
		if (m_iCurFrame != -1) {
			m_pRenderFrame_Next[m_iCurFrame] = false;
			m_iCurFrame = -1;

			m_bShowFrame_Cur = false;
		}
	}

	public virtual void SetHoldRate(float holdRate, bool bHit) {
	}

	public virtual void SetHoldRate(float holdRate) {
	}

	public virtual void SetHoldRate(float holdRate, float alphaRate) {
	}

	/// <summary>
	/// When the current index has changed, images are scanned in ascending order; if several are
	/// newly flagged, the highest index sets the final texture and colour.
	/// </summary>
	public virtual void CompleteNoteRender() {
		
		// Input stopped after an image was shown: the mesh hides and all applied flags are
		// cleared, so the next image is treated as new.
		if (m_bShowFrame_Prev && !m_bShowFrame_Cur) {
			noteMesh.Hide();
			for (int i = 0; i < m_nNote; ++i) {
				m_pRenderFrame_Prev[i] = false;
			}
		}
		else if (m_iCurFrame != m_iPrevFrame) {

			for (int i = 0; i < m_nNote; ++i) {
				if (!m_pRenderFrame_Prev[i] && m_pRenderFrame_Next[i]) {
					noteMesh.Show();
					noteMesh.SetTexture(image_Note[i]);

					if (isAdaptColorToNote) {
						noteMesh.SetColor(color_Note[i]);
					}

					m_pRenderFrame_Prev[i] = m_pRenderFrame_Next[i];
				}
				else if (m_pRenderFrame_Prev[i] && !m_pRenderFrame_Next[i]) {
					m_pRenderFrame_Prev[i] = m_pRenderFrame_Next[i];
				}
			}

		}

		// Saved here so the next call can detect the transition to no image.
		m_bShowFrame_Prev = m_bShowFrame_Cur;

		// In a frame with no input the mesh hides and the flag is set. The next idle call only
		// clears the flag, so during a long idle stretch Hide runs on every other call.
		if (m_bNoInput && !m_bNoInput_PrevAndHide) {
			m_bNoInput_PrevAndHide = true;
			noteMesh.Hide();
		}
		else
			m_bNoInput_PrevAndHide = false;

		// Re-armed so that the next frame counts as idle unless SetNoteRender runs.
		m_bNoInput = true;
	}
}
