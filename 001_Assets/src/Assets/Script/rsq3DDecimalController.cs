using UnityEngine;


/** 숫자 표기 장치 */
public class rsq3DDecimalController : rsqUnity{

	/** 하나의 메쉬에 여러개의 숫자 표기 */
	public	bool				isMultiMeshNumber = true;

	/** Multi Mesh를 사용하지 않을 경우, 숫자를 표기할 메쉬 */
	public	rsqMeshController	singleNumber;

	/** Multi Mesh를 사용할 경우, 숫자에 대응하는 메쉬 */
	public	rsqMeshController[]	decimalNumber = new rsqMeshController[10];

	/** Multi Mesh를 사용하지 않을 경우, 숫자에 대응하는 텍스쳐 */
	public	Texture2D[]			numberTexture = new Texture2D[10];



	protected override void Initialize(){
		AddState( (int)STATE.ST_LIVE, st_live );
		SetStartState( (int)STATE.ST_LIVE );

		isCoUpdate = true;
		timeCoUpdate = 5.0f;
	}


	private void st_live(){
		if( m_bFirstFrame == true ){
			// The display shows 0 on the first frame of the live state.
			SetNumber( 0 );
		}
	}


	public void SetNumber( int number ){
		if( isMultiMeshNumber == true ){
			// Only a number from 0 to 9 shows a digit. Any other value hides every mesh in
			// multi-mesh mode.
			for( int i=0; i<10; i++ ){
				if( i == number ){
					decimalNumber[i].Show();
				}
				else{
					decimalNumber[i].Hide();
				}
			}
		}
		else{
			singleNumber.Show();
			// numberTexture[number] requires number to be a valid index from 0 to 9.
			singleNumber.SetTexture( numberTexture[ number ] );
		}
	}


	public void SetPos( Vector3 pos ){
		if( m_transform == null ){
			m_transform = transform;
		}
		m_transform.Translate( pos - m_transform.position );
	}
	public void SetScale( Vector3 scale ){
		// Unlike SetPos, this does not assign m_transform first.
		m_transform.localScale = scale;
	}

	/** 보임 정지 */
	public void Hide(){
		if( isMultiMeshNumber == true ){
			for( int i=0; i<10; i++ ){
				decimalNumber[i].Hide();
			}
		}
		else{
			singleNumber.Hide();
		}
	}
	/** 보임 활성화 */
	public void Show(){
		if( isMultiMeshNumber == true ){
			for( int i=0; i<10; i++ ){
				decimalNumber[i].Show();
			}
		}
		else{
			singleNumber.Show();
		}
	}


	/** 투명도 변경 */
	public void SetAlpha( float alpha ){
		if( isMultiMeshNumber == true ){
			for( int i=0; i<10; i++ ){
				decimalNumber[i].SetAlpha( alpha );
			}
		}
		else{
			singleNumber.SetAlpha( alpha );
		}
	}




	private enum STATE{
		ST_LIVE,
	}
}
