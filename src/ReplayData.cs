/*
 * Value bundle of replay state: physics data per object, status per member, the block sequence
 * with its iterator and angle ids, the random id, and counters for level, meters and empty blocks.
 */
using UnityEngine;

public struct ReplayData
{
	public ReplayGameObjectsData[] gameObjectsData;
	
	public ReplayMembersData[] membersData;
	
	public int[] currentBlocks;
	
	public int[] currentBlockAngleId;
	
	public int currentBlocksIterator;
	
	public int randomId;
	
	public int currentLevel;
	
	public int emptyBlocksCount;
	
	public int emptyBlocksBetweenObstacles;
	
	public int maxEmptyBlocksBetweenObstacles;
	
	public bool endGame;
	
	public float meters;
	
	public float currentMetersPerLevel;
}
