/*
 * Empty scene class derived from rsqUnity; it declares no members.
 */
using UnityEngine;

public class scnOnlineMainMenu_Master : rsqUnity
{

}
