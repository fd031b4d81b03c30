using UnityEngine;

public class midetorAvatarManager
{
	private midetorAvatarManager()
	{
		for(int i=0; i<2; ++i)
		{
			AddAbility((PLAYER_AVATAR)i);
		}
	}

    private static midetorAvatarManager _instance = new midetorAvatarManager();
    private static readonly object padlock = new object();
    public static midetorAvatarManager I
    {
        get
        {
            lock (padlock)
            {
                return _instance;
            }
        }
    }

	/// <summary>
	/// avatar ability 리스트 ( table)
	/// </summary>
	private System.Collections.Generic.Dictionary< PLAYER_AVATAR , AVATAR_ABILITY> m_lAbility = new System.Collections.Generic.Dictionary<PLAYER_AVATAR, AVATAR_ABILITY>();
	/// <summary>
	/// Each entry starts at 100 percent for every multiplier with no miss guard, and the switch
	/// then overrides one field, for example HP 110 for the basic male avatar. Adding the same
	/// avatar twice makes Dictionary.Add throw.
	/// </summary>
	private void AddAbility(PLAYER_AVATAR nextAvatar)
	{
		AVATAR_ABILITY ability;

		ability = new AVATAR_ABILITY();
		ability.m_HP_percent = 100;
		ability.m_Score_percent = 100;
		ability.m_AllComboBonus_percent = 100;
		ability.m_BoosterUseTime_percent = 100;
		ability.m_BoosterCharge_percent = 100;
		ability.m_MissGuard = 0;

		switch(nextAvatar)
		{
		case PLAYER_AVATAR.N_0_BASIC_MAN:		// 기본 남자
			ability.m_HP_percent = 110;
			break;

		case PLAYER_AVATAR.N_1_BASIC_FEMALE:	// 기본 여자
			ability.m_MissGuard = 1;
			break;

		default:
			break;
		}

		m_lAbility.Add(nextAvatar, ability);
	}
	public AVATAR_ABILITY GetAbility(PLAYER_AVATAR avatar)
	{
		return m_lAbility[avatar];
	}
}
