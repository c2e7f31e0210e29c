/*
 * Three serializable jump states: in the air, about to land, or grounded.
 */
using System;

[System.Serializable]
public enum IsJump {
	IsJumping = 0,
	AboutToLand = 1,
	NotJumping = 2,
}
