/*
 * Drives one renderer's visibility, transform and material shader properties through a single
 * component. Start applies the hideFirst visibility unless Hide or Show already ran, caches the
 * transform and resolves m_mat from m_renderer, then calls the InitializeComponent hook for
 * subclasses. Every material setter shares one lazy path: if m_mat is still null it fills
 * m_renderer from this transform and takes either sharedMaterial or material before writing.
 * Several setters also cache their last value in a field and skip the write when the new value
 * equals it.
 */
using UnityEngine;

public class midetorMeshController : MonoBehaviour {
	/// <summary>
	/// Read only in Start, and ignored once Hide or Show has set m_bSetVisibleOptionAlready.
	/// </summary>
	public bool hideFirst = true;

	/// <summary>
	/// The colour setters compare against these cached fields, not the material, so a call with the
	/// cached value writes nothing even if the material holds something else; for example,
	/// SetColor(white) on a fresh component is skipped.
	/// </summary>
	public Color m_color = new Color( 1f, 1f, 1f, 1f );
	public Color m_colorRim = new Color( 1f, 1f, 1f, 1f );
	public Color m_colorTint = new Color( 1f, 1f, 1f, 1f );

	public float m_rimPower = 2f;

	/// <summary>
	/// Renderer.sharedMaterial edits the material every renderer using it sees, while
	/// Renderer.material gives this renderer its own instance.
	/// </summary>
	public bool useSharedMaterial;
	/// <summary>
	/// When set, Start pushes the inspector m_rimPower to _RimPower once the material is known.
	/// </summary>
	public bool loadAndSetRimColor;

	public Transform m_transform;
	public Renderer m_renderer;
	public Material m_mat;

	/// <summary>
	/// Set by Hide and Show so that a visibility choice made before Start is not overwritten by
	/// hideFirst.
	/// </summary>
	protected bool m_bSetVisibleOptionAlready;

	/// <summary>
	/// Disabling the component when hidden also stops Update in subclasses such as the light
	/// variant until Show is called.
	/// </summary>
	public virtual void Start() {
		if( !m_bSetVisibleOptionAlready ) {
			( (Component)transform ).renderer.enabled = !hideFirst;
			if( hideFirst ) {
				enabled = false;
			}
		}

		m_transform = transform;

		// A material assigned in the inspector is used as is, and the renderer lookup is skipped.
		if( m_mat != null ) {
			if( loadAndSetRimColor ) {
				m_mat.SetFloat( "_RimPower", m_rimPower );
			}
		}
		else {
			if( m_renderer == null ) {
				m_renderer = ( (Component)transform ).renderer;
			}

			if( useSharedMaterial ) {
				m_mat = m_renderer.sharedMaterial;
			}
			else {
				m_mat = m_renderer.material;
			}

			if( m_mat != null && loadAndSetRimColor ) {
				m_mat.SetFloat( "_RimPower", m_rimPower );
			}
		}

		// Runs last, so overrides can rely on m_transform and m_mat being resolved.
		InitializeComponent();
	}

	protected virtual void InitializeComponent() {
	}

	public void SetScale( float scale ) {
		if( m_transform == null ) {
			m_transform = transform;
		}

		m_transform.localScale = new Vector3( scale, scale, scale );
	}

	public void SetScale( Vector3 scale ) {
		if( m_transform == null ) {
			m_transform = transform;
		}

		m_transform.localScale = scale;
	}

	/// <summary>
	/// Moves by the difference to the current world position, so the object lands on pos: from
	/// (1,0,0) to (3,2,0) it translates by (2,2,0).
	/// </summary>
	public void SetPos( Vector3 pos ) {
		if( m_transform == null ) {
			m_transform = transform;
		}

		m_transform.Translate( pos - transform.position, Space.World );
	}

	/// <summary>
	/// Sets the world rotation, replacing any previous one instead of adding to it.
	/// </summary>
	public void SetAngle( float angle, Vector3 axis ) {
		if( m_transform == null ) {
			m_transform = transform;
		}

		m_transform.rotation = Quaternion.AngleAxis( angle, axis );
	}

	public void SetAngle( Vector3 angles ) {
		if( m_transform == null ) {
			m_transform = transform;
		}

		m_transform.rotation = Quaternion.Euler( angles );
	}

