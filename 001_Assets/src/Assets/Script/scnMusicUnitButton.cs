/*
 * Drives one song panel through four looks: hidden, a compact "off" look, and two expanded "on"
 * looks. SetMusicUnit must run first, because it supplies the song record and derives the level,
 * New, Clear, best-rank and all-combo flags from it for the chosen difficulty. The first state
 * fills the text and hides every piece once a song is present, then moves to the live state. From
 * then on, callers switch looks with On_1Step, On_2Step, Off and Hide, and each of these writes
 * m_stUnit. While an "on" look is shown, the live state eases the level stars out from two anchor
 * points over a short time.
 */
using UnityEngine;

public class scnMusicUnitButton : midetorUnity {
	
	private enum STATE {
		ST_LIVE_IN,
		ST_LIVE,
	};
	
	/// <summary>
	/// HIDE is the starting value and is what IsShow reports as invisible; OFF is the compact look,
	/// while ON_NOT_SELECT and ON_SELECTED are the two expanded looks that run the star animation.
	/// </summary>
	enum MUSIC_UNIT_STATE {
		OFF,
		ON_NOT_SELECT,
		ON_SELECTED,
		HIDE
	};
	
	private MUSIC_UNIT_STATE m_stUnit = MUSIC_UNIT_STATE.HIDE;
	/// <summary>
	/// Length in seconds of the star fly-out; m_tStarAni counts up toward it and is reset to 0
	/// whenever the stars are re-placed at their anchors.
	/// </summary>
	private float m_tStarAniLength = 0.4f;
	
	// Child
	public midetor3DTextController onTitle;
	public midetor3DTextController onSinger;
	public midetor3DTextController onHighScore;
	public midetor3DTextController onHighCombo;
	public midetorMeshController onBody;
	public midetorMeshController onBody_2Step;
	/// <summary>
	/// starMesh[i] travels to startPos[i]; stars 0–4 start from startPos[0] and stars 5–9 from
	/// startPos[5], so these ten slots bound how large m_level can be.
	/// </summary>
	public midetorMeshController[] starMesh = new midetorMeshController[10];
	
	public midetor3DTextController offTitle;
	public midetor3DTextController offSinger;
	public midetorMeshController offBody;
	
	public midetorMeshController iconDown_On1;
	public midetorMeshController iconDown_On2;
	public midetorMeshController iconFree_Off;
	public midetorMeshController iconFree_On1;
	public midetorMeshController iconFree_On2;
	public midetorMeshController iconNew;
	public midetorMeshController iconClear;
	
	public midetorMeshController iconRank_SSS;
	public midetorMeshController iconRank_SS;
	public midetorMeshController iconRank_S;
	public midetorMeshController iconRank_A;
	public midetorMeshController iconRank_B;
	public midetorMeshController iconRank_C;
	public midetorMeshController iconRank_F;
	public midetorMeshController iconAllCombo;

	public midetorMeshController iconPoint15_Off;
	public midetorMeshController iconPoint15_On1;
	public midetorMeshController iconPoint15_On2;
	
	public midetorMeshController iconPoint30_Off;
	public midetorMeshController iconPoint30_On1;
	public midetorMeshController iconPoint30_On2;
	
	public midetorTagController[] startPos = new midetorTagController[10];
	
	public Transform expGroup;
	public midetorMeshController expMesh;
	
	// Internal Variable
	bool m_bTouch = false;
	
	/// <summary>
	/// False shows the iconDown icons; SetMusicUnit forces it true for embedded songs.
	/// </summary>
	bool m_bDown = true;
	
	private midetorFileMusicUnit m_pMusicUnit;
	private float m_tStarAni;
	
	private int m_level;
	private int m_curDifficulty = 1;
	/// <summary>
	/// Picks the price icon set: 0 gives the Free icons, any value up to 15 (negatives included)
	/// gives Point15, and anything above 15 gives Point30; above 0 it also shows the exp bar.
	/// </summary>
	private int m_price;
	
	private int m_exp = 0;
	private int m_expMax = 1000;

