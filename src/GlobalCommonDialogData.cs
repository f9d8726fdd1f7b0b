/*
 * Serializable holder for references to three shared dialog entries, for exiting the game and two
 * login errors, each starting at id 0.
 */
using UnityEngine;
using System;
using RedBlueGames;

[Serializable]
public class GlobalCommonDialogData {
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef ExitGameDialog = 0;
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef LoginAccountErrorDialog = 0;
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef LoginRefreshErrorDialog = 0;
}
