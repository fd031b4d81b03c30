/*
 * A note renderer that adds nothing to rsqSquareRenderable and uses its flipbook unchanged.
 */
using UnityEngine;

public class rsqSquareRenderNormal : rsqSquareRenderable {

}
