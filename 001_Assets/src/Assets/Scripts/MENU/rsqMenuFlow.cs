using UnityEngine;

/// <summary>
/// Singleton holding the current menu preset, which starts at SONG_LIST.
/// </summary>
public class rsqMenuFlow
{
    // Singleton
    static rsqMenuFlow m_instance = new rsqMenuFlow();
    static readonly object padlock = new object();
    private rsqMenuFlow()
    {
    }

    public static rsqMenuFlow I
    {
        get {
            // 이렇게 lock으로 감싸 놓으면 Thread에 대한 동기화 보장 가능
            // 그러나 Overhead가 매우 크다.
            lock (padlock)
            {
                return m_instance;
            }
        }
    }
    
    private TUX_MENU_PRESET m_curMenu = TUX_MENU_PRESET.SONG_LIST;
}
