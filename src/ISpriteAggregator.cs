/*
 * Contract for objects that gather source textures into sprite frames through injected GUID, path
 * and asset-loading callbacks, then expose the packed material, a default frame and a UV setter.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

public interface ISpriteAggregator
{
    void Aggregate( PathFromGUIDDelegate guid2Path, LoadAssetDelegate load, GUIDFromPathDelegate path2Guid );

    Texture2D[] SourceTextures { get; }

    CSpriteFrame[] SpriteFrames { get; }

    Material GetPackedMaterial( out string errString );

    CSpriteFrame DefaultFrame { get; }

    void SetUVs( Rect uvs );

    GameObject gameObject { get; }

    bool DoNotTrimImages { get; }
}
