/*
 * Shows an integer as a row of digit groups, where unit i stands for the 10^i place and its digits
 * are placed between two tag markers. InitGroupBase clones decimalGroup maxCipher-1 times, wraps
 * each group in a midetorTUX_DecimalUnit that finds ten children named prefix+0..9, and then draws
 * initNumber. SetNumber picks the digit in each unit, hides leading places according to printType,
 * and places the printed units according to alignType. Both Show overloads call SetNumber again
 * with a forced redraw so the digit visibility is set once more after the base Show.
 */
using UnityEngine;

public class midetorTUX_NumberGroup : midetorTUX_GroupBase
{
	public int maxCipher = 5;
	public string numObjPrefix = "Num_";
	public midetorTUX_GroupBase decimalGroup;
	public midetorTUX_Tag[] decimalTag;
	public NUM_PRINT_TYPE printType;

	public NUM_ALIGN_TYPE alignType;
	public int initNumber;

	private midetorTUX_DecimalUnit[] m_lDecimal;
	private int m_nCipher;
	private float m_distanceCipher;
	private float m_distanceTotal;
	
	private float m_tChange;
	private bool m_bChangeEffect;
	private int m_nPrintedChiper;
	private int m_prevNumber;
	private int m_number = -1;
	
	private Vector3[] m_decimalPos;
	private bool m_bInitialized;

	public midetorTUX_NumberGroup()
	{
	}

	protected override void InitGroupBase()
	{
		base.InitGroupBase();
		
		AssignTransform_Force();
		
		m_nCipher = maxCipher;
		m_lDecimal = new midetorTUX_DecimalUnit[m_nCipher];
		m_decimalPos = new Vector3[m_nCipher];
		
		// This needs at least two tags and maxCipher of 2 or more. Example: tags at x 0 and x 4
		// with maxCipher 5 give one unit between digit places.
		m_distanceTotal = decimalTag[1].transform.position.x - decimalTag[0].transform.position.x;
		m_distanceCipher = m_distanceTotal / (m_nCipher - 1);

		
		m_lDecimal[0] = new midetorTUX_DecimalUnit(decimalGroup, numObjPrefix);
		for(int i = 1 ; i < m_nCipher ; i++)
		{
			midetorTUX_GroupBase newGroup = (midetorTUX_GroupBase)LoadUnity(decimalGroup.gameObject);
			newGroup.enabled = false;
			newGroup.enabled = true;
			Append(newGroup.gameObject);

			// The "_i" suffix gives each clone a distinct TUX and object name.
			newGroup.TUX_Name = decimalGroup.TUX_Name + "_" + i;
			newGroup.name = decimalGroup.name + "_" + i;
			newGroup.LinkChildTUX();
			
			newGroup.AllocRenderer_Force();
			
			newGroup.transform.position = decimalGroup.transform.position;
			newGroup.transform.localScale = decimalGroup.transform.localScale;
			
			m_lDecimal[i] = new midetorTUX_DecimalUnit(newGroup, numObjPrefix);
			
			newGroup.SetRelativeAlpha(1.0f);
		}
				
		// Hide(false) hides each group but leaves its visible flag set; SetNumber below then shows
		// the correct digit.
		for(int i = 0 ; i < m_nCipher ; i++)
		{
			m_lDecimal[i].Hide(false);
		}
		
		m_bInitialized = true;
		
		// m_number is reset to 0, and bAlwaysChange forces a redraw even when initNumber is 0.
		m_number = 0;
		m_prevNumber = m_number;
		
		LinkChildTUX();
		
		SetNumber(initNumber, true);
	}

	protected override void InitUI()
	{
	}
	
	protected override void InitProcessUI()
	{
	}
	
	protected override void ProcessUI()
	{
	}

	/// <summary>
	/// Unlike SetNumber(n, true), this redraws only when the value changes.
	/// </summary>
	public void Setnumber(int number)
	{
		SetNumber(number, false);
	}
 
