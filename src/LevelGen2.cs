/*
 * Builds a level as a chain of blocks: an entry elevator block, numRooms room blocks, then an exit
 * elevator block, each placed along z after the previous one and at the height of that block's
 * exit entrance. After all blocks exist, a grid of tileSize cells is laid over their combined
 * footprint and tiles inside blocks are marked. A tile route is then searched from each block's
 * entrances[1] to the next block's entrances[0], and corridor floor, wall and enemy prefabs are
 * spawned on that route. The grid (tilemap, minBounds, tilesX, tilesZ) is shared state that
 * GetTiledata and BlockAhead read, so they only work after Start has finished.
 */
using Ports.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelGen2 : MonoBehaviour
{


    /// <summary>
    /// Every block made by CreateBuildBlock in creation order, both elevators included; corridors
    /// join neighbouring entries, so this order is the level's route.
    /// </summary>
    public List<BuildBlock> rooms = new List<BuildBlock>();
    public int numRooms = 6;
    /// <summary>
    /// Number of corridor tiles counted before an enemy is placed on the next one; see
    /// DrawCorridors for the trace.
    /// </summary>
    public int enemiesDist = 9;
    public BuildBlock elevatorBlock;
    public BuildBlock elevatorBlockExit;
    public BuildBlock[] roomBlocks;

    BuildBlock firstElevator;
    ElevatorBox finalElevatorBox;

    /// <summary>
    /// Y for the next block: it starts at this transform's y and then takes the y of the newest
    /// block's entrances[1], so each block sits at its predecessor's exit height.
    /// </summary>
    float lastHeightUsed;

    /// <summary>
    /// Edge length of one grid tile in world units. AddCorridorsBetweenRooms divides by the literal
    /// 3.0f, so the tile counts match the grid only while this stays 3.
    /// </summary>
    public static int tileSize = 3;

    public GameObject corridorTempRef;
    public GameObject wallTempRef;

    /// <summary>
    /// Prefabs that corridor enemies are picked from; an empty array turns corridor enemies off.
    /// </summary>
    public GameObject[] enemiesToSort;


    private void OnEnable()
    {
        // OnEnable also runs once before the first Start, when builtAlready is still false, so
        // only later re-enables rebuild the level.
        if(builtAlready ) {

            // The player is unparented first because destroying a child GameObject also destroys
            // everything under it.
            MainPlayer.instance.transform.parent = null;

            foreach(Transform c in transform) {
                Destroy(c.gameObject);
            }
            rooms.Clear();

            // Start is called directly to rebuild; it resets lastHeightUsed and rebuilds the grid
            // from the new blocks.
            Start();

            Debug.Log("Level re-created!");

            // With rooms cleared, the first elevator block is placed at this transform's position,
            // so the player is moved to the new entry elevator.
            MainPlayer.SetPositionAt(transform.position);
        }
    }

    // Start is called before the first frame update
    void Start()
    {

        // Publishes this generator through the static currentLevel field.
        LevelGen2.currentLevel = this;
        lastHeightUsed = transform.position.y;

        // rooms is empty here, so this block goes at the generator's own position.
        firstElevator = CreateBuildBlock(elevatorBlock, false);

        // When an elevator is already current, the new entry block's ElevatorBox is passed to its
        // ChangeElevator.
        if(ElevatorBox.currentElevator != null) {
            var b = firstElevator.GetComponentInChildren<ElevatorBox>();
            ElevatorBox.currentElevator.ChangeElevator(b);
        }

        for (int i = 0; i < numRooms; i++) {
            CreateBuildBlock(roomBlocks[u.Range(0, roomBlocks.Length)], true);
        }
        // The exit block comes last so that its ElevatorBox can be flagged as the end of the
        // level.
        var lastElevator = CreateBuildBlock(elevatorBlockExit, false);

        finalElevatorBox = lastElevator.GetComponentInChildren<ElevatorBox>();
        finalElevatorBox.FlagAsEndLevel();

        // Corridors must wait until every block is placed, because the grid bounds come from all
        // blocks.
        AddCorridorsBetweenRooms();

        builtAlready = true;
    }

    /// <summary>
    /// Looks up the tile under position and the tile 1.5 lengths of dir ahead. The result is true
    /// only when both are inside the grid and the ahead tile's globalpos.y is higher. Only corridor
    /// tiles have their y raised to an entrance height. Example: standing on a tile at y 0 with a
    /// corridor tile at y 2 ahead gives true. An off-grid point makes GetTiledata return null, so
    /// the result is false.
    /// </summary>
    internal bool BlockAhead(Vector3 position, Vector3 dir)
    {
        var t0 = GetTiledata(position);
        var t1 = GetTiledata(position + dir * 1.5f);

        if(t0 != null && t1 != null) {
            if(t1.globalpos.y > t0.globalpos.y) {
                return true;
            }
        }

        return false;
    }

    bool builtAlready;

    void AddCorridorsBetweenRooms()
    {
        // Bounds start at the generator's position, so the grid always covers that point, and grow
        // to include each block's rectangle.
        minBounds = this.transform.position;
        maxBounds = this.transform.position;
        foreach (BuildBlock b in rooms) {
            if (b.GetBoundPoint().x < minBounds.x) {
                minBounds.x = b.GetBoundPoint().x;
            }
            if (b.GetBoundPoint().z < minBounds.z) {
                minBounds.z = b.GetBoundPoint().z;
            }
            if (b.GetBoundPoint().x+b.buildBounds.width > maxBounds.x) {
                maxBounds.x = b.GetBoundPoint().x + b.buildBounds.width;
            }
            if (b.GetBoundPoint().z + b.buildBounds.height > maxBounds.z) {
                maxBounds.z = b.GetBoundPoint().z + b.buildBounds.height;
            }
        }

        // X alone is padded by four tiles on each side so that routes can pass beside the blocks;
        // z gets no padding.
        minBounds.x -= tileSize * 4;
        maxBounds.x += tileSize * 4;

        // Example: a 60-unit span gives 20 tiles, and a 61-unit span rounds up to 21.
        tilesX = Mathf.CeilToInt(Mathf.Abs(minBounds.x - maxBounds.x) / 3.0f);
        tilesZ = Mathf.CeilToInt(Mathf.Abs(minBounds.z - maxBounds.z) / 3.0f);

        tilemap = new TileData[tilesX*tilesZ];

        for (int i = 0; i < tilemap.Length; i++) {
            // The grid is row-major: index = z * tilesX + x.
            int x = i % tilesX;
            int z = i / tilesX;

            // globalpos is the tile's centre, at minBounds.y.
            Vector3 globalpos = minBounds + new Vector3(x, 0, z) * tileSize + new Vector3(tileSize * 0.5f, 0, tileSize * 0.5f);
            tilemap[i] = new TileData(0, i, x, z, globalpos);

            foreach (BuildBlock b in rooms) {
                if (b.IsPointInside(globalpos)) {
                    // Tilecode 1 marks a tile whose centre is inside a block. The route search
                    // never enters it. 0 is open ground, and 2 is a corridor set by
                    // CreateCorridorBetween.
                    tilemap[i].tilecode = 1;
                }
            }

            tilemap[i].DrawTile(tilemap[i].tilecode == 0 ? Color.white : Color.red, 1.0f);
        }

        // Blocks are joined in pairs along the list, so n blocks give n-1 corridors.
        for(int i =0; i < rooms.Count-1; i++) {
            CreateCorridorBetween(rooms[i], rooms[i + 1]);
        }

        // Floors and walls are spawned only after every route is marked, so walls see the final
        // corridor tiles.
        DrawCorridors();
        DrawCorridorWalls();
    }

    /// <summary>
    /// For each corridor tile, any of its four neighbours that is off the grid or open ground (code
    /// 0) gets a wall at that neighbour's centre, at the corridor's height. Room and corridor
    /// neighbours get none. An open tile beside two corridor tiles gets two walls.
    /// </summary>
    private void DrawCorridorWalls()
    {
        for (int i = 0; i < tilemap.Length; i++) {

            if (tilemap[i].tilecode == 2) {

                for (int j = 0; j < scanx.Length; j++) {

                    int nx = tilemap[i].x + scanx[j];
                    int nz = tilemap[i].z + scanz[j];

                    bool isBorder = false;
                    if (nx < 0 || nx >= tilesX || nz < 0 || nz >= tilesZ) {
                        isBorder = true;
                    }

                    if(isBorder == false) {
                        if(tilemap[nz * tilesX + nx].tilecode == 0) {
                            isBorder = true;
                        }
                    }

                    if (isBorder) {
                        float y = tilemap[i].globalpos.y;
                        var gpos = new Vector3(nx * tileSize + minBounds.x + tileSize * 0.5f, y, nz * tileSize + minBounds.z + tileSize * 0.5f);
                        var g = Instantiate(wallTempRef, gpos, Quaternion.identity, this.transform);

                        // The turn depends on scanx/scanz order: j 0 (z-1) 0°, j 1 (x-1) 90°, j 2
                        // (x+1) 270°, j 3 (z+1) 180°.
                        if (j == 1) {
                            g.transform.Rotate(0, 90, 0);
                        } else if (j == 2) {
                            g.transform.Rotate(0, 270, 0);
                        } else if (j == 3){
                            g.transform.Rotate(0, 180, 0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns one floor per corridor tile in grid index order, not route order, and keeps the enemy
    /// counter going across all corridors.
    /// </summary>
    private void DrawCorridors()
    {
        for (int i = 0; i < tilemap.Length; i++) {

            if (tilemap[i].tilecode == 2) {
                float y = tilemap[i].globalpos.y; ;
                var gpos = new Vector3(tilemap[i].globalpos.x, y, tilemap[i].globalpos.z);
                GameObject g = Instantiate(corridorTempRef, gpos, Quaternion.identity, transform);

                var enemyscore = 0;


                // Trace with enemiesDist 9: tiles 1–9 raise the counter to 9, and tile 10 spawns
                // an enemy and resets it. Every tile then adds 1, so the next spawn is on tile 19,
                // every 9th tile after that.
                if(corridorTilesWithoutEnemies >= enemiesDist && enemiesToSort.Length > 0) {
                    corridorTilesWithoutEnemies = 0;
                    var obj = Instantiate(enemiesToSort[u.Range(0, enemiesToSort.Length)], gpos, Quaternion.identity, transform);                   
                }

                if(enemyscore == 0) {
                    corridorTilesWithoutEnemies++;
                }
            }
        }
    }

    /// <summary>
    /// Adds the block returned by refblock.GetBuildBlock() under this transform and appends it to
    /// rooms.
    /// </summary>
    BuildBlock CreateBuildBlock(BuildBlock refblock, bool rotateable = false)
    {

        var guessschild = refblock.GetBuildBlock();
        Vector3 pos = transform.position;

        // A block after the first is placed at the previous block's position. Z moves on by that
        // block's buildBounds.height plus tileSize times a rounded u.Range(3, 12). X is offset by
        // tileSize times a rounded u.RR(5f). Rounding keeps both offsets whole multiples of
        // tileSize.
        if (rooms.Count > 0) {
            var prevblock = rooms[rooms.Count - 1];
            pos = prevblock.transform.position;
            pos.z += prevblock.buildBounds.height;
            pos.z += LevelGen2.tileSize* Mathf.Round(u.Range(3, 12));
            pos.x += LevelGen2.tileSize * Mathf.Round(u.RR(5f));
        }

        pos.y = lastHeightUsed;
        
        guessschild.transform.position = pos ;
        guessschild.transform.parent = transform;

        int num = 0;
        if (rotateable ) {
            if(num == 1) {
                guessschild.Rotate(0, 90, 0);
            } else if (num == 2) {
                guessschild.Rotate(0, -90, 0);
            } else if (num == 3) {
                guessschild.Rotate(0, 180, 0);
            }
        }
        
        rooms.Add(guessschild);


        // Needs at least two entrances: index 1 is this block's exit, whose height the next block
        // takes.
        lastHeightUsed = guessschild.entrances[1].position.y;

        return guessschild;
    }

    /// <summary>
    /// Offsets of the four neighbours, matched by index: (0,-1), (-1,0), (1,0), (0,1).
    /// </summary>
    int[] scanx = new int[] { 00, -01, 01, 00 };
    int[] scanz = new int[] { -01, 00, 00, 01 };

    TileData GetTiledata(Vector3 globalpos)
    {
        // Column and row come from the distance to minBounds divided by tileSize. Example:
        // minBounds.x -12 and x -4.5 give 7.5 / 3, floored to column 2. Because of Abs, only the
        // upper limits can reject a point.
        int x = Mathf.FloorToInt(Math.Abs(minBounds.x - globalpos.x) / tileSize);
        int y = Mathf.FloorToInt(Math.Abs(minBounds.z - globalpos.z) / tileSize);
        if (x < 0 || x >= tilesX || y < 0 || y >= tilesZ) {
            Debug.Log("point out of bounds");
            return null;
        }

        return tilemap[y * tilesX + x];
    }




    /// <summary>
    /// Searches open tiles (not code 1) from bb1's exit entrance to bb2's entry entrance. Found
    /// tiles are marked as corridor (code 2) at the exit entrance's height.
    /// </summary>
    private void CreateCorridorBetween(BuildBlock bb1, BuildBlock bb2)
    {
        var t0entrance = bb1.entrances[1];
        var t1entrance = bb2.entrances[0];

        Debug.DrawLine(t0entrance.transform.position, t1entrance.transform.position, Color.cyan);

        TileData target = GetTiledata(t0entrance.transform.position);
        TileData end = GetTiledata(t1entrance.transform.position);

        target.DrawTile(Color.black, 10.0f);
        end.DrawTile(Color.black, 10.0f);

        List<TileData> opened = new List<TileData>();
        var closed = new HashSet<int>();
        List<TileData> goal = new List<TileData>();

        opened.Add(target);
        // Each pass removes the open tile with the lowest F. F is the Manhattan tile distance to
        // end plus cost summed from weight along parents. Each pass closes the tile, adds its
        // unseen open-ground neighbours with c as parent, and re-sorts the list.
        while (opened.Count > 0) {

            var c = opened[0];
            opened.RemoveAt(0);

            closed.Add(c.index);

            for (int i = 0; i < scanx.Length; i++) {
                int nx = (c.index % tilesX) + scanx[i];
                int ny = (c.index / tilesX) + scanz[i];

                if (nx >= 0 && nx < tilesX && ny >= 0 && ny < tilesZ) {
                    var t0 = tilemap[ny * tilesX + nx];

                    if (t0.tilecode != 1 && !closed.Contains(t0.index) && !opened.Contains(t0)) {
                        t0.parent = c;
                        t0.distanceToTarget = Math.Abs(t0.x - end.x) + Mathf.Abs(t0.z - end.z);
                        t0.cost = t0.weight + t0.parent.cost;

                        opened.Add(t0);
                        opened = opened.OrderBy(node => node.F).ToList();
                    }
                }
            }

            // Reached only when the start and end tiles are the same; no tile is marked then.
            if (c == end) {
                 Debug.LogError("mission complete");
                return;
            }

            for (int i = 0; i < scanx.Length; i++) {

                int nx = (c.x) + scanx[i];
                int ny = (c.z) + scanz[i];

                if (nx >= 0 && nx < tilesX && ny >= 0 && ny < tilesZ) {
                    var t0 = tilemap[ny * tilesX + nx];

                    // When a neighbour is the end tile, the chain of parents is walked back from
                    // end. Each tile is marked as corridor until target or a null parent is
                    // reached.
                    if (t0.index == end.index) {
                        end.parent = c;

                        bool endtargetsearch = true;

                        c = end;

                        while (endtargetsearch) {

                            c.tilecode = 2;

                            goal.Add(c);

                            if (c == target) {
                                endtargetsearch = false;
                            } else {
                                if (c.parent == null) {
                                    endtargetsearch = false;
                                    break;
                                } else {
                                    c = c.parent;
                                }
                            }
                        }

                        for (int j = 0; j < goal.Count; j++) {

                            var pos = new Vector3(goal[j].x * tileSize + this.minBounds.x, 0, goal[j].z * tileSize + this.minBounds.z);
                            pos.y = 4.0f + j * 0.3f;

                            // Every route tile takes the exit entrance's height; the floors, walls
                            // and BlockAhead all use this y.
                            goal[j].globalpos.y = t0entrance.position.y;
                        }

                        return;

                    } else {

                        if (t0.tilecode != 1) {
                            if (!closed.Contains(t0.index)) {
                                var newgcost = ((Mathf.Abs(nx - (c.index % tilesX)) + Mathf.Abs(ny - (c.index / tilesX))) * 10);
                                var gcost = c.g + newgcost;

                                if (gcost < t0.g || (!opened.Contains(t0))) {
                                    t0.g = gcost;
                                    t0.h = (Mathf.Abs(end.x - (t0.index % tilesX)) + Mathf.Abs(end.z - (t0.index / tilesX))) * 10;

                                    if (!opened.Contains(t0)) {
                                        opened.Add(t0);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // The open list ran out: no route avoids the block tiles within the grid.
        Debug.LogError("PATH NOT FOUND FOR CORRIDOR!"); ;
    }

    public static LevelGen2 currentLevel;

    TileData[] tilemap;
    Vector3 minBounds, maxBounds;
    int tilesX, tilesZ;

    int corridorTilesWithoutEnemies = 0;
}

/// <summary>
/// One grid cell. tilecode is 0 open, 1 inside a block, 2 corridor; index is z * tilesX + x.
/// </summary>
public class TileData
{
    public int tilecode;
    public int index;

    public int f, g, h;

    /// <summary>
    /// Route link used to walk back from the end tile once it is found.
    /// </summary>
    internal TileData parent;

    internal int x, z;
    internal int distanceToTarget;
    internal int cost;
    internal int weight;
    internal Vector3 globalpos;

    public TileData(int tilecode, int index, int x, int z, Vector3 globalpos)
    {
        this.tilecode = tilecode;
        this.index = index;
        this.x = x;
        this.z = z;
        this.globalpos = globalpos;
    }


    /// <summary>
    /// Ordering key for the route search's open list; -1 when either part holds -1.
    /// </summary>
    public float F {
        get {
            if (this.distanceToTarget != -1 && this.cost != -1)
                return this.distanceToTarget + this.cost;
            return -1f;
        }
    }

    /// <summary>
    /// Outlines the tile as a tileSize square centred on globalpos, drawn for time seconds.
    /// </summary>
    internal void DrawTile(Color c, float time=1.0f)
    {
        var gpos = globalpos - (Vector3.right + Vector3.forward) * LevelGen2.tileSize * 0.5f;

        var t0 = gpos;
        var t1 = gpos + Vector3.right * LevelGen2.tileSize;
        var t2 = gpos + (Vector3.right + Vector3.forward) * LevelGen2.tileSize;
        var t3 = gpos + Vector3.forward * LevelGen2.tileSize;

        Debug.DrawLine(t0, t1, c, time);
        Debug.DrawLine(t1, t2, c, time);
        Debug.DrawLine(t2, t3, c, time);
        Debug.DrawLine(t3, t0, c, time);
    }

}
