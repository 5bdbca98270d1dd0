/*
 * Builds an endless ground strip from pooled blocks. Start groups each easy, normal and hard
 * prefab by which of its three rows (top, mid, bottom) accept a connection, and makes
 * prefabPooling inactive copies of each. Each frame while not paused, once the last block reaches
 * x 0, a random inactive copy is placed 18.8 units to its right. That copy's entry rows match the
 * last block's exit rows. After each blocksBeforeDifficultyChange spawns, the tier steps up,
 * stopping at hard.
 */
using UnityEngine;
using System.Collections.Generic;


public class GroundSpawner : MonoBehaviour
{
	private List<GameObject[]> groundArrayList;
	public GameObject lastSpawnedGround;
	private Vector3 spawnOffset;

	//Groundpieces
	public GameObject[] groundPrefabsEasy;
	public GameObject[] groundPrefabsNormal;
	public GameObject[] groundPrefabsHard;
	public int blocksBeforeDifficultyChange = 20;
	/// <summary>
	/// Copies made per prefab, which caps how many of that block can be active at once.
	/// </summary>
	public int prefabPooling = 3;

	//Prefab pooling
	private List<GameObject[]> prefabs;
	public List<connectionLists> prefabsByDifficulty;

	public int currentDifficulty;
	private int spawned;
	private Game game;

	void Awake()
	{
		game = GameObject.FindWithTag("GameManager").GetComponent<Game>();
	}

	void Start()
	{
		// One connectionLists per tier, indexed by currentDifficulty from 0 to 2 (Easy, Normal,
		// Hard).
		prefabsByDifficulty = new List<connectionLists>(3);
		prefabsByDifficulty.Add(new connectionLists());
		prefabsByDifficulty.Add(new connectionLists());
		prefabsByDifficulty.Add(new connectionLists());

		prefabs = new List<GameObject[]>(3);
		prefabs.Add(groundPrefabsEasy);
		prefabs.Add(groundPrefabsNormal);
		prefabs.Add(groundPrefabsHard);
		ArrangeGroundConnectionArrays(prefabs);
		spawnOffset = new Vector3(18.8f, 0.0f, 0.0f);
	}

	void Update()
	{
		if (!game.IsPaused)
		{
			// Spawns only when the newest block has moved to x <= 0, so at most one block is added
			// per frame.
			if (lastSpawnedGround.transform.position.x <= 0)
			{
				SpawnGroundBlock();
			}
			difficultyCheck();
		}
	}

	private void SetIntoConnectionArray(GameObject[] target, GameObject obj)
	{
		for (int i = 0; i < prefabPooling; ++i)
		{
			target[i] = Instantiate(obj) as GameObject;
			// Each copy's children record their start position now, so pooled enemies can reset to
			// it when disabled.
			target[i].BroadcastMessage("SetEnemyStartPosition", SendMessageOptions.DontRequireReceiver);
			target[i].SetActive(false);
		}
	}

	private void ArrangeGroundConnectionArrays(List<GameObject[]> grounds)
	{
		//Loop through groundsets (easy, normal, hard)
		for (int i = 0; i < grounds.Count; ++i)
		{
			//Loop through groundsets and sort into categories
			for (int j = 0; j < grounds[i].Length; ++j)
			{
				GameObject go = grounds[i][j];
				GroundPrefabProperties gpp = go.GetComponent<GroundPrefabProperties>();
				// The seven branches cover every non-empty mix of the three flags. A prefab with
				// no flag set is not pooled at all.
				if (gpp.canConnectTop && !gpp.canConnectMid && !gpp.canConnectBot)
				{
					prefabsByDifficulty[i].connect1.Add(new GameObject[prefabPooling]);
					SetIntoConnectionArray(prefabsByDifficulty[i].connect1[prefabsByDifficulty[i].connect1.Count - 1], go);
				}
				else if (!gpp.canConnectTop && gpp.canConnectMid && !gpp.canConnectBot)
				{
					prefabsByDifficulty[i].connect2.Add(new GameObject[prefabPooling]);
					SetIntoConnectionArray(prefabsByDifficulty[i].connect2[prefabsByDifficulty[i].connect2.Count - 1], go);
				}
				else if (!gpp.canConnectTop && !gpp.canConnectMid && gpp.canConnectBot)
				{
					prefabsByDifficulty[i].connect3.Add(new GameObject[prefabPooling]);
					SetIntoConnectionArray(prefabsByDifficulty[i].connect3[prefabsByDifficulty[i].connect3.Count - 1], go);
				}
				else if (gpp.canConnectTop && gpp.canConnectMid && !gpp.canConnectBot)
				{
					prefabsByDifficulty[i].connect4.Add(new GameObject[prefabPooling]);
					SetIntoConnectionArray(prefabsByDifficulty[i].connect4[prefabsByDifficulty[i].connect4.Count - 1], go);
				}
				else if (gpp.canConnectTop && !gpp.canConnectMid && gpp.canConnectBot)
				{
					prefabsByDifficulty[i].connect5.Add(new GameObject[prefabPooling]);
					SetIntoConnectionArray(prefabsByDifficulty[i].connect5[prefabsByDifficulty[i].connect5.Count - 1], go);
				}
				else if (!gpp.canConnectTop && gpp.canConnectMid && gpp.canConnectBot)
				{
					prefabsByDifficulty[i].connect6.Add(new GameObject[prefabPooling]);
					SetIntoConnectionArray(prefabsByDifficulty[i].connect6[prefabsByDifficulty[i].connect6.Count - 1], go);
				}
				else if (gpp.canConnectTop && gpp.canConnectMid && gpp.canConnectBot)
				{
					prefabsByDifficulty[i].connect7.Add(new GameObject[prefabPooling]);
					SetIntoConnectionArray(prefabsByDifficulty[i].connect7[prefabsByDifficulty[i].connect7.Count - 1], go);
				}
			}
		}
	}

