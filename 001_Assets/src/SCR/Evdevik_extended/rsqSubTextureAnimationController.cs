/*
 * Plays a flipbook by showing exactly one mesh, or one mesh group, from an array and advancing
 * through them at FPS frames per second. The ready state hides every frame and then either plays
 * or stops. Play switches to the live state, which accumulates time, steps the frame index and
 * shows only that frame. The transform, colour and visibility helpers act on frameMesh only, not
 * on frameMeshGroup.
 */
using UnityEngine;

public class rsqSubTextureAnimationController : rsqUnity
{
	private enum STATE
	{
		ST_READY,
		ST_LIVE
	}

	public bool loop = true;

	public float FPS = 30f;

	public rsqMeshController[] frameMesh;

	public rsqMeshGroupController[] frameMeshGroup;

	public bool autoHideAfterEffect;

	public bool automaticallyStart = true;

	public bool isFramedFromMeshGroup;

	/// <summary>
	/// This is set once in Initialize from whichever array isFramedFromMeshGroup selects.
	/// </summary>
	private int m_length;

	private float m_tAni;

	/// <summary>
	/// This is the current frame; -1 means no frame is shown.
	/// </summary>
	public int m_iAni;

	private int m_iPrevAni;

	private PLAY_2D_ANI m_stPlay = PLAY_2D_ANI.STOP;

	private bool m_bEnd;

	public int specialFrame;

	private bool m_bUpdate = true;

	protected override void Initialize()
	{
		if (isFramedFromMeshGroup)
		{
			m_length = frameMeshGroup.Length;
		}
		else
		{
			m_length = frameMesh.Length;
		}
		AddState(0, st_ready);
		AddState(1, st_live);
		SetStartState(0);
	}

	private void st_ready()
	{
		if (m_bFirstFrame)
		{
			rsqMeshController[] meshes = frameMesh;
			foreach (rsqMeshController mesh in meshes)
			{
				mesh.Hide();
			}
			rsqMeshGroupController[] meshGroups = frameMeshGroup;
			foreach (rsqMeshGroupController meshGroup in meshGroups)
			{
				meshGroup.Hide();
			}
			// A previous index of -1 forces the first live update to refresh the visible frame.
			m_iPrevAni = -1;
			if (automaticallyStart)
			{
				Play();
			}
			else
			{
				Stop();
			}
		}
	}

	private void st_live()
	{
		if (m_bFirstFrame)
		{
			m_bUpdate = true;
			m_tAni = 0f;
		}
		if (m_stPlay == PLAY_2D_ANI.PLAY)
		{
			m_tAni += Time.deltaTime;
			// Advances by whole frames and carries the remainder forward. For example, at 30 FPS
			// with a delta of 0.08 s, the index moves by 2 and about 0.013 s carries over.
			if (m_tAni > 1f / FPS)
			{
				m_tAni -= 1f / FPS;
				m_bUpdate = true;
				m_iAni++;
				for (; m_tAni > 1f / FPS; m_tAni -= 1f / FPS)
				{
					m_iAni++;
				}
				// On overrun, looping restarts at frame 0 rather than wrapping by the excess. A
				// non-looping animation clamps to the last frame, stops and sets the end flag.
				// With autoHideAfterEffect it also returns to the ready state, which hides
				// everything and calls Stop because automaticallyStart is now false.
				if (m_iAni >= m_length)
				{
					if (loop)
					{
						m_iAni = 0;
					}
					else
					{
						m_iAni = m_length - 1;
						m_stPlay = PLAY_2D_ANI.STOP;
						m_bEnd = true;
						if (autoHideAfterEffect)
						{
							m_iAni = -1;
							automaticallyStart = false;
							ChangeObjState(0);
						}
					}
				}
			}
			if (m_iPrevAni != m_iAni)
			{
				m_bUpdate = true;
			}
		}
		if (!m_bUpdate)
		{
			return;
		}
		if (isFramedFromMeshGroup)
		{
			// Only index m_iAni is shown and every other frame is hidden; when the index is -1,
			// all frames are hidden.
			for (int i = 0; i < m_length; i++)
			{
				if (m_iAni == i)
				{
					frameMeshGroup[m_iAni].Show();
				}
				else
				{
					frameMeshGroup[i].Hide();
				}
			}
		}
		else
		{
			for (int j = 0; j < m_length; j++)
			{
				if (m_iAni == j)
				{
					frameMesh[m_iAni].Show();
				}
				else
				{
					frameMesh[j].Hide();
				}
			}
		}
		m_iPrevAni = m_iAni;
	}

