/*
 * States of one level held by BreakoutGame: playing until HitBlock wins or LostBall loses.
 */
using UnityEngine;

public enum BreakoutGameState { 
	playing,
	won,
	lost,
}
