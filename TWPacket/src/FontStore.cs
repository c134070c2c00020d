using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps Unity TextAsset <see cref="SpriteFont"/> definitions to the memory <see cref="SpriteFont"/>,
/// creating it as needed.
/// </summary>
public static class FontStore
{
static SpriteFont[] mfonts = new SpriteFont[0];
public static SpriteFont FindFontAsset(TextAsset fn)
{
// A null asset yields null and never adds a cache entry.
if (fn == null)
{
return null;
}
int i;
for (i = 0; i < mfonts.Length; ++i)
{
if (mfonts[i].fontDef == fn)
{
// Outside play mode the asset may have changed, so each lookup rebuilds and replaces the cached
// font.
if (!Application.isPlaying)
{
// Build Time: Make sure to re-parse the fonts.
mfonts[i] = new SpriteFont(fn);
}
return mfonts[i];
}
}
SpriteFont sf = new SpriteFont(fn);
AddFont(sf);
return sf;
}
static void AddFont(SpriteFont sf)
{
SpriteFont[] fs = new SpriteFont[mfonts.Length + 1];
mfonts.CopyTo(fs, 0);
fs[mfonts.Length] = sf;
mfonts = fs;
}
}
