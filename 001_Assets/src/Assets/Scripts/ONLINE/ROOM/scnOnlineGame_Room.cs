/*
 * Holds one chat bubble for a room. SetChatText stores the owner, splits the message into up to
 * three lines and restarts a five-second lifetime. Update must be called every frame: it advances
 * the time, computes a pop-in and pop-out size factor that callers read through GetITP, and clears
 * IsLive once the five seconds pass.
 */
using UnityEngine;

public class scnOnlineGameRoom_ChatUnit
{
	private float m_tUpdateLength = 5.0f;
	private float m_tUpdateLength_LiveIn = 0.3f; // 0.3초에 걸쳐 나타나고
	private float m_tUpdateLength_LiveOut = 0.4f; // 0.4초에 걸쳐 삭제됨.
	private string m_text_Line1;
	private string m_text_Line2;
	private string m_text_Line3;
	private int	m_nTextLine;
	private NetworkPlayer m_owner;
	private float m_tUpdate;
	private float m_tItp;
	private bool m_bLive;
	
	
	public scnOnlineGameRoom_ChatUnit( )
	{
		m_text_Line1 = string.Empty;
		m_text_Line2 = string.Empty;
		m_text_Line3 = string.Empty;
		m_tUpdate	 = 0.0f;
		m_tItp		 = 0.0f;
		m_nTextLine	 = 0;
		m_bLive	     = false;
	}
	
	/// <summary>
	/// The phases are 0 to 0.21 s rising from 0 to 1.2, then to 0.3 s settling to 1.0, a hold until
	/// 4.6 s, growing to 1.1 by 4.72 s, and shrinking to 0 by 5 s.
	/// </summary>
	public void		Update( )
	{
		if( m_bLive )
		{	
			m_tUpdate += Time.deltaTime;
			
			
			
			if( m_tUpdate < m_tUpdateLength )
			{
				if( m_tUpdate < m_tUpdateLength_LiveIn * 0.7f )
				{
					m_tItp = rsqFunc.Interpolation_Acc( 0.0f, 1.2f, m_tUpdate, m_tUpdateLength_LiveIn*0.7f, -1.0f );
				}
				else if( m_tUpdate < m_tUpdateLength_LiveIn )
				{
					m_tItp = rsqFunc.Interpolation_Acc( 1.2f, 1.0f, m_tUpdate-m_tUpdateLength_LiveIn*0.7f, m_tUpdateLength_LiveIn*0.3f, 1.0f );
				}
				else if( m_tUpdate < m_tUpdateLength - m_tUpdateLength_LiveOut )
				{
					m_tItp = 1.0f;
				}
				else if( m_tUpdate < m_tUpdateLength - m_tUpdateLength_LiveOut *0.7f )
				{
					m_tItp = rsqFunc.Interpolation_Acc( 1.0f, 1.1f, m_tUpdate-(m_tUpdateLength - m_tUpdateLength_LiveOut), m_tUpdateLength_LiveOut*0.3f, -1.0f );
				}
				else
				{
					m_tItp = rsqFunc.Interpolation_Acc( 1.1f, 0.0f, m_tUpdate-(m_tUpdateLength - m_tUpdateLength_LiveOut *0.7f), m_tUpdateLength_LiveOut*0.7f, 1.0f );
				}
			}
			else
			{
				m_bLive = false;
			}
		}
	}
	
	public void		SetChatText( NetworkPlayer owner, string chatText, int textLength )
	{
		m_owner		 = owner;		
		m_tItp		 = 0.0f;
		m_tUpdate	 = 0.0f;
		m_bLive		 = true;
		
		// Integer division gives the width of one line: textLength 30 gives 10 and 10 gives 3. A
		// message measuring 25 is then split into three lines; the third gets all the remaining
		// text, with no cap.
		int line = textLength / 3; // 텍스트 설정
			
		int realLength = rsqFunc.GetTextLengthBasedKorean( chatText );
			
		if( realLength > line*2 )
		{
			m_text_Line1 = rsqFunc.GetSubStringLengthBasedKorean( chatText, line );
			// The second line starts after the first line's char count, because the measured width
			// and the char count can differ.
			m_text_Line2 = rsqFunc.GetSubStringLengthBasedKorean( chatText.Substring( m_text_Line1.Length ), line );
			m_text_Line3 = chatText.Substring( m_text_Line1.Length + m_text_Line2.Length );
			
			m_nTextLine = 3;
		}
		else if( realLength > line )
		{
			m_text_Line1 = rsqFunc.GetSubStringLengthBasedKorean( chatText, line );
			m_text_Line2 = chatText.Substring( m_text_Line1.Length );
			m_text_Line3 = string.Empty;
			
			m_nTextLine = 2;
		}
		else
		{
			m_text_Line1 = chatText;
			m_text_Line2 = string.Empty;
			m_text_Line3 = string.Empty;
			
			m_nTextLine = 1;
		}
	}
	
	public bool		IsLive( ) 		{ return m_bLive; }
	public float	GetITP( )		{ return m_tItp; }
	public string	GetText1( )		{ return m_text_Line1; }	
	public string	GetText2( )		{ return m_text_Line2; }	
	public string	GetText3( )		{ return m_text_Line3; }	
	public int		GetNumText( )	{ return m_nTextLine; }	
	public NetworkPlayer GetOwner(){ return m_owner; }
}
