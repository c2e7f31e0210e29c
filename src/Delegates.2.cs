using System;
using UnityEngine;


// LoadAssetDelegate defines the signature for methods that load assets by path and type.
public delegate UnityEngine.Object LoadAssetDelegate( string path, Type type );
/// <summary>
/// Turns a GUID into an asset path, the reverse of GUIDFromPathDelegate.
/// </summary>
public delegate string PathFromGUIDDelegate( string path );
