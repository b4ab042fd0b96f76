/*
 * Exposes one scene-wide tile map through static methods: map queries, A* path searches from the
 * player, and raycasts that turn screen points into tiles. Awake stores the instance, the TileMap
 * on the PathMap object and the map origin. Start creates the solver and finds the player, so path
 * calls work only after Start. TracePath and WalkToSelectedTile share _sol and _pathTraced: the
 * first stores a found path, and the second hands it out once and clears the flag.
 */
using UnityEngine;

public class TileManager : MonoBehaviour
{
    /// <summary>
    /// Returned by the neighbour lookups when the neighbour would lie off the grid.
    /// </summary>
    public static Vector3 INVALID_VECTOR = new Vector3(-99, -99, -99);

    private static TileManager _instance;
    private PlayerMover _playerMover;
    private Vector3[] _sol;
    /// <summary>
    /// World position of the child named PointA, the origin that GetPositionAt measures offsets
    /// from. It stays zero if no such child is found, and holds the last match if there are
    /// several.
    /// </summary>
    private Vector3 _minPos;
    private bool _pathTraced;
    private TileMap _pg;
    private AStar _astar;

    private GameObject _player;
    private InteractiveObject _ioSelected;

    public static Vector3 MinMapPos
    {
        get { return _instance._minPos; }
    }

    public static TileMap Map
    {
        get { return _instance._pg; }
    }

    #region Initialization
    // Use this for initialization
    void Awake()
    {
        _instance = this;

        GameObject go = GameObject.Find("PathMap");
        _pg = go.GetComponent(typeof(TileMap)) as TileMap;

        Component[] comps = _pg.GetComponentsInChildren(typeof(Transform));

        for (int i = 0; i < comps.Length; i++)
        {
            if (string.Compare(comps[i].gameObject.name, "PointA") == 0)
            {
                _minPos = comps[i].gameObject.transform.position;
            }
        }
    }

    void Start()
    {
        _astar = new AStar();

        _player = GameObject.FindGameObjectWithTag("Player");
        _playerMover = _player.GetComponent(typeof(PlayerMover)) as PlayerMover;
    }

    #endregion

    public static int Rows
    {
        get { return _instance._pg.rows; }
    }

    public static int Cols
    {
        get { return _instance._pg.cols; }
    }

    public static bool IsObstacle(int row, int col)
    {
        return _instance._pg.IsObstacle(row, col);
    }
    
    public static bool IsObstacle(int row, int col, out float height)
    {
        return _instance._pg.IsObstacle(row, col, out height);
    }
    
    /// <summary>
    /// Positive when the source floor is above the target. Unlike GetFloorHeightDif, the result is
    /// signed and the target is read with GetHeight.
    /// </summary>
    public static float GetHeightDif(int fromRow, int fromCol, int toRow, int toCol)
    {
        return _instance._pg.GetFloorHeight(fromRow, fromCol) - _instance._pg.GetHeight(toRow, toCol);
    }
    
    /// <summary>
    /// Signed like GetHeightDif, but both cells are read with GetHeight.
    /// </summary>
    public static float GetHeightDif2(int fromRow, int fromCol, int toRow, int toCol)
    {
        return _instance._pg.GetHeight(fromRow, fromCol) - _instance._pg.GetHeight(toRow, toCol);
    }

    public static float GetFloorHeightDif(int fromRow, int fromCol, int toRow, int toCol)
    {
        return Mathf.Abs(_instance._pg.GetFloorHeight(fromRow, fromCol) - _instance._pg.GetFloorHeight(toRow, toCol));
    }

    public static Vector3 GetWorldPosAtRowCol(int row, int col)
    {
        return _instance._pg.GetWorldPosAtRowCol(row, col);
    }
    
    public static float GetHeight(int row, int col)
    {
        return _instance._pg.GetHeight(row, col);
    }
    
    /// <summary>
    /// Casts straight down from y = 1000 for 2000 units, against layers 22 and 25 only. Returns the
    /// Crate on the first object hit, or null when nothing is hit or the hit object has no Crate.
    /// </summary>
    public static Crate GetObstacleAt(int row, int col) {
        Vector3 pos = _instance._pg.GetWorldPosAtRowCol(row, col);
        pos.y = 1000;
        

        RaycastHit hit;

        if (Physics.Raycast(pos, Vector3.down, out hit, 2000, (1 << 22) + (1 << 25)))
        {
            GameObject go = hit.transform.gameObject;
            Crate c = go.GetComponent(typeof(Crate)) as Crate;
            
            return c;
        }
        return null;
    }

