// Stand-in for the SpriteManager 2 / EZ GUI editor hook that turns an asset path into a GUID.
public delegate string GUIDFromPathDelegate(string path);
