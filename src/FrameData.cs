/// <summary>
/// Texture coordinates, size and draw offset of one sprite frame.
/// </summary>
public class FrameData
{
	#region UV, W, H, OffsetX, OffsetY

	public float mU0;
	public float mV0;
	public float mU1;
	public float mV1;
	public float mWidth;
	public float mHeight;
	public float mOffsetX;
	public float mOffsetY;

	#endregion
}
