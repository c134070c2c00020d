// Stand-in for the SpriteManager 2 / EZ GUI editor hook that turns an asset GUID into a path.
public delegate string PathFromGUIDDelegate(string guid);