    /// <summary>
    /// Deselects every tile and any crate ceiling on a tiled cell, then clears the occluded
    /// objects. Cells without a tile are skipped entirely, including any crate on them.
    /// </summary>
    public static void ClearSelection()
    {
        for (int c = 0; c < _instance._pg.cols; c++)
        {
            for (int r = 0; r < _instance._pg.rows; r++)
            {
                if (_instance._pg.cells[r, c] != null)
                {
                    if (_instance._pg.cells[r, c].tile != null)
                    {
                        _instance._pg.cells[r, c].tile.SetSelection(false);

                        //interactive obj selection
                        if (_instance._pg.cells[r, c].iObj != null) {
                            Crate crate = _instance._pg.cells[r, c].iObj as Crate;
                            if (crate != null) {
                                crate.SelectCeil(false);
                            }
                        }
                    }
                }
            }
        }
        
        OccludedObjs.UnOccludeAndClear();
    }

    public static void GetRowColAtWorldPos(Vector3 pos, out int row, out int col)
    {
        _instance._pg.GetRowColAtWorldPos(pos,out row, out col);
    }

    public static void UpdateDoorNeightbors(int row, int col)
    {
        _instance._pg.UpdateDoorNeightbors(row, col);
    }

    public static bool IsDoor(int row, int col)
    {
        // Cells outside the grid count as doors.
        if (row < 0 || row >= Rows || col < 0 || col >= Cols)
        {
            return true;
        }

        return _instance._pg.IsDoor(row, col);
    }

    /// <summary>
    /// One-shot: returns the path stored by TracePath and clears the flag, so a second call returns
    /// null until the next successful trace.
    /// </summary>
    public static Vector3[] WalkToSelectedTile()
    {
        if (_instance._pathTraced)
        {
            _instance._pathTraced = false;
            return _instance._sol;
        }

        return null;
    }
    
    public static void TracePathS(Vector3 posTo)
    {
        _instance.TracePath(posTo);
    }

    public static bool MovePlayerTo(Vector3 pos, EventNotification notification) {
        return _instance._playerMover.MoveTo(pos, notification);
    }

    /// <summary>
    /// Searches from the player's current position without touching _sol or _pathTraced.
    /// </summary>
    public static Vector3[] GetSolution(Vector3 posTo)
    {
        bool found = _instance._astar.Resolve(_instance._pg, _instance._player.transform.position, posTo);
        if (found)
        {
            return _instance._astar.GetSolution();
        }

        return null;

    }

    #region Map modifiers
    public static void AddObstacleOn(int row, int col)
    {
        _instance._pg.cells[row, col].collide.SetAsObstacle();
    }
    #endregion

    /// <summary>
    /// A failed search clears the stored path and the flag, so WalkToSelectedTile then returns
    /// null.
    /// </summary>
    public void TracePath(Vector3 posTo)
    {
        bool found = _astar.Resolve(_pg, _player.transform.position, posTo);

        if (found)
        {
            _sol = _astar.GetSolution();
            _pathTraced = true;
        }
        else
        {
            _sol = null;
            _pathTraced = false;
        }
    }

    /// <summary>
    /// Overwrites _sol but leaves _pathTraced unchanged. If a trace is still pending,
    /// WalkToSelectedTile hands out this newer path instead.
    /// </summary>
    public static Vector3[] GetSolutionTo(Vector3 posFrom, Vector3 posTo)
    {
        bool found = _instance._astar.Resolve(_instance._pg, posFrom, posTo);

        if (found)
        {
            _instance._sol = _instance._astar.GetSolution();

            return _instance._sol;
        }
        else
        {
            return null;
        }

    }


    public static bool GetPositionAt(Vector3 pos, out Vector3 tilePos)
    {
        // transform world coords to floor coords

        float x = pos.x - MinMapPos.x;
        float z = pos.z - MinMapPos.z;

        // Rows run along world x and columns along world z. With MinMapPos.x = 0, cellWidth 2 and
        // pos.x = 5, row = floor(2.5) = 2. With pos.x = -0.5, floor(-0.25) = -1, which the range
        // check rejects; a plain cast would have given row 0.
        int row = (int)Mathf.Floor(x / Map.cellWidth);
        int col = (int)Mathf.Floor(z / Map.cellHeight);

        if (row >= 0 && row < _instance._pg.rows &&
           col >= 0 && col < _instance._pg.cols)
        {
            if (_instance._pg.cells[row, col] != null)
            {
                tilePos = _instance._pg.cells[row, col].pos;
                return true;
            }
        }

        // On failure tilePos is zero, so callers must test the return value.
        tilePos = Vector3.zero;

        return false;
    }

