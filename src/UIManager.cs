/*
 * Declares callback types that convert between asset paths and GUIDs, get an asset's path, and
 * load assets by path and type.
 */
using System;

using UnityEngine;

public delegate string GUIDFromPathDelegate( string path );

public delegate string PathFromGUIDDelegate( string guid );

public delegate UnityEngine.Object LoadAssetDelegate( string path, Type type );

public delegate string GetAssetPathDelegate( UnityEngine.Object asset );

public delegate UnityEngine.Object AssetLoaderDelegate( string path, Type type );
