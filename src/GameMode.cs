/*
 * Holds one global flag, PuzzleTimed, which starts true.
 */
using UnityEngine;

public class GameMode{
    public static bool PuzzleTimed = true;
    
}
