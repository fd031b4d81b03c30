/*
 * Carries the parameters of one event as four name-keyed tables, one each for int, bool, float and
 * string values. AddParam keeps the first value given for a name, the getters return 0, false, 0.0
 * or an empty string for unknown names, and the list getters hand back the live dictionaries, so
 * edits through them change this event.
 */
using UnityEngine;
using System.Collections.Generic;

public class NativeEvent_Unit
{
	Dictionary<string, int> m_lParam_Int	= new Dictionary<string, int>();
	Dictionary<string, bool> m_lParam_Bool	= new Dictionary<string, bool>();
	Dictionary<string, float> m_lParam_Float = new Dictionary<string, float>();
	Dictionary<string, string> m_lParam_String = new Dictionary<string, string>();

	public NativeEvent_Unit()
	{
		m_lParam_Int.Clear();
		m_lParam_Bool.Clear();
		m_lParam_Float.Clear();
		m_lParam_String.Clear();
	}

	public void AddParam(string varName, int var)
	{
		// A duplicate name is ignored, so adding "count" 1 then 2 keeps 1; a null name makes
		// ContainsKey throw ArgumentNullException.
		if(!m_lParam_Int.ContainsKey(varName))
		{
			m_lParam_Int.Add(varName, var);
		}
	}

	public void AddParam(string varName, bool var)
	{
		if(!m_lParam_Bool.ContainsKey(varName))
		{
			m_lParam_Bool.Add(varName, var);
		}
	}

	public void AddParam(string varName, float var)
	{
		if(!m_lParam_Float.ContainsKey(varName))
		{
			m_lParam_Float.Add(varName, var);
		}
	}

	public void AddParam(string varName, string var)
	{
		if(!m_lParam_String.ContainsKey(varName))
		{
			m_lParam_String.Add(varName, var);
		}
	}

	/// <summary>
	/// A stored 0 and a missing name return the same value; GetEventList_Int can tell them apart.
	/// </summary>
	public int GetEventValue_Int(string varName)
	{
		if(m_lParam_Int.ContainsKey(varName))
		{
			return m_lParam_Int[varName];
		}

		return 0;
	}

	public bool GetEventValue_Bool(string varName)
	{
		if(m_lParam_Bool.ContainsKey(varName))
		{
			return m_lParam_Bool[varName];
		}
		
		return false;
	}

	public float GetEventValue_Float(string varName)
	{
		if(m_lParam_Float.ContainsKey(varName))
		{
			return m_lParam_Float[varName];
		}
		
		return 0.0f;
	}

	public string GetEventValue_String(string varName)
	{
		if(m_lParam_String.ContainsKey(varName))
		{
			return m_lParam_String[varName];
		}
		
		return string.Empty;
	}

	/// <summary>
	/// Returns the dictionary itself, not a copy.
	/// </summary>
	public Dictionary<string, int> GetEventList_Int()
	{
		return m_lParam_Int;
	}

	public Dictionary<string, bool> GetEventList_Bool()
	{
		return m_lParam_Bool;
	}
	public Dictionary<string, float> GetEventList_Float()
	{
		return m_lParam_Float;
	}
	public Dictionary<string, string> GetEventList_String()
	{
		return m_lParam_String;
	}
}
