/*
 * Holds one color scheme, keyed by m_type, with the normal, touched and toggle colors for buttons,
 * scroll areas and background circles.
 */
using UnityEngine;

public class sTUX_GlobalColor {
	public TUX_GLOBAL__COLOR_TYPE m_type;
	
	public Color buttonAuto__Normal;
	public Color buttonAuto__Touch;

	public Color buttonToggle__Off;
	public Color buttonToggle__Touch;
	public Color buttonToggle__On;

	public Color scrollBG_Normal;
	public Color scrollBG_Touch;

	public Color scrollBody_Normal;
	public Color scrollBody_Touch;

	public Color BG_HueColor;

	public Color BG_MainCircle_Small;
	public Color BG_MainCircle_Large;
}
