/*
 * Declares an empty rsqUnity subclass that adds no members or behavior.
 */
using UnityEngine;

public class scnMultiSelectMusic_Master : rsqUnity
{
}
