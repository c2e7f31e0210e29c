using System;

using UnityEngine;

/// <summary>
/// Loads an asset from a path string and a type and returns it as a UnityEngine.Object.
/// </summary>
public delegate UnityEngine.Object AssetLoaderDelegate ( string path, Type type );
public delegate string GUIDFromPathDelegate ( string path );
public delegate string GetAssetPathDelegate ( UnityEngine.Object asset );


// LoadAssetDelegate defines the signature for methods that load assets by path and type.
public delegate UnityEngine.Object LoadAssetDelegate( string path, Type type );
/// <summary>
/// Turns a GUID into an asset path, the reverse of GUIDFromPathDelegate.
/// </summary>
public delegate string PathFromGUIDDelegate( string guid );
