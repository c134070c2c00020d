using System;
using UnityEngine;

/// <summary>
/// One sprite of a TexturePacker atlas: entry index of the atlas' "frames" list, with its file name and its
/// rectangle in the atlas image.
/// </summary>
public class Frame : IDisposable
{
	public struct FrameRect
	{
		public Vector2 position;
		public FrameSize size;
	}

	public string filename;
	public FrameRect frame;

	public Frame(JSONObject frames, int index)
	{
		JSONObject entry = frames.list[index];
		filename = entry.GetField("filename").str;

		JSONObject rect = entry.GetField("frame");
		frame.position = new Vector2(rect.GetField("x").f, rect.GetField("y").f);
		frame.size.w = rect.GetField("w").f;
		frame.size.h = rect.GetField("h").f;
	}

	public void Dispose()
	{
		filename = null;
	}
}