	private bool m_bNew = false;
	private bool m_bClear = false;
	/// <summary>
	/// NUM matches no case in OnSetting's rank switch, so no rank icon is shown.
	/// </summary>
	private PLAY_RANK m_bestRank = PLAY_RANK.NUM;
	private bool m_bAllCombo = false;
	
	
	/// <summary>
	/// Registers the two states with the base class and starts in ST_LIVE_IN.
	/// </summary>
	protected override void Initialize() {
		m_bTouch = false;
		
		AddState ((int)STATE.ST_LIVE_IN, st_live_in);
		AddState ((int)STATE.ST_LIVE, st_live);
		SetStartState ((int)STATE.ST_LIVE_IN);
	}
	
	// ST_LIVE_IN
	void st_live_in()
	{
		// Until SetMusicUnit provides a record, this state does nothing and stays put, so the
		// panel is only filled in after that call.
		if(m_pMusicUnit != null)
		{
			onTitle.SetText(m_pMusicUnit.m_title);
			onSinger.SetText(m_pMusicUnit.m_singer);
			
			// m_curDifficulty indexes the per-difficulty score and combo arrays, so it must
			// already match the difficulty passed to SetMusicUnit.
			onHighScore.SetText("HIGH SCORE " + m_pMusicUnit.m_maxScore[m_curDifficulty]);
			onHighCombo.SetText("COMBO " + m_pMusicUnit.m_maxCombo[m_curDifficulty]);

			offTitle.SetText(m_pMusicUnit.m_title);
			offSinger.SetText(m_pMusicUnit.m_singer);
			
			
			onTitle.Hide();
			onSinger.Hide();
			onHighScore.Hide();
			onHighCombo.Hide();
			
			onBody.Hide();
			onBody_2Step.Hide();
			
			foreach(midetorMeshController m in starMesh)
				m.Hide();
			
			offTitle.Hide();
			offBody.Hide();
			offSinger.Hide();
			
			
			iconDown_On1.Hide();
			iconDown_On2.Hide();
			iconFree_Off.Hide();
			iconFree_On1.Hide();
			iconFree_On2.Hide();
			
			iconPoint15_Off.Hide();
			iconPoint15_On1.Hide();
			iconPoint15_On2.Hide();
			iconPoint30_Off.Hide();
			iconPoint30_On1.Hide();
			iconPoint30_On2.Hide();
			
			iconNew.Hide();
			iconClear.Hide();
			iconRank_SSS.Hide();
			iconRank_SS.Hide();
			iconRank_S.Hide();
			iconRank_A.Hide();
			iconRank_B.Hide();
			iconRank_C.Hide();
			iconRank_F.Hide();
			iconAllCombo.Hide();
	
			// The bar is scaled by the exp ratio with a floor of 0.05, so it never looks empty.
			// For example, 20/1000 = 0.02 becomes 0.05, and 500/1000 becomes 0.5. A max of 0 gives
			// width 0 and avoids dividing by zero.
			if ( m_price > 0) {
				expMesh.enabled = true;
				if (m_expMax > 0) {
					if ((float)m_exp / (float)m_expMax < 0.05f) {
						expGroup.localScale = new Vector3(0.05f, 1, 1);
					} else {
						expGroup.localScale = new Vector3((float)m_exp / (float)m_expMax, 1, 1);
					}
				} else {
					expGroup.localScale = new Vector3(0, 1, 1);
				}
			}
			// The bar is still hidden here even after its scale is set; OnSetting shows it later
			// when an "on" look is chosen.
			expMesh.Hide();
			
			m_tStarAni = 0.0f;
		
			ChangeObjState ((int)STATE.ST_LIVE);
		}
	}
	
