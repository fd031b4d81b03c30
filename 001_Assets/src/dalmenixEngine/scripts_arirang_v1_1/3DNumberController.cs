/*
 * Displays an integer as a row of per-digit 3D controllers placed between two tag anchors, with an
 * optional extra mark and thousands separators. Initialize records each digit's scene position and
 * the spacing between the anchors, and the live state then draws 0 on its first frame. SetNumber
 * splits the value into base-10 digits, counts the significant ones and hides the rest according
 * to printType. It then repositions the visible digits according to alignType and starts a timed
 * change effect. While that effect runs, st_live calls SetNumberEffect each frame, then calls
 * SetNumberNoneEffect once time is up to restore the rest pose.
 */
using UnityEngine;

public class rsq3DNumberController : rsqUnity {

	/// <summary>
	/// Element 0 and element 1 bound the horizontal span; their x difference divided by the digit
	/// count minus one gives the spacing between neighbouring digits.
	/// </summary>
	public rsqTagController[] decimalTag = new rsqTagController[2];
	/// <summary>
	/// One controller per digit place, where index 0 is the ones digit and index i shows (number /
	/// 10^i) % 10; the array length fixes how many digits can be shown.
	/// </summary>
	public rsq3DDecimalController[] decimalNumber;
	public rsqMeshController additionalMark;
	
	public NUM_PRINT_TYPE printType;
	public NUM_ALIGN_TYPE alignType;
	
	public NUM_CHANGE_EFFECT changeEffectType;
	
	public float changeTime = 1.0f;
	public float changeAcc = 1.0f;
	public float changeAlpha = 0.2f;
	public float orgAlpha = 1.0f;
	public Vector3 changeScale = new Vector3(1.0f, 1.2f, 1.0f);
	public Vector3 orgScale = new Vector3(1.0f, 1.0f, 1.0f);
	public float changePosYOffset = -1.0f;
	
	public float orgAlpha_Mark = 1.0f;
	public Vector3 changeScale_Mark = new Vector3(1.0f, 1.2f, 1.0f);
	public Vector3 orgScale_Mark = new Vector3(1.0f, 1.0f, 1.0f);
	public float changePosYOffset_Mark = 1.0f;
	
	/// <summary>
	/// Separator marks: element 0 is shown from 1,000, element 1 from 1,000,000 and element 2 from
	/// 1,000,000,000, while any further elements are only ever hidden.
	/// </summary>
	public rsqMeshController[] dotPerThousand;
	
	public bool isDotPerThousand;
	
	int m_nCipher;
	
	float m_distanceCipher;
	float m_distanceTotal;
	
	/// <summary>
	/// Starts at -1 so that the first SetNumber call with any value from 0 upward counts as a
	/// change.
	/// </summary>
	int m_number = -1;
	
	bool m_bVisible = true;
	
	float m_tChange;
	bool m_bChangeEffect;
	
	/// <summary>
	/// Significant digit count of m_number, set by SetNumber; the effect methods move and scale
	/// only this many digits.
	/// </summary>
	int m_nPrintedChiper;
	
	int m_prevNumber;
	
	/// <summary>
	/// Per-digit rest positions, filled from the scene in Initialize and rewritten by SetNumber
	/// whenever printType is not ALL_CIPHER_PRINT.
	/// </summary>
	Vector3[] m_decimalPos;
	Vector3 m_markOrgPos;
	
	bool m_bInitialized;
	
	enum STATE{ST_LIVE,};
	
	protected override void Initialize() {
	
		// 자릿수 얻음
		m_nCipher = decimalNumber.Length;
		
		// 자리수 별 좌표 생성
		m_decimalPos = new Vector3[m_nCipher];
		
		// 거리 값 구함
		m_distanceTotal = (decimalTag[1].transform.position.x) - (decimalTag[0].transform.position.x);
		// Example: anchors at x=0 and x=4 with 5 digits give a total of 4 and a spacing of 1.0.
		m_distanceCipher = m_distanceTotal / (m_nCipher-1);
		
		// 숫자 숨김
		for(int i=0;i<m_nCipher;++i){
			m_decimalPos[i] = decimalNumber[i].transform.position;
			decimalNumber[i].Hide();
		}
		
		// 추가 마크 숨김
		if(additionalMark!=null){
			additionalMark.Hide();
			m_markOrgPos = additionalMark.transform.position;
		}
		
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		
		m_bInitialized = true;
		
		SetStartState((int)STATE.ST_LIVE);
	}
	
