/*
 * Three serializable lane values: left as 0, right as 1, center as 2.
 */
using System;

[System.Serializable]
public enum Lane {
	Left = 0,
	Right = 1,
	Center = 2,
}
