/*
 * Slidable room list with no members of its own.
 */
using UnityEngine;
using LitJson;

public class scnOnlineRoomList_List : rsqSlidable
{

}
