/*
 * Pairs a network player with a request delay and a live flag.
 */
using UnityEngine;

public struct sProfileRequestPair
{
	public UnityEngine.NetworkPlayer m_netPlayer;
	public float m_requestDelayTime;
	public bool m_bLive;
}