	// ST_LIVE
	void st_live()
	{
		// Stars only move in the two "on" looks; in OFF and HIDE they are hidden and left where
		// they are.
		if( m_stUnit == MUSIC_UNIT_STATE.ON_NOT_SELECT || m_stUnit == MUSIC_UNIT_STATE.ON_SELECTED )
		{
			if(m_tStarAni < m_tStarAniLength)
			{
				m_tStarAni += Time.deltaTime;
				// Checked again after adding this frame's time, so the frame that crosses 0.4 s
				// snaps the stars to their targets instead of easing past them.
				if(m_tStarAni < m_tStarAniLength)
				{

					for(int _i=0; _i<m_level; _i++)
					{
						if(_i < 5)
						{
							// Interpolation_Acc moves each star from its row's anchor (slot 0 for
							// the first row of five) toward its own slot, using elapsed time over
							// the total length.
							starMesh[_i].SetPos(midetorFunc.Interpolation_Acc(startPos[0].GetPosition(), startPos[_i].GetPosition(),m_tStarAni, m_tStarAniLength));
						}
						else
						{
							// The second row of stars starts from anchor slot 5.
							starMesh[_i].SetPos(midetorFunc.Interpolation_Acc(startPos[5].GetPosition(), startPos[_i].GetPosition(),m_tStarAni, m_tStarAniLength));
						}
					}
				}
				else
				{
					for(int _i=0; _i<m_level; _i++)
					{
						starMesh[_i].SetPos(startPos[_i].GetPosition());
					}
				}
			}
			else
			{
				// After the animation ends, the stars are pinned to their slots every frame, so
				// moving the anchors moves the stars too.
				for(int _i=0; _i<m_level; _i++)
				{
					starMesh[_i].SetPos(startPos[_i].GetPosition());
				}
			}
		}
	}	
	
	// Set Functino
	public void SetMusicUnit ( midetorFileMusicUnit pMusicUnit, BMS_DIFFICULTY curDifficulty, bool bDown )
	{
		m_pMusicUnit = pMusicUnit;
		
		// The difficulty value is the star count; the loops use it as a count into the ten-slot
		// star arrays.
		m_level = m_pMusicUnit.m_difficulty[(int)curDifficulty];
		m_curDifficulty = (int)curDifficulty;
		
		m_bDown = bDown;
		// Embedded songs never show the download icon, whatever bDown says.
		if(m_pMusicUnit.m_bEmbed == true)
		{
			m_bDown = true;
		}

		if(m_pMusicUnit.m_nPlay[(int)curDifficulty] == 0) {
			m_bNew = true;
		} else {
			m_bNew = false;	
		}
		
		if(m_pMusicUnit.m_bAllCombo[(int)curDifficulty] == true) {
			m_bAllCombo = true;
		} else {
			m_bAllCombo = false;
		}

		// A cleared chart is never marked New, even when its play count is 0.
		if(m_pMusicUnit.m_bClear[(int)curDifficulty] == true) {
			m_bClear = true;
			if (m_bNew == true) {
				m_bNew = false;
			}
		} else {
			m_bClear = false;
		}
		
		m_bestRank = m_pMusicUnit.m_bestRank[(int)curDifficulty];
		// A New chart that stores rank F shows no rank icon, because F is replaced by NUM.
		if (m_bNew == true && m_bestRank == PLAY_RANK.F) {
			m_bestRank = PLAY_RANK.NUM;
		}
	}
		
	// Get Function
	public midetorFileMusicUnit GetMusicUnit()
	{
		return m_pMusicUnit;
	}
	
	public bool IsTouch()
	{
 		return m_bTouch;
	}
	
	
	// Function
	public void SetClearTouchInput()
	{
		m_bTouch = false;
	}
	public void On_1Step()
	{
		
		// Does nothing if this look is already active, so the state of the stars and icons is not
		// reset on repeat calls.
		if( m_stUnit != MUSIC_UNIT_STATE.ON_NOT_SELECT )
		{
			OnSetting();
			onBody.Show();
			onBody_2Step.Hide();
			
			if(m_bDown == false)
			{
				iconDown_On1.Show();
				iconDown_On2.Hide();
			}
			
			// Only the On1 icon of the matching price group is shown; the other five On icons are
			// hidden. For example, m_price 20 shows iconPoint30_On1.
			if(m_price == 0)
			{
				iconFree_On1.Show();
				iconFree_On2.Hide();
				iconPoint15_On1.Hide();
				iconPoint15_On2.Hide();
				iconPoint30_On1.Hide();
				iconPoint30_On2.Hide();
			}
			else if(m_price <= 15)
			{
				iconFree_On1.Hide();
				iconFree_On2.Hide();
				iconPoint15_On1.Show();
				iconPoint15_On2.Hide();
				iconPoint30_On1.Hide();
				iconPoint30_On2.Hide();
			}
			else
			{
				iconFree_On1.Hide();
				iconFree_On2.Hide();
				iconPoint15_On1.Hide();
				iconPoint15_On2.Hide();
				iconPoint30_On1.Show();
				iconPoint30_On2.Hide();
			}
			

			m_stUnit = MUSIC_UNIT_STATE.ON_NOT_SELECT;
		}
	}
	public void On_2Step()
	{
		// Same flow as On_1Step, but it shows the second-step body and the On2 icon variants.
		if(m_stUnit != MUSIC_UNIT_STATE.ON_SELECTED)
		{
			OnSetting();
			onBody.Hide();
			onBody_2Step.Show();
			
			if(m_bDown == false)
			{
				iconDown_On1.Hide();
				iconDown_On2.Show();
			}
			
			if(m_price == 0)
			{
				iconFree_On1.Hide();
				iconFree_On2.Show();
				iconPoint15_On1.Hide();
				iconPoint15_On2.Hide();
				iconPoint30_On1.Hide();
				iconPoint30_On2.Hide();
			}
			else if(m_price <= 15)
			{
				iconFree_On1.Hide();
				iconFree_On2.Hide();
				iconPoint15_On1.Hide();
				iconPoint15_On2.Show();
				iconPoint30_On1.Hide();
				iconPoint30_On2.Hide();
			}
			else
			{
				iconFree_On1.Hide();
				iconFree_On2.Hide();
				iconPoint15_On1.Hide();
				iconPoint15_On2.Hide();
				iconPoint30_On1.Hide();
				iconPoint30_On2.Show();
			}
			
			m_stUnit = MUSIC_UNIT_STATE.ON_SELECTED;
		}
	}
	
