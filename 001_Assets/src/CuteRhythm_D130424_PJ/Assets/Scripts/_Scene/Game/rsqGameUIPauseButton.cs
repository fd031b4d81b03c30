/*
 * Polls each frame for a pause request: the on-screen button released, or the Escape, Menu or Home
 * key pressed. The request is acted on only while the game is playing and not on hold. In tutorial
 * mode it resets the play data and returns to the main scene with a forward move. In Normal mode
 * it pauses the game and sets the play hold. In other modes the request does nothing.
 */
using UnityEngine;

public class rsqGameUIPauseButton : rsqUnity {

    //--------------------------------------------------------------------------------------------
    //-  Serialize..                                                                             -
    //--------------------------------------------------------------------------------------------
    public rsqGameTotalSystem gameBase;
    public rsqUIButtonController pauseButton;

    //--------------------------------------------------------------------------------------------
    //-  Private Variables..                                                                     -
    //--------------------------------------------------------------------------------------------
    private enum STATE
    {
        ST_LIVE = 0,
    }

    protected override void Initialize() {
        AddState((int)STATE.ST_LIVE,        new STATE_FUNC(st_live));
      
        SetStartState((int)STATE.ST_LIVE);
    }

    private void st_ready() {
        ChangeObjState((int)STATE.ST_LIVE);
    }

    private void st_live() {
        if (pauseButton.GetButtonTouchState() == TOUCH_STATE.UP || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Home)) {
            // The touch state is reset before any check, so a release is consumed even when it is
            // ignored.
            pauseButton.InitTouchState();

            // This gate makes repeated presses do nothing once the hold is set or play has ended.
            if (gameBase.IsGamePlaying() == true && gameBase.IsGameHold() == false) {
                if (rsqGameData.I.IsTutorialMode() == true) {
                    rsqGameData.I.InitPlayData();
                    rsqApplication.I.ChangeAppState(this, "scnTUX_Main");
                    rsqApplication.I.TUX.ChangeTUX_OnlyMoveType(TUX_MENU_MOVE_TOWARD.FORWARD);
                
                } else if (rsqGameData.I.GetGameMode() == rsqGameMode.Normal) {
                    gameBase.SYS_GAME.GamePause();
                    gameBase.SetPlayHold();
                }
            }
        }
    }
}