	///////////////////////////////////////////////// state func
	void st_live(){
		
		if(m_bFirstFrame){
			
			for(int i=0;i<m_nCipher;++i){
				decimalNumber[i].Hide();
			}
			// Entering the live state hides every digit and forces a redraw of 0, so the display
			// starts from a known state.
			m_number = -1;
			SetNumber(0, true);
		}
	
		if(m_bChangeEffect){
			
			m_tChange += Time.deltaTime;
			
			// Once elapsed time passes changeTime, the rest pose is applied once and the flag is
			// cleared, so later frames do nothing until the next SetNumber.
			if(m_tChange>changeTime){
			
				SetNumberNoneEffect();
				
				m_bChangeEffect = false;
			
			}else{
			
				SetNumberEffect();
			
			}
		}
	}
	
	///////////////////////////////////////////////// member func
	public void SetNumber(int number){
		SetNumber(number, false);
	}
	
	public void SetNumber(int number, bool bAlwaysChange){
		
		// An unchanged value skips all work unless bAlwaysChange forces a redraw, as Show and
		// st_live require.
		if(m_number!=number || bAlwaysChange){
			
			m_prevNumber = m_number;
			m_number = number;
			
			// 숫자 별로 처리
			for(int i=0; i<m_nCipher; ++i){
				
				decimalNumber[i].enabled = true;
				// Example: 407 with 4 digit places gives the values 7, 0, 4, 0 for indices 0 to 3.
				decimalNumber[i].SetNumber( (m_number/(int)Mathf.Pow(10,i)) % 10);
			}
			
			// 유효 자리수 얻기
			m_nPrintedChiper = m_nCipher;
			// The first power of ten above the number gives the significant count: for 407,
			// 10^3=1000 is the first above it, so the count is 3; if no power exceeds the number,
			// the full digit count stays.
			for(int i=0;i<m_nCipher;++i){
				
				if((int)Mathf.Pow(10, i)>m_number){
					
					m_nPrintedChiper = i;
					break;
				}
			}
			
			// 인쇄할 숫자가 0이면 0자리는 인쇄함.
			if(m_number == 0){
				// For zero the loop stops at i=0, because 10^0=1 already exceeds it, so the ones
				// place is kept explicitly.
				m_nPrintedChiper = 1;
			}
			
			// 인쇄 타입 처리 (0 자릿수만큼 출력)
			if(printType == NUM_PRINT_TYPE.ONLY_CIPHER_PRINT){
				
				for(int i=m_nPrintedChiper;i<m_nCipher;++i){
					decimalNumber[i].Hide();
				}
				
				// 0이면 0자리도 출력안함
				if(m_number==0){
				
					// Under ONLY_CIPHER_PRINT a zero value shows no digits at all, and the mark is
					// hidden with them.
					decimalNumber[0].Hide();
					
					// 추가마크는 출력안함
					if(additionalMark!=null) additionalMark.Hide();
					
				}else{
					// 추가마크는 출력
					if(additionalMark!=null) additionalMark.Show();
				}
				
			// 인쇄 타입 처리 (0 인경우, 1자리만 출력)
			}else if(printType == NUM_PRINT_TYPE.ALSO_0_PRINT){
			
				// 0이면 0자리하나만 출력
				if(number == 0){
			
					// Under ALSO_0_PRINT a zero value leaves only the ones digit visible, so a
					// single 0 is shown.
					for(int i=1;i<m_nCipher;++i){
						decimalNumber[i].Hide();
					}
				
				// 아닐경우. 인쇄할 유효 자릿수 이상만 출력
				}else{
				
					for(int i=m_nPrintedChiper;i<m_nCipher;++i){
						decimalNumber[i].Hide();
					}
				}
				
				// 추가마크는 출력
				if(additionalMark!=null) additionalMark.Show();
			}
			
			// 전체 자릿수 출력이 아닌 경우 유효 자릿수 기준으로 좌표 설정
			if(printType != NUM_PRINT_TYPE.ALL_CIPHER_PRINT){
			
				// 우측 정렬
				if(alignType == NUM_ALIGN_TYPE.RIGHT){
				
					// 숫자에 따라 좌표 설정
					Vector3 decimalPos = decimalTag[0].GetPosition();
					// Lays the digits out from anchor 0 upward in x, ones digit first; with 3
					// digits, anchor 0 at x=0 and spacing 1, they land at x=0, 1 and 2.
					for(int i=0;i<m_nPrintedChiper;++i){
						
						m_decimalPos[i] = decimalPos;
						decimalPos.x += m_distanceCipher;
					}
				}
				
				// 좌측 정렬
				if(alignType == NUM_ALIGN_TYPE.LEFT){
				
					// 숫자에 따라 좌표 설정
					Vector3 decimalPos = decimalTag[1].GetPosition();
					// Starts at anchor 1 with the most significant digit and steps down in x; with
					// 3 digits, anchor 1 at x=4 and spacing 1, indices 2, 1 and 0 land at x=4, 3
					// and 2.
					for(int i=m_nPrintedChiper-1;i>=0;--i){
						
						m_decimalPos[i] = decimalPos;
						decimalPos.x -= m_distanceCipher;
					}
				}
				
				// 가운데 정렬
				if(alignType == NUM_ALIGN_TYPE.CENTER){
					
					Vector3 decimalPos = (decimalTag[1].GetPosition() + decimalTag[0].GetPosition()) / 2.0f;
					// Moves the start back by half the span of the printed digits: a midpoint of
					// x=2, spacing 1 and 3 digits give a start of x=1, so the digits sit at 1, 2
					// and 3.
					decimalPos.x -= (m_distanceCipher * ((m_nPrintedChiper-1)/2.0f));
				
					for(int i=0;i<m_nPrintedChiper;++i){
						
						m_decimalPos[i] = decimalPos;
						decimalPos.x += m_distanceCipher;
					}
				}
			}
			
			// 전체 자릿수 출력인 경우 추가마크 렌더링
			else{
				if(additionalMark!=null){
					additionalMark.enabled = true;
					additionalMark.Show();
				}
			}
			
			// Only significant digits are moved; under ALL_CIPHER_PRINT, m_decimalPos still holds
			// the positions recorded in Initialize.
			for(int i=0;i<m_nPrintedChiper;++i){
				decimalNumber[i].SetPos(m_decimalPos[i]);
			}
			
			// 변경 사용 여부 처리
			if(changeEffectType!=NUM_CHANGE_EFFECT.NONE){
				
				// Restarts the effect clock and applies its first frame at once, so the start pose
				// is visible now rather than on the next state update.
				m_bChangeEffect = true;
				m_tChange = 0;
				SetNumberEffect();
			}
			
			// 천단위 마크 "," 표시
			if(isDotPerThousand){
				
				// 모두 렌더링 시작후 숨김.
				if(dotPerThousand.Length>0){
					// Every separator is enabled and then hidden first, so each redraw shows only
					// the ones that the new value reaches.
					for(int i=0;i<dotPerThousand.Length;++i){
						dotPerThousand[i].enabled= true;
						dotPerThousand[i].Hide();
					}
				}
				
				// 천단위 구분마크 표시
				if(number >= 1000){
					// Each threshold checks the array length, so fewer separators than thresholds
					// may be configured.
					if(dotPerThousand.Length>0){
						dotPerThousand[0].enabled= true;
						dotPerThousand[0].Show();
					}
				}
				
				// 백만단위 마크 표시
				if(number >= 1000000){
					if(dotPerThousand.Length>1){
						dotPerThousand[1].enabled= true;
						dotPerThousand[1].Show();
					}
				}
				
				// 십억 단위 마크 표시
				if(number >= 1000000000){
					if(dotPerThousand.Length>2){
						dotPerThousand[2].enabled= true;
						dotPerThousand[2].Show();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Restores the rest position and scale of the significant digits, and the mark's position,
	/// alpha and scale, when the change effect ends.
	/// </summary>
	void SetNumberNoneEffect(){
	
		// 숫자들은 원본 좌표로.
		for(int i=0; i<m_nPrintedChiper; ++i){
			decimalNumber[i].SetPos(m_decimalPos[i]);
			decimalNumber[i].SetScale(orgScale);
		}
		
		// 추가마크 원본 좌표로
		if(additionalMark!=null){
			additionalMark.SetPos(m_markOrgPos);
			additionalMark.SetAlpha(orgAlpha_Mark);
			additionalMark.SetScale(orgScale_Mark);
		}
	}
	
	void SetNumberEffect(){
		
		// Each value is interpolated by rsqFunc.Interpolation_Acc between the change setting and
		// the rest setting, using the elapsed m_tChange, changeTime and changeAcc.
		float alpha = rsqFunc.Interpolation_Acc(changeAlpha, orgAlpha, m_tChange, changeTime, changeAcc);
		float scaleYOffset = rsqFunc.Interpolation_Acc(changePosYOffset, 0.0f, m_tChange, changeTime, changeAcc);
		Vector3 scale = rsqFunc.Interpolation_Acc(changeScale, orgScale, m_tChange, changeTime, changeAcc);
		Vector3 posOffset = new Vector3(0.0f, scaleYOffset);
		
		// 숫자 전체 변경
		if(changeEffectType == NUM_CHANGE_EFFECT.TOTAL_CHANGE){
			
			// Every significant digit receives the same vertical offset and scale.
			for(int i=0; i<m_nPrintedChiper; ++i){
			
				decimalNumber[i].SetPos(m_decimalPos[i] + posOffset);
				decimalNumber[i].SetScale(scale);
			}
			
		// 변경된 숫자만 변경
		}else if(changeEffectType == NUM_CHANGE_EFFECT.CIPHER_CHANGE){
		
			// 숫자 전체 원본 좌표로
			for(int i=0; i<m_nPrintedChiper; ++i){
			
				// Under CIPHER_CHANGE the digits are held in their rest pose, so only the mark
				// below animates.
				decimalNumber[i].SetPos(m_decimalPos[i]);
				decimalNumber[i].SetScale(orgScale);
			}
		}
		
		// 추가마크
		if(additionalMark!=null){
		
			float alpha2 = rsqFunc.Interpolation_Acc(changeAlpha, orgAlpha_Mark, m_tChange, changeTime, changeAcc);
			Vector3 scale2 = rsqFunc.Interpolation_Acc(changeScale_Mark, orgScale_Mark, m_tChange, changeTime, changeAcc);
			float scaleYOffset2 = rsqFunc.Interpolation_Acc(changePosYOffset_Mark, 0.0f, m_tChange, changeTime, changeAcc);
			Vector3 posOffset2 = new Vector3(0, scaleYOffset2);
			
			// The mark uses its own rest values and offset but shares the timing with the digits.
			additionalMark.SetPos( m_markOrgPos + posOffset2);
			additionalMark.SetAlpha(alpha2);
			additionalMark.SetScale(scale2);
		}
	
	}

	/// <summary>
	/// Re-enables every part and, once initialized, redraws the stored number with bAlwaysChange so
	/// hidden digits and positions are rebuilt; before Initialize it only enables components.
	/// </summary>
	public void Show(){
	
		// 숫자 보이도록
		for(int i=0;i<decimalNumber.Length;++i){
			decimalNumber[i].enabled= true;
		}
		
		// 추가마크 보이도록
		if(additionalMark!=null){
			additionalMark.enabled = true;
		}
		
		// 천단위마크 보이도록
		for(int i=0; i<dotPerThousand.Length; ++i){
			dotPerThousand[i].enabled = true;
		}
		
		// 현재 숫자 다시 보냄
		int showNumber = m_number;
		if(m_bInitialized) SetNumber(showNumber, true);
		
		m_bVisible = true;
		
		if(additionalMark!=null){
			additionalMark.Show();
		}
	}
	
	/// <summary>
	/// Hides every digit, the mark and all separators whatever the current number is; a later Show
	/// redraws them.
	/// </summary>
	public void Hide(){
	
		// 숫자 숨김
		for(int i=0;i<decimalNumber.Length;++i){
			decimalNumber[i].Hide();
		}
		
		// 추가마크 숨김
		if(additionalMark!=null) additionalMark.Hide();
		
		// 천단위마크 숨김
		for(int i=0;i<dotPerThousand.Length;++i){
			dotPerThousand[i].Hide();
		}
		
		m_bVisible = false;
	}
	
	public bool IsVisible(){
		return m_bVisible;
	}
	
	public int GetNumber(){
		return m_number;
	}
}
