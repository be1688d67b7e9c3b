/*
 * Builds the two level generators from minimal prefabs and checks the layouts they produce.
 * Template registers a named prefab under Tests/ and loads it back through Resources, so generator
 * fields point at an asset. Block and Build make that asset a square BuildBlock with two entrances
 * at opposite ends along z, the far one a unit higher, and optionally an ElevatorBox child. The
 * LevelGen2 test checks a chain of rooms joined by corridors, walls and enemies. The LevelGenBeta
 * test walks the first cluster's floor path row by row, then moves the generator to trigger a
 * second cluster.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelGenTests : World
{
    // A prefab the generator's fields point at, an asset outside the scene.
    static GameObject Template(string name, System.Action<GameObject> build = null)
    {
        Host.RegisterPrefab("Tests/" + name, () =>
        {
            GameObject go = new GameObject(name);
            if (build != null)
            {
                build(go);
            }
            return go;
        });
        // Loaded by the same path the prefab was registered under.
        return Resources.Load<GameObject>("Tests/" + name);
    }

    static BuildBlock Block(string name, float size, bool elevator)
    {
        return Template(name, go => Build(go.AddComponent<BuildBlock>(), size, elevator)).GetComponent<BuildBlock>();
    }

    static void Build(BuildBlock block, float size, bool elevator)
    {
        // The build area is size by size, starting at the block's origin.
        block.buildBounds = new Rect(0f, 0f, size, size);
        block.entrances = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            block.entrances[i] = new GameObject("Entrance" + i).transform;
            block.entrances[i].SetParent(block.transform, false);
            // Entrance 0 is at y 0, z -(size/2+1.5), and entrance 1 is at y 1, z +(size/2+1.5).
            // For a size-9 room that is -6 and 6.
            block.entrances[i].localPosition = new Vector3(0f, i, (i * 2 - 1) * (size / 2f + 1.5f));
        }
        if (elevator)
        {
            new GameObject("Elevator").transform.SetParent(block.transform, false);
            block.transform.Find("Elevator").gameObject.AddComponent<ElevatorBox>();
        }
    }

    [Fact]
    public void LevelGen2ChainsElevatorRoomsElevatorAndJoinsThemWithWalledCorridors()
    {
        LevelGen2 gen = null;
        Host.Build(() =>
        {
            gen = new GameObject("LevelGen").AddComponent<LevelGen2>();
            gen.numRooms = 3;
            // The same elevator block serves as both the start and the exit.
            gen.elevatorBlock = gen.elevatorBlockExit = Block("ElevatorBlock", 6f, true);
            gen.roomBlocks = new[] { Block("Room", 9f, false) };
            gen.corridorTempRef = Template("Corridor");
            gen.wallTempRef = Template("Wall");
            gen.enemiesToSort = new[] { Template("Enemy") };
            gen.enemiesDist = 4;
        });
        Frames(1);
        // Three rooms plus the two elevator blocks make 5. The last block's ElevatorBox is the
        // current end-level elevator.
        Assert.Equal(5, gen.rooms.Count);
        Assert.Same(gen.rooms[4].GetComponentInChildren<ElevatorBox>(), ElevatorBox.currentEndLevelElevator);
        Transform[] parts = gen.transform.Cast<Transform>().ToArray();
        int corridors = parts.Count(t => t.name.StartsWith("Corridor"));
        float gaps = 0f;
        for (int i = 0; i < 4; i++)
        {
            BuildBlock a = gen.rooms[i], b = gen.rooms[i + 1];
            // Each block starts beyond the previous one's bounds, and sits at the height of the
            // previous exit entrance, so the one-unit rise carries through the chain.
            Assert.True(b.transform.position.z > a.transform.position.z + a.buildBounds.height);
            Assert.Equal(a.entrances[1].position.y, b.transform.position.y);
            // The z gap from each exit to the next entrance, counted in tiles. The corridor count
            // is at least the whole part of this sum.
            gaps += (b.entrances[0].position.z - a.entrances[1].position.z) / LevelGen2.tileSize;
        }
        Assert.InRange(corridors, (int)gaps, 1000);
        Assert.True(parts.Count(t => t.name.StartsWith("Wall")) >= corridors);
        // One enemy per enemiesDist corridors after the first: with 9 corridors and a spacing of
        // 4, (9-1)/4 gives 2 enemies.
        Assert.Equal((corridors - 1) / gen.enemiesDist, parts.Count(t => t.name.StartsWith("Enemy")));
    }

    [Fact]
    public void LevelGenBetaLaysAConnectedPathAndAddsClustersAsThePlayerGoesOn()
    {
        LevelGenBeta gen = null;
        Host.Build(() =>
        {
            gen = new GameObject("LevelGenBeta").AddComponent<LevelGenBeta>();
            gen.firstLevelData = new LevelTileData { simpleFloor = Template("Floor"), simpleBlock = Template("Block"), enemies = new GameObject[0] };
        });
        Frames(2);
        Assert.Single(gen.levelClusters);
        LevelCluster first = gen.levelClusters[0];
        // The first cluster is 12 tiles wide by 36 rows, stored row after row.
        Assert.Equal(12 * 36, first.tiles.Length);
        // The path starts at column 6. Each row has one or two adjacent floor tiles, and one of
        // them is in the column the previous row ended on.
        int lastX = 6;
        for (int row = 0; row < 36; row++)
        {
            int[] floors = Enumerable.Range(0, 12).Where(x => first.tiles[row * 12 + x].levelObjects[0].objectRef.name.StartsWith("Floor")).ToArray();
            Assert.Contains(lastX, floors);
            Assert.InRange(floors.Length, 1, 2);
            Assert.True(floors.Max() - floors.Min() <= 1);
            // The next row has to connect to the column this row ends on: the single floor tile,
            // or the one of a pair that is not lastX.
            lastX = floors.Length == 1 || floors[0] != lastX ? floors[0] : floors[1];
        }
        // Moving the generator just past the first cluster's middle adds a second cluster, which
        // starts 18 units in x short of the first cluster's last position.
        gen.transform.position = first.GetMidPosition() + Vector3.forward;
        Frames(1);
        Assert.Equal(2, gen.levelClusters.Count);
        Assert.Equal(first.GetLastPosition(), gen.levelClusters[1].startPos + new Vector3(18f, 0f, 0f));
    }
}
