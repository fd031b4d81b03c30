/*
 * Builds a flat ribbon mesh along a polyline given by a midetorTUX_LineParam. InitializeComponent
 * must run first to cache the MeshFilter's mesh; until then SetVertexSetting does nothing. Each
 * pair of consecutive points becomes a quad offset to both sides of the segment by a width taken
 * from lineWidth, with U running from 0 to 1 over the whole line and V across it. The parameter
 * object also stores start and end colours, which SetVertexSetting does not read.
 */
using UnityEngine;

public class midetorTUX_Line : midetorTUX_ObjectBase
{
	public float lineWidth;
	
	private Mesh m_mesh;
	private Vector3[] m_vertices;
	private Vector2[] m_uv;
	private int[] m_pTri;
	private int m_nVertex;
	
	public midetorTUX_Line()
	{
	}

	protected override void InitializeComponent()
	{
		m_mesh = GetComponent<MeshFilter>().mesh;
	}
	
	public void SetVertexSetting(midetorTUX_LineParam param)
	{
		if(m_mesh != null)
		{
			// Buffers are sized per point, but the loop fills only Length-1 segments, so the last
			// four vertices and six indices keep their default zero values.
			m_nVertex = param.POSITION_ARRAY.Length * 4;
			m_vertices = new Vector3[m_nVertex];
			m_uv = new Vector2[m_nVertex];
			m_pTri = new int[param.POSITION_ARRAY.Length * 6];

			float rotZ = 0.0f;
			Vector3 distance = Vector3.zero;
			
			float uv_x = 0.0f;
			Vector3 outer = Vector3.zero;
			
			Vector3 monitorToTectSpace = Vector3.zero;
			float uv_start = 0;
			float uv_end = 0;
			
			for(int index = 0 ; index < param.POSITION_ARRAY.Length - 1 ; index++)
			{
				// Example with three points: segment 0 spans U 0 to 0.5 and segment 1 spans U 0.5
				// to 1.
				uv_start = (float)index / (param.POSITION_ARRAY.Length - 1);
				uv_end = (float)(index+1) / (param.POSITION_ARRAY.Length - 1);
			
				distance = param.POSITION_ARRAY[index+1] - param.POSITION_ARRAY[index];
				// Only the segment's direction in the XY plane is used; its z component plays no
				// part in the offset.
				rotZ = Mathf.Atan2(distance.y, distance.x);
			
				// (-sin, cos) is the unit normal of the segment, so each edge sits lineWidth *
				// 0.01 from the centre line; with lineWidth 10 the offset is 0.1 on each side.
				outer.x = -Mathf.Sin(rotZ) * lineWidth * 0.01f;	// 3dmax screen size -100 ~ 100
				outer.y = Mathf.Cos(rotZ) * lineWidth * 0.01f;	// pixelToUnits로 환산.
				
				// The Vector3 converts to a Vector4 with w = 0, so the matrix applies only
				// rotation and scale; subtracting the object's position first is what takes out
				// the translation.
				m_vertices[index*4+0] = transform.worldToLocalMatrix * (param.POSITION_ARRAY[index]   - m_transform.position + outer);
				m_vertices[index*4+1] = transform.worldToLocalMatrix * (param.POSITION_ARRAY[index+1] - m_transform.position + outer);
				m_vertices[index*4+2] = transform.worldToLocalMatrix * (param.POSITION_ARRAY[index+1] - m_transform.position - outer);
				m_vertices[index*4+3] = transform.worldToLocalMatrix * (param.POSITION_ARRAY[index]   - m_transform.position - outer);
		
				m_uv[index*4+0] = new Vector2(uv_start, 1.0f);
				m_uv[index*4+1] = new Vector2(uv_end, 1.0f);
				m_uv[index*4+2] = new Vector2(uv_end, 0.0f);
				m_uv[index*4+3] = new Vector2(uv_start, 0.0f);
		
				// Each quad is split into triangles (0,1,3) and (1,2,3).
				m_pTri[index*6+0] = index*4;
				m_pTri[index*6+1] = index*4+1;
				m_pTri[index*6+2] = index*4+3;
				m_pTri[index*6+3] = index*4+1;
				m_pTri[index*6+4] = index*4+2;
				m_pTri[index*6+5] = index*4+3;
			}
			// Clearing first keeps old triangle indices from pointing past a vertex array that has
			// become shorter.
			m_mesh.Clear();
			m_mesh.vertices = m_vertices;
			m_mesh.uv = m_uv;
			m_mesh.triangles = m_pTri;
		}
	}
	
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "TUX_Graphic_Non.png");
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.DrawIcon(transform.position, "TUX_Graphic_Sel.png");
	}
}

/// <summary>
/// Fixed-size point buffer: SetPos writes straight into the array, so an index must be below the
/// numPos given to the constructor.
/// </summary>
public class midetorTUX_LineParam
{
	private Vector3[] m_lPos;
	private int m_nPos;
	
	private bool m_bColor;
	private Color m_color_Start;
	private Color m_color_End;
	
	public midetorTUX_LineParam(int numPos)
	{
		m_nPos = numPos;
		
		m_lPos = null;
		m_lPos = new Vector3[m_nPos];
	}

	public void SetPos(int index, Vector3 pos)
	{
		m_lPos[index] = pos;
	}
	
	public void SetLineColor(Color startColor, Color endColor)
	{
		m_color_Start = startColor;
		m_color_End = endColor;
		// IsLineColor only becomes true after SetLineColor has been called.
		m_bColor = true;
	}
	
	public bool IsLineColor
	{
		get
		{
			return m_bColor;
		}
	}
	
	public Color START_COLOR
	{
		get
		{
			return m_color_Start;
		}
	}
	
	public Color END_COLOR
	{
		get
		{
			return m_color_End;
		}
	}
	
	public Vector3[] POSITION_ARRAY
	{
		get
		{
			return m_lPos;
		}
	}
}
