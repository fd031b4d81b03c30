/*
 * A midetorUnity component carrying a public touchID and a particle controller reference.
 */
using UnityEngine;

public class midetorGameTouchTail : midetorUnity
{
    public int touchID;

    midetorParticleController m_effect;
}
