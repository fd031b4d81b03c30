/*
 * Plays one hit-result animation at a time, using the hit result's enum value as an index into
 * hitResultEffect.
 */
using UnityEngine;

//-----------------------------------------------------------------------------------------
public class rsqGameUIHitResultGroup : rsqUnity
{
    private enum STATE
    {
        ST_LIVE,
    }

    public rsqSubTextureAnimationController[] hitResultEffect = new rsqSubTextureAnimationController[5];

    // rsqUnity
    protected override void Initialize()
    {
        AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
        SetStartState((int)STATE.ST_LIVE);
    }

    private void st_live()
    {

    }

    public void ShowHitAnimation(HIT_RESULT hitResult)
    {
        for (int i = 0; i < hitResultEffect.Length; i++)
        {
            // The matching effect is stopped, played and shown, and every other one is stopped and
            // hidden. A result with no matching index therefore hides them all.
            if (i == (int)hitResult)
            {
                hitResultEffect[i].Stop();
                hitResultEffect[i].Play();
                hitResultEffect[i].Show();
            }
            else
            {
                hitResultEffect[i].Stop();
                hitResultEffect[i].Hide();
            }
        }
    }
}
