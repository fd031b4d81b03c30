/*
 * Scrolls the main texture of the object's material at a constant UV velocity while live and
 * shown. The starting offset is read from the material on entering the live state, advanced by
 * uvAnimationVelocity times the fixed step timeCoUpdate each update and written back. SetAnimation
 * pauses or resumes the scroll and SetColor tints the same material.
 */
using UnityEngine;

public class midetorEffect_UVAnimation : midetorEffect
{
    public bool useSharedMaterial = false;
    public Vector2 uvAnimationVelocity = new Vector2(0.1f, 0.1f);

    Material m_material = null;

    Vector2 m_textureOffset;
    bool m_bAni = true;

    protected override void Initialize()
    {
        base.Initialize();

        if (useSharedMaterial)
        {
            m_material = transform.renderer.sharedMaterial;
        }
        else
        {
            m_material = transform.renderer.material;
        }

        // The step used to advance the offset is this fixed 0.02 rather than the frame's
        // deltaTime.
        timeCoUpdate = 0.02f;
    }

    protected override void st_live_in()
    {
        base.st_live_in();

        m_textureOffset = m_material.mainTextureOffset;
        ChangeObjState((byte)OBJ_STATE.ST_LIVE);
    }

    protected override void st_live()
    {
        if (IsShow() && m_bAni)
        {
            m_textureOffset += uvAnimationVelocity * timeCoUpdate;

            // Each component is pulled back by 1 once it leaves [-1, 1], so 1.01 becomes 0.01; a
            // whole unit of offset lands on the same spot of a repeating texture.
            if (m_textureOffset.x > 1.0f)
            {
                m_textureOffset.x--;
            }
            if (m_textureOffset.y > 1.0f)
            {
                m_textureOffset.y--;
            }
            if (m_textureOffset.x < -1.0f)
            {
                m_textureOffset.x++;
            }
            if (m_textureOffset.y < -1.0f)
            {
                m_textureOffset.y++;
            }

            m_material.SetTextureOffset("_MainTex", m_textureOffset);
        }
    }

    public void SetColor(Color color)
    {
        // Fetches the material itself when called before Initialize has set it.
        if (m_material == null)
        {
			if (useSharedMaterial)
			{
				m_material = transform.renderer.sharedMaterial;
			}
			else
			{
				m_material = transform.renderer.material;
			}
        }
        m_material.SetColor("_Color", color);
    }

    public void SetAnimation(bool bAni)
    {
        m_bAni = bAni;
    }
}