    /// <summary>
    /// N and S step the row up and down, and W and E step the column up and down. A neighbour off
    /// the grid gives INVALID_VECTOR.
    /// </summary>
    public static Vector3 GetPositionAt(RelativePos orient, Tile ts)
    {
        if (orient == RelativePos.N)
        {
            if (ts.row + 1 < _instance._pg.rows)
            {
                return _instance._pg.cells[ts.row + 1, ts.col].pos;
            }
        }
        else if (orient == RelativePos.S)
        {
            if (ts.row - 1 >= 0)
            {
                return _instance._pg.cells[ts.row - 1, ts.col].pos;
            }
        }
        else if (orient == RelativePos.W)
        {
            if (ts.col + 1 < _instance._pg.cols)
            {
                return _instance._pg.cells[ts.row, ts.col + 1].pos;
            }
        }
        else if (orient == RelativePos.E)
        {
            if (ts.col - 1 >= 0)
            {
                return _instance._pg.cells[ts.row, ts.col - 1].pos;
            }
        }

        return TileManager.INVALID_VECTOR;
    }

    /// <summary>
    /// Mirror of GetPositionAt: each orientation returns the cell on the opposite side. For
    /// example, S returns the row + 1 cell.
    /// </summary>
    public static Vector3 GetOppositePositionAt(RelativePos orient, Tile ts)
    {
        if (orient == RelativePos.S)
        {
            if (ts.row + 1 < _instance._pg.rows)
            {
                return _instance._pg.cells[ts.row + 1, ts.col].pos;
            }
        }
        else if (orient == RelativePos.N)
        {
            if (ts.row - 1 >= 0)
            {
                return _instance._pg.cells[ts.row - 1, ts.col].pos;
            }
        }
        else if (orient == RelativePos.E)
        {
            if (ts.col + 1 < _instance._pg.cols)
            {
                return _instance._pg.cells[ts.row, ts.col + 1].pos;
            }
        }
        else if (orient == RelativePos.W)
        {
            if (ts.col - 1 >= 0)
            {
                return _instance._pg.cells[ts.row, ts.col - 1].pos;
            }
        }

        return TileManager.INVALID_VECTOR;
    }
    public static Tile GetTileAt(int row, int col)
    {
        // check for tile limits
        if(_instance._pg.IsValidRow(row) && _instance._pg.IsValidCol(col) && _instance._pg.cells[row, col] != null)
		{
            return _instance._pg.cells[row, col].tile;
        }

        return null;
    }

    /// <summary>
    /// Builds a ray through the screen point. For a perspective camera, the direction runs from the
    /// depth-0 world point to the depth-100 one; an orthographic camera uses its forward vector.
    /// The ray starts 100 units back along that direction so tiles near the camera plane are still
    /// crossed, and only layer 20 is tested.
    /// </summary>
    public static Tile GetTileAtMousePos(int x, int y)
    {
        Vector3 vPos = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0f));
        Vector3 vDir = Vector3.zero;
        if (!Camera.main.orthographic)
        {
            Vector3 v = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 100.0f));
            vDir = v - vPos;

            vDir.Normalize();
        }
        else
        {
            vDir = Camera.main.transform.forward;
        }

        RaycastHit hit;
        if (Physics.Raycast(vPos - vDir * 100.0f, vDir, out hit, Mathf.Infinity, 1 << 20))
        {
            Tile ts = hit.collider.GetComponent(typeof(Tile)) as Tile;
            if (ts != null)
            {
                return ts;
            }
        }

        return null;
    }

    /// <summary>
    /// Same ray as GetTileAtMousePos, but layer 22 is also tested. A Tile on the hit collider wins;
    /// otherwise an InteractiveObject supplies the cell. Both outputs are -1 when nothing usable is
    /// hit.
    /// </summary>
    public static bool GetRowColAtScreenPos(float x, float y, out int row, out int col)
    {
        Vector3 vPos = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0f));
        Vector3 vDir = Vector3.zero;
        if (!Camera.main.orthographic)
        {
            Vector3 v = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 100.0f));
            vDir = v - vPos;

            vDir.Normalize();
        }
        else
        {
            vDir = Camera.main.transform.forward;
        }


        RaycastHit hit;
        if (Physics.Raycast(vPos - vDir * 100.0f, vDir, out hit, Mathf.Infinity, (1 << 20) + (1 << 22)))
        {

            // tile detect
            Tile ts = hit.collider.GetComponent(typeof(Tile)) as Tile;
            if (ts != null)
            {
                // assign position
                col = ts.col;
                row = ts.row;

                return true;
            }

            // if tile not found, maybe it is an interactiveObject

            InteractiveObject io = hit.collider.GetComponent(typeof(InteractiveObject)) as InteractiveObject;
            if (io != null)
            {
                col = io.col;
                row = io.row;
                return true;
            }
        }

        col = row = -1;
        return false;
    }

    public static void UpdateCollisionMap()
    {
        _instance._pg.UpdatePathGrid();
    }

    /// <summary>
    /// Only negative indices are filtered. For them -1 is returned, the same value a real tile at
    /// height -1 would give.
    /// </summary>
    public static float GetTileYPos(int row, int col)
    {
        if (row >= 0 && col >= 0)
        {
            return _instance._pg.cells[row, col].tile.transform.position.y;
        }

        return -1;
    }
}
