using System;

using UnityEngine;

/// <summary>
/// Loads an asset from a path string and a type and returns it as a UnityEngine.Object.
/// </summary>
public delegate UnityEngine.Object AssetLoaderDelegate ( string path, Type type );
public delegate string GUIDFromPathDelegate ( string guid );
public delegate string GetAssetPathDelegate ( UnityEngine.Object asset );
