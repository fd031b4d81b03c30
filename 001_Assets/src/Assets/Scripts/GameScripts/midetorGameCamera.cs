/*
 * Keeps the game camera's rotation under outside control and adds a decaying random shake.
 * SetCameraAngle stores Euler angles that the next live frame applies starting from identity.
 * StartShakeEffect restarts a shake that jitters the rotation every frame for shakeTime seconds,
 * with an amplitude falling linearly to zero.
 */
using UnityEngine;

public class midetorGameCamera : midetorUnity
{
    public bool isGyroUse = false;
    public float gyroSense = 10.0f;
    public float gyroMoveMax = 30.0f;

    public Transform mainCamera = null;

    public Vector3 maxShakeAngle = new Vector3(0.0f, 0.0f, 0.0f);
    public float shakeTime = 1.0f;

    Gyroscope m_gyro;
    bool m_bRotation;
    Vector3 m_cameraRotation;

    Vector3 m_shakeEffectRotation;
    bool m_bShakeEffect;
    float m_tShakeEffect;

    Vector3 testGyro = Vector3.zero;

    protected override void Initialize()
    {
        m_bRotation = false;
        m_cameraRotation = new Vector3(0.0f, 0.0f, 0.0f);

        m_shakeEffectRotation = new Vector3(0.0f, 0.0f, 0.0f);
        m_bShakeEffect = false;
        m_tShakeEffect = 0.0f;

        AddState((byte)STATE.ST_LIVE, new STATE_FUNC(_state_live));

        SetStartState((byte)STATE.ST_LIVE);
    }

    private enum STATE
    {
        ST_LIVE
    }

    private void _state_live()
    {
        // Rotation is rebuilt only on frames where a request is pending; the flag is cleared
        // afterwards, so later frames keep whatever rotation the transform already has.
        if (m_bRotation)
        {
            m_transform.rotation = Quaternion.identity;
            m_transform.Rotate(m_cameraRotation);
        }

        m_bRotation = false;

        CalculateShakeEffect();
    }

    //-------------------------------------------------------------------------
    //--------------------------------OUT SYSTEM-------------------------------
    //-------------------------------------------------------------------------
    public void SetCameraAngle(Vector3 angle)
    {
        m_bRotation = true;
        m_cameraRotation = angle;
    }

    //-------------------------------------------------------------------------
    //-------------------------------SHAKE SYSTEM------------------------------
    //-------------------------------------------------------------------------

    private void CalculateShakeEffect()
    {
        if (m_bShakeEffect)
        {
            // Each axis gets a fresh random value within plus or minus its maxShakeAngle.
            m_shakeEffectRotation.x = Random.Range(-1.0f, 1.0f) * maxShakeAngle.x;
            m_shakeEffectRotation.y = Random.Range(-1.0f, 1.0f) * maxShakeAngle.y;
            m_shakeEffectRotation.z = Random.Range(-1.0f, 1.0f) * maxShakeAngle.z;

            m_tShakeEffect += Time.deltaTime;

            if (m_tShakeEffect < shakeTime)
            {
                // Linear fade: with shakeTime 1, the jitter at 0.25 s is scaled by 0.75. Each
                // jitter adds to the previous frame's rotation, which is reset to the stored angle
                // only on frames where m_bRotation is set.
                m_shakeEffectRotation *= (shakeTime - m_tShakeEffect) / shakeTime;
                m_transform.Rotate(m_shakeEffectRotation);
            }
            else
            {
                m_bShakeEffect = false;
            }
        }
    }

    public void StartShakeEffect()
    {
        // Setting m_bRotation makes the first shake frame start from the stored camera angle.
        m_bRotation = true;
        m_bShakeEffect = true;
        m_tShakeEffect = 0.0f;
    }
}
