/*
 * Declares an empty class holding only a parameterless constructor and no members.
 */
using UnityEngine;

public class rsqFileSkinPackHeader
{
    public rsqFileSkinPackHeader()
	{
	}
}
