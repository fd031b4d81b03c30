/*
 * Pushes m_text into the TextMesh on the same object. With a negative maxTextLength the text
 * passes through unchanged; otherwise midetorFunc.GetSubStringLengthBasedKorean cuts it, either
 * once or repeatedly into lines.
 */
using UnityEngine;

public class midetorTUX_Text : midetorTUX_ObjectBase
{
	public string m_text = string.Empty;
	public TextMesh m_textMesh;

	public bool isMultiline;
	public int maxTextLength = -1;
	public int maxTextLine = -1;
	
	public midetorTUX_Text()
	{
	}

	protected override void InitializeComponent()
	{
		m_textMesh = (TextMesh)transform.GetComponent(typeof(TextMesh));
		
		AdaptText();
	}
	
	public void SetText(string text)
	{
		m_text = text;
		AdaptText();
	}

	private void AdaptText()
	{
		if(m_textMesh == null)
			m_textMesh = (TextMesh)transform.GetComponent(typeof(TextMesh));
			
		if(maxTextLength < 0)
		{
			m_textMesh.text = m_text;
		}
		else
		{
			if(isMultiline)
			{
				m_textMesh.text = string.Empty;
				
				int offset = 0;

				int length = 0;
				string sResult = m_text;
				int lineCount = 0;
				
				// Each pass takes the next chunk of up to maxTextLength and appends it with "\n",
				// including after the last line. A non-negative maxTextLine stops it after that
				// many lines, and any remaining text is dropped.
				while(offset < m_text.Length)
				{
					sResult = midetorFunc.GetSubStringLengthBasedKorean(m_text.Substring(offset), maxTextLength);
					length = sResult.Length;
					
					m_textMesh.text += sResult + "\n";

					offset += length;
					
					lineCount++;
					
					if(maxTextLine >= 0 && lineCount >= maxTextLine)
						break;
				}
			}
			else
			{
				m_textMesh.text = midetorFunc.GetSubStringLengthBasedKorean(m_text, maxTextLength);
			}
		}
	}
	
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "TUX_Text_Non.png");
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.DrawIcon(transform.position, "TUX_Text_Sel.png");
	}
}
