/*
 * Drives a scrolling line material. Initialize hides the renderer, pushes the starting width,
 * alpha and slope into the shader and enters st_live, which shows the renderer and then lowers
 * _LineOffset every frame. The setters forward values to the shader, and st_live_out hides and
 * destroys the object.
 */
using UnityEngine;

public class rsqDragLineController : rsqUnity
{
	public float		lineUnitWidth	= 1f;
	public float		offsetVelocity	= 0.3f;

	private enum STATE
	{
		ST_LIVE, ST_LIVE_OUT
	}

	private Material m_material;

	private float	m_lineWidth		= 1f;
	private float	m_lineSlope		= -1f;
	private float	m_currentOffset;
	private float	m_alphaCurrent;

	private Color	m_mainColor;

	protected override void Initialize()
	{
		m_transform.renderer.enabled = false;
		m_material = m_transform.renderer.material;


		// Kept only on the C# side; the material's _Color is untouched until SetMainColor.
		m_mainColor = Color.white;

		m_material.SetFloat("_LineWidth", m_lineWidth);
		m_material.SetFloat("_CurrentAlpha", m_alphaCurrent);
		m_material.SetFloat("_LineSlope", m_lineSlope);


		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));

		SetStartState((int)STATE.ST_LIVE);
	}

	private void st_live()
	{
		if (m_bFirstFrame)
		{
			m_transform.renderer.enabled = true;
			m_currentOffset = 0;
		}

		// The offset moves at offsetVelocity per second regardless of frame rate; with 0.3 at 60
		// fps it falls by 0.005 each frame.
		m_currentOffset -= offsetVelocity * Time.deltaTime;

		m_material.SetFloat("_LineOffset", m_currentOffset);
	}

	private void st_live_out()
	{
		if (m_bFirstFrame)
		{
			m_transform.renderer.enabled = false;
			DestroyMySelf();
		}
	}

	public void SetLineWidth(float lineWidth)
	{
		// Width is counted in lineUnitWidth units and truncated for the shader: 3.7 with a unit of
		// 1 stores 3.7 but sends 3.
		m_lineWidth = lineWidth / lineUnitWidth;
		m_material.SetFloat("_LineWidth", (int)m_lineWidth);
	}

	public void SetAlphaCurrent(float alphaCurrent)
	{
		m_alphaCurrent = alphaCurrent;
		m_material.SetFloat("_CurrentAlpha", m_alphaCurrent);
	}

	public void SetLineSlope(float lineSlope)
	{
		m_lineSlope = lineSlope;
		m_material.SetFloat("_LineSlope", m_lineSlope);
	}

	public void SetMainColor(Color mainColor)
	{
		m_mainColor = mainColor;
		m_material.SetColor("_Color", m_mainColor);
	}

	public float GetUnitLineWidth()
	{
		return lineUnitWidth;
	}
}
