/*
 * Holds state shared across scripts for the whole process: the respawn pose, the checkpoint flag,
 * the timer and the outcome flags. It is a plain class with a private constructor, and the first
 * read of Instance creates the only object.
 */
using UnityEngine;

public class GameManager {

	static GameManager instance;

	public bool camercheck;

	public bool gamewin;
	public bool gameover;

	public bool firsttime;
	public int checkpoint;
	public bool b_IsGameOver;
	public bool b_IsTimeEnable;
	public Quaternion rotations;
	public GameObject cars;

	public GameObject mainplayer;
	public GameObject newplayer;
	public bool checkforgameover;

	public float timer = 60;

	private GameManager()
	{
	}

	public static GameManager Instance
	{
		get
		{
			if( instance == null )
				instance = new GameManager();
			return instance;
		}
	}

	public Vector3 position;

	public float totaltime;
}