	private void EnableChildren(GameObject obj)
	{
		for (int i = 0; i < obj.transform.childCount; i++)
		{
			GameObject child = obj.transform.GetChild(i).gameObject;
			if (!child.activeSelf)
				child.SetActive(true);
		}
	}

	private GameObject[] ConnectingGroundsForLastSpawnedGround()
	{
		// Exit rows must match exactly: a block ending at top and bottom only draws from connect5.
		GroundPrefabProperties gpp = lastSpawnedGround.GetComponent<GroundPrefabProperties>();
		try
		{
			if (gpp.endsTop && !gpp.endsMid && !gpp.endsBot)
			{

				return prefabsByDifficulty[currentDifficulty].connect1[Random.Range(0, prefabsByDifficulty[currentDifficulty].connect1.Count)];
			}
			else if (!gpp.endsTop && gpp.endsMid && !gpp.endsBot)
			{
				return prefabsByDifficulty[currentDifficulty].connect2[Random.Range(0, prefabsByDifficulty[currentDifficulty].connect2.Count)];
			}
			else if (!gpp.endsTop && !gpp.endsMid && gpp.endsBot)
			{
				return prefabsByDifficulty[currentDifficulty].connect3[Random.Range(0, prefabsByDifficulty[currentDifficulty].connect3.Count)];
			}
			else if (gpp.endsTop && gpp.endsMid && !gpp.endsBot)
			{
				return prefabsByDifficulty[currentDifficulty].connect4[Random.Range(0, prefabsByDifficulty[currentDifficulty].connect4.Count)];
			}
			else if (gpp.endsTop && !gpp.endsMid && gpp.endsBot)
			{
				return prefabsByDifficulty[currentDifficulty].connect5[Random.Range(0, prefabsByDifficulty[currentDifficulty].connect5.Count)];
			}
			else if (!gpp.endsTop && gpp.endsMid && gpp.endsBot)
			{
				return prefabsByDifficulty[currentDifficulty].connect6[Random.Range(0, prefabsByDifficulty[currentDifficulty].connect6.Count)];
			}
			else if (gpp.endsTop && gpp.endsMid && gpp.endsBot)
			{
				return prefabsByDifficulty[currentDifficulty].connect7[Random.Range(0, prefabsByDifficulty[currentDifficulty].connect7.Count)];
			}
		}
		catch
		{
		}
		// If the matching list for this tier is empty, Random.Range(0, 0) gives 0 and the index
		// throws. The exception is swallowed and null is returned, as it also is when no ends flag
		// is set.
		return null;
	}

	private void SpawnGroundBlock()
	{
		GameObject[] block = ConnectingGroundsForLastSpawnedGround();
		//Loop through block sets and look for unactive set
		for (int i = 0; i < block.Length; ++i)
		{
			// Takes the first inactive copy in the chosen set. If every copy is active, nothing
			// spawns this frame and the check repeats next frame.
			if (!block[i].activeSelf)
			{
				//Enable set, set last spawned to this latest spawned one.
				block[i].SetActive(true);
				// Offset from the previous block's actual position rather than a fixed grid, so
				// any offset it had carries forward.
				block[i].transform.position = lastSpawnedGround.transform.position + spawnOffset;
				// Children switched off during play are turned back on for reuse.
				EnableChildren(block[i]);
				lastSpawnedGround = block[i];
				// Counts blocks placed in the current tier.
				spawned += 1;
				//Spawned one, so breakout of loop.
				break;
			}
		}
	}

	private void difficultyCheck()
	{
		if (blocksBeforeDifficultyChange <= spawned)
		{
			// Hard has no case, so it stays at index 2, while spawned resets either way. With 20,
			// the strip is easy for 20 spawns, normal for the next 20, then hard.
			switch (currentDifficulty)
			{
				case (int)GroundPrefabProperties.Diff.Easy:		// Difficulty change from easy to normal
					currentDifficulty += 1;
					break;
				case (int)GroundPrefabProperties.Diff.Normal:	// Difficulty change from normal to hard
					currentDifficulty += 1;
					break;

			}
			spawned = 0;
		}
	}

	/// <summary>
	/// Pooled sets for one tier, sorted into seven lists by which rows a prefab accepts. X marks an
	/// accepted row in top, mid, bottom order.
	/// </summary>
	public class connectionLists
	{
		public List<GameObject[]> connect1; 	//[  X, N, N ] 
		public List<GameObject[]> connect2; 	//[  N, X, N ] (Edge cases)
		public List<GameObject[]> connect3; 	//[  N, N, X ] 
		public List<GameObject[]> connect4; 	//[  X, X, N ] 
		public List<GameObject[]> connect5; 	//[  X, N, X ] 
		public List<GameObject[]> connect6; 	//[  N, X, X ] 
		public List<GameObject[]> connect7; 	//[  X, X, X ]

		public connectionLists()
		{
			connect1 = new List<GameObject[]>();
			connect2 = new List<GameObject[]>();
			connect3 = new List<GameObject[]>();
			connect4 = new List<GameObject[]>();
			connect5 = new List<GameObject[]>();
			connect6 = new List<GameObject[]>();
			connect7 = new List<GameObject[]>();
		}
	}
}
