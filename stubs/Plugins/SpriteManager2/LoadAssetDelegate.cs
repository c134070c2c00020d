// Stand-in for the SpriteManager 2 / EZ GUI editor hook that loads an asset by path.
public delegate UnityEngine.Object LoadAssetDelegate(string path, System.Type type);
