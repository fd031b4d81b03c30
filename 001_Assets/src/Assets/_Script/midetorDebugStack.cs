/*
 * Collects debug text as lines no longer than a set length and joins them for display. AddText
 * breaks long input into fixed-size pieces, GetText returns every stored line followed by a
 * newline, and Clear empties the list.
 */
using UnityEngine;

public class midetorDebugStack
{
    System.Collections.Generic.List<string> m_lDebugText;
    int m_maxTextLength = 40;
	public midetorDebugStack()
    {
        m_lDebugText = new System.Collections.Generic.List<string>();
    }

    public void SetMaxTextLength(int maxTextLength)
    {
        m_maxTextLength = maxTextLength;
    }

    public void AddText(string text)
    {
        if (text.Length > m_maxTextLength)
        {
            // With a limit of 40, a 95-character string is stored as three lines of 40, 40 and 15
            // characters.
            int substrLength = m_maxTextLength;

            int nextStr = 0;
            while (nextStr < text.Length)
            {
                substrLength = text.Length - nextStr;
                
                if (substrLength >= m_maxTextLength)
                    substrLength = m_maxTextLength;
                m_lDebugText.Add(text.Substring(nextStr, substrLength));
                nextStr += substrLength;
            }
        }
        else
        {
            m_lDebugText.Add(text);
        }
    }
    public void Clear()
    {
        m_lDebugText.Clear();
    }
    public string GetText()
    {
        string text = string.Empty;
        for (int i = 0; i < m_lDebugText.Count; i++)
        {
            text += m_lDebugText[i] + '\n';
        }
        return text;
    }
}
