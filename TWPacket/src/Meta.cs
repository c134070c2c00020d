/*
 * Holds the meta block of a TexturePacker JSON frame file; the constructor copies each field out
 * of the given JSON object and reads size only when a size entry exists.
 */
using System;

public class Meta : IDisposable
{
	public string app;
	public string version;
	public string image;
	public string format;
	public FrameSize size;
	public float scale;
	public string smartupdate;

	public Meta(JSONObject json)
	{
		app = json.GetField("app").str;
		version = json.GetField("version").str;
		image = json.GetField("image").str;
		format = json.GetField("format").str;
		JSONObject tmpJson;
		if (null != (tmpJson = json.GetField("size")))
		{
			size.w = tmpJson.GetField("w").f;
			size.h = tmpJson.GetField("h").f;
		}
		scale = json.GetField("scale").f;
		smartupdate = json.GetField("smartupdate").str;
	}

	/// <summary>
	/// Nothing to release here, but TexturePackerObject.Dispose still calls it.
	/// </summary>
	public void Dispose()
	{
	}
}
