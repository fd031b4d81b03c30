/*
 * A circle note that only tags itself NORMAL_NOTE in NoteInit and otherwise runs
 * rsqGameCircleNotable's timeline.
 */
using UnityEngine;

public class rsqGameCircleNoteNormal : rsqGameCircleNotable {

    protected override void NoteInit() {
        m_type = NOTE_TYPE.NORMAL_NOTE;
    }

    protected override void CreateCircle() {
        
    }

    public override void CheckHit() {
        
    }
}
