/*
 * Callback types for doors, fades, jams, menus, animations, message boxes, HUD texts, sound,
 * objectives and material animation; all take no arguments except OnRoomClick, which passes an int
 * roomNum.
 */
using UnityEngine;

public delegate void DoorOpened();

public delegate void FadeDone();

public delegate void NotidyOnJammed();

public delegate void OnRoomClick(int roomNum);

public delegate void OnDone();

public delegate void OnMenuItemClick();

public delegate void OnAnimationFinish();

public delegate void OnCloseMsgBox();

public delegate void OnMsgBoxRoomClearedEvent();

public delegate void OnMsgBoxObjectiveEvent();

public delegate void OnMsgBoxRoomStatsEvent();
public delegate void OnMsgBoxUnLockEvent();

public delegate void HUDTextsDlg();

public delegate void SoundManagerCallback();

public delegate void ObjectiveComplete();

public delegate void MaterialAnimHandler();