	/// <summary>
	/// Unlike the SetAngle overloads, this writes the rotation relative to the parent.
	/// </summary>
	public void SetAngleLocal( Vector3 angles ) {
		if( m_transform == null ) {
			m_transform = transform;
		}

		m_transform.localRotation = Quaternion.Euler( angles );
	}

	public Vector3 GetScale() {
		if( m_transform == null ) {
			m_transform = transform;
		}

		return m_transform.localScale;
	}

	/// <summary>
	/// Only _Color is written; a changed m_color is pushed right away through the lazy material
	/// path.
	/// </summary>
	public void SetColor( Color color ) {
		if( m_color != color ) {
			m_color = color;

			if( m_mat != null ) {
				m_mat.SetColor( "_Color", m_color );
			}
			else {
				if( m_renderer == null ) {
					m_renderer = ( (Component)transform ).renderer;
				}

				if( useSharedMaterial ) {
					m_mat = m_renderer.sharedMaterial;
				}
				else {
					m_mat = m_renderer.material;
				}

				m_mat.SetColor( "_Color", m_color );
			}
		}
	}

	/// <summary>
	/// Leaves alpha untouched, so SetAlpha and this overload can be used independently on the
	/// shared m_color.
	/// </summary>
	public void SetColor( float r, float g, float b ) {
		if( m_color.r != r || m_color.g != g || m_color.b != b ) {
			m_color.r = r;
			m_color.g = g;
			m_color.b = b;

			if( m_mat != null ) {
				m_mat.SetColor( "_Color", m_color );
			}
			else {
				if( m_renderer == null ) {
					m_renderer = ( (Component)transform ).renderer;
				}

				if( useSharedMaterial ) {
					m_mat = m_renderer.sharedMaterial;
				}
				else {
					m_mat = m_renderer.material;
				}

				m_mat.SetColor( "_Color", m_color );
			}
		}
	}

	/// <summary>
	/// Reads back from the material rather than m_color, so it reflects writes made by
	/// SetColor(string, Color) or by other code.
	/// </summary>
	public Color GetColor() {
		if( m_mat != null ) {
			return m_mat.GetColor( "_Color" );
		}
		else {
			if( m_renderer == null ) {
				m_renderer = ( (Component)transform ).renderer;
			}

			if( useSharedMaterial ) {
				m_mat = m_renderer.sharedMaterial;
			}
			else {
				m_mat = m_renderer.material;
			}

			return m_mat.GetColor( "_Color" );
		}
	}

	public void SetRimColor( Color color ) {
		if( m_colorRim != color ) {
			m_colorRim = color;
			if( m_mat != null ) {
				m_mat.SetColor( "_RimColor", m_colorRim );
			}
			else {
				if( m_renderer == null ) {
					m_renderer = ( (Component)transform ).renderer;
				}

				if( useSharedMaterial ) {
					m_mat = m_renderer.sharedMaterial;
				}
				else {
					m_mat = m_renderer.material;
				}

				m_mat.SetColor( "_RimColor", m_colorRim );
			}
		}
	}

	public void SetRimPower( float power ) {
		if( m_rimPower != power ) {
			m_rimPower = power;

			if( m_mat != null ) {
				m_mat.SetFloat( "_RimPower", m_rimPower );
			}
			else {
				if( m_renderer == null ) {
					m_renderer = ( (Component)transform ).renderer;
				}

				if( useSharedMaterial ) {
					m_mat = m_renderer.sharedMaterial;
				}
				else {
					m_mat = m_renderer.material;
				}

				m_mat.SetFloat( "_RimPower", m_rimPower );
			}
		}
	}

	public void SetTintColor( Color color ) {
		if( m_colorTint != color ) {
			m_colorTint = color;

			if( m_mat != null ) {
				m_mat.SetColor( "_TintColor", m_colorTint );
			}
			else {
				if( m_renderer == null ) {
					m_renderer = ( (Component)transform ).renderer;
				}

				if( useSharedMaterial ) {
					m_mat = m_renderer.sharedMaterial;
				}
				else {
					m_mat = m_renderer.material;
				}

				m_mat.SetColor( "_TintColor", m_colorTint );
			}
		}
	}

