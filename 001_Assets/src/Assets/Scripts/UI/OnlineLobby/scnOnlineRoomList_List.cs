using UnityEngine;
using LitJson;
using rsqCutUnity;

public class scnOnlineRoomList_List : rsqSlidable
{

}
