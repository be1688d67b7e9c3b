/*
 * Builds an endless strip ahead of a followed transform out of clusters of 12 by 36 tiles. Each
 * cluster holds a winding floor path among block tiles. Start makes the first cluster just behind
 * and left of the character. Update adds a new cluster, beginning where the previous path ended,
 * each time the character passes the middle z of the newest cluster.
 */
using System;
using System.Collections.Generic;
using Ports.Utils;
using UnityEngine;

public class LevelGenBeta : MonoBehaviour
{
    public Transform characterToFollow;
    
    public List<LevelCluster> levelClusters = new List<LevelCluster>();
    /// <summary>
    /// Z of the newest cluster's middle row; passing it triggers the next cluster.
    /// </summary>
    float limitDistance;

    public LevelTileData firstLevelData;

    void Start()
    {
        if (characterToFollow == null) {
            characterToFollow = this.transform;
        }

        CreateNewCluster(characterToFollow.transform.position - characterToFollow.transform.forward * 3.0f - characterToFollow.transform.right * 3.0f);
    }

    void CreateNewCluster(Vector3 centerPos)
    {
        var newCluster = new LevelCluster(centerPos, firstLevelData, this.gameObject);
        limitDistance = newCluster.GetMidPosition().z;
        levelClusters.Add(newCluster);
    }

    void Update()
    {
        // Example: a cluster starting at z 0 has its middle at 18 * 3 = 54. Passing 54 makes the
        // next cluster at z 108, and the limit moves to 162.
        if(characterToFollow.transform.position.z > limitDistance) {
            // The new cluster's start is shifted left by half its width, so its first path column
            // lines up with the previous cluster's last path column.
            CreateNewCluster(levelClusters[levelClusters.Count-1].GetLastPosition());
        }
    }
}

[Serializable]
public class LevelTileData
{

    public GameObject simpleFloor;
    public GameObject simpleBlock;

    public GameObject[] enemies;

}

/// <summary>
/// One block of tilesX by tilesY tiles whose objects are all spawned by the constructor.
/// </summary>
[Serializable]
public class LevelCluster
{
    public Vector3 startPos;

    float lastEnemyScore;

    int tilesX = 12;
    int tilesY = 36;
    int tileSize = 3;


    public LevelTile[] tiles;

    int[] ntiles;

    LevelTileData tileDataSet;

    GameObject container;

    public LevelCluster(Vector3 startPos, LevelTileData tileDataSet, GameObject container) 
    {
        this.tiles = new LevelTile[tilesX * tilesY];
        this.ntiles = new int[tilesX * tilesY];

        // Shifts left by tilesX/2 tiles (18 units) so that path column 6 sits at the given x.
        this.startPos = startPos + new Vector3(-(tilesX/2) * tileSize, 0.0f, 0.0f );
        this.tileDataSet = tileDataSet;
        this.container = container;

        GenerateRandomLevel();

    }

    void GenerateRandomLevel()
    {

        int cx = tilesX / 2;
        int cy = 0;

        for(int i = 0; i < ntiles.Length; i++) {
            ntiles[i] = 0;
        }
        lastX = cx;
        ntiles[GetIndex(cx, cy)] = 1;

        for (int i = 1; i < tilesY; i++) {

            // Each weight grows with the distance to that edge and is scaled by u.RandomN(). The
            // path moves left when possible and the left weight is larger. Otherwise it moves
            // right unless it is in the last column, where it stays.
            float leftDist = (0 + lastX) / (tilesX + 0f);
            float rightDist = 1 - (0 + lastX) / (tilesX + 0f);

            leftDist *= u.RandomN();
            rightDist *= u.RandomN();

            int newx = lastX;
            if (lastX > 0 && leftDist > rightDist) {
                newx--;
            } else if (lastX < tilesX-1) {
                newx++;
            }
            
            // Both the old and new columns are marked in each row, so a sideways step leaves no
            // diagonal gap in the path.
            ntiles[GetIndex(lastX, i)] = 1;
            ntiles[GetIndex(newx, i)] = 1;

            lastX = newx;
        }

        

        for (int i = 0; i < ntiles.Length; i++) {
            int x = i % tilesX;
            int y = i / tilesX;

            var pos = startPos + new Vector3(x*tileSize, 0, y*tileSize);
            
            var tileObjectData = new LevelTile();

            GameObject go;
            if(ntiles[i] != 0) {
                go = GameObject.Instantiate(tileDataSet.simpleFloor);

                // Each floor tile adds 1 to the score. When the score passes a threshold of
                // u.RandomN() * 10, that threshold is taken off and an enemy is placed.
                lastEnemyScore += 1.0f;
                var scoreToSpawn = u.RandomN() * 10f;
                if(lastEnemyScore > scoreToSpawn) {
                    lastEnemyScore -= scoreToSpawn;
                    CreateEnemyAt(tileObjectData, pos);
                }

            } else {
                go = GameObject.Instantiate(tileDataSet.simpleBlock);
            }

            go.transform.position = pos;
            go.transform.parent = container.transform;

            tileObjectData.AddObject(go);

            tiles[i] = tileObjectData;
        }
    }

    private void CreateEnemyAt(LevelTile t0, Vector3 pos)
    {
        // With no enemy prefabs nothing spawns, though the score has already been spent.
        if(tileDataSet.enemies == null || tileDataSet.enemies.Length == 0) {
            return;
        }
        var obj = GameObject.Instantiate(tileDataSet.enemies[UnityEngine.Random.Range(0, tileDataSet.enemies.Length)]);
        obj.transform.parent = container.transform;
        // The enemy goes one unit up and half a tile in from the tile's position on x and z.
        obj.transform.position =pos + Vector3.up + new Vector3(tileSize/2f,0f,tileSize/2f);
        t0.AddObject(obj);
    }

    /// <summary>
    /// Row-major index: for example column 4 of row 2 is 2 * 12 + 4 = 28.
    /// </summary>
    private int GetIndex(int x, int y)
    {
        return y * tilesX + x;
    }

    internal Vector3 GetMidPosition()
    {
        return this.startPos + new Vector3(0, 0, (tilesY / 2)*tileSize);
    }

    internal Vector3 GetLastPosition()
    {
        // Just past the last row, at the column where the path ended.
        return this.startPos + new Vector3(lastX * tileSize, 0, tilesY * tileSize);
    }

    int lastX;
}

/// <summary>
/// Keeps the objects spawned for one tile: its floor or block, plus any enemy.
/// </summary>
public class LevelTile
{
    public List<LevelObject> levelObjects = new List<LevelObject>();

    internal void AddObject(GameObject g)
    {
        levelObjects.Add(new LevelObject(g));
    }
}

[Serializable]
public class LevelObject
{
    public GameObject objectRef;
    public bool available;
    public bool rendered;

    public LevelObject(GameObject g)
    {
        objectRef = g;

    }
}