	void OnSetting()
	{
		
		// 0 is OFF, so the stars are re-shown at their anchors and the animation restarts only
		// when coming from OFF or HIDE, not when moving between the two "on" looks.
		if( m_stUnit == 0 || m_stUnit == MUSIC_UNIT_STATE.HIDE )
		{
			m_tStarAni = 0;

			// 초기 별 설정.
			for(int _i=0; _i<m_level; _i++ )
			{
				starMesh[_i].Show();
				
				if(_i < 5)
				{
					starMesh[_i].SetPos( startPos[0].GetPosition());
				}
				else
				{
					starMesh[_i].SetPos( startPos[5].GetPosition() );
				}
			}
		}
		
		// 이미지 보여주기.
		onHighCombo.Show();
		onHighScore.Show();
		onSinger.Show();
		onTitle.Show();
		
		offBody.Hide();
		offTitle.Hide();
		offSinger.Hide();
		
		if (m_bNew == true) {
			iconNew.Show();
		} else {
			iconNew.Hide();
		}
		if (m_bClear == true) {
			iconClear.Show();
		} else {
			iconClear.Hide();
		}
		// This only turns the matching rank icon on; Off and Hide are the paths that turn rank
		// icons off.
		switch(m_bestRank) {
			case PLAY_RANK.SSS: iconRank_SSS.Show(); break;
			case PLAY_RANK.SS: iconRank_SS.Show(); break;
			case PLAY_RANK.S: iconRank_S.Show(); break;
			case PLAY_RANK.A: iconRank_A.Show(); break;
			case PLAY_RANK.B: iconRank_B.Show(); break;
			case PLAY_RANK.C: iconRank_C.Show(); break;
			case PLAY_RANK.F: iconRank_F.Show(); break;
		}
		
		if (m_bAllCombo == true) {
			iconAllCombo.Show();
		} else {
			iconAllCombo.Hide();
		}
		
		
		iconFree_Off.Hide();
		iconPoint15_Off.Hide();
		iconPoint30_Off.Hide();
		
		// Free songs (price 0 or less) never show the exp bar.
		if ( m_price > 0) {
			expMesh.enabled = true;
			expMesh.Show();
		} else {
			expMesh.Hide();
		}
	}
	
