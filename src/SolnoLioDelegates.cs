/*
 * Callback types; a command result carries the SolnoLioCommand, a success flag and an error string.
 */
using UnityEngine;

public delegate void SolnoLioCommandResult (SolnoLioCommand cmd, bool finishOk, string error);
public delegate void SolnoLioAchievementSyncFinish();
public delegate void SolnoLioStatusNotifier();
public delegate void SolnoLioSimpleDelegate();
