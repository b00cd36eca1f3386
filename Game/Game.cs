/*
 * Static high score and game state, shared without needing an instance.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
	public enum GameState
	{
		Start,
		Playing,
		GameOver

	}
	public static int highScore;
	public static GameState gameState;
}