	public void Off()
	{
		m_stUnit = MUSIC_UNIT_STATE.OFF;
		m_tStarAni = 0;
		
		// 별.
		for(int _i=0; _i<m_level; _i++ )
		{
			starMesh[_i].Hide();
		}
		
		// 이미지 숨기기
		onBody.Hide();
		onBody_2Step.Hide();
		onHighCombo.Hide();
		onHighScore.Hide();
		onSinger.Hide();
		onTitle.Hide();
		
		
		offBody.Show();
		offTitle.Show();
		offSinger.Show();
		
		// The New and Clear marks stay visible in the compact look, while the rank and all-combo
		// icons are hidden.
		if (m_bNew == true) {
			iconNew.Show();
		} else {
			iconNew.Hide();
		}
		if (m_bClear == true) {
			iconClear.Show();
		} else {
			iconClear.Hide();
		}
		iconRank_SSS.Hide();
		iconRank_SS.Hide();
		iconRank_S.Hide();
		iconRank_A.Hide();
		iconRank_B.Hide();
		iconRank_C.Hide();
		iconRank_F.Hide();
		iconAllCombo.Hide();
		
		// The On1 download icon doubles as the download mark in the compact look.
		if(m_bDown == false)
		{
			iconDown_On1.Show();
		}
		
		iconDown_On2.Hide();
		
		// The same price thresholds as the "on" looks, applied to the Off icon set.
		if(m_price == 0)
		{
			iconFree_Off.Show();
			iconPoint15_Off.Hide();
			iconPoint30_Off.Hide();
		}
		else if(m_price <= 15)
		{
			iconFree_Off.Hide();
			iconPoint15_Off.Show();
			iconPoint30_Off.Hide();
		}
		else
		{
			iconFree_Off.Hide();
			iconPoint15_Off.Hide();
			iconPoint30_Off.Show();
		}
		
		
		iconFree_On1.Hide();
		iconFree_On2.Hide();
		
		iconPoint15_On1.Hide();
		iconPoint15_On2.Hide();
		
		iconPoint30_On1.Hide();
		iconPoint30_On2.Hide();
		
		expMesh.Hide();
	}
	/// <summary>
	/// Hides every piece and sets HIDE, which is the one state where IsShow returns false.
	/// </summary>
	public void Hide()
	{
		m_stUnit = MUSIC_UNIT_STATE.HIDE;
		
		// 이미지 숨기기
		onBody.Hide();
		onBody_2Step.Hide();
		onHighCombo.Hide();
		onHighScore.Hide();
		onSinger.Hide();
		onTitle.Hide();
		
		offBody.Hide();
		offTitle.Hide();
		offSinger.Hide();
		
		// 별.
		m_tStarAni = 0;
		for(int _i=0; _i<m_level; _i++ )
		{
			starMesh[_i].Hide();
		}
		
		iconDown_On1.Hide();
		iconDown_On2.Hide();
		iconFree_Off.Hide();
		iconFree_On1.Hide();
		iconFree_On2.Hide();
		
		iconPoint15_Off.Hide();
		iconPoint15_On1.Hide();
		iconPoint15_On2.Hide();
		iconPoint30_Off.Hide();
		iconPoint30_On1.Hide();
		iconPoint30_On2.Hide();
		
		iconNew.Hide();
		iconClear.Hide();
		iconRank_SSS.Hide();
		iconRank_SS.Hide();
		iconRank_S.Hide();
		iconRank_A.Hide();
		iconRank_B.Hide();
		iconRank_C.Hide();
		iconRank_F.Hide();
		iconAllCombo.Hide();
		
		expMesh.Hide();
	}
	
	/// <summary>
	/// OFF counts as shown, because the compact look is still on screen.
	/// </summary>
	public bool IsShow()
	{
		if(m_stUnit == MUSIC_UNIT_STATE.HIDE )
		{
			return false;
		}
		return true;
	}
	
	public bool IsOn()
	{
		if(m_stUnit == MUSIC_UNIT_STATE.ON_SELECTED || m_stUnit == MUSIC_UNIT_STATE.ON_NOT_SELECT)
		{
			return true;	
		}
		
		return false;
	}
	public bool IsSelected()
	{
		if(m_stUnit == MUSIC_UNIT_STATE.ON_SELECTED )
		{
			return true;	
		}
		
		return false;
	}
	
	public bool IsOff()
	{
		if(m_stUnit == MUSIC_UNIT_STATE.OFF ) {
			return true;	
		}

		return false;
	}
	
	/// <summary>
	/// Moving by the gap between the target and the current world position puts the object exactly
	/// at pos; the transform is looked up once and then cached.
	/// </summary>
	public void SetPos( Vector3 pos )
	{
		if(m_transform == null)
			m_transform = transform;
		
		m_transform.Translate( pos - m_transform.position, Space.World );
	}
}
