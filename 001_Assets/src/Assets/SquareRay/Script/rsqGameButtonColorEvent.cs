/*
 * Holds one timed color fade for a square button. The constructor stores the time window and, by
 * event type, takes one endpoint color from the map system and sets the other to transparent.
 * Update is given the play time, sets the current color and clears the live flag once the event is
 * over; GetColor and IsLive return those results. Starting-transparent events also fade back over
 * an extra 0.2 after their window.
 */
using UnityEngine;

/// <summary>
/// 버튼 색을 관리하는 이벤트에 대한 정보를 담는 클래스
/// </summary>
public class rsqGameButtonColorEvent {

	
	#region Attributes
	
	/// <summary>
	/// Map system whose color settings supply the non-transparent endpoint of the fade.
	/// </summary>
	private rsqGameTotalSystem m_gameBase;										//게임 베이스
	private Color	m_colorStart;											//시작시 색
	private Color	m_colorEnd;												//끝날때 색
	private Color	m_color;												//현재 색
	
	/// <summary>
	/// Event window in play time; m_tLength holds its length as set in the constructor.
	/// </summary>
	private float m_tStart, m_tEnd, m_tLength;								//이벤트 Start End 시간
	
	private bool	m_bLive;													//활성상황
	/// <summary>
	/// True when the fade started transparent, which makes Update add a 0.2 fade back after the
	/// window ends.
	/// </summary>
	private bool	m_bCreateColor;											//모양나기 상황
	
	#endregion
	
	#region MainProcess
	
	//이벤트 색 상태 생성자
	public rsqGameButtonColorEvent(float tEvent, float tEventEnd, SQUARE_COLOR_EVENT_TYPE eventType, rsqGameTotalSystem gameBase)
	{
		m_gameBase = gameBase;
		m_tStart	= tEvent;
		m_tEnd		= tEventEnd;
		
		m_bLive		= true;
		m_tLength	= m_tEnd - m_tStart;

		InitializeColor(eventType);
	}
	
	//색 초기화
	public void InitializeColor(SQUARE_COLOR_EVENT_TYPE eventType)
	{
		//시작시 색 초기화
		if((int)eventType < 3)
		{
			// Event types whose integer value is below 3 start fully transparent and are marked as
			// creating; all others end transparent instead.
			m_colorStart = new Color(0, 0, 0, 0);
			m_bCreateColor = true;
		}
		else
		{
			m_colorEnd = new Color(0, 0, 0, 0);
			m_bCreateColor = false;
		}
		
		// The switch fills whichever endpoint the branch above left open, reading the color from
		// the map system.
		switch(eventType)
		{
			case SQUARE_COLOR_EVENT_TYPE.NORMAL_NOTE_CREATE :
				m_colorEnd = m_gameBase.SYS_MAP.squareColor_NormalNote_Create;
				break;
			case SQUARE_COLOR_EVENT_TYPE.FLIP_NOTE_CREATE :
				m_colorEnd = m_gameBase.SYS_MAP.squareColor_FlipNote_Create;
				break;
			case SQUARE_COLOR_EVENT_TYPE.LONG_NOTE_CREATE :
				m_colorEnd = m_gameBase.SYS_MAP.squareColor_LongNote_Create;
				break;
			case SQUARE_COLOR_EVENT_TYPE.HIT_EXCELLENT :
				m_colorStart = m_gameBase.SYS_MAP.squareColor_Hit_Excellent;
				break;
			case SQUARE_COLOR_EVENT_TYPE.HIT_GREAT :
				m_colorStart = m_gameBase.SYS_MAP.squareColor_Hit_Great;
				break;
			case SQUARE_COLOR_EVENT_TYPE.HIT_FAST_SLOW :
				m_colorStart = m_gameBase.SYS_MAP.squareColor_Hit_Fast_Slow;
				break;
			case SQUARE_COLOR_EVENT_TYPE.HIT_MISS :
				m_colorStart = m_gameBase.SYS_MAP.squareColor_Hit_Miss;
				break;
			case SQUARE_COLOR_EVENT_TYPE.HIT_NONE :
				m_colorStart = m_gameBase.SYS_MAP.squareColor_Hit_None;
				break;
			case SQUARE_COLOR_EVENT_TYPE.BOOST_CHANGABLE_X2 :
				m_colorStart = m_gameBase.SYS_MAP.squareColor_Boost_Changable_X2;
				break;
			case SQUARE_COLOR_EVENT_TYPE.BOOST_CHANGABLE_X3 :
				m_colorStart = m_gameBase.SYS_MAP.squareColor_Boost_Changable_X3;
				break;
			case SQUARE_COLOR_EVENT_TYPE.BOOST_CHANGABLE_X4 :
				m_colorStart = m_gameBase.SYS_MAP.squareColor_Boost_Changable_X4;
				break;
			case SQUARE_COLOR_EVENT_TYPE.BOOST_CHANGABLE_X5 :
				m_colorStart = m_gameBase.SYS_MAP.squareColor_Boost_Changable_X5;
				break;
			case SQUARE_COLOR_EVENT_TYPE.BOOST_USE_X2 :
				m_colorStart = m_gameBase.SYS_MAP.squareColor_Boost_Use_X2;
				break;
			case SQUARE_COLOR_EVENT_TYPE.BOOST_USE_X3 :
				m_colorStart = m_gameBase.SYS_MAP.squareColor_Boost_Use_X3;
				break;
			case SQUARE_COLOR_EVENT_TYPE.BOOST_USE_X4 :
				m_colorStart = m_gameBase.SYS_MAP.squareColor_Boost_Use_X4;
				break;
			case SQUARE_COLOR_EVENT_TYPE.BOOST_USE_X5 :
				m_colorStart = m_gameBase.SYS_MAP.squareColor_Boost_Use_X5;
				break;
		}
	}
	
	//색 업데이트
	public void Update(float tPlay)
	{
		if(tPlay < m_tStart)
		{
			// Before the window the square shows nothing, but the event stays live.
			m_color = new Color(0, 0, 0, 0);
		}
		else if(tPlay > m_tEnd)
		{
			if(m_bCreateColor)
			{
				// E.g. end 2.0 and play 2.1 interpolates from the end color toward the start color
				// with 0.1 of a 0.2 span; past 2.2 the event dies.
				if(tPlay > m_tEnd + 0.2f)
				{
					m_color = new Color(0, 0, 0, 0);
					m_bLive = false;
				}
				else {
						m_color = rsqFunc.Interpolation(m_colorEnd, m_colorStart, tPlay - m_tEnd, 0.2f);
				}
			}
			else
			{
				m_color = new Color(0, 0, 0, 0);
				m_bLive = false;
			}
		}
		else
		{	
			// E.g. start 1.0, end 1.5 and play 1.25 pass 0.25 elapsed of a 0.5 span from start
			// color to end color.
			m_color = rsqFunc.Interpolation(m_colorStart, m_colorEnd, tPlay - m_tStart, m_tEnd - m_tStart);
		}
	}
	
	//색을 return
	public Color GetColor()
	{
		return m_color;
	}
	
	//활성상태인지 return
	public bool IsLive()
	{
		return m_bLive;
	}
	
	//모양이 나타나는 이벤트인지 return
	public bool IsCreatingEvent()
	{
		return m_bCreateColor;
	}

	#endregion
}