	public void SetNumber(int number, bool bAlwaysChange)
	{
		if(m_number != number || bAlwaysChange)
		{
			m_prevNumber = m_number;
			m_number = number;

			for(int i = 0 ; i < m_nCipher ; i++)
			{
				// Example: 307 gives 7, 0, 3, 0, 0 for places 0 to 4. Places at or above maxCipher
				// are dropped, so 123456 shown with 5 places reads 23456.
				m_lDecimal[i].SetDecimal(m_number / (int)Mathf.Pow(10, i) % 10, true);
			}
			
			m_nPrintedChiper = m_nCipher;
			// This counts significant digits: the first i where 10^i exceeds the number. For 307,
			// 1000 > 307 at i = 3, so three digits are printed. If no power exceeds the number,
			// the count stays at maxCipher.
			for(int i = 0 ; i < m_nCipher ; i++)
			{
				if((int)Mathf.Pow(10, i) > m_number)
				{
					m_nPrintedChiper = i;
					break;
				}
			}

			// Zero would give a count of 0 (since 1 > 0), so it is forced to one place.
			if(m_number == 0)
				m_nPrintedChiper = 1;

			switch(printType)
			{
				// Leading places are hidden, and zero is hidden entirely, so 0 displays as blank.
				case NUM_PRINT_TYPE.NONE_0_PRINT:
					for(int i = m_nPrintedChiper ; i < m_nCipher ; i++)
					{
						m_lDecimal[i].Hide(true);
					}
					
					if(m_number == 0)
						m_lDecimal[0].Hide(true);
					
					break;
					
				// Every place is printed, including leading zeros.
				case NUM_PRINT_TYPE.ALL_CIPHER_PRINT:
					m_nPrintedChiper = m_nCipher;
					break;
					
				// Same as NONE_0_PRINT, except that zero keeps its ones place and shows a single
				// 0.
				case NUM_PRINT_TYPE.ALSO_0_PRINT:
					if(number == 0)
					{
						for(int i = 1 ; i < m_nCipher ; i++)
						{
							m_lDecimal[i].Hide(true);
						}
					}
					else
					{
						for(int i = m_nPrintedChiper ; i < m_nCipher ; i++)
						{
							m_lDecimal[i].Hide(true);
						}
					}
					break;
			}
		
		
			if(printType != NUM_PRINT_TYPE.ALL_CIPHER_PRINT)
			{
				// Example for CENTER: tag midpoint x = 2, three digits, spacing 1: the start is 2
				// - 1 = 1, so the digits go at x 1, 2 and 3.
				switch(alignType)
				{
					case NUM_ALIGN_TYPE.RIGHT:
					{
						Vector3 pos = decimalTag[0].m_transform.position;
						
						for(int i = 0 ; i < m_nPrintedChiper ; i++)
						{
							m_decimalPos[i] = pos;
							pos.x += m_distanceCipher;
						}
						
						break;
					}
					
					case NUM_ALIGN_TYPE.LEFT:
					{
						Vector3 pos = decimalTag[1].m_transform.position;
						
						// LEFT anchors the highest printed place at tag 1 and steps back toward
						// lower places.
						for(int i = m_nPrintedChiper - 1 ; i >= 0 ; i--)
						{
							m_decimalPos[i] = pos;
							pos.x -= m_distanceCipher;
						}
						break;
					}
					
					case NUM_ALIGN_TYPE.CENTER:
					{
						Vector3 pos = (decimalTag[1].m_transform.position + decimalTag[0].m_transform.position) / 2;
						pos.x -= m_distanceCipher * (m_nPrintedChiper - 1) / 2;
						
						for(int i = 0 ; i < m_nPrintedChiper ; i++)
						{
							m_decimalPos[i] = pos;
							pos.x += m_distanceCipher;
						}
						break;
					}
				}
			}
			else
			{
				// All places are laid out from tag 0 at even spacing, so the last one lands on tag
				// 1.
				Vector3 pos = decimalTag[0].m_transform.position;
				
				for(int i = 0 ; i < m_nPrintedChiper ; i++)
				{
					m_decimalPos[i] = pos;
					pos.x += m_distanceCipher;
				}
			}
			
			// Hidden units are not moved and keep their earlier positions.
			for(int i = 0 ; i < m_nPrintedChiper ; i++)
			{
				m_lDecimal[i].TUX.SetPos(m_decimalPos[i]);
			}
		}
	}
 
 		
	public override void Show(){
		base.Show();
		SetNumber(m_number, true);
	}
	public override void Show(bool bForce){
		base.Show(bForce);
		SetNumber(m_number, true);
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "TUX_Group_Non.png");
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.DrawIcon(transform.position, "TUX_Group_Sel.png");
	}
}

/// <summary>
/// Wraps one digit group whose ten children are the glyphs 0 to 9; only the child for m_num is
/// shown.
/// </summary>
public class midetorTUX_DecimalUnit
{
	private midetorTUX_GroupBase m_decimalGroup;
	private midetorTUX_Graphic[] m_lNumber = new midetorTUX_Graphic[10];
	private int m_num;
	private bool m_bVisible;

	public midetorTUX_DecimalUnit(midetorTUX_GroupBase decimalGroup, string prefixName)
	{
		m_decimalGroup = decimalGroup;
		for(int i = 0 ; i < 10 ; i++)
		{
			// Each child must be a midetorTUX_Graphic, or the cast throws.
			m_lNumber[i] = (midetorTUX_Graphic)m_decimalGroup.GetChildTUXObject(prefixName + i);
		}
		m_bVisible = false;
	}

	/// <summary>
	/// The group is always hidden; the argument only sets the flag that the next Show reads.
	/// </summary>
	public void Hide(bool bDisable)
	{
		m_decimalGroup.UnlockRender();
		m_decimalGroup.Hide(true);
		m_bVisible = !bDisable;
	}
	
	/// <summary>
	/// First hides the whole group, then reveals only the child for m_num when flagged visible, and
	/// calls LockRender at the end.
	/// </summary>
	public void Show()
	{
		m_decimalGroup.UnlockRender();
		m_decimalGroup.Hide();
		
		if(m_bVisible)
		{
			m_lNumber[m_num].UnlockRender();
			m_lNumber[m_num].Show(true);
		}
		
		m_decimalGroup.LockRender();
	}

	/// <summary>
	/// decimalNum indexes the ten glyphs, so it must be between 0 and 9.
	/// </summary>
	public void SetDecimal(int decimalNum, bool bShow)
	{
		m_num = decimalNum;
		m_bVisible = bShow;
		
		this.Show();
	}

	public int GetDecimal()
	{
		return m_num;
	}

	public midetorTUX_GroupBase TUX
	{
		get
		{
			return m_decimalGroup;
		}
	}
}
