/*
 * Shared delegate signatures and enums used across the game for purchases, sides, view and input
 * modes, weapons, end-of-level modes and reasons a result is shown.
 */
using UnityEngine;

public delegate void PurchaseSuccessHandler(string productIdentifier, string receipt, int quantity);
public delegate void SimpleHandler();
public delegate void ActionClickHandler();

/// <summary>
/// PersistentDataLoader uses the numeric values as array indices and as saved fields, so AXIS is 0
/// and ALIES is 1.
/// </summary>
public enum BelongTo
{
    AXIS, ALIES, NOT_ACTIVE
}

public enum ViewMode
{
    SHOOT, VIEW
}

public enum EndLevelMode
{
    CAMPAIGN, AIRBORNE, AIRSTRIKE, MULTIPLAYER
}

public enum PlayMode
{
    SINGLE_PLAYER, MULTIPLAYER_ONE_SCREEN
}

public enum InputState
{
    NONE, BEGIN, DRAG, THROW
}

public enum Weapon
{
    GRENADE, TANK, AIRPLANE
}

public enum ShowReason {
	WON, LOST_SHOTS, LOST_KILLE_ALIED, IN_GAME, LOST_TO_MANY_MISSED
}
