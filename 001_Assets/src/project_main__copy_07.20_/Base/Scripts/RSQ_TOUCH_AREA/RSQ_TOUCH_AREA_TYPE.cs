/// <summary>
/// There are only two shapes. RECT, HEIGHT and SQUARE all equal AABB (0).
/// </summary>
public enum TOUCH_AREA_TYPE
{
    AABB = 0,
    CIRCLE,

    // the width x height area under the names other files use
    RECT = AABB,
    HEIGHT = AABB,
    SQUARE = AABB,
}

public enum TOUCH_AREA_PROJECTION_TYPE
{
	Front_Only = 0,
	Back_Only,
	Center_Only,
	Front_to_Back,
}
