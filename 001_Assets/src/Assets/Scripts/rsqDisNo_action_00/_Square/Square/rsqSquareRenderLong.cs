/*
 * Extends the note flipbook for held notes. While the computed image is the target image, it
 * cycles the framedNote_TargetLoop meshes in place of the note mesh at the same per-image period,
 * and otherwise falls back to the base flipbook. It also drives two charge gauges, one for hit and
 * one for miss. SetHoldRate pushes each gauge's fill, scale and alpha while it is active, and
 * CompleteNoteRender shows or hides a gauge only on the frame its flag changes.
 */
using UnityEngine;

public class rsqSquareRenderLong : rsqSquareRenderable {

	public rsqGameUIGaugeChargable	holdRateGauge_Hit;
	public rsqGameUIGaugeChargable	holdRateGauge_Miss;

	public rsqMeshController[]		framedNote_TargetLoop;

	public float					scale_HoldStart = 0.8f;
	public float					scale_HoldEnd = 1.2f;
	public float					scale_HoldAfterHit = 1.3f;
	public float					scale_HoldAfterMiss = 0.9f;

	public float					alpha_HoldStart = 0.7f;
	public float					alpha_HoldEnd = 1.0f;
	public float					alpha_HoldAfterHit = 0.2f;
	public float					alpha_HoldAfterMiss = 0.1f;

	/// <summary>
	/// Scale and alpha captured from each gauge in st_live_in. The multipliers in SetHoldRate are
	/// applied to these, so the values set in the editor act as the base.
	/// </summary>
	private Vector3					m_holdGaugeOrgScale_Hit = Vector3.one;
	private Vector3					m_holdGaugeOrgScale_Miss = Vector3.one;
	private float					m_holdGaugeOrgAlpha_Hit = 1.0f;
	private float					m_holdGaugeOrgAlpha_Miss = 1.0f;
	private bool					m_bRenderHoldRate_Hit;
	private bool					m_bRenderHoldRate_Hit_Prev;
	private bool					m_bRenderHoldRate_Miss;
	private bool					m_bRenderHoldRate_Miss_Prev;
	private bool					m_bLoopFrame;
	private bool					m_bLoopFrame_Prev;
	private int						m_iLoopFrame;
	private int						m_iLoopFrame_Prev;
	private float					m_tLoopFrame;
	private float					m_holdPercent;
	/// <summary>
	/// Shared by both gauges: it holds whatever the last SetHoldRate call computed, and
	/// CompleteNoteRender applies it to whichever gauge is being shown.
	/// </summary>
	private Vector3					m_holdGaugeCurScale;
	private float					m_holdGaugeCurAlpha;

	/// <summary>
	/// Captures the original values before base.st_live_in switches to ST_LIVE.
	/// </summary>
	protected override void st_live_in() {
		m_holdGaugeOrgScale_Hit = holdRateGauge_Hit.transform.localScale;
		m_holdGaugeOrgScale_Miss = holdRateGauge_Miss.transform.localScale;
		m_holdGaugeOrgAlpha_Hit = holdRateGauge_Hit.GetAlpha();
		m_holdGaugeOrgAlpha_Miss = holdRateGauge_Miss.GetAlpha();

		base.st_live_in();
	}

	public override void InitNoteRender() {
		base.InitNoteRender();

		m_bRenderHoldRate_Hit = false;
		m_bRenderHoldRate_Miss = false;
		
		// Cleared every frame, so the loop stays on only while SetNoteRender keeps landing on
		// targetFrame.
		m_bLoopFrame = false;

		m_holdPercent = 0f;
	}

	public override void SetNoteRender(float tNote) {
		int iFrame = 0;
		
		if (tNote > 0) {
			// Since m_tLength_LiveIn and m_tLength_LiveOut are frame counts times m_tSecPerFrame,
			// both branches count whole periods from the target image. The result equals
			// targetFrame while tNote is within one period of zero on either side.
			iFrame = targetFrame - (int)(tNote * targetFrame / m_tLength_LiveIn);
		}
		else {
			iFrame = (int)((-tNote) * m_nLastFrame / m_tLength_LiveOut) + targetFrame;
		}
		
		// Entering the loop restarts its timer and image at 0, because m_bLoopFrame_Prev still
		// holds the previous frame's state until CompleteNoteRender.
		if (iFrame == targetFrame) {
			
			m_bLoopFrame = true;
			
			if (!m_bLoopFrame_Prev) {
				m_tLoopFrame = 0;
				m_iLoopFrame = 0;
			}
			
			// Advances one loop image per m_tSecPerFrame and wraps to 0 after the last one.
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
			// Outside the loop, only images inside the flipbook are flagged for the base
			// CompleteNoteRender.
			m_pRenderFrame_Next[iFrame] = true;
			m_iCurFrame = iFrame;
		}
	}

