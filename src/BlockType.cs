/*
 * Lists the three kinds of grid block, each stored in a single byte.
 */
using UnityEngine;

public enum BlockType : byte {Corner = 1, Edge = 2, Normal = 3}