	public void Play()
	{
		// Resuming from PAUSE keeps the current frame, while any other state restarts at frame 0.
		if (m_stPlay == PLAY_2D_ANI.PAUSE)
		{
			m_tAni = 0f;
			m_iPrevAni = -1;
		}
		else
		{
			m_tAni = 0f;
			m_iAni = 0;
			m_iPrevAni = -1;
		}
		m_bEnd = false;
		m_stPlay = PLAY_2D_ANI.PLAY;
		m_bUpdate = true;
		ChangeObjState(1);
	}

	public void Stop()
	{
		// Stop keeps the object in its current state; in the live state the -1 index hides all
		// frames on the next update.
		m_tAni = 0f;
		m_iAni = -1;
		m_stPlay = PLAY_2D_ANI.STOP;
		m_bUpdate = true;
	}

	public void Pause()
	{
		// Pause stops time from accumulating, but the live state keeps the current frame
		// displayed.
		m_stPlay = PLAY_2D_ANI.PAUSE;
	}

	public bool IsEnd()
	{
		return m_bEnd;
	}

	public void SetLoop(bool bLoop)
	{
		loop = bLoop;
	}

	public PLAY_2D_ANI GetPlayState()
	{
		return m_stPlay;
	}

	public float GetTimeToSpecialFrame()
	{
		// For example, a specialFrame of 15 at 30 FPS gives 0.5 seconds.
		return (float)specialFrame / FPS;
	}

	public float GetTimeTotalFrame()
	{
		return (float)m_length / FPS;
	}

	public float GetTimePerFrame()
	{
		return 1f / FPS;
	}

	public float GetFPS()
	{
		return FPS;
	}

	public void SetFPS(float newFPS)
	{
		FPS = newFPS;
	}

	public void SetFrame(int frame)
	{
		// The bounds come from frameMesh even in mesh-group mode.
		if (frame >= 0 && frame < frameMesh.Length)
		{
			m_iAni = frame;
			m_bUpdate = true;
		}
	}

	public void SetFrameFromRatio(float frameRatio)
	{
		if (frameMesh.Length > 0)
		{
			int frame = 0;
			float lastFrame = frameMesh.Length - 1;
			if (frameRatio < 0f)
			{
				frame = 0;
			}
			else if (frameRatio >= 1f)
			{
				frame = frameMesh.Length - 1;
			}
			else
			{
				// Rounds to the nearest frame. For example, with 5 meshes a ratio of 0.6 gives 0.6
				// × 4 + 0.5 = 2.9, so frame 2.
				frame = (int)(frameRatio * lastFrame + 0.5f);
			}
			SetFrame(frame);
		}
	}

	public void SetScale(float scale)
	{
		rsqMeshController[] meshes = frameMesh;
		foreach (rsqMeshController mesh in meshes)
		{
			mesh.SetScale(scale);
		}
	}

	public void SetPos(Vector3 pos)
	{
		rsqMeshController[] meshes = frameMesh;
		foreach (rsqMeshController mesh in meshes)
		{
			mesh.SetPos(pos);
		}
	}

	public void SetAngle(float angle, Vector3 axis)
	{
		rsqMeshController[] meshes = frameMesh;
		foreach (rsqMeshController mesh in meshes)
		{
			mesh.SetAngle(angle, axis);
		}
	}

	public void SetColor(Color color)
	{
		rsqMeshController[] meshes = frameMesh;
		foreach (rsqMeshController mesh in meshes)
		{
			mesh.SetColor(color);
		}
	}

	public void SetColor(float r, float g, float b)
	{
		rsqMeshController[] meshes = frameMesh;
		foreach (rsqMeshController mesh in meshes)
		{
			mesh.SetColor(r, g, b);
		}
	}

	public void SetAlpha(float alpha)
	{
		rsqMeshController[] meshes = frameMesh;
		foreach (rsqMeshController mesh in meshes)
		{
			mesh.SetAlpha(alpha);
		}
	}

	public void SetTexture(Texture2D texture)
	{
		rsqMeshController[] meshes = frameMesh;
		foreach (rsqMeshController mesh in meshes)
		{
			mesh.SetTexture(texture);
		}
	}

	public void Hide()
	{
		rsqMeshController[] meshes = frameMesh;
		foreach (rsqMeshController mesh in meshes)
		{
			mesh.Hide();
		}
		// Only frameMesh entries are hidden before the component is disabled; mesh groups are left
		// as they are.
		base.enabled = false;
	}

	public void Show()
	{
		// Only the current frame is re-shown; an index of -1 shows nothing.
		if (m_iAni >= 0 && m_iAni < frameMesh.Length)
		{
			frameMesh[m_iAni].Show();
		}
		base.enabled = true;
	}

	public bool IsVisible()
	{
		rsqMeshController[] meshes = frameMesh;
		foreach (rsqMeshController mesh in meshes)
		{
			if (mesh.IsVisible())
			{
				return true;
			}
		}
		return false;
	}
}
