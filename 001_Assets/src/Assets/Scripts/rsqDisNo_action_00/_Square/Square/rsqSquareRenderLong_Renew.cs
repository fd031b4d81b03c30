/*
 * A held-note renderer with one charge gauge. Like the two-gauge version, it swaps in the
 * framedNote_TargetLoop meshes while the computed image equals targetFrame and otherwise uses the
 * base flipbook. SetHoldRate acts only for positive percents: at or below 100 it scales and fades
 * the gauge between start and end values, and above 100 it pins the gauge at the end values.
 * CompleteNoteRender shows or hides the gauge only when its per-frame flag changes.
 */
using UnityEngine;

public class rsqSquareRenderLong_Renew : rsqSquareRenderable {

	public rsqGameUIGaugeChargable	holdRateGauge;

	public rsqMeshController[]		framedNote_TargetLoop;

	public float					scale_Start = 1;
	public float					scale_End = 1;
	
	public float					alpha_Start = 1;
	public float					alpha_End = 1;
	
	/// <summary>
	/// Editor scale and alpha captured in st_live_in; scale_* and alpha_* multiply these, and their
	/// defaults of 1 keep the gauge unchanged.
	/// </summary>
	private Vector3					m_holdGaugeOrgScale = Vector3.one;
	private float					m_holdGaugeOrgAlpha;
	private bool					m_bRenderHoldRate;
	private bool					m_bRenderHoldRate_Prev;
	private bool					m_bLoopFrame;
	private bool					m_bLoopFrame_Prev;
	private int						m_iLoopFrame;
	private int						m_iLoopFrame_Prev;
	private float					m_tLoopFrame;
	private float					m_holdPercent;
	private Vector3					m_holdGaugeCurScale;
	private float					m_holdGaugeCurAlpha;

	protected override void st_live_in() {
		m_holdGaugeOrgScale = holdRateGauge.transform.localScale;
		m_holdGaugeOrgAlpha = holdRateGauge.GetAlpha();
		
		base.st_live_in();
	}
	
	public override void InitNoteRender() {
		base.InitNoteRender();
		
		m_bRenderHoldRate = false;
		
		m_bLoopFrame = false;
		
		m_holdPercent = 0f;
	}
	
	/// <summary>
	/// Counts whole periods from the target image as in the base method, and turns on the loop
	/// while within one period of zero.
	/// </summary>
	public override void SetNoteRender(float tNote) {
		int iFrame = 0;
		
		if (tNote > 0) {
			iFrame = targetFrame - (int)(tNote * targetFrame / m_tLength_LiveIn);
		}
		else {
			iFrame = (int)((-tNote) * m_nLastFrame / m_tLength_LiveOut) + targetFrame;
		}
		
		if (iFrame == targetFrame) {
			
			m_bLoopFrame = true;
			
			if (!m_bLoopFrame_Prev) {
				m_tLoopFrame = 0;
				m_iLoopFrame = 0;
			}
			
			m_tLoopFrame += Time.deltaTime;
			
			if (m_tLoopFrame > m_tSecPerFrame) {
				m_tLoopFrame -= m_tSecPerFrame;
				++m_iLoopFrame;
				
				if (m_iLoopFrame >= framedNote_TargetLoop.Length) {
					m_iLoopFrame = 0;
				}
			}
		}
		else if (iFrame >= 0 && iFrame < m_nNote) {
			m_pRenderFrame_Next[iFrame] = true;
			m_iCurFrame = iFrame;
		}

		// Marks that input arrived this frame, so the base CompleteNoteRender does not hide the
		// note mesh as idle.
		m_bNoInput = false;
	}
	
