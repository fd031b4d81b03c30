// CmdDef: the CMD commands (rsqEnum.cs) under the names the AnyPacket classes use; each constant is its CMD member.
public static class CmdDef
{
	// brouter <-> dedicated
	public const CMD B_REQ__JOIN_ROOM				= CMD.REQ__B_D__JoinRoom;
	public const CMD B_ANS__JOIN_ROOM				= CMD.ANS__B_D__JoinRoom;

	public const CMD D_REQ__REMOVE_ROOM				= CMD.REQ__D_B__RemoveRoom;
	public const CMD D_ANS__REMOVE_ROOM				= CMD.ANS__D_B__RemoveRoom;
	public const CMD D_REQ__CHANGE_ROOM_ATTRIBUTE	= CMD.REQ__D_B__ChangeRoomData;

	// client <-> brouter
	public const CMD C_REQ__JOIN_ROOM				= CMD.REQ__C_B__JoinRoom;
	public const CMD C_BRC__JOIN_ROOM				= CMD.BRC__C_B__JoinRoom;

	public const CMD C_BRC__NOTICE_CONNECTED_USER	= CMD.BRC__B_C__NoticeConnectedUser;
	public const CMD C_REQ__NOTICE_MESSAGE			= CMD.REQ__C_B__NoticeMessage;
	public const CMD C_BRC__NOTICE_MESSAGE			= CMD.BRC__B_C__NoticeMessage;

	public const CMD C_REQ__SURVIVE					= CMD.REQ__C_B__Survive;

	// client <-> dedicated
	public const CMD C_REQ__QUIT_ROOM				= CMD.REQ__C_D__QuitRoom;
	public const CMD C_ANS__QUIT_ROOM				= CMD.ANS__C_D__QuitRoom;
	public const CMD C_REQ__KICK_PLAYER				= CMD.REQ__C_D__KickPlayer;
	/// <summary>
	/// Named as a RES but bound to the REQ__D_C__KickedByHost request member, so searching the CMD
	/// enum for this name finds nothing.
	/// </summary>
	public const CMD C_RES__KICKED_BY_HOST			= CMD.REQ__D_C__KickedByHost;

	public const CMD C_REQ__CHANGE_ROOM_ATTRIBUTE	= CMD.REQ__C_D__ChangeRoomData;
	public const CMD C_BRC__CHANGE_ROOM_ATTRIBUTE	= CMD.BRC__D_C__ChangeRoomData;

	public const CMD C_REQ__CHAT					= CMD.REQ__C_D__Chat;
	public const CMD C_BRC__CHAT					= CMD.BRC__D_C__Chat;

	/// <summary>
	/// Both names of this pair differ from their CMD members: leaving the wait room is the
	/// ReadyInLobby request, and entering the game is the broadcast that all players are ready in
	/// the lobby.
	/// </summary>
	public const CMD C_REQ__EXIT_WAIT_ROOM			= CMD.REQ__C_D__ReadyInLobby;
	public const CMD C_BRC__ENTER_GAME				= CMD.BRC__D_C__AllPlayerReadyInLobby;

	public const CMD C_REQ__READY_GAME				= CMD.REQ__C_D__ReadyInGame;
	/// <summary>
	/// FORCE here is only a name: the value is the StartGame broadcast member.
	/// </summary>
	public const CMD C_FORCE__START_GAME			= CMD.BRC__D_C__StartGame;

	public const CMD C_REQ__GAME_PLAYER_DATA		= CMD.REQ__C_D__GamePlayerDataChange;
	public const CMD C_BRC__GAME_PLAYER_DATA		= CMD.BRC__D_C__GamePlayerDataChange;

	public const CMD C_REQ__SCORE_UPDATE			= CMD.REQ__C_D__GamePlayerScoreUpdate;
	public const CMD C_BRC__SCORE_UPDATE			= CMD.BRC__D_C__GamePlayerScoreUpdate;

	/// <summary>
	/// A RES name on the REQ__C_D__GamePlayerEnd member; the broadcast below is the all-players
	/// end.
	/// </summary>
	public const CMD C_RES__GAME_PLAYER_END			= CMD.REQ__C_D__GamePlayerEnd;
	public const CMD C_BRC__GAME_ALL_PLAYER_END		= CMD.BRC__D_C__GameAllPlayerEnd;

	/// <summary>
	/// Not the same value as C_REQ__SURVIVE above: this is the client-dedicated Survive member,
	/// that one the client-brouter member.
	/// </summary>
	public const CMD C_REQ__GAME_SURVIVE			= CMD.REQ__C_D__Survive;
}
