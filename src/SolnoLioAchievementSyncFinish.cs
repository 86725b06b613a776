/*
 * Parameterless callback type named for the end of an achievement sync.
 */
using UnityEngine;

public delegate void SolnoLioAchievementSyncFinish();
