/// <summary>
/// Holds one chat message and its sender's number, with an age in seconds-like units that starts at
/// zero and grows through Update.
/// </summary>
public class scnTUXSubProc_ChatRoom_ChatData
{
    public string m_chat;
    public float m_tElapsed;
    public int m_iUserNumber;

    public scnTUXSubProc_ChatRoom_ChatData(string strChat, int userNumber)
    {
        m_chat = strChat;
        m_iUserNumber = userNumber;
        m_tElapsed = 0;
    }

    public void Update(float tDelta)
    {
        // Nothing here caps or resets the age, so it keeps growing while callers keep calling
        // Update.
        m_tElapsed += tDelta;
    }
}
