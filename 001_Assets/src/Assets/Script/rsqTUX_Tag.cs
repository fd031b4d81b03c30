/*
 * Editor-visible marker that, when snapping is enabled, moves itself at start to a point given as
 * a fraction of the screen size, keeping its depth and any axis that is not snapped.
 */
using UnityEngine;




/** 씬 에디터에서 좌표 확인용 기준 */
public class rsqTUX_Tag : MonoBehaviour{
	/** 가로로 스냅 기능 */
	public bool			isSnapHorizontal = false;
	/** 세로로 스냅 기능 */
	public bool			isSnapVertical = false;


	public Transform	m_transform;

	/** 스냅 기능의 기준 화면 좌표 */
	public Vector2		screenSpacePos = Vector2.zero;



	private void Start(){
		m_transform = transform;

		SnapToScreen();
	}



	// = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
	//	TAG를 지속적으로   그려주기   위한 DrawGizmos   함수 호출
	// = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
	private void OnDrawGizmos(){
		Gizmos.DrawIcon( transform.position, "TUX_Tag_Non.png" );
	}
	private void OnDrawGizmosSelected(){
		Gizmos.DrawIcon( transform.position, "TUX_Tag_Sel.png" );

		Gizmos.color = Color.white;
		Gizmos.matrix = transform.localToWorldMatrix;
		// The gizmo matrix is the object's local-to-world transform, so the cube and the line
		// along local -z follow its position, rotation and scale.
		Gizmos.DrawWireCube( Vector3.zero, Vector3.one );

		Gizmos.DrawLine( Vector3.zero, new Vector3( 0, 0, -2 ) );
	}



	/** 캐싱된 Transform을 반환한다. */
	public Transform GetTransform(){
		return m_transform;
	}



	/** 스냅 기능을 수행한다. */
	public void SnapToScreen(){
		if( isSnapHorizontal == true || isSnapVertical == true ){
			// screenSpacePos is scaled by the rsqDefine screen size, so (0.5, 0.5) maps to half
			// the width and half the height, and it is converted at the object's current z.
			Vector3 newSpacePosition = rsqFunc.ScreenPosToWorldPos( new Vector2(
					screenSpacePos.x * rsqDefine.SCREEN_WIDTH,
					screenSpacePos.y * rsqDefine.SCREEN_HEIGHT ),
				m_transform.position.z );

			if( isSnapHorizontal == false ){
				newSpacePosition.x = m_transform.position.x;
			}
			if( isSnapVertical == false ){
				newSpacePosition.y = m_transform.position.y;
			}
			m_transform.Translate( newSpacePosition - m_transform.position );
		}
	}
}
