/*
 * Lists the player's states: idle, walking to a target, cutting wood, mining.
 */
using UnityEngine;

public enum PlayerActions {
    Idle,
    MovingToTarget,
    WoodCut,
    Mine
}