	/// <summary>
	/// A percent of 0 or less leaves the gauge flag false for the frame, so CompleteNoteRender
	/// hides a gauge that was shown.
	/// </summary>
	public override void SetHoldRate(float holdRatePercent) {
		if (holdRatePercent > 0) {
			m_bRenderHoldRate = true;
			
			holdRateGauge.enabled = true;
			
			// Above 100, fill is pinned at 100 and scale and alpha jump straight to the end
			// multipliers.
			if (holdRatePercent > 100) {
				holdRateGauge.SetGaugePercent(100);
				
				m_holdGaugeCurScale = m_holdGaugeOrgScale * scale_End;
				m_holdGaugeCurAlpha = m_holdGaugeOrgAlpha * alpha_End;
			}
			else {
				holdRateGauge.SetGaugePercent(holdRatePercent);
				
				// Percent over a range of 100 drives both the gauge fill and the blend between
				// start and end.
				m_holdGaugeCurScale = m_holdGaugeOrgScale * rsqFunc.Interpolation_Acc(scale_Start, scale_End, holdRatePercent, 100, 0.8f);
				m_holdGaugeCurAlpha = m_holdGaugeOrgAlpha * rsqFunc.Interpolation_Acc(alpha_Start, alpha_End, holdRatePercent, 100, 0.8f);
			}
			
			holdRateGauge.m_transform.localScale = m_holdGaugeCurScale;
			holdRateGauge.SetAlpha(m_holdGaugeCurAlpha);
		}
		
		
		m_holdPercent = holdRatePercent;
	}

	/// <summary>
	/// The fill still follows holdRatePercent, but scale and alpha blend on alphaRate over a range
	/// of 1, so the look can move apart from the fill.
	/// </summary>
	public override void SetHoldRate(float holdRatePercent, float alphaRate) {
		if (holdRatePercent > 0) {
			m_bRenderHoldRate = true;
			
			holdRateGauge.enabled = true;
			
			if (holdRatePercent > 100) {
				holdRateGauge.SetGaugePercent(100);
				
				m_holdGaugeCurScale = m_holdGaugeOrgScale * scale_End;
				m_holdGaugeCurAlpha = m_holdGaugeOrgAlpha * alpha_End;
			}
			else {
				holdRateGauge.SetGaugePercent(holdRatePercent);
				
				m_holdGaugeCurScale = m_holdGaugeOrgScale * rsqFunc.Interpolation_Acc(scale_Start, scale_End, alphaRate, 1f, 0.8f);
				m_holdGaugeCurAlpha = m_holdGaugeOrgAlpha * rsqFunc.Interpolation_Acc(alpha_Start, alpha_End, alphaRate, 1f, 0.8f);
			}
			
			holdRateGauge.m_transform.localScale = m_holdGaugeCurScale;
			holdRateGauge.SetAlpha(m_holdGaugeCurAlpha);
		}

		m_holdPercent = holdRatePercent;
	}

	/// <summary>
	/// Must run after the frame's SetNoteRender and SetHoldRate calls, because it applies their
	/// flags and then saves them as the previous state.
	/// </summary>
	public override void CompleteNoteRender() {
		if (!m_bLoopFrame) {
			
			base.CompleteNoteRender();
			
			if (m_bLoopFrame_Prev) {
				
				foreach (rsqMeshController rmc in framedNote_TargetLoop) {
					rmc.Hide();
				}
				
				m_iLoopFrame = -1;
				m_iLoopFrame_Prev = -1;
				m_tLoopFrame = 0;
			}
			
			m_bLoopFrame_Prev = false;
		}
		else {
			// On the first loop frame the note mesh hides, and the previous-loop flag is set here.
			if (!m_bLoopFrame_Prev) {
				noteMesh.Hide();
				m_bLoopFrame_Prev = true;
			}
			
			if (m_iLoopFrame != m_iLoopFrame_Prev) {
				
				if (m_iLoopFrame_Prev >= 0) {
					framedNote_TargetLoop[m_iLoopFrame_Prev].Hide();
				}
				
				framedNote_TargetLoop[m_iLoopFrame].Show();
				
				m_iLoopFrame_Prev = m_iLoopFrame;
			}
		}
		
		// Shows the gauge once on the rising edge with the latest fill, UV, scale and alpha; later
		// frames are updated directly by SetHoldRate.
		if (!m_bRenderHoldRate_Prev && m_bRenderHoldRate) {
			holdRateGauge.Show();
			holdRateGauge.SetGaugePercent(m_holdPercent);
			holdRateGauge.SetGaugeUV();
			
			holdRateGauge.m_transform.localScale = m_holdGaugeCurScale;
			holdRateGauge.SetAlpha(m_holdGaugeCurAlpha);
			
			m_bRenderHoldRate_Prev = m_bRenderHoldRate;
		}
		else if (m_bRenderHoldRate_Prev && !m_bRenderHoldRate) {
			holdRateGauge.Hide();
			m_bRenderHoldRate_Prev = m_bRenderHoldRate;
		}
	}
}
