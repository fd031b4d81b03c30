/// <summary>
/// 업적 달성 정보
/// </summary>
public class rsqFileAchievementUnit
{
    /// <summary>
    /// Identifier of the achievement this record describes; it is stored as given.
    /// </summary>
    public string m_AID;
    /// <summary>
    /// Progress is stored as given. Nothing here clamps it or ties it to m_bAchieved.
    /// </summary>
    public float m_percent;
    public bool m_bAchieved;

    public rsqFileAchievementUnit(string AID, bool bAchieved, float percent)
    {
        m_AID = AID;
        m_bAchieved = bAchieved;
        m_percent = percent;
    }
}
