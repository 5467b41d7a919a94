/*
 * Lists the kinds of resource a cube can be: wood or stone.
 */
using UnityEngine;

public enum ResourceType {
    Wood,
    Stone
}
