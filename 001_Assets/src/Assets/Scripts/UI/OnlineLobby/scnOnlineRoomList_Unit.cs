/*
 * Room list entry unit with no members of its own.
 */
using UnityEngine;
using LitJson;

public class scnOnlineRoomList_Unit : rsqUnity
{

}
