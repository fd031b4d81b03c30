// values that rsqResource, rsqLoadManager, rsqScript and rsqBMSReader take and return as int, under the enum names their callers use, missing from the first commit
// where a file comes from (rsqResource.Load/LoadImage resSrcType: 1 = the Resources folder, else the documents folder)
public enum RES_SRC_TYPE
{
	EXTERNAL = 0,
	EMBED = 1,

	// the same values under the names other files use
	EMBEDDED = EMBED,		// RESOURCE_IMAGE_TYPE
	ASSET = EMBED,			// MIDETOR_RESOURCE_TYPE
	RESOURCE = EMBED,		// ASSET_SOURCE
	ASSETBUNDLE = EXTERNAL,	// ASSET_SOURCE
}

// how a song's files are packed (the song selection passes 1: sound and chart in one pack, or both embedded)
public enum RES_PACK_TYPE
{
	MERGE = 1,
}

// rsqResource.Load
public enum RES_LOAD_RESULT
{
	SUCCESS = 1,
}

// rsqScript.Load
public enum MIDETOR_SCRIPT_LOAD_RESULT
{
	SUCCESS = 1,
}

// rsqBMSReader.Load and rsqNoteList.Parse
public enum READER_PROCESS
{
	SUCCESS = 1,
}
