/*
 * Shows one mesh from a row of line meshes to reflect the strongest value reported in a frame.
 * Each frame the caller runs InitLineValue, then any number of SetLineValue calls, then
 * CompleteLineValue. CompleteLineValue maps the peak to a mesh index and swaps visibility only
 * when that index changes, and it hides everything once when the line stops being visible.
 */
using UnityEngine;

public class rsqSquareRenderLine : rsqUnity {
	
	/// <summary>
	/// Ordered from weakest to strongest, because GetAlphaLineMesh maps a larger peak to a higher
	/// index.
	/// </summary>
	public rsqMeshController[]	lineMesh = new rsqMeshController[5];
	
	public CUBE_CONNECT_LINE_TYPE connectType;	
	
	private float				m_alpha;
	private bool				m_bVisible;

	/// <summary>
	/// State as last applied by CompleteLineValue; an index of -1 means no mesh is shown.
	/// </summary>
	private bool				m_bVisible_Prev;
	private int					m_iLine;
	private int					m_iLine_Prev = -1;

	private enum STATE {
		ST_LIVE_IN = 0,
		ST_LIVE,
	}

	protected override void Initialize() {

		AddState((int)STATE.ST_LIVE_IN, new STATE_FUNC(st_live_in));
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));

		SetStartState((int)STATE.ST_LIVE_IN);
	}

	void st_live_in() {

		foreach (rsqMeshController rmc in lineMesh) {
			rmc.Hide();
		}

		ChangeObjState((int)STATE.ST_LIVE);
	}

	void st_live() {
	}

	/// <summary>
	/// Must run before each frame's SetLineValue calls, or the peak from earlier frames carries
	/// over.
	/// </summary>
	public void InitLineValue() {
		m_alpha = 0f;
		m_bVisible = false;
	}

	public void SetLineValue(float itp) {
		// Values at or below 0.02 are ignored; above it, the largest value of the frame is kept.
		if (itp > 0.02f) {
			m_bVisible = true;
			
			if (itp > m_alpha) {
				m_alpha = itp;
			}
		}
	}

	public void CompleteLineValue() {
		if (m_bVisible) {
			
			m_iLine = GetAlphaLineMesh();

			// Records that the line has become visible, so a later invisible frame triggers the
			// hide-all branch once.
			if (!m_bVisible_Prev) {

				m_bVisible_Prev = m_bVisible;
			}

			// Show before hide, so when the index changes directly from one mesh to another there
			// is no frame with neither mesh shown.
			if (m_iLine != m_iLine_Prev) {
				if (m_iLine >= 0) {
					lineMesh[m_iLine].Show();
				}
				if (m_iLine_Prev >= 0) {
					lineMesh[m_iLine_Prev].Hide();
				}
				
				m_iLine_Prev = m_iLine;
			}
		}
		else if (m_bVisible_Prev) {
			// Resets the index to -1 so the next visible frame always shows its mesh, even if the
			// index is the same as before.
			m_iLine = -1;
			m_iLine_Prev = -1;
			m_alpha = 0;

			foreach (rsqMeshController rmc in lineMesh) {
				rmc.Hide();
			}
			
			m_bVisible_Prev = m_bVisible;
		}
	}

	/// <summary>
	/// Example with 5 meshes: a peak of 0.6 gives (int)(4*0.6) = 2; 0.1 gives 0; 1 or more gives 4;
	/// 0 or less gives -1.
	/// </summary>
	int GetAlphaLineMesh() {
		if (m_alpha <= 0) {
			return -1;
		}
		
		if (m_alpha >= 1) {
			return lineMesh.Length-1;
		}
		
		return (int)((lineMesh.Length-1) * m_alpha);
	}

	/// <summary>
	/// Multiplies the current scale, so repeated calls compound; 0.8 applied twice gives 0.64.
	/// </summary>
	public void Set6KeyScale(float scaleParam) {
		foreach (rsqMeshController rmc in lineMesh) {
			rmc.transform.localScale = rmc.transform.localScale * scaleParam;
		}
	}
}
