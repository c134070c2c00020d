/// <summary>
/// Width and height, in pixels, as a TexturePacker atlas writes them ({"w", "h"}).
/// </summary>
public struct FrameSize
{
	public float w;
	public float h;
}
