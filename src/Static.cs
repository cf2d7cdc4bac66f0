/*
 * Holds game-wide settings shared across scenes as static fields. Every list has four entries, one
 * per player slot, filled with defaults until something sets them.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Static
{
    public static List<Material> ColorPlayer = new List<Material> { null, null, null, null };
    public static List<int> PlayerPrefab = new List<int> { 0, 0, 0, 0 };
    public static int sceneIndex;
    public static int Players = 4;
    public static bool useKeyboard = false;
    public static List<int> usingInput = new List<int> { 0, 1, 2, 3 };
    public static List<string> PlayerNames = new List<string> { "Player 1", "Player 2", "Player 3", "Player 4" };
    public static bool allowRumble = true;
    public static List<string> ColorName = new List<string> { string.Empty, string.Empty, string.Empty, string.Empty };
    public static int LastWin;
    public static bool Tutorial = false;
}
