/*
 * Drives a tree of UI groups in which each group links its direct child groups and objects, then
 * pushes lock, sleep, visibility, color, alpha, shader and render-queue calls down that tree. A
 * state machine registered in Initialize moves a group from ready through live and out to wait.
 * While live, the group runs ProcessUI only when its activeStatus matches the application's
 * current TUX status and no lock is set. StartSoftAni stores a start and target pose and color,
 * and CalculateSoftAni, run each frame from the two live states, moves toward a target tag until
 * the duration has passed. LinkChildTUX must run before the propagating calls, because they walk
 * the lists it fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class rsqTUX_GroupBase : rsqUnity {
	// Trans
	public bool isSnapHorizontal;
	public bool isSnapVertical;
	/// <summary>
	/// When true, st_live runs ProcessUI whatever the application's current TUX status is.
	/// </summary>
	public bool isIgnoreTUX_Status;

	// Dummy
	public bool isDummy;

	private Vector3 m_pos_Live;
	private Quaternion m_rotation_Live;
	private Vector3 m_scale_Live;

	private Vector3 m_pos_Ani;
	private Quaternion m_rotation_Ani;
	private Vector3 m_scale_Ani;
	private Color m_color_Ani;

	private float m_tAni;

	private Color m_color_ExAni_Org;	// extra animation

	/// <summary>
	/// These flags record which parts the running soft animation drives: the tag flag covers
	/// position, rotation and scale, and the color flag covers color. Each StartSoftAni overload
	/// sets both flags.
	/// </summary>
	private bool m_bSoftAni;
	private bool m_bSoftAni_Tag;
	private bool m_bSoftAni_Color;
	private float m_tSoftAni;
	private float m_tSoftAni_Length;
	private float m_tSoftAni_Acc;
	private bool m_bHideAfterSoftAni;
	// Tag 
	private Vector3 m_pos_SoftAni_Prev;
	private Quaternion m_rotation_SoftAni_Prev;
	private Vector3 m_scale_SoftAni_Prev;
	private rsqTUX_Tag m_tag_Next;
	private Vector3 m_pos_SoftAni_Mid_Elastic;
	// Color
	private Color m_color_SoftAni_Prev;
	private Color m_color_SoftAni_Next;

	/// <summary>
	/// Cleared by every StartSoftAni overload, so SetElasticSoftAni has to be called after the
	/// start call.
	/// </summary>
	private bool m_bSoftAni_Elastic;

	/// <summary>
	/// Either this flag or m_bLock is enough to block ProcessUI in st_live. SetMainLock propagates
	/// this flag to child groups, and LockUI propagates m_bLock.
	/// </summary>
	public bool m_bMainLock;
	protected bool m_bHideAlready;
	public bool m_bLock;

	/// <summary>
	/// While set, Hide and Show return at once without touching children. Hide(true) and LockRender
	/// set it, and only UnlockRender clears it.
	/// </summary>
	protected bool m_bRenderLock;

	protected TUX_CALLBACK m_event;
	/// <summary>
	/// An opaque value stored for callers. Nothing in this class reads it.
	/// </summary>
	protected object m_savedData;

	// General
	public string TUX_Name = string.Empty;
	/// <summary>
	/// A fraction of the screen, multiplied by SCREEN_WIDTH and SCREEN_HEIGHT in SnapToScreen. For
	/// example, (0.5, 0.5) targets the screen center.
	/// </summary>
	public Vector2 screenSpacePos = Vector2.zero;
	/// <summary>
	/// This group handles input only while the application's TUX status equals this value, unless
	/// isIgnoreTUX_Status is set.
	/// </summary>
	public TUX_STATUS activeStatus = TUX_STATUS.LIVE;

	/// <summary>
	/// Main groups wait in ST_READY until m_bStartUI is set. Other groups go straight to a live
	/// state.
	/// </summary>
	public bool isMainGroup;
	public bool isProcessingUI;

	/// <summary>
	/// Holds only direct children, filled by LinkChildTUX. Deeper levels are reached by recursion
	/// through each child group.
	/// </summary>
	protected List<rsqTUX_GroupBase> m_lGroup = new List<rsqTUX_GroupBase>();
	protected List<rsqTUX_ObjectBase> m_lObject = new List<rsqTUX_ObjectBase>();

	/// <summary>
	/// Maps a child's TUX_Name to that child. Children with empty names are left out, and when two
	/// names collide the first child found is kept.
	/// </summary>
	protected Dictionary<string, rsqTUX_GroupBase> m_lGroup_Tagged = new Dictionary<string, rsqTUX_GroupBase>();
	protected Dictionary<string, rsqTUX_ObjectBase> m_lObject_Tagged = new Dictionary<string, rsqTUX_ObjectBase>();

	protected bool m_bStartUI;
	protected bool m_bVisible = true;

	/// <summary>
	/// Holds the application's TUX status as of the previous st_live frame, so st_live can detect
	/// the frame on which the status moved away from activeStatus.
	/// </summary>
	protected TUX_STATUS m_prevStatus = TUX_STATUS.LIVE;
	/// <summary>
	/// Lets Initialize run repeatedly, for example through SetInitialize_Force, without relinking
	/// children or pushing the status down again.
	/// </summary>
	protected bool m_bAlreadyInitGroupBase;

	// << state machine >>
	protected override void Initialize() {
		// The STATE values are the keys under which these handlers are registered. ChangeObjState
		// switches between them by the same integer.
		AddState( (int) STATE.ST_READY, st_ready );
		AddState( (int) STATE.ST_LIVE_IN__DATA_LOAD, st_live_in__data_load );
		AddState( (int) STATE.ST_LIVE_IN__ANI, st_live_in__ani );
		AddState( (int) STATE.ST_LIVE, st_live );
		AddState( (int) STATE.ST_LIVE_NOT_MAIN_GROUP, st_live_not_main_group );
		AddState( (int) STATE.ST_LIVE_OUT__ANI, st_live_out__ani );
		AddState( (int) STATE.ST_LIVE_OUT, st_live_out );
		AddState( (int) STATE.ST_WAIT, st_wait );

		if( !m_bAlreadyInitGroupBase ) {
			InitGroupBase();
		}

		// Every (re)initialization restarts the group at ST_READY.
		SetStartState( (int) STATE.ST_READY );
	}

	void Awake() {
	}

	// state < ready >

	// state 0 -> 1
	protected virtual void st_ready() {
		// On the first ready frame, the group snaps, records its live pose and hides. When
		// m_bHideAlready is set, Hide was already called and is not repeated. InitUI runs last.
		if( m_bFirstFrame ) {
			// opacity -> 0
			SnapToScreen();

			if( !m_bHideAlready ) {
				Hide();
			}

			InitUI();
		}

		// For groups that are not main, isProcessingUI picks between full live handling (ST_LIVE)
		// and soft animation only (ST_LIVE_NOT_MAIN_GROUP).
		if( !isMainGroup ) {
			if( isProcessingUI ) {
				ChangeObjState( (int) STATE.ST_LIVE );
			}
			else {
				ChangeObjState( (int) STATE.ST_LIVE_NOT_MAIN_GROUP );
			}
		}
		else if( m_bStartUI ) {
			SnapToScreen();
			ChangeObjState( (int) STATE.ST_LIVE_IN__DATA_LOAD );
		}
		else {
		}
	}

	// state 1 : call in data load
	protected virtual void st_live_in__data_load() {
	}

	// state 2
	protected virtual void st_live_in__ani() {
	}

	// state 3
	protected virtual void st_live() {
		if( m_bFirstFrame ) {
			InitProcessUI();
		}

		// Input runs only when the application status matches this group's activeStatus, or when
		// isIgnoreTUX_Status is set.
		if( activeStatus == rsqApplication.I.TUX.GetTUXStatus() || isIgnoreTUX_Status ) {
			if( !m_bLock && !m_bMainLock ) {
				ProcessUI();
			}
		}
		else {
			// Fires InitProcessUI once, on the first frame after the status leaves activeStatus.
			// Example with activeStatus A: on frame 1 the status is A, so ProcessUI runs and prev
			// becomes A. On frame 2 the status is B, prev is A, so InitProcessUI runs and prev
			// becomes B. On frame 3 the status is B and prev is B, so nothing runs.
			if( activeStatus == m_prevStatus ) {
				InitProcessUI();
				 // call in away status
			}
		}

		// The soft animation advances even while the group is locked or its status does not match.
		if( m_bSoftAni ) {
			CalculateSoftAni();
		}

		// Must be updated after the checks above so that next frame's comparison sees this frame's
		// status.
		m_prevStatus = rsqApplication.I.TUX.GetTUXStatus();
	}

	// state 4
	protected virtual void st_live_not_main_group() {
		// Groups that are not main only advance soft animations and never run ProcessUI.
		if( m_bSoftAni ) {
			CalculateSoftAni();
		}
	}

	// state 5
	protected virtual void st_live_out__ani() {
	}

	// state 6
	private void st_live_out() {
		// Leaving clears m_bStartUI and locks input for this subtree before waiting. A new start
		// request is needed to come back in.
		if( m_bFirstFrame ) {
			m_bStartUI = false;
			LockUI();

			ChangeObjState( (int) STATE.ST_WAIT );
			return;
		}
	}

	// state 7
	protected virtual void st_wait() {
		if( m_bFirstFrame ) {
		}

		// Re-entry follows the same path as the first start: snap, then data load.
		if( m_bStartUI ) {
			SnapToScreen();
			ChangeObjState( (int) STATE.ST_LIVE_IN__DATA_LOAD );
		}
	}

	// << set get >>
	// [public]
	public void SetInitialize_Force() {
		// try, catch
		try {
			// Re-registers states and resets to ST_READY for this group, then for the child groups
			// and objects recursively. An exception at any step ends the remaining work and is not
			// rethrown.
			Initialize();

			// child
			if( m_lGroup != null ) {
				for( int i = 0; i < m_lGroup.Count; ++i ) {
					m_lGroup[ i ].SetInitialize_Force();
				}
			}

			// Object state init
			if( m_lObject != null ) {
				for( int i = 0; i < m_lObject.Count; ++i ) {
					m_lObject[ i ].Initialize_Force();
				}
			}
		}
		catch {
		}
	}

	// << Touch >>
	public virtual void LockUI() {
		// Sets m_bLock on this group and every child group, so ProcessUI stops across the subtree.
		// Objects are not touched.
		m_bLock = true;

		// all lock
		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {
				m_lGroup[ i ]. LockUI();
			}
		}
	}

	public virtual void UnlockUI() {
		m_bLock = false;

		// all unlock
		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {
				m_lGroup[ i ]. UnlockUI();
			}
		}
	}

	public bool IsLock() {
		return m_bLock;
	}

	/// <summary>
	/// Sets the main lock on the whole subtree of groups, independent of m_bLock.
	/// </summary>
	public void SetMainLock( bool bLock ) {
		m_bMainLock = bLock;

		// all child
		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {				
				m_lGroup[ i ].SetMainLock( bLock );
			}
		}
	}

	public bool IsMainLock() {
		return m_bMainLock;
	}

	// sleep -> only UI
	public virtual void SleepGroup() {
		// base rsqUnity
		enabled = false;

		// child
		if( m_lGroup != null ) {
			// After this group's enabled flag is cleared, every child group and object is put to
			// sleep the same way. WakeGroup below reverses this.
			for( int i = 0; i < m_lGroup.Count; ++i ) {
				m_lGroup[ i ].SleepGroup();
			}
		}

		// Object
		if( m_lObject != null ) {
			for( int i = 0; i < m_lObject.Count; ++i ) {
				m_lObject[ i ].SleepObject();
			}
		}
	}

	// ignore check group state, only child group, object..
	public virtual void WakeGroup() {
		// base rsqUnity
		enabled = true;

		// child
		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {
				m_lGroup[ i ].WakeGroup();
			}
		}

		// Object
		if( m_lObject != null ) {
			for( int i = 0; i < m_lObject.Count; ++i ) {
				m_lObject[ i ].WakeObject();
			}
		}
	}

	/// <summary>
	/// Links children first, so that the status push and later propagating calls see the filled
	/// lists.
	/// </summary>
	protected virtual void InitGroupBase() {
		LinkChildTUX();

		// TUX status
		if( activeStatus != TUX_STATUS.LIVE ) {
			// A status other than LIVE overwrites the activeStatus of every descendant group with
			// this group's value.
			ChangeActiveTUXStatus( activeStatus );
		}

		// Starting prev equal to activeStatus means InitProcessUI fires if the first live frame
		// already sees a different status.
		m_prevStatus = activeStatus;

		m_bAlreadyInitGroupBase = true;
	}

	protected virtual void InitUI() {
		// user code
	}

	protected virtual void InitProcessUI() {
		// user code
	}

	protected virtual void ProcessUI() {
		// user code
	}

	// << call back >>
	protected virtual void BeforeSoftAni() {
		// These callbacks run from a soft animation's start and end and notify child groups, but
		// child groups do not animate their own pose.
		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {				
				m_lGroup[ i ].BeforeSoftAni();
			}
		}
	}
	
	protected virtual void AfterSoftAni() {
		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {
				m_lGroup[ i ].AfterSoftAni();
			}
		}
	}

	// [public]

	public void SetEventCall(  TUX_CALLBACK callBackEvent ) {
		m_event = callBackEvent;
	}

	public void SetSavedData( object savedData ) {
		m_savedData = savedData;
	}

	public object GetSavedData() {
		return m_savedData;
	}

	public virtual void ReportGlobalColorEvent() {
		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {
				m_lGroup[ i ].ReportGlobalColorEvent();
			}
		}
	}
	/// <summary>
	/// Rebuilds all four lookups from scratch. Run it again after the child hierarchy changes.
	/// </summary>
	public void LinkChildTUX() {
		m_lGroup.Clear();
		m_lObject.Clear();
		m_lGroup_Tagged.Clear();
		m_lObject_Tagged.Clear();

		// Only direct transform children are checked. A child that carries both components is
		// added to both the group and object lists.
		for( int i = 0; i < transform.childCount; ++i ) {
			// child group
			rsqTUX_GroupBase groupBase = transform.GetChild( i ).GetComponent<rsqTUX_GroupBase>();

			// The child group links its own children before it is added, so the whole tree is
			// linked depth first.
			if( groupBase != null ) {
				// chain child group link
				groupBase.LinkChildTUX();

				// live link
				m_lGroup.Add( groupBase );

				// Hash link
				if( groupBase.TUX_Name.Length > 0 ) {
					// When names are duplicated, the first child in transform order keeps the
					// name.
					if( !m_lGroup_Tagged.ContainsKey( groupBase.TUX_Name ) ) {
						m_lGroup_Tagged.Add( groupBase.TUX_Name, groupBase );
					}
				}
			}

			// object child
			rsqTUX_ObjectBase tuxObjectBase = transform.GetChild( i ).GetComponent<rsqTUX_ObjectBase>();

			// The object lookup repeats the group case, without recursion, because objects are
			// leaves here.
			if( tuxObjectBase != null ) {
				// low link
				m_lObject.Add( tuxObjectBase );

				// Hash
				if( tuxObjectBase.TUX_Name.Length > 0 ) {
					// add
					if( !m_lObject_Tagged.ContainsKey( tuxObjectBase.TUX_Name ) ) {
						m_lObject_Tagged.Add( tuxObjectBase.TUX_Name, tuxObjectBase );
					}
				}
			}
		}
	}

	// [ call ] from instance
	public void AllocRenderer_Force() {
		// sync object
		for( int i = 0; i < m_lGroup.Count; ++i ) {
			// Walks the same tree as the other propagating calls, recursing into child groups and
			// then calling each object.
			m_lGroup[ i ].AllocRenderer_Force();
		}

		// object
		for( int i = 0; i < m_lObject.Count; ++i ) {
			m_lObject[ i ].AllocRenderer_Force();
		}
	}

	public rsqTUX_GroupBase GetChildTUXGroup( string TUXName ) {
		if( m_lGroup_Tagged == null ) {
			return null;
		}

		// An unknown name returns null rather than throwing. Only direct children are found, not
		// deeper descendants.
		if( m_lGroup_Tagged.ContainsKey( TUXName ) ) {
			return m_lGroup_Tagged[ TUXName ];
		}
		else {
			return null;
		}
	}

	public rsqTUX_ObjectBase GetChildTUXObject( string TUXName ) {
		if( m_lObject_Tagged == null ) {
			return null;
		}

		if( m_lObject_Tagged.ContainsKey( TUXName ) ) {
			return m_lObject_Tagged[ TUXName ];
		}
		else {
			return null;
		}
	}

	// object query...
	public List<rsqTUX_ObjectBase> GetTUX_AllObjects() {
		// GetComponentsInChildren also returns components on this GameObject and, by default,
		// skips inactive objects.
		rsqTUX_ObjectBase[] objectBases = gameObject.GetComponentsInChildren<rsqTUX_ObjectBase>();
		List<rsqTUX_ObjectBase> lObjects = new List<rsqTUX_ObjectBase>();

		// sub tree
		for( int i = 0; i < m_lGroup.Count; ++i ) {
			// Results from child groups come first, then any remaining components in hierarchy
			// order. The Contains checks keep each component once.
			List<rsqTUX_ObjectBase> objectBases_Sub = m_lGroup[ i ].GetTUX_AllObjects();

			for( int j = 0; j < objectBases_Sub.Count; ++j ) {
				if( !lObjects.Contains( objectBases_Sub[ j ] ) ) {
					lObjects.Add( objectBases_Sub[ j ] );
				}
			}
		}

		for( int i = 0; i < objectBases.Length; ++i ) {
			if( !lObjects.Contains( objectBases[ i ] ) ) {
				lObjects.Add( objectBases[ i ] );
			}
		}

		return lObjects;
	}

	// group query...
	public List<rsqTUX_GroupBase> GetTUX_AllGroups() {
		// The result includes this group itself, because GetComponentsInChildren searches its own
		// GameObject too.
		rsqTUX_GroupBase[] groupBases = gameObject.GetComponentsInChildren<rsqTUX_GroupBase>();
		List<rsqTUX_GroupBase> lGroups = new List<rsqTUX_GroupBase>();

		// sub tree
		for( int i = 0; i < m_lGroup.Count; ++i ) {
			List<rsqTUX_GroupBase> groupBases_Sub = m_lGroup[ i ].GetTUX_AllGroups();

			for( int j = 0; j < groupBases_Sub.Count; ++j ) {
				if( !lGroups.Contains( groupBases_Sub[ j ] ) ) {
					lGroups.Add( groupBases_Sub[ j ] );
				}
			}
		}

		for( int i = 0; i < groupBases.Length; ++i ) {
			if( !lGroups.Contains( groupBases[ i ] ) ) {
				lGroups.Add( groupBases[ i ] );
			}
		}

		return lGroups;
	}

	// slide list...
	public List<rsqTUX_SlideListAddOn> GetTUX_AllLists() {
		rsqTUX_SlideListAddOn[] slideLists = gameObject.GetComponentsInChildren<rsqTUX_SlideListAddOn>();
		List<rsqTUX_SlideListAddOn> lSlideLists = new List<rsqTUX_SlideListAddOn>();

		// sub tree
		for( int i = 0; i < m_lGroup.Count; ++i ) {
			List<rsqTUX_SlideListAddOn> slideLists_Sub = m_lGroup[ i ].GetTUX_AllLists();

			for( int j = 0; j < slideLists_Sub.Count; ++j ) {
				if( !lSlideLists.Contains( slideLists_Sub[ j ] ) ) {
					lSlideLists.Add( slideLists_Sub[ j ] );
				}
			}
		}

		for( int i = 0; i < slideLists.Length; ++i ) {
			if( !lSlideLists.Contains( slideLists[ i ] ) ) {
				lSlideLists.Add( slideLists[ i ] );
			}
		}

		return lSlideLists;
	}

	public List<rsqTUX_Tag> GetTUX_AllTags() {
		rsqTUX_Tag[] tags = gameObject.GetComponentsInChildren<rsqTUX_Tag>();
		List<rsqTUX_Tag> lTags = new List<rsqTUX_Tag>();

		// sub tree
		for( int i = 0; i < m_lGroup.Count; ++i ) {
			List<rsqTUX_Tag> tags_Sub = m_lGroup[ i ].GetTUX_AllTags();

			for( int j = 0; j < tags_Sub.Count; ++j ) {
				if( !lTags.Contains( tags_Sub[ j ] ) ) {
					lTags.Add( tags_Sub[ j ] );
				}
			}
		}

		for( int i = 0; i < tags.Length; ++i ) {
			if( !lTags.Contains( tags[ i ] ) ) {
				lTags.Add( tags[ i ] );
			}
		}

		return lTags;
	}

	// << common function >>
	public void StartSoftAni( rsqTUX_Tag prevTUXTag, rsqTUX_Tag nextTUXTag, Color prevColor, Color nextColor, float tAni, float tAcc ) {
		// setted X value
		m_bSoftAni = true;
		// This overload jumps to prevTUXTag's pose and prevColor at once, then animates pose and
		// color toward nextTUXTag and nextColor.
		m_bSoftAni_Tag = true;
		m_bSoftAni_Color = true;

		// start..
		m_tSoftAni = 0f;
		// Every overload restarts the clock and clears hide-after, so SetHideAfterSoftAni must be
		// called after StartSoftAni.
		m_tSoftAni_Length = tAni;
		m_tSoftAni_Acc = tAcc;
		m_bHideAfterSoftAni = false;

		// Tag
		m_pos_SoftAni_Prev = prevTUXTag.m_transform.position;
		m_rotation_SoftAni_Prev = prevTUXTag.m_transform.rotation;
		m_scale_SoftAni_Prev = prevTUXTag.m_transform.localScale;

		// Color
		m_color_SoftAni_Prev = prevColor;

		// tag next
		m_tag_Next = nextTUXTag;

		// Color next
		m_color_SoftAni_Next = nextColor;

		// initial Ani
		m_pos_Ani = prevTUXTag.m_transform.position;
		// Setting the pose and color here, rather than on the first update, stops the group
		// showing its old pose for a frame.
		m_rotation_Ani = prevTUXTag.m_transform.rotation;
		m_scale_Ani = prevTUXTag.m_transform.localScale;
		m_color_Ani = m_color_SoftAni_Prev;

		SetPos( m_pos_Ani );
		SetAngle( m_rotation_Ani );
		SetScale( m_scale_Ani );

		SetColor( m_color_Ani, true );	// whole...

		// SetColor above also overwrites m_color_Ani, which the other overloads use as the
		// starting color.
		m_bSoftAni_Elastic = false;

		// call back
		BeforeSoftAni();
	}

	/// <summary>
	/// This overload starts from the current transform and the last applied color (m_color_Ani) and
	/// applies nothing right away.
	/// </summary>
	public void StartSoftAni( rsqTUX_Tag nextTUXTag, Color nextColor, float tAni, float tAcc ) {
		// setted X value
		m_bSoftAni = true;
		m_bSoftAni_Tag = true;
		m_bSoftAni_Color = true;

		// start..
		m_tSoftAni = 0f;
		m_tSoftAni_Length = tAni;
		m_tSoftAni_Acc = tAcc;
		m_bHideAfterSoftAni = false;

		// Tag
		m_pos_SoftAni_Prev = m_transform.position;
		// Rotation uses the world rotation but scale uses localScale, and CalculateSoftAni applies
		// them the same way.
		m_rotation_SoftAni_Prev = m_transform.rotation;
		m_scale_SoftAni_Prev = m_transform.localScale;

		// Color
		m_color_SoftAni_Prev = m_color_Ani;

		// tag next
		m_tag_Next = nextTUXTag;

		// Color next
		m_color_SoftAni_Next = nextColor;

		m_bSoftAni_Elastic = false;

		BeforeSoftAni();
	}

	// Prev Object Contiue...
	public void StartSoftAni( rsqTUX_Tag nextTUXTag, float tAni, float tAcc ) {
		// setted X value
		m_bSoftAni = true;
		// Only the pose is animated. The color flag stays false, so the current color is left
		// alone.
		m_bSoftAni_Tag = true;
		m_bSoftAni_Color = false;

		// start..
		m_tSoftAni = 0f;
		m_tSoftAni_Length = tAni;
		m_tSoftAni_Acc = tAcc;
		m_bHideAfterSoftAni = false;

		// Tag
		m_pos_SoftAni_Prev = m_transform.position;
		m_rotation_SoftAni_Prev = m_transform.rotation;
		m_scale_SoftAni_Prev = m_transform.localScale;

		// tag next
		m_tag_Next = nextTUXTag;

		m_bSoftAni_Elastic = false;

		BeforeSoftAni();
	}

	/// <summary>
	/// Only color is animated. The tag flag stays false, so m_tag_Next is not read during the
	/// animation.
	/// </summary>
	public void StartSoftAni( Color nextColor, float tAni, float tAcc ) {
		// setted X value
		m_bSoftAni = true;
		m_bSoftAni_Tag = false;
		m_bSoftAni_Color = true;

		// start..
		m_tSoftAni = 0f;
		m_tSoftAni_Length = tAni;
		m_tSoftAni_Acc = tAcc;
		m_bHideAfterSoftAni = false;

		// Color
		m_color_SoftAni_Prev = m_color_Ani;

		// Color next
		m_color_SoftAni_Next = nextColor;
		m_bSoftAni_Elastic = false;

		BeforeSoftAni();
	}

	// tAcc 없이 부르면 끝으로 갈수록 느려진다 (tAcc -1)
	public void StartSoftAni( rsqTUX_Tag nextTUXTag, Color nextColor, float tAni ) {
		// A tAcc of -1 is passed when none is given. The Korean comment above says this makes
		// motion slow toward the end.
		StartSoftAni( nextTUXTag, nextColor, tAni, -1.0f );
	}

	public void StartSoftAni( rsqTUX_Tag nextTUXTag, float tAni ) {
		StartSoftAni( nextTUXTag, tAni, -1.0f );
	}

	/// <summary>
	/// Needs m_tag_Next and the start position from a tag-driving StartSoftAni call that has
	/// already run this animation.
	/// </summary>
	public void SetElasticSoftAni() {
		m_bSoftAni_Elastic = true;

		// The midpoint overshoots the target by 7% of the travel. Example: start (0,0,0), target
		// (10,0,0) gives a midpoint of (10.7,0,0).
		m_pos_SoftAni_Mid_Elastic = m_tag_Next.m_transform.position + ( m_tag_Next.m_transform.position - m_pos_SoftAni_Prev ) * 0.07f;
	}

	protected void CalculateSoftAni() {
		// Time is accumulated from frame deltas, so the animation only advances on frames where a
		// live state calls this.
		m_tSoftAni += Time.deltaTime;

		// A zero or negative tAni skips straight to the end branch on the first update.
		if( m_tSoftAni < m_tSoftAni_Length ) {
			if( m_bSoftAni_Tag ) {
				if( !m_bSoftAni_Elastic ) {
					// The target tag's transform is read every frame, so a tag that moves during
					// the animation is followed.
					m_pos_Ani = rsqFunc.Interpolation_Acc( m_pos_SoftAni_Prev, m_tag_Next.m_transform.position, m_tSoftAni, m_tSoftAni_Length, m_tSoftAni_Acc );
				}
				else {
					float tSoftAni_Local = 0f;
					float tSoftAni_Max_Local = 1f;
					float tSoftAni_Acc_Local = 0f;
					Vector3 p0_Local = Vector3.zero;
					Vector3 p1_Local = Vector3.zero;

					// Elastic path over a 1 s animation: from 0 to 0.7 s the group moves to the
					// target, from 0.7 to 0.85 s it moves out to the overshoot point, and from
					// 0.85 to 1 s it moves back. At 0.8 s the local time is 0.1 of 0.15.
					if( m_tSoftAni < m_tSoftAni_Length * 0.7f ) {
						tSoftAni_Local = m_tSoftAni;
						tSoftAni_Max_Local = m_tSoftAni_Length * 0.7f;
						tSoftAni_Acc_Local = 1f;
						p0_Local = m_pos_SoftAni_Prev;
						p1_Local = m_tag_Next.m_transform.position;
					}
					else if( m_tSoftAni < m_tSoftAni_Length * 0.85f ) {
						// Local time restarts at zero for each segment, so each interpolation
						// covers its own slice of the duration.
						tSoftAni_Local = ( m_tSoftAni - m_tSoftAni_Length * 0.7f );
						tSoftAni_Max_Local = m_tSoftAni_Length * 0.15f;
						tSoftAni_Acc_Local = -1f;
						p0_Local = m_tag_Next.m_transform.position;
						p1_Local = m_pos_SoftAni_Mid_Elastic;
					}
					else { // * 0.15f
						tSoftAni_Local = ( m_tSoftAni - m_tSoftAni_Length * 0.85f );
						tSoftAni_Max_Local = m_tSoftAni_Length * 0.15f;
						tSoftAni_Acc_Local = 0.5f;
						p0_Local = m_pos_SoftAni_Mid_Elastic;
						p1_Local = m_tag_Next.m_transform.position;
					}

					// Mid
					m_pos_Ani = rsqFunc.Interpolation_Acc( p0_Local, p1_Local, tSoftAni_Local, tSoftAni_Max_Local, tSoftAni_Acc_Local );
				}

				// angle
				m_rotation_Ani = Quaternion.Slerp( m_rotation_SoftAni_Prev, m_tag_Next.m_transform.rotation, m_tSoftAni / m_tSoftAni_Length );
				// Rotation above is a plain linear Slerp that ignores tAcc. Scale uses tAcc over
				// the full length even on the elastic path.
				m_scale_Ani = rsqFunc.Interpolation_Acc( m_scale_SoftAni_Prev, m_tag_Next.m_transform.localScale, m_tSoftAni, m_tSoftAni_Length, m_tSoftAni_Acc );

				SetPos( m_pos_Ani );
				SetAngle( m_rotation_Ani );
				SetScale( m_scale_Ani );
			}

			// Color uses the same timing and tAcc as the position, but ignores the elastic flag.
			if( m_bSoftAni_Color ) {
				m_color_Ani = rsqFunc.Interpolation_Acc( m_color_SoftAni_Prev, m_color_SoftAni_Next, m_tSoftAni, m_tSoftAni_Length, m_tSoftAni_Acc );
				SetColor( m_color_Ani, true );
			}
		}
		else {
			// At the end, the group is set exactly to the target so that interpolation does not
			// leave it short.
			if( m_bSoftAni_Tag ) {
				m_pos_Ani = m_tag_Next.m_transform.position;
				m_rotation_Ani = m_tag_Next.m_transform.rotation;
				m_scale_Ani = m_tag_Next.m_transform.localScale;

				SetPos( m_pos_Ani );
				SetAngle( m_rotation_Ani );
				SetScale( m_scale_Ani );
			}

			if( m_bSoftAni_Color ) {
				m_color_Ani = m_color_SoftAni_Next;
				SetColor( m_color_Ani, true );
			}

			// call back
			AfterSoftAni();

			// soft ani end
			m_bSoftAni = false;

			// group만 hide
			if( m_bHideAfterSoftAni ) {
				// The render lock is released first, because otherwise Hide would return early.
				// Hide(true) then locks rendering again for this group, and input is locked for
				// the subtree.
				UnlockRender();
				Hide( true );
				LockUI();
			}
		}
	}

	/// <summary>
	/// Applies only to the animation already started, because StartSoftAni resets it.
	/// </summary>
	public void SetHideAfterSoftAni( bool bHide ) {
		m_bHideAfterSoftAni = bHide;
	}

	// transform
	public void AssignTransform_Force() {
		// Refreshes the cached transform for the whole tree. The pose setters below all work
		// through m_transform.
		m_transform = transform;

		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {
				m_lGroup[ i ].AssignTransform_Force();
			}
		}

		if( m_lObject != null ) {
			for( int i = 0; i < m_lObject.Count; ++i ) {
				m_lObject[ i ].m_transform = m_lObject[ i ].transform;
			}
		}
	}

	// position
	public void SetPos( Vector3 pos ) {
		// Translating by the difference in world space leaves the transform exactly at pos.
		m_transform.Translate( pos - m_transform.position, Space.World );
	}

	public void SetPos( rsqTUX_Tag TUXTag ) {
		SetPos( TUXTag.transform.position );
	}

	// angle
	public void SetAngle( Vector3 angles ) {
		m_transform.rotation = Quaternion.Euler( angles );
	}
	
	public void SetAngle( Quaternion angle ) {
		m_transform.rotation = angle;
	}
	
	public void SetAngle( Vector3 startAngles, Vector3 endAngles, float itp ) {
		// itp is passed to Slerp, which clamps it to 0..1, so 0 gives startAngles and 1 gives
		// endAngles.
		m_transform.rotation = Quaternion.Slerp( Quaternion.Euler( startAngles ), Quaternion.Euler( endAngles ), itp );
	}

	// scale
	// default - localScale
	public void SetScale( Vector3 scale ) {
		// Scale is always local, while SetPos works in world space.
		m_transform.localScale = scale;
	}

	public void SetScale( float scale ) {
		m_transform.localScale = new Vector3( scale, scale, scale );
	}

	public Vector3 GetScale() {
		return m_transform.localScale;
	}

	// color
	public void SetColor( Color color, bool bAdaptChild ) {
		// this setting
		m_color_Ani = color;

		// lObject..
		if( m_lObject != null ) {
			// Objects always receive the color, but child groups receive it only when bAdaptChild
			// is true. The stored m_color_Ani becomes the start color for later soft animations.
			for( int i = 0; i < m_lObject.Count; ++i ) {
				m_lObject[ i ].SetColor( color );
			}
		}

		// go chain
		if( bAdaptChild ) {
			if( m_lGroup != null ) {
				for( int i = 0; i < m_lGroup.Count; ++i ) {
					m_lGroup[ i ].SetColor( color, true );
				}
			}
		}
	}

	// bAdaptChild 없이 부르면 자식 그룹까지 적용
	public void SetAlpha( float alpha ) {
		SetAlpha( alpha, true );
	}

	/// <summary>
	/// Only the alpha of the stored color changes, and RGB is kept. Child groups follow the same
	/// bAdaptChild rule as SetColor.
	/// </summary>
	public void SetAlpha( float alpha, bool bAdaptChild ) {
		// this setting
		m_color_Ani.a = alpha;

		// lObject..
		if( m_lObject != null ) {
			for( int i = 0; i < m_lObject.Count; ++i ) {
				m_lObject[ i ].SetAlpha( alpha );
			}
		}

		// go chain
		if( bAdaptChild ) {
			if( m_lGroup != null ) {
				for( int i = 0; i < m_lGroup.Count; ++i ) {
					m_lGroup[ i ].SetAlpha( alpha, true );
				}
			}
		}
	}

	// param name...
	public void SetShaderFloat( string paramName, float value, bool bAdaptChild )  {
		// lObject..
		if( m_lObject != null ) {
			for( int i = 0; i < m_lObject.Count; ++i ) {
				m_lObject[ i ].SetShaderFloat( paramName, value );
			}
		}

		// go chain
		if( bAdaptChild ) {
			if( m_lGroup != null ) {
				for( int i = 0; i < m_lGroup.Count; ++i ) {
					m_lGroup[ i ].SetShaderFloat( paramName, value, true );
				}
			}
		}
	}

	/// <summary>
	/// Always reaches the whole subtree, and no group-level value is stored.
	/// </summary>
	public void SetRelativeAlpha( float relativeAlpha ) {
		// lObject..
		if( m_lObject != null ) {
			for( int i = 0; i < m_lObject.Count; ++i ) {
				m_lObject[ i ].SetRelativeAlpha( relativeAlpha );
			}
		}

		// go chain
		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {
				m_lGroup[ i ].SetRelativeAlpha( relativeAlpha );
			}
		}
	}

	public Color GetColor() {
		return m_color_Ani;
	}

	/// <summary>
	/// Adds the offset to every object in the subtree. Calling it twice adds it twice.
	/// </summary>
	public void AddRenderQueue( int addQueue ) {
		if( m_lObject != null ) {
			for( int i = 0; i < m_lObject.Count; ++i ) {
				m_lObject[ i ].AddRenderQueue( addQueue );
			}
		}

		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {
				m_lGroup[ i ].AddRenderQueue( addQueue );
			}
		}
	}

	// << Visible >>
	// render lock... don't view dummy...
	public virtual void Hide( bool bRenderLock ) {
		// Hide runs before the lock is set. Setting the lock first would make Hide return without
		// hiding.
		Hide();

		if( bRenderLock ) {
			m_bRenderLock = true;
		}
	}

	public virtual void Hide() {
		// don't view dummy..
		if( m_bRenderLock ) {
			// A render-locked group skips its whole subtree. Child groups also check their own
			// lock when they are reached.
			return;
		}

		// hide
		if( m_lObject != null ) {
			for( int i = 0; i < m_lObject.Count; ++i ) {
				m_lObject[ i ].Hide();
			}
		}

		// hide child group
		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {
				m_lGroup[ i ].Hide();
			}
		}

		// end
		m_bHideAlready = true;
		// m_bHideAlready stops st_ready from hiding the group again on its first frame.
		m_bVisible = false;
	}

	/// <summary>
	/// Unlike Hide, this does not touch m_bHideAlready.
	/// </summary>
	public virtual void Show() {
		// don't view dummy..
		if( m_bRenderLock ) {
			return;
		}

		// show
		if( m_lObject != null ) {
			for( int i = 0; i < m_lObject.Count; ++i ) {
				m_lObject[ i ].Show();
			}
		}
		
		// show child group
		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {
				m_lGroup[ i ].Show();
			}
		}

		// end
		m_bVisible = true;
	}

	// force show option...
	public virtual void Show( bool bForce ) {
		// don't view dummy..
		if( m_bRenderLock ) {
			return;
		}

		// show
		if( m_lObject != null ) {
			for( int i = 0; i < m_lObject.Count; ++i ) {
				m_lObject[ i ].Show( bForce );
			}
		}
		
		// show child group
		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {
				m_lGroup[ i ].Show( bForce );
			}
		}
		
		// end
		m_bVisible = true;
	}

	/// <summary>
	/// The render lock is set on every group and object below, not just on this group. UnlockRender
	/// clears it the same way.
	/// </summary>
	public virtual void LockRender() {
		// don't view dummy..
		m_bRenderLock = true;

		// lock
		if( m_lObject != null ) {
			for( int i = 0; i < m_lObject.Count; ++i ) {
				m_lObject[ i ].LockRender();
			}
		}
		
		// lock child group
		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {
				m_lGroup[ i ].LockRender();
			}
		}
	}

	public virtual void UnlockRender() {
		m_bRenderLock = false;

		// unlock
		if( m_lObject != null ) {
			for( int i = 0; i < m_lObject.Count; ++i ) {
				m_lObject[ i ].UnlockRender();
			}
		}
		
		// unlock child group
		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {
				m_lGroup[ i ].UnlockRender();
			}
		}	
	}
	
	// << Only Tool >>
	public void ChangeActiveTUXStatus( TUX_STATUS tuxStatus ) {
		activeStatus = tuxStatus;

		// Every descendant group takes the new status, even if it had its own.
		if( m_lGroup != null ) {
			for( int i = 0; i < m_lGroup.Count; ++i ) {
				m_lGroup[ i ].ChangeActiveTUXStatus( tuxStatus );
			}
		}
	}

	/// <summary>
	/// Unity looks up these icon names in the project's Gizmos folder.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.DrawIcon( transform.position, "TUX_Group_Non.png" );
	}

	void OnDrawGizmosSelected() {
		Gizmos.DrawIcon( transform.position, "TUX_Group_Sel.png" );
	}

	public virtual void SnapToScreen() {
		if( isSnapHorizontal || isSnapVertical ) {
			// The screen fraction is turned into pixels and then into a world point at the group's
			// current depth. For example, screenSpacePos.x of 0.5 maps to half of SCREEN_WIDTH.
			Vector3 snapPos = rsqFunc.ScreenPosToWorldPos( new Vector2( screenSpacePos.x * rsqDefine.SCREEN_WIDTH, screenSpacePos.y * rsqDefine.SCREEN_HEIGHT ), m_transform.position.z );

			// Axes that are not snapped keep their current world coordinate.
			if( !isSnapHorizontal ) {
				snapPos.x = m_transform.position.x;
			}

			if( !isSnapVertical ) {
				snapPos.y = m_transform.position.y;
			}

			m_transform.Translate( snapPos - m_transform.position, Space.World );
		}

		// The pose after snapping is recorded whether or not any snap was applied.
		m_pos_Live = m_transform.position;
		m_rotation_Live = m_transform.rotation;
		m_scale_Live = m_transform.localScale;
	}

	// << inner status >>
	protected enum STATE {
		/// <summary>
		/// The order must match the state numbers used in the handler comments, from 0 for ready to
		/// 7 for wait.
		/// </summary>
		ST_READY = 0,
		ST_LIVE_IN__DATA_LOAD,
		ST_LIVE_IN__ANI,
		ST_LIVE,
		ST_LIVE_NOT_MAIN_GROUP,
		ST_LIVE_OUT__ANI,
		ST_LIVE_OUT,
		ST_WAIT
	}
}
