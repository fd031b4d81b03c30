/*
 * Plays one mesh's timed move and colour blend, driven by the scenario time passed to
 * SetAnimation.
 */
using UnityEngine;

public class midetorMenuScenarioUnit : MonoBehaviour
{
	public midetorMeshController	unitMesh;
	public midetorTagController		startPos;
	public midetorTagController		endPos;

	public float		startTime;
	public float		animationAcc;

	public Color		startColor		= Color.white;
	public Color		endColor		= Color.white;
	public float		endTime			= 1.0f;

	public enum SCENARIO_PLAY_STATE {
		READY,
		ANI,
		ENDED,
	}
	SCENARIO_PLAY_STATE m_stPlay;


	public void SetAnimation(float tPlay) {

		// 애니메이션 체크
		if(tPlay > endTime) {
			// Past endTime, the end position and colour are applied once; m_stPlay stops them
			// being applied again.
			if(m_stPlay != SCENARIO_PLAY_STATE.ENDED) {
				m_stPlay = SCENARIO_PLAY_STATE.ENDED;
				
				if(endPos != null)
					unitMesh.SetPos(endPos.GetPosition());
				
				unitMesh.SetColor(endColor);
			}
		}
		else if(tPlay > startTime) {
			// Entering the window shows the mesh once; if tPlay jumps straight past endTime, the
			// mesh is never shown here.
			if(m_stPlay != SCENARIO_PLAY_STATE.ANI) {
				m_stPlay = SCENARIO_PLAY_STATE.ANI;
				if(!unitMesh.IsVisible())
					unitMesh.Show();
			}

			// For example, startTime 0.5, endTime 1.5 and tPlay 1.0 give 0.5 s into a 1.0 s blend.
			// Without endPos, only the colour animates.
			float tAni = tPlay - startTime;
			float tAniLength = endTime - startTime;

			// 연출
			if(endPos != null)
				unitMesh.SetPos(midetorFunc.Interpolation_Acc(startPos.GetPosition(), endPos.GetPosition(), tAni, tAniLength, animationAcc));

			unitMesh.SetColor(midetorFunc.Interpolation_Acc(startColor, endColor, tAni, tAniLength, animationAcc));
		}
	}

	/* - Public -- */
	public bool IsEnd() {
		return m_stPlay == SCENARIO_PLAY_STATE.ENDED;
	}

	// Show/hide
	public void Show() {
		unitMesh.Show();
	}

	public void Hide() {
		unitMesh.Hide();
	}
}
