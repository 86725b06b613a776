/*
 * Builds a vertical shaft of pooled blocks below a falling player. It spawns new blocks underneath
 * as the player descends and recycles the ones left above. Awake sets up the pools, the per-level
 * block lists and the materials, and CreateInPlace fills the first column. FixedUpdate then drives
 * everything: it shifts the world back toward the origin, spawns and recycles blocks, detects
 * passed obstacles, and raises the level by distance fallen. CreateRandom decides which block
 * comes next, balancing empty blocks against obstacles and adding items now and then. Create takes
 * an instance from its pool and skins it with the material for the current level.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class LevelFactory : MonoBehaviour
{

	public float meterPerLevelCounter = 0;

	public int CurrentLevel = 1; //1 em 1


	/// <summary>
	/// Quantos niveis o jogo tem
	/// </summary>
	public int LevelsCount = 10;

	/// <summary>
	/// A cada quantos metros o jogo incrementa de nivel
	/// </summary>
	public int MetersPerLevel = 1000;

	/// <summary>
	/// <para>Referencia pro jogador</para>
	/// </summary>
	public AvatarMovement Avatar;
	/// <summary>
	/// <para>Referencia pra camera (usado pra movimentar a camera caso o jogador passe de DistanceBeforeRelocate)</para>
	/// </summary>
	public GameObject MainCamera;

	/// <summary>
	/// Quantos blocos sao criados a sua frente(aumentar resulta na performance do jogo e do programa)
	/// </summary>
	public int VisibleBlocksCount = 5;

	/// <summary>
	/// Distancia entre dois blocos inteiros (0 indica sem espaco, false indica sem room) 
	/// </summary>
	public float DistanceBetweenBlocks = 10.0f;
	/// <summary>
	/// Distancia que a camera tem que estar antes de realocar todos os blocos para as extremidades
	/// </summary>
	public float DistanceBeforeRelocate = 10.0f;

	/// <summary>
	/// A cada N Items aleatorios, serao criados M espaco vazios(ver EmptyBlocksType)
	/// </summary>
	public int EmptyBlocksBetweenObstacles = 3;
	/// <summary>
	/// A cada N Items aleatorios, serao criados um numero indefinido de espacamentos vazios
	/// </summary>
	public int MaxEmptyBlocksBetweenObstacles = 5;

	/// <summary>
	/// <para>Bloco que forma todo o corredor do jogo</para>
	/// </summary>
	public GameObject[] Types;

	/// <summary>
	/// <para>Probabilidade A</para>
	/// <para>Probabilidade referente a BlockTypesLevel de ser selecionado</para>
	/// <para>OBS: se nao existir nenhum index em BlockTypesLevel e o nivel for desconhecido, sempre sera escolhido um comum</para>
	/// <para>Se nao existir comum, o jogo tentara escolher pelo menos um bloco da lista unica</para>
	/// <para>Se nao existir comum nem nenhum em BlockTypesLevel ... vai dar erro de execucao</para>
	/// </summary>
	public float CommonBlockProbability = 0.3f;

	/// <summary>
	/// Probabilidade de um item aparecer no nivel
	/// </summary>
	public int FredItemProbability = 10;

	/// <summary>
	/// Quantidade maxima de instancias de cada bloco
	/// </summary>
	public int[] CountsPerType;

	public int[] CommonBlocksTypes;
	public int[] EmptyBlocksTypes;

	public int[] BlocksTypesLevel1;
	public int[] BlocksTypesLevel2;
	public int[] BlocksTypesLevel3;
	public int[] BlocksTypesLevel4;
	public int[] BlocksTypesLevel5;
	public int[] BlocksTypesLevel6;
	public int[] BlocksTypesLevel7;
	public int[] BlocksTypesLevel8;
	public int[] BlocksTypesLevel9;
	public int[] BlocksTypesLevel10;

	public int FloorType;
	public int GridType;

	/// <summary>
	/// Ring buffer of the block ids and quarter-turn angle indexes created most recently,
	/// VisibleBlocksCount long. Passing these arrays and CurrentBlockIterator back into
	/// CreateInPlace rebuilds the same column.
	/// </summary>
	public int[] CurrentBlocksId;
	public int[] CurrentBlockAngleId;
	public int CurrentBlockIterator;

	Material[] MaterialPerLevel1;
	Material[] MaterialPerLevel2;

	public int[] TilesCount;
	public int CommonTilesCount;

	int[][] blockPerLevel;

	/// <summary>
	/// Counts empty blocks since the last obstacle. CreateRandom can set it negative to lengthen
	/// the next gap.
	/// </summary>
	public int EmptyBlocksCount;

	/// <summary>
	/// Height the player must fall to before another block is spawned. It moves down one
	/// DistanceBetweenBlocks per spawn and up with each relocation.
	/// </summary>
	float checkCurrentBlock;

	public bool EndGame;

	Dictionary<GameObject, GameObjectPool> pools;

	/// <summary>
	/// aliveGOs and aliveTypes are parallel lists ordered from the topmost (oldest) block to the
	/// bottom one, so index 0 is always the next to recycle. aliveItems and aliveItemsType pair up
	/// the same way.
	/// </summary>
	List<GameObject> aliveGOs;
	List<GameObject> aliveTypes;
	List<GameObject> aliveItems;
	List<GameObject> aliveItemsType;

	public int Meters;

	ReplayManager replaySaver;

	int lastLevel;

	List<int> BlocksCurrentLevel;

	ItemManager itemManager;

	TutorialManager tutorial;

	int currentLevelMaterial;

	Follow cameraFollow;
	
	void Awake()
	{
		// Materials must exist before any Create call, because Create indexes MaterialPerLevel1
		// and MaterialPerLevel2.
		LoadTextures();

		cameraFollow = MainCamera.GetComponent<Follow>();



		InitTime.SetTime(DateTime.Now.Millisecond/1000.0f);

		CurrentBlocksId = new int[VisibleBlocksCount];
		CurrentBlockAngleId = new int[VisibleBlocksCount];

		lastLevel = CurrentLevel;

		Avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;

		replaySaver = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;

		tutorial = FindObjectOfType(typeof(TutorialManager)) as TutorialManager;

		itemManager = GetComponent<ItemManager>();


		Meters = 0;
		
		pools = new Dictionary<GameObject, GameObjectPool>();
		// When CountsPerType is empty, each pool is sized VisibleBlocksCount + 1. Otherwise
		// CountsPerType is read by the same index as Types, so it needs at least as many entries.
		for (int i = 0; i < Types.Length; i++)
		{
			if (CountsPerType.Length == 0)
			{
				pools[Types[i]] = new GameObjectPool(Types[i], VisibleBlocksCount + 1, gameObject);
			}
			else
			{
				pools[Types[i]] = new GameObjectPool(Types[i], CountsPerType[i], gameObject);
			}
		}

		aliveGOs = new List<GameObject>();
		aliveTypes = new List<GameObject>();

		aliveItems = new List<GameObject>();
		aliveItemsType = new List<GameObject>();

		EndGame = false;

		// Holds exactly ten level lists; AddBlocksToLevel ignores any level above 10.
		blockPerLevel = new int[10][];

		blockPerLevel[0] = BlocksTypesLevel1;
		blockPerLevel[1] = BlocksTypesLevel2;
		blockPerLevel[2] = BlocksTypesLevel3;
		blockPerLevel[3] = BlocksTypesLevel4;
		blockPerLevel[4] = BlocksTypesLevel5;
		blockPerLevel[5] = BlocksTypesLevel6;
		blockPerLevel[6] = BlocksTypesLevel7;
		blockPerLevel[7] = BlocksTypesLevel8;
		blockPerLevel[8] = BlocksTypesLevel9;
		blockPerLevel[9] = BlocksTypesLevel10;
		
		BlocksCurrentLevel = new List<int>();
		currentLevelMaterial = 0;
		TilesCount = new int[10];
		for (int i = 0; i < blockPerLevel.Length; i++)
		{
			TilesCount[i] = blockPerLevel[i].Length;
		}

		CommonTilesCount = CommonBlocksTypes.Length;
		// BlocksCurrentLevel has to be created before this call, since the method clears it and
		// then fills it.
		AddAllBlocksToLevel();
	}

	public void SetLevel(int level)
	{
		CurrentLevel = level;
	}

	public void CreateInPlace()
	{
		CreateInPlace(null,null,0);
		return;
	}
	/// <summary>
	/// Clears every live block and item, then lays down VisibleBlocksCount blocks below the player.
	/// With null arrays they are empty blocks, or grid blocks during the tutorial; otherwise the
	/// ids and angles are copied from the arrays, reading from iterator onward and wrapping around.
	/// </summary>
	public void CreateInPlace(int[] blocks, int[] currentAngleId, int iterator)
	{
		cameraFollow.Following = true;
		RecycleAll();

		lastLevel = CurrentLevel;
		// Material index is one behind the level, so level 1 uses slot 0 / 2 = 0.
		currentLevelMaterial = CurrentLevel -1;

		AddAllBlocksToLevel();

		float start = 0.0f;

		if(Avatar != null)
		{
			// Snaps the start to a block boundary. Example with spacing 10 and the player at y =
			// -23: Ceil(-2.3) = -2 gives -20, the threshold becomes -30, and the five blocks sit
			// at -10, -20, -30, -40 and -50.
			start = Mathf.Ceil(Avatar.Root.transform.position.y / DistanceBetweenBlocks) * DistanceBetweenBlocks;
		}
		checkCurrentBlock = start - DistanceBetweenBlocks;

		start += DistanceBetweenBlocks;
	
		CurrentBlockIterator = iterator;

		for (int i = 0; i < VisibleBlocksCount; i++)
		{
			GameObject go;

			if (blocks == null)
			{
				int id;
				if (tutorial != null && tutorial.Tutorial)
				{
					id = GridType;
				}
				else
				{
					id = EmptyBlocksTypes[RandomTable.Range(0, EmptyBlocksTypes.Length)];
				}
				CurrentBlocksId[CurrentBlockIterator] =id;
				CurrentBlockAngleId[CurrentBlockIterator] = RandomTable.Range(0,4);
				
				go = Create(Types[id]);
				// Angle index times 90 plus 45 degrees about the vertical; for example, index 2
				// gives 225 degrees.
				go.transform.rotation = Quaternion.AngleAxis (CurrentBlockAngleId[CurrentBlockIterator]*90 + 45, Vector3.up);
			  
				CurrentBlockIterator++;
				if (CurrentBlockIterator >= CurrentBlocksId.Length)
				{
					CurrentBlockIterator = 0;
				}
			}
			else
			{
				// blocks and currentAngleId are read at CurrentBlockIterator, so both must be at
				// least VisibleBlocksCount long.
				int block = blocks[CurrentBlockIterator];

				go = Create(Types[block]);
				go.transform.rotation = Quaternion.AngleAxis(currentAngleId[CurrentBlockIterator]*90 + 45, Vector3.up);

				CurrentBlocksId[CurrentBlockIterator] = blocks[CurrentBlockIterator];
				CurrentBlockAngleId[CurrentBlockIterator] = currentAngleId[CurrentBlockIterator];
				
				CurrentBlockIterator++;
				if (CurrentBlockIterator >= CurrentBlocksId.Length)
				{
					CurrentBlockIterator = 0;
				}
			}

			

		
			go.transform.position = new Vector3(0, start - DistanceBetweenBlocks * i, 0);
		}
	}
	
	void FixedUpdate()
	{
		if (Avatar == null)
		{
			Debug.Log("Warning: Avatar is null");
			Avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
			if (Avatar == null)
			{
				return;
			}
		}

		// Once the player falls past -DistanceBeforeRelocate, player, camera, live blocks and the
		// spawn threshold all move up by the same amount, so relative positions stay equal while
		// coordinates stay small. Live items move with them.
		if (Mathf.FloorToInt(Avatar.Root.transform.position.y) < -DistanceBeforeRelocate)
		{
			Vector3 newPosition = Vector3.up * DistanceBeforeRelocate;
			
			Avatar.transform.position += newPosition;
			MainCamera.transform.position += newPosition;
			checkCurrentBlock += DistanceBeforeRelocate;

			foreach(GameObject go in aliveGOs)
			{
				go.transform.position += newPosition;
			}

			foreach(GameObject go in aliveItems)
			{
				go.transform.position += newPosition;
			}
		}

		// Items are spawned in order, so only the first one can be above the player. One item is
		// recycled per tick once the player drops below it.
		if (aliveItems.Count > 0)
		{
			if (Avatar.Root.transform.position.y < aliveItems[0].transform.position.y)
			{ 
				RecycleLastItem();
			}
		}
		if (Avatar.Root.transform.position.y <= checkCurrentBlock )
		{
			// One block is added per crossing. The new block goes one spacing below the current
			// bottom block and the top block is recycled, so the count of live blocks stays the
			// same.
			checkCurrentBlock -= DistanceBetweenBlocks;

			if (aliveGOs.Count <= 0)
			{
				return;	
			}
			GameObject lastBlock = aliveGOs[aliveGOs.Count - 1];

			GameObject go = CreateRandom();
			
			go.transform.position = new Vector3(0, lastBlock.transform.position.y - DistanceBetweenBlocks, 0);

			RecycleLast();

			if (aliveGOs.Count <= 2)
			{
				return;
			}
			// After recycling, index 2 is the third block from the top. A name starting with 'o'
			// counts as an obstacle the player has passed, which triggers the avoidance callback
			// and its sounds.
			GameObject obstacle = aliveGOs[2];
			if (obstacle.name[0] == 'o')
			{
				Avatar.OnObstacleAvoided();

				AudioSource[] objSounds = pools[aliveTypes[2]].GetSounds(obstacle);

				if (objSounds != null && objSounds.Length > 0)
				{
					foreach (AudioSource objSound in objSounds)
					{
						if (!objSound.isPlaying)
						{
							objSound.Play();
						}
					}
				}
			}

			if (aliveGOs.Count <= 1)
			{
				return;
			}
			GameObject floor = aliveGOs[1];
			// A block at index 1 whose name starts with 'F' stops the camera from following.
			if(floor.name[0] == 'F')
			{
				cameraFollow.Following = false;
			}
		}

		// Level progress only counts once the ready timer is exactly zero and no tutorial is
		// running.
		if (Avatar.GetReadyTimer == 0.0f)
		{
			if (tutorial == null || !tutorial.Tutorial)
			{


				// Adds only the meters fallen since the last tick. Meters stores the previous
				// total, so nothing is counted twice.
				meterPerLevelCounter += (int) Avatar.Meters - Meters;
				Meters = (int) Avatar.Meters;
				if (meterPerLevelCounter >= MetersPerLevel)
				{
					meterPerLevelCounter -= MetersPerLevel;
					// Narrows the empty gap by one per level until EmptyBlocksBetweenObstacles
					// reaches 2. Starting from 3 and 5, one level-up gives 2 and 4, and after that
					// no change.
					if (EmptyBlocksBetweenObstacles > 2)
					{
						EmptyBlocksBetweenObstacles--;
						MaxEmptyBlocksBetweenObstacles--;
					}

					if (CurrentLevel < LevelsCount)
					{
						CurrentLevel++;
					}

					// Increments even when CurrentLevel is capped, so materials keep changing past
					// the last level.
					currentLevelMaterial++;
				}

				if (lastLevel != CurrentLevel)
				{
					lastLevel = CurrentLevel;
					// Appends the new level's ids to the existing pool without removing earlier
					// ones, so earlier blocks stay in play and ids repeated across levels become
					// more likely to be picked.
					AddBlocksToLevel(CurrentLevel);
				}
			}
		}
	}

	GameObject CreateRandom()
	{
		GameObject go = null;

		if (!EndGame) {
			int id = 0;
			if (tutorial != null && tutorial.Tutorial)
			{
				id = GridType;
			}
            else if (((CommonBlocksTypes.Length == 0 &&
                BlocksCurrentLevel.Count == 0) ||
                Avatar == null || Avatar.GetReadyTimer > 0.0f || EmptyBlocksCount < EmptyBlocksBetweenObstacles))
			{
				id = EmptyBlocksTypes[Mathf.FloorToInt(RandomTable.Range(0.0f, EmptyBlocksTypes.Length))];

				// At most one item is alive at a time. It is placed a quarter spacing below the
				// block that is currently at the bottom, at a random x and z between -8 and 8.
				if (aliveItems.Count == 0)
				{
					if (RandomTable.Range(0, 100) <= FredItemProbability)
					{
						GameObject type = itemManager.Types[RandomTable.Range(0,itemManager.Types.Length)];
						GameObject item = itemManager.Create(type);
						item.transform.position = new Vector3(
							RandomTable.Range(-8.0f, 8.0f),
							aliveGOs[aliveGOs.Count - 1].transform.position.y - DistanceBetweenBlocks / 4.0f, 
							RandomTable.Range(-8.0f, 8.0f)
							);

						aliveItems.Add(item);
						aliveItemsType.Add(type);
					}
				}

				EmptyBlocksCount++;
			}
			else
			{
				float result = RandomTable.value;

				// Resets the gap counter to zero or below. With limits 3 and 5, a draw of 1 sets
				// it to -1, so four empty blocks (counts -1 through 2) come before the next
				// obstacle.
				EmptyBlocksCount = -RandomTable.Range(0,MaxEmptyBlocksBetweenObstacles - EmptyBlocksBetweenObstacles);

				if (CommonBlocksTypes.Length != 0)
				{
					// Picks a common block when the roll is at or below CommonBlockProbability, or
					// when there are no level blocks yet. Otherwise it picks from the accumulated
					// level list.
					if (result <= CommonBlockProbability || BlocksCurrentLevel.Count == 0)
					{
						id = CommonBlocksTypes[Mathf.FloorToInt(RandomTable.Range(0.0f, CommonTilesCount))];
					}
					else if (BlocksCurrentLevel.Count != 0)
					{
						id = BlocksCurrentLevel[Mathf.FloorToInt(RandomTable.Range(0.0f, BlocksCurrentLevel.Count))];
					}
				}
				else if (BlocksCurrentLevel.Count != 0)
				{
					id = BlocksCurrentLevel[Mathf.FloorToInt(RandomTable.Range(0.0f, BlocksCurrentLevel.Count))];
				}
			}
				
			go = Create(Types[id]);

			CurrentBlocksId[CurrentBlockIterator] = id;
		}
		else
		{
			// Once EndGame is set, every new block is the floor type.
			go = Create(Types[FloorType]);
			CurrentBlocksId[CurrentBlockIterator] = FloorType;
		}

		

		

		CurrentBlockAngleId[CurrentBlockIterator] = RandomTable.Range(0,4);

		go.transform.rotation = Quaternion.AngleAxis (CurrentBlockAngleId[CurrentBlockIterator]*90 + 45, Vector3.up);
			
		CurrentBlockIterator++;
		if (CurrentBlockIterator >= CurrentBlocksId.Length)
		{
			CurrentBlockIterator = 0;
		}

		return go;
	}

	public void AddAllBlocksToLevel()
	{
		BlocksCurrentLevel.Clear();
		for (int i = 1; i <= CurrentLevel; i++)
		{
			AddBlocksToLevel(i);
		}
	}
	
	public void AddBlocksToLevel(int level)
	{
		// Expects level to be 1 or more. Levels past the ten stored lists add nothing.
		if (level - 1 < blockPerLevel.Length)
		{
			for (int i = 0; i < TilesCount[level - 1]; i++)
			{
				int id = blockPerLevel[level - 1][i];
				BlocksCurrentLevel.Add(id);
			}
		}
	}
	
	public GameObject Create(GameObject type)
	{
		if(type == null || pools[type] == null)
		{
			Debug.Log(type);
		}
		GameObjectPool pool = pools[type];
		GameObject gameObject = pool.Create();
		
		Renderer[] renders = pool.GetRenderers(gameObject);

		// Each material slot covers two levels of currentLevelMaterial: values 0 and 1 use slot 0,
		// values 2 and 3 use slot 1, and so on. From 14 upward, the last of the seven slots is
		// used.
		if (Mathf.FloorToInt (currentLevelMaterial / 2) < MaterialPerLevel1.Length) {
						foreach (Renderer r in renders) {
								// Renderers are matched by tag. Material1 takes the first set,
								// while Material2, Floor and Stake take the second. Renderers with
								// any other tag keep their own material.
								if (r.tag == "Material1") {
										r.material = MaterialPerLevel1 [Mathf.FloorToInt (currentLevelMaterial / 2)];
								} else if (r.tag == "Material2" || r.tag == "Floor" || r.tag == "Stake") {
										r.material = MaterialPerLevel2 [Mathf.FloorToInt (currentLevelMaterial / 2)];
								}
						}
				} else {

			foreach (Renderer r in renders) {
				if (r.tag == "Material1") {
					r.material = MaterialPerLevel1 [MaterialPerLevel1.Length -1];
				} else if (r.tag == "Material2" || r.tag == "Floor" || r.tag == "Stake") {
					r.material = MaterialPerLevel2 [MaterialPerLevel2.Length -1];
				}
			}
						
		}

		{
			AudioSource[] sounds = pool.GetSounds(gameObject);
			if (sounds != null)
			{
				foreach (AudioSource sound in sounds)
				{
					// Sounds whose names start with 'o' are left silent here. FixedUpdate plays
					// them once their obstacle is passed.
					if (sound.name[0] != 'o')
					{
						sound.Play();
					}
				}
			}
		}

		aliveGOs.Add(gameObject);
		aliveTypes.Add(type);
		return gameObject;
	}

	void RecycleAll()
	{
		// Uses the two lists' shared index to return each block to the pool of its own type. Both
		// lists are cleared afterward.
		for(int i = 0; i < aliveTypes.Count; i++)
		{
			Recycle(aliveTypes[i], aliveGOs[i]);
		}

		for (int i = 0; i < aliveItemsType.Count; i++)
		{
			itemManager.Recycle(aliveItemsType[i], aliveItems[i]);
		}

		aliveGOs.Clear();
		aliveTypes.Clear();

		aliveItems.Clear();
		aliveItemsType.Clear();
	}

	/// <summary>
	/// Despite the name, removes index 0, which is the topmost and oldest block. It assumes at
	/// least one block is alive.
	/// </summary>
	void RecycleLast()
	{
		Recycle(aliveTypes[0], aliveGOs[0]);
		aliveGOs.RemoveAt(0);
		aliveTypes.RemoveAt(0);
	}

	void RecycleLastItem()
	{
		if (aliveItems.Count > 0)
		{
			itemManager.Recycle(aliveItemsType[0], aliveItems[0]);
			aliveItems.RemoveAt(0);
			aliveItemsType.RemoveAt(0);
		}
	}
	
	public void Recycle(GameObject type, GameObject gameObject)
	{
		pools[type].Recycle(gameObject);
	}
	
	void LoadTextures()
	{
		Debug.Log("Load Textures");

		string path = "LowRes";
		// Loads the high-resolution textures only on screens wider than 480 pixels and when the
		// reported model is not the one named here.
		if (Screen.width > 480 && iPhoneSettings.model != "Motorola Milestone")
		{
			path = "HiRes";
		}



		MaterialPerLevel1 = new Material[7];
		MaterialPerLevel2 = new Material[7];
		
		for (int i = 1; i <= 7; i++)
		{
			// Texture names are "Tile1" or "Tile2" followed by the slot number 1 to 7, so slot 3
			// loads Tile13 and Tile23.
			Texture2D texture = Resources.Load("Textures/Scenary/" + path + "/Tile1" + i, 
			                                                      typeof(Texture2D)) as Texture2D;
			MaterialPerLevel1[i-1] = new Material(Shader.Find("Diffuse"));
			MaterialPerLevel1[i-1].mainTexture = texture;
			
			texture = Resources.Load("Textures/Scenary/" + path + "/Tile2" + i, 
			                  typeof(Texture2D)) as Texture2D;
			MaterialPerLevel2[i-1] = new Material(Shader.Find("Diffuse"));
			MaterialPerLevel2[i-1].mainTexture = texture;
		}
	}

	void OnDestroy()
	{
		// These seven materials of each kind were created at run time in LoadTextures, so they are
		// destroyed here along with the component.
		for (int i = 0; i < 7; i++) {
			Destroy (MaterialPerLevel1 [i]);	
			Destroy (MaterialPerLevel2 [i]);
		}

	}
}
