/*
 * Runs a fixed two-item slide list with no data behind it. LoadListData fixes the count at 2,
 * starts at item 0 and hides every unit. GetNextObject returns null for every index, and
 * ShowUnitComponent only shows the unit's group, so each item shows whatever its group already
 * holds. Sliding moves units and blends their alpha between tags, unitActive picks the visible
 * units on the first LIVE frame, and a main-group UNLOCK returns to LIVE.
 */
using UnityEngine;

public class rsqTUX_AddOn_RecordList : rsqTUX_SlideListAddOn
{
	/// <summary>
	/// Indexed by slide tag; only the alpha is used, blended in SetUnitSetting.
	/// </summary>
	public Color[]	unitColor;
	/// <summary>
	/// Indexed by slide tag; read on the first LIVE frame to show or hide the unit mapped to each
	/// tag.
	/// </summary>
	public bool[]	unitActive;

	/// <summary>
	/// Written in LoadListData and again from GetCurrentIndex on the first LIVE frame.
	/// </summary>
	private int m_iStartCursor;

	protected override void AddExStates()
	{
		mainGroup.AddMainGroupCallBack(new TUX_CALLBACK(MainGroupEvent));
	}

	protected override void InitSlideUnit_InitializeSlidable()
	{
	}

	protected override rsqTUX_SlideListAddOn_Unit AddListUnit( rsqTUX_GroupBase tuxGroup, float tLoad )
	{
		try
		{
			rsqTUX_SlideListAddOn_Unit	unit	= base.AddListUnit( tuxGroup, tLoad );

			// ----------------
			tuxGroup.LinkChildTUX();

			return( unit );
		}
		catch( System.Exception )
		{
		}
		
		return( null );
	}

	/// <summary>
	/// The item count is fixed at 2, so the clamps keep the start cursor within 0 to 1. Any
	/// exception in the body is swallowed.
	/// </summary>
	protected override void LoadListData()
	{
		try
		{
			int nRealItem	= 2;
			
			if( nRealItem <= 0 )	nRealItem = 1;

			int	nItem	= nRealItem;

			if( nItem < 1 )	nItem = 1;

			if( nRealItem < 1 )	nRealItem = 1;

			SetNumItems(nItem);
			SetNumItems_Real(nRealItem);

			// --------------------------------------------------
			// 스타트 커서 위치 정하기
			m_iStartCursor = 0;

			if( m_iStartCursor >= nRealItem )
			{
				m_iStartCursor = nRealItem-1;
			}
			else if( m_iStartCursor < 0 )
			{
				m_iStartCursor = 0;
			}

			SetCursor(m_iStartCursor);

			// ----------------
			for( int i = 0; i < m_lUnit.Length; i++ )
			{
				m_lUnit[i].CancelLoaded();

				m_lUnit[i].m_tuxGroup.UnlockRender();
				m_lUnit[i].m_tuxGroup.Hide(true);
			}
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// Shows the group whether or not it has saved data, since GetNextObject supplies none.
	/// </summary>
	protected override void ShowUnitComponent( int iUnit )
	{
		try
		{

			rsqTUX_GroupBase	tuxGroup	= m_lUnit[iUnit].m_tuxGroup;

			tuxGroup.Show(true);
		}
		catch( System.Exception )
		{
		}
	}

	public override void ReloadList()
	{
		base.ReloadList();
	}

	/// <summary>
	/// Same tag blending as the other lists, with the blended alpha passed to SetAlpha together
	/// with true.
	/// </summary>
	protected override void SetUnitSetting(int iUnit, int iTag_A, int iTag_B, float tITP)
	{
		if( iUnit > -1 && iUnit < m_nUnit )
		{
			// ---------- Pos
			m_lUnit[iUnit].m_tuxGroup.SetPos( rsqFunc.Interpolation( slideTagPos[iTag_A].m_transform.position, slideTagPos[iTag_B].m_transform.position, tITP ) );

			// ---------- Color
			m_lUnit[iUnit].m_tuxGroup.SetAlpha( rsqFunc.Interpolation( unitColor[iTag_A].a, unitColor[iTag_B].a, tITP ), true );
		}
	}

	protected override void SetCurrentSetting(int iA, int iB, float tItp)
	{
	}

	/// <summary>
	/// Returns null for every index, so no unit ever gets list data.
	/// </summary>
	protected override object GetNextObject(int iData)
	{
		return( null );
	}


	// -------------------- SlideState
	protected override bool IsSlidable()
	{
		return( true );
	}

	protected override void SlideEvent_ST_READY_FirstFrame()
	{
	}

	protected override void SlideEvent_ST_LIVE_IN()
	{
	}

	/// <summary>
	/// Records the current index before the visibility pass.
	/// </summary>
	protected override void SlideEvent_ST_LIVE_FirstFrame()
	{
		m_iStartCursor	=	GetCurrentIndex();

		for( int i = 0; i < m_nUnit; i++ )
		{
			bool	bActiveUnit	=	false;

			for( int j = 0; j < m_nTag; j++ )
			{
				// The first tag mapped to this unit decides the outcome; a unit with no mapped tag
				// is locked and hidden.
				if( m_lTtoU[j] == i )
				{
					// 이 Unit인 Tag가 Active가 되느냐!

					if( unitActive[j] == true )
					{
						bActiveUnit	=	true;
					}

					break;
				}
			}

			if( bActiveUnit == true )
			{
				m_lUnit[i].Unlock();
				m_lUnit[i].Show();
			}
			else
			{
				m_lUnit[i].Lock();
				m_lUnit[i].Hide();
			}
		}
	}

	/// <summary>
	/// Each unit that has a mapped tag is unlocked, shown and then locked again, once per matching
	/// tag.
	/// </summary>
	protected override void SlideEvent_ST_LIVE_StartSlide()
	{
		// 모두 Alpha 1이 될 가능성...!
		for( int i = 0; i < m_nUnit; i++ )
		{
			// 이 Unit에 해당하는 Tag가 있으면 Unlock 해 줌!
			for( int j = 0; j < m_nTag; j++ )
			{
				if( m_lTtoU[j] == i )
				{
					m_lUnit[i].Unlock();
					m_lUnit[i].Show();

					// Alpha가 중간에 1이 되기 직전이 되는 경우가 있는데
					// 이를 방지하기 위한 조치
					m_lUnit[i].Lock();
				}
			}
		}
	}

	protected override void SlideEvent_ST_LIVE_NotSlide()
	{
	}

	protected override void SlideEvent_ST_AfterTouch_FirstFrame()
	{
	}

	protected override void SlideEvent_ST_AfterTouch()
	{
	}

	// ---------- Main GUI Group Event
	public void MainGroupEvent(params System.Object[] param)
	{
		// Only UNLOCK acts, by moving to LIVE.
		TUX_MAIN_GROUP_EVENT	eEvent	=	(TUX_MAIN_GROUP_EVENT)param[0];

		switch( eEvent )
		{
			case TUX_MAIN_GROUP_EVENT.LOCK:
				break;

			case TUX_MAIN_GROUP_EVENT.UNLOCK:
				ChangeObjState((int)STATE.LIVE);
				break;
		}
	}



	public void ResumeProcData()
	{
		ReloadList();
	}
}
