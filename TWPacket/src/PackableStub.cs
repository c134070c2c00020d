using UnityEngine;

///<note>No dependencies should be placed on a PackableImage based chunk of data from
///within the Game code itself.  It is attached to the images for quick checking purposes
///within the editor and is only used for extensions.  If it's a required part of the game
///we can come up with an in-game mechanism.</note>
public abstract class PackableStub : MonoBehaviour
{
///<note>
///This is used only here.  If you call it within the game, it won't do what you expect.
///So, don't call it other than within the tool system.
///</note>
public abstract void Aggregate(PathFromGUIDDelegate guid2Path, LoadAssetDelegate load, GUIDFromPathDelegate path2Guid);

/// <summary>
/// This should be implemented by the tool stub to yield source textures.
/// </summary>
public abstract Texture2D[] SourceTextures{get;}

/// <summary>
/// Returns the packed material for this stub; if it cannot be created,
/// <paramref name="errString"/> describes what went wrong.
/// </summary>
public abstract Material GetPackedMaterial(out string errString);

/// <summary>
/// You must implement this to provide spriteframe source data.
/// </summary>
public abstract CSpriteFrame[] SpriteFrames{get;}

/// <summary>
/// Sets the uvs for this stub explicitly.
/// </summary>
public abstract void SetUVs(Rect uvs);

/// <summary>
/// Indicates whether the images should be left untrimmed.
/// </summary>
public abstract bool DoNotTrimImages{get;set;}

/// <summary>
/// If you don't have a default frame, then this should return null
/// </summary>
public abstract CSpriteFrame DefaultFrame{get;}
}
