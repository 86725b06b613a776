/*
 * Replay header fields: magic and version strings plus a random seed.
 */
using System;

public struct ReplayHeader
{
	public string Magic;
	
	public string Version;
	
	public int randomSeed;
}
