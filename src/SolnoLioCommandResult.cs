/*
 * Callback type reporting which command ended, whether it succeeded, and an error string.
 */
using UnityEngine;

public delegate void SolnoLioCommandResult(SolnoLioCommand cmd, bool finishOk, string error);
