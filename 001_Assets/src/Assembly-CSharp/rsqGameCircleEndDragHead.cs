/*
 * Declares a drag-head end marker that adds no members to the rsqGameCircleEndable it extends.
 */
using System.IO.IsolatedStorage;
using LitJson;
using UnityEngine;

public class rsqGameCircleEndDragHead : rsqGameCircleEndable
{
}
