/*
 * Fades a boost effect's child meshes in and out and starts or stops its child particles. The
 * single state st_live collects and hides the children on its first frame. After that it advances
 * whichever fade is active. On and Off only change the fade mode and reset the fade timer. The
 * per-frame alpha work is done in st_live, so On before that first frame finds no children to
 * show.
 */
using UnityEngine;

public class rsqGameEventBoost : rsqUnity
{
    //--------------------------------------------------------------------------------------------
    //-  Serialize..                                                                             -
    //--------------------------------------------------------------------------------------------
    private rsqParticleController[] m_childParticle;
    private rsqMeshController[] m_childMesh;
    private float m_tFade = 0;
    public float fadeInTIme = 0.5f;
    public float fadeInAcc = 1;
    public float fadeOutTIme = 1;
    public float fadeOutAcc = -1;
    public float meshMaxAlpha = 1;

    //--------------------------------------------------------------------------------------------
    //-  Private Value..                                                                         -
    //--------------------------------------------------------------------------------------------        
    private enum STATE {
        ST_LIVE = 0,
    }

    private enum FADE_EFFECT_TYPE {
        VISIBLE = 0,
        UNVISIBLE,
        FADE_IN,
        FADE_OUT,
    }

    /// <summary>
    /// Starts UNVISIBLE, so the first On begins a fade-in and an Off before any On does nothing.
    /// </summary>
    private FADE_EFFECT_TYPE m_fadeType = FADE_EFFECT_TYPE.UNVISIBLE;

    protected override void Initialize() {
        AddState((int)STATE.ST_LIVE,        new STATE_FUNC(st_live));
    
        SetStartState((int)STATE.ST_LIVE);
    }

    private void st_live() {
        //--------------First Init------------------
        if (m_bFirstFrame == true) {            
            // The arrays stay null until this first frame, which is why every helper below checks
            // for null.
            if (m_childMesh == null) {
                m_childMesh = GetComponentsInChildren<rsqMeshController>();
            }

            if (m_childParticle == null) {
                m_childParticle = GetComponentsInChildren<rsqParticleController>();
            }

            HideAllMesh();
            StopParticle();
        }
        //--------------First Init------------------

        if (m_fadeType == FADE_EFFECT_TYPE.FADE_IN) {
            // Alpha is taken before m_tFade grows, so the first fade-in frame uses elapsed 0.
            // fadeInAcc is passed as the acceleration argument of the interpolation.
            float alpha = rsqFunc.Interpolation_Acc(0, meshMaxAlpha, m_tFade, fadeInTIme, fadeInAcc);
            m_tFade += Time.deltaTime;

            // At the end the value is snapped to meshMaxAlpha, so a large last frame cannot leave
            // it short. With fadeInTIme 0.5 at 60 frames per second, this takes about 30 frames.
            if (m_tFade > fadeInTIme) {
                m_tFade = 0;
                m_fadeType = FADE_EFFECT_TYPE.VISIBLE;
                
                alpha = meshMaxAlpha;
            }

            SetAlpha(alpha);   
        } else if (m_fadeType == FADE_EFFECT_TYPE.FADE_OUT) {
            float alpha = rsqFunc.Interpolation_Acc(meshMaxAlpha, 0, m_tFade, fadeOutTIme, fadeOutAcc);
            m_tFade += Time.deltaTime;

            // When the fade-out ends, the meshes are hidden, alpha is forced to 0 and the mode
            // returns to UNVISIBLE, which lets On start again.
            if (m_tFade > fadeOutTIme) {
                HideAllMesh();
                m_tFade = 0;
                m_fadeType = FADE_EFFECT_TYPE.UNVISIBLE;
                
                alpha = 0;
            }

            SetAlpha(alpha);   
        }
    }

    public void On() {
        // On is only accepted from UNVISIBLE. During a fade-in, a fade-out or while visible it is
        // ignored, so calling On during a fade-out has no effect until that fade finishes.
        if (m_fadeType == FADE_EFFECT_TYPE.UNVISIBLE) {
            m_tFade = 0;
            m_fadeType = FADE_EFFECT_TYPE.FADE_IN;
            ShowAllMesh();

            Emitparticle();
        }
    }

    public void Off() {
        // Accepted from any mode but UNVISIBLE, including mid fade-in. The timer restarts, so the
        // fade-out begins at meshMaxAlpha whatever alpha had been reached.
        if (m_fadeType != FADE_EFFECT_TYPE.UNVISIBLE) {
            m_tFade = 0;
            m_fadeType = FADE_EFFECT_TYPE.FADE_OUT;

            // Meshes are hidden and particles stopped at once. The FADE_OUT branch of st_live
            // still writes alpha each frame until fadeOutTIme passes.
            HideAllMesh();

            StopParticle();
        }
    }

    private void Emitparticle() {
        if (m_childParticle != null) {
            foreach (rsqParticleController childParticle in m_childParticle) {
                childParticle.Emit();
            }
        }
    }

    private void StopParticle() {
        if (m_childParticle != null) {
            foreach (rsqParticleController childParticle in m_childParticle) {
                childParticle.Stop();
            }
        }
    }

    private void ShowAllMesh() {
        if (m_childMesh != null) {
            foreach (rsqMeshController childMesh in m_childMesh) {
                childMesh.Show();
            }
        }
    }

    private void HideAllMesh() {
        if (m_childMesh != null) {
            foreach (rsqMeshController childMesh in m_childMesh) {
                childMesh.Hide();
            }
        }
    }

    private void SetAlpha(float alpha) {
        if (m_childMesh != null) {
            foreach (rsqMeshController childMesh in m_childMesh) {
                childMesh.SetAlpha(alpha);
            }
        }
    }
}
