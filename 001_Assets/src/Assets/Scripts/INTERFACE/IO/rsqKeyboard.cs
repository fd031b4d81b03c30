/*
 * Wraps one Unity TouchScreenKeyboard behind a single static instance. It opens the keyboard with
 * preset option sets and exposes its text, done and active state, plus a blinking caret string.
 * Callers open a keyboard through one of the Open variants, poll TEXT and isDone, and Close it
 * when finished. Update must also run every frame, because it alone advances the timer that CURSOR
 * reads.
 */
using UnityEngine;

public class rsqKeyboard
{
    // Singleton
    static rsqKeyboard m_instance = new rsqKeyboard();
    static readonly object padlock = new object();
    private rsqKeyboard()
    {
        m_bVisible = false;
        TouchScreenKeyboard.hideInput = false;
    }

    public static rsqKeyboard I
    {
        get
        {
            // 이렇게 lock으로 감싸 놓으면 Thread에 대한 동기화 보장 가능
            // 그러나 Overhead가 매우 크다.
            lock (padlock)
            {
                return m_instance;
            }
        }
    }

    /// <summary>
    /// Advances the caret timer and wraps it once per period; the caret is hidden in the first half
    /// and shown in the second. Example: at 0.75, adding 0.1 gives 0.85, which wraps to 0.05; that
    /// is under 0.4, so the caret is hidden.
    /// </summary>
    public void Update()
    {
        m_tCursorAni += Time.deltaTime;
        if (m_tCursorAni > m_tCursorAniLength)
        {
            m_tCursorAni -= m_tCursorAniLength;
        }

        if (m_tCursorAni < m_tCursorAniLength * 0.5f)
        {
            m_bCursorShow = false;
        }
        else
        {
            m_bCursorShow = true;
        }
    }

    public void Open(string text, KEYBOARD_TYPE keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
    {
        // Closes any keyboard already held, so at most one handle is kept and the previous one is
        // deactivated rather than left open.
        Close();

        m_iTouchKeyboard = TouchScreenKeyboard.Open( text, keyboardType, autocorrection, multiline, secure, alert, textPlaceholder );
    }

    public void Open_BasicSingleLine(string text, KEYBOARD_TYPE keyboardType)
    {
        Open(text, keyboardType, false, false, false, false, string.Empty);
    }

    public void Open_BasicMultiLine(string text, KEYBOARD_TYPE keyboardType)
    {
        Open(text, keyboardType, false, true, false, false, string.Empty);
    }

    public void Open_Password(string text)
    {
        // Password entry always uses the ASCII-capable layout, with secure input on and
        // autocorrection off.
        Open(text, KEYBOARD_TYPE.ASCIICapable, false, false, true, false, string.Empty);
    }

    public void Open_BasicSingleLine(KEYBOARD_TYPE keyboardType)
    {
        Open_BasicSingleLine(string.Empty, keyboardType);
    }

    public void Open_BasicMultiLine(KEYBOARD_TYPE keyboardType)
    {
        Open_BasicMultiLine(string.Empty, keyboardType);
    }

    public void Open_Password()
    {
        Open_Password(string.Empty);
    }

    public void Close()
    {
        try
        {
            if (m_iTouchKeyboard != null)
            {
                m_iTouchKeyboard.active = false;
                m_iTouchKeyboard = null;
            }
        }
        catch (System.Exception)
        {

        }
    }

    public string TEXT
    {
        get {
            if (m_iTouchKeyboard != null)
            {
                return m_iTouchKeyboard.text;
            }
            return string.Empty;
        }
    }

    public bool isDone
    {
        get
        {
            if (m_iTouchKeyboard != null)
            {
                // Also true once the keyboard was dismissed or deactivated without finishing; with
                // no keyboard held it stays false.
                return m_iTouchKeyboard.done || !m_iTouchKeyboard.active;
            }
            return false;
        }
    }

    public bool active
    {
        get
        {
            if (m_iTouchKeyboard != null)
            {
                return m_iTouchKeyboard.active;
            }
            return false;
        }
    }

    public string CURSOR
    {
        get {
            if (m_bCursorShow)
                return "|";
            return string.Empty;
        }
    }

    private bool m_bVisible;
    private TouchScreenKeyboard m_iTouchKeyboard;
    private bool m_bDone;
    private bool m_bAutoHide;

    private string m_text = string.Empty;

    /// <summary>
    /// Full blink period in seconds, shared by Update and the half-period show/hide split.
    /// </summary>
    private float m_tCursorAniLength = 0.8f;
    private float m_tCursorAni = 0.0f;
    private bool m_bCursorShow = false;
}
