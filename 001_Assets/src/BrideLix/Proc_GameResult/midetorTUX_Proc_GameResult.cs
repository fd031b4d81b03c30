/*
 * MonoBehaviour whose Start and Update hooks are empty, so it does nothing.
 */
using UnityEngine;

public class midetorTUX_Proc_GameResult : MonoBehaviour
{
	public midetorTUX_Proc_GameResult()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
