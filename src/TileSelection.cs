/*
 * Holds one global, ordered list of selected tiles, crates and crate goal triggers, shared by all
 * callers through static methods. GetFirst resets a shared cursor and GetNext advances it,
 * returning null past the end. Because the cursor is shared, two interleaved walks move each
 * other's position. Duplicate entries are kept.
 */
using UnityEngine;
using System.Collections;

public class TileSelection
{
    private static System.Collections.ArrayList _selTiles = new ArrayList();
    private static int _currentIdx;
    #region Static public Methods
    public static void Add(Tile t)
    {
        _selTiles.Add(t);
    }

    public static void Add(Crate c)
    {
        _selTiles.Add(c);
    }

    public static void Add(CrateGoalTrigger cgt)
    {
        _selTiles.Add(cgt);
    }

    public static void Clear()
    {
        _selTiles.Clear();
    }

    public static int GetLen()
    {
        return _selTiles.Count;
    }
    
    /// <summary>
    /// Only Tile and Crate entries are compared; CrateGoalTrigger entries never match.
    /// </summary>
    public static bool IsOnSelection(int row, int col)
    {
        for (int i = 0; i < _selTiles.Count; i++)
        {
            Tile ts = _selTiles[i] as Tile;
            if (ts != null)
            {
                if (ts.col == col && ts.row == row)
                {
                    return true;
                }
            }
            else
            {
                Crate cr = _selTiles[i] as Crate;
                if (cr != null)
                {
                    if (cr.col == col && cr.row == row)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public static void DebugShow(){
        for(int i=0; i<_selTiles.Count; i++) {
			Tile ts = _selTiles[i] as Tile;
			if (ts == null) continue;
            Debug.Log(string.Format("Tile: {0} - {1}",ts.row, ts.col));
		}
	}

    public static System.Object GetFirst()
    {
        if (_selTiles != null)
        {
            _currentIdx = 0;
            return GetNext();
        }
        return null;
    }

    public static System.Object GetNext()
    {
        // Reads the live count, so entries added during a walk are still reached. After Clear, the
        // walk ends at once.
        if (_selTiles != null && _currentIdx < _selTiles.Count)
        {
            return _selTiles[_currentIdx++];
        }

        return null;
    }
    #endregion

}