	/// <summary>
	/// bHit selects the hit or miss gauge. Up to 100 the gauge fill follows the percent; above 100
	/// the fill stays at 100 and the excess is passed with a range of 20 (110 gives 10) to blend
	/// toward the after-hit or after-miss values.
	/// </summary>
	public override void SetHoldRate(float holdRatePercent, bool bHit) {
		if (bHit) {
			m_bRenderHoldRate_Hit = true;

			holdRateGauge_Hit.enabled = true;
			
			if (holdRatePercent > 100) {
				holdRateGauge_Hit.SetGaugePercent(100);
				
				// The result multiplies the scale captured in st_live_in, so a multiplier of 1
				// keeps the editor scale.
				m_holdGaugeCurScale = m_holdGaugeOrgScale_Hit * rsqFunc.Interpolation_Acc(scale_HoldEnd, scale_HoldAfterHit, holdRatePercent - 100, 20, 1.0f);
				m_holdGaugeCurAlpha = m_holdGaugeOrgAlpha_Hit * rsqFunc.Interpolation_Acc(alpha_HoldEnd, alpha_HoldAfterHit, holdRatePercent - 100, 20, 1.0f);
			}
			else {
				holdRateGauge_Hit.SetGaugePercent(holdRatePercent);
				
				m_holdGaugeCurScale = m_holdGaugeOrgScale_Hit * rsqFunc.Interpolation_Acc(scale_HoldStart, scale_HoldEnd, holdRatePercent, 100, -1.0f);
				m_holdGaugeCurAlpha = m_holdGaugeOrgAlpha_Hit * rsqFunc.Interpolation_Acc(alpha_HoldStart, alpha_HoldEnd, holdRatePercent, 100, -1.0f);
			}

			holdRateGauge_Hit.m_transform.localScale = m_holdGaugeCurScale;
			holdRateGauge_Hit.SetAlpha(m_holdGaugeCurAlpha);
		}
		else {
			m_bRenderHoldRate_Miss = true;

			holdRateGauge_Miss.enabled = true;
			
			if (holdRatePercent > 100) {
				holdRateGauge_Miss.SetGaugePercent(100);
				
				m_holdGaugeCurScale = m_holdGaugeOrgScale_Miss * rsqFunc.Interpolation_Acc(scale_HoldEnd, scale_HoldAfterMiss, holdRatePercent - 100, 20, 1.0f);
				m_holdGaugeCurAlpha = m_holdGaugeOrgAlpha_Miss * rsqFunc.Interpolation_Acc(alpha_HoldEnd, alpha_HoldAfterMiss, holdRatePercent - 100, 20, 1.0f);
			}
			else {
				holdRateGauge_Miss.SetGaugePercent(holdRatePercent);
				
				m_holdGaugeCurScale = m_holdGaugeOrgScale_Miss * rsqFunc.Interpolation_Acc(scale_HoldStart, scale_HoldEnd, holdRatePercent, 100, -1.0f);
				m_holdGaugeCurAlpha = m_holdGaugeOrgAlpha_Miss * rsqFunc.Interpolation_Acc(alpha_HoldStart, alpha_HoldEnd, holdRatePercent, 100, -1.0f);
			}
			
			holdRateGauge_Miss.m_transform.localScale = m_holdGaugeCurScale;
			holdRateGauge_Miss.SetAlpha(m_holdGaugeCurAlpha);
		}
		
		// Kept so CompleteNoteRender can set the fill when the gauge first appears.
		m_holdPercent = holdRatePercent;
	}

	/// <summary>
	/// Runs after each frame's SetNoteRender and SetHoldRate calls.
	/// </summary>
	public override void CompleteNoteRender() {
		if (!m_bLoopFrame) {
			
			base.CompleteNoteRender();
			
			// On leaving the loop, all loop meshes hide and the indices go to -1, so nothing is
			// hidden twice later.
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
			// On the first loop frame the note mesh hides, so the loop meshes replace it.
			if (!m_bLoopFrame_Prev) {
				noteMesh.Hide();
			}
			
			// Only the previous loop mesh is hidden and the new one shown, which avoids touching
			// every mesh each frame.
			if (m_iLoopFrame != m_iLoopFrame_Prev) {
				
				if (m_iLoopFrame_Prev >= 0) {
					framedNote_TargetLoop[m_iLoopFrame_Prev].Hide();
				}
				
				framedNote_TargetLoop[m_iLoopFrame].Show();
				
				m_iLoopFrame_Prev = m_iLoopFrame;
			}
			
			m_bLoopFrame_Prev = true;
		}
		
		// The show path reapplies fill, UV, scale and alpha, because SetHoldRate may have run
		// while the gauge was hidden.
		if (!m_bRenderHoldRate_Hit_Prev && m_bRenderHoldRate_Hit) {
			holdRateGauge_Hit.Show();
			holdRateGauge_Hit.SetGaugePercent(m_holdPercent);
			holdRateGauge_Hit.SetGaugeUV();
			
			holdRateGauge_Hit.m_transform.localScale = m_holdGaugeCurScale;
			holdRateGauge_Hit.SetAlpha(m_holdGaugeCurAlpha);
			
			m_bRenderHoldRate_Hit_Prev = m_bRenderHoldRate_Hit;
		}
		else if (m_bRenderHoldRate_Hit_Prev && !m_bRenderHoldRate_Hit) {
			holdRateGauge_Hit.Hide();
			m_bRenderHoldRate_Hit_Prev = m_bRenderHoldRate_Hit;
		}
		
		if (!m_bRenderHoldRate_Miss_Prev && m_bRenderHoldRate_Miss) {
			holdRateGauge_Miss.Show();
			holdRateGauge_Miss.SetGaugePercent(m_holdPercent);
			holdRateGauge_Miss.SetGaugeUV();
			
			holdRateGauge_Miss.m_transform.localScale = m_holdGaugeCurScale;
			holdRateGauge_Miss.SetAlpha(m_holdGaugeCurAlpha);
			
			m_bRenderHoldRate_Miss_Prev = m_bRenderHoldRate_Miss;
		}
		else if (m_bRenderHoldRate_Miss_Prev && !m_bRenderHoldRate_Miss) {
			holdRateGauge_Miss.Hide();
			m_bRenderHoldRate_Miss_Prev = m_bRenderHoldRate_Miss;
		}
	}
}
