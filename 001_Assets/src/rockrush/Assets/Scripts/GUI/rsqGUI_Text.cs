/*
 * At Start, assigns pFont to ptext and caches its Transform.
 */
using UnityEngine;

public class rsqGUI_Text : MonoBehaviour
{
	private Transform m_transform;

	public GUIText ptext;
	public Font pFont;	
	
	void Start ()
	{
		m_transform = transform;
		ptext.font = pFont;
	}
	
	void Update ()
	{
	}
}
