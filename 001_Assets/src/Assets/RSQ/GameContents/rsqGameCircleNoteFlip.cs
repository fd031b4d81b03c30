/*
 * A circle note tagged FLIP_NOTE. While its hit has started and a touch is recorded, it follows
 * that touch during the hold phase. SetFlipData only stores a direction value.
 */
using UnityEngine;

public class rsqGameCircleNoteFlip : rsqGameCircleNotable {

    private Vector2 m_posFirstDown;
    private int m_flipDirection;

    public float flipMinRadius = 2.0f;

    protected override void NoteInit() {
        m_type = NOTE_TYPE.FLIP_NOTE;
    }

    public void SetFlipData(int flipDirection) {
        m_flipDirection = flipDirection;
    }

    protected override void CreateCircle() {
        
    }

    public override void CheckHit() {
        
    }

    protected override void MoveToTouchPoint() {
        if(m_hitState == NOTE_HIT_STATE.HIT_START && m_hitTouch != null) {
            Vector3 touchPos = Camera.main.ScreenToWorldPoint(new Vector3(m_hitTouch.CURRENT_POS.x, m_hitTouch.CURRENT_POS.y, m_transform.position.z));
            // Translating by the difference puts the note exactly on the converted touch point.
            m_transform.Translate(touchPos - m_transform.position, Space.World);
        }
    }
}
