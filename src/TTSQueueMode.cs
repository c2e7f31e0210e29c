/*
 * Lists two queue modes with fixed values: Flush is 0 and Add is 1.
 */
using UnityEngine;

public enum TTSQueueMode { Flush = 0, Add = 1 };