	/// <summary>
	/// Writes any named colour with no change check and without updating the cached colour fields.
	/// </summary>
	public void SetColor( string propertyName, Color color ) {
		if( m_mat != null ) {
			m_mat.SetColor( propertyName, color );
		}
		else {
			if( m_renderer == null ) {
				m_renderer = ( (Component)transform ).renderer;
			}

			if( useSharedMaterial ) {
				m_mat = m_renderer.sharedMaterial;
			}
			else {
				m_mat = m_renderer.material;
			}

			m_mat.SetColor( propertyName, color );
		}
	}

	public void SetAlpha( float alpha ) {
		if( m_color.a != alpha ) {
			m_color.a = alpha;

			if( m_mat != null ) {
				m_mat.SetColor( "_Color", m_color );
			}
			else {
				if( m_renderer == null ) {
					m_renderer = ( (Component)transform ).renderer;
				}

				if( useSharedMaterial ) {
					m_mat = m_renderer.sharedMaterial;
				}
				else {
					m_mat = m_renderer.material;
				}

				m_mat.SetColor( "_Color", m_color );
			}
		}
	}

	public void SetTexture( Texture2D texture ) {
		if( m_mat != null ) {
			m_mat.SetTexture( "_MainTex", texture );
		}
		else {
			if( m_renderer == null ) {
				m_renderer = ( (Component)transform ).renderer;
			}

			if( useSharedMaterial ) {
				m_mat = m_renderer.sharedMaterial;
			}
			else {
				m_mat = m_renderer.material;
			}

			m_mat.SetTexture( "_MainTex", texture );
		}
	}

	public void SetTextureOffset( Vector2 offset ) {
		if( m_mat != null ) {
			m_mat.mainTextureOffset = offset;
		}
		else {
			if( m_renderer == null ) {
				m_renderer = ( (Component)transform ).renderer;
			}

			if( useSharedMaterial ) {
				m_mat = m_renderer.sharedMaterial;
			}
			else {
				m_mat = m_renderer.material;
			}

			m_mat.mainTextureOffset = offset;
		}
	}

	/// <summary>
	/// The Vector4 is passed through Unity's implicit Vector4-to-Color conversion, so this suits
	/// any four-component shader property.
	/// </summary>
	public void SetVector( Vector4 vector, string param ) {
		if( m_mat != null ) {
			m_mat.SetColor( param, vector );
		}
		else {
			if( m_renderer == null ) {
				m_renderer = ( (Component)transform ).renderer;
			}

			if( useSharedMaterial ) {
				m_mat = m_renderer.sharedMaterial;
			}
			else {
				m_mat = m_renderer.material;
			}

			m_mat.SetColor( param, vector );
		}
	}

	public void SetFloat( float value, string param ) {
		if( m_mat != null ) {
			m_mat.SetFloat( param, value );
		}
		else {
			if( m_renderer == null ) {
				m_renderer = ( (Component)transform ).renderer;
			}

			if( useSharedMaterial ) {
				m_mat = m_renderer.sharedMaterial;
			}
			else {
				m_mat = m_renderer.material;
			}

			m_mat.SetFloat( param, value );
		}
	}

	/// <summary>
	/// Also looks the renderer up if none is cached; a missing renderer still leaves the component
	/// disabled.
	/// </summary>
	public void Hide() {
		m_bSetVisibleOptionAlready = true;
		if( m_renderer != null ) {
			m_renderer.enabled = false;
		}
		else {
			m_renderer = ( (Component)transform ).renderer;
			if( m_renderer != null ) {
				m_renderer.enabled = false;
			}
		}

		// Disabling the component stops subclass Update calls, so animated colour freezes while
		// hidden.
		enabled = false;
	}

	public void Show() {
		m_bSetVisibleOptionAlready = true;
		if( m_renderer != null ) {
			m_renderer.enabled = true;
		}
		else {
			m_renderer = ( (Component)transform ).renderer;
			if( m_renderer != null ) {
				m_renderer.enabled = true;
			}
		}

		enabled = true;
	}

	/// <summary>
	/// Returns false when no renderer can be found on this transform.
	/// </summary>
	public bool IsVisible() {
		if( m_renderer != null ) {
			return m_renderer.enabled;
		}
		else {
			m_renderer = ( (Component)transform ).renderer;
			if( m_renderer != null ) {
				return m_renderer.enabled;
			}
		}

		return false;
	}
}
