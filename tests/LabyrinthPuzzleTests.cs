/*
 * Registers tile and gate prefabs, then builds a tile manager, a 16-entry grid config and a
 * labyrinth puzzle. Index 1 of the grid turns clockwise with its top gate closed, and index 2
 * inverts. Being stuck runs a reset command aimed at this puzzle, reaching the target sets one key
 * and completion sets another. The test then moves the hero from place to place and checks
 * activation, the gates, the sinking tiles and both keys.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The labyrinth floor: stepping on the entrance sets the tiles' gates; a tile the hero steps on sinks and turns or
/// inverts its gates; a tile that leaves no way on resets the labyrinth and
/// rises, and sinks again when stepped on after the entrance; the target tile, then the exit, completes it.
/// </summary>
public class LabyrinthPuzzleTests : PuzzleLevel
{
    /// <summary>
    /// The gate prefab is registered first because the tile prefab refers to it. Only the tile
    /// prefab is returned.
    /// </summary>
    static GameObject TilePrefab()
    {
        GameObject gatePrefab = Host.RegisterPrefab("LabyrinthGate", () =>
        {
            LabyrinthTileGateBehaviour gate = new GameObject("Gate").AddComponent<LabyrinthTileGateBehaviour>();
            BoxCollider wall = Part<BoxCollider>("GateRoot", gate.transform);
            Serialized(gate, "_gateRoot", wall.transform);
            Serialized(gate, "_gateCollider", wall);
            return gate.gameObject;
        });
        return Host.RegisterPrefab("LabyrinthTile", () =>
        {
            LabyrinthTileBehaviour tile = new GameObject("Tile").AddComponent<LabyrinthTileBehaviour>();
            BoxCollider trigger = tile.gameObject.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            // The trigger is a 6×6 area 2 m high, so standing anywhere on a tile's footprint
            // counts as stepping on it.
            trigger.size = new Vector3(6f, 2f, 6f);
            Serialized(tile, "_gatePrefab", gatePrefab.GetComponent<LabyrinthTileGateBehaviour>());
            Serialized(tile, "_renderer", tile.gameObject.AddComponent<MeshRenderer>());
            // Each material is made under its own field name so the four stay distinct.
            foreach (string material in new[] { "_noneMaterial", "_clockwiseMaterial", "_counterClockwiseMaterial", "_invertMaterial" }) Serialized(tile, material, Mat(material));
            GameObject target = new GameObject("Target");
            target.transform.SetParent(tile.transform, false);
            // The tile shows this target root when it holds the target; the first tile's is
            // checked to be active once the puzzle starts.
            Serialized(tile, "_targetRoot", target);
            Serialized(Part<LabyrinthTileView>("View", tile.transform), "_tile", tile);
            return tile.gameObject;
        });
    }

    [Fact]
    public void TheHeroWalksToTheTargetAndOut()
    {
        GameObject tilePrefab = TilePrefab();
        LabyrinthTilesManager tiles = null;
        LabyrinthPuzzle labyrinth = null;
        AddToLevel(() =>
        {
            tiles = Part<LabyrinthTilesManager>("Labyrinth");
            Serialized(tiles, "_tilePrefab", tilePrefab.GetComponent<LabyrinthTileBehaviour>());
            Transform entrance = new GameObject("Entrance").transform;
            entrance.position = new Vector3(-5f, 0f, 0f);
            Transform exit = new GameObject("Exit").transform;
            exit.position = new Vector3(-5f, 0f, 13.6f);
            Transform topLeft = new GameObject("TopLeft").transform;
            topLeft.position = new Vector3(5f, 0f, 0f);
            Serialized(tiles, "_enteranceLocation", entrance);
            Serialized(tiles, "_exitLocation", exit);
            Serialized(tiles, "_topLeftLocation", topLeft);

            LabyrinthPuzzleConfig config = Part<LabyrinthPuzzleConfig>("Config");
            LabyrinthPuzzleConfig.LabyrinthTileConfig[] grid = new LabyrinthPuzzleConfig.LabyrinthTileConfig[16];
            // All 16 entries start at their defaults; only the two below are changed.
            for (int i = 0; i < 16; i++) grid[i] = new LabyrinthPuzzleConfig.LabyrinthTileConfig();
            grid[1].tileRotationMethod = LabyrinthTileBehaviour.RotationMethod.Clockwise;
            grid[1].topGateClosed = true;
            grid[2].tileRotationMethod = LabyrinthTileBehaviour.RotationMethod.Invert;
            Serialized(config, "_gridConfig", grid);
            Serialized(config, "_puzzleCompletedCommands", new CommandBehaviour[] { SetKey("LABYRINTH_SOLVED") });

            labyrinth = Part<LabyrinthPuzzle>("LabyrinthPuzzle");
            ResetLabyrinthPuzzleCommandBehaviour reset = Part<ResetLabyrinthPuzzleCommandBehaviour>("Reset");
            Serialized(reset, "_labyrinthPuzzle", labyrinth);
            Serialized(labyrinth, "_tilesManager", tiles);
            // The one conditioned config is given an empty condition list around this grid config.
            Serialized(labyrinth, "_puzzleConfigurations", Configs(labyrinth, "ConditionedPuzzleConfig", Config(labyrinth, "ConditionedPuzzleConfig", "_conditions", new Condition[0], "puzzleConfig", config)));
            // When no way on is left, the reset command runs, and it points back at this same
            // labyrinth.
            Serialized(labyrinth, "_stuckCommands", new CommandBehaviour[] { reset });
            Serialized(labyrinth, "_onTargetReachedCommands", new CommandBehaviour[] { SetKey("LABYRINTH_TARGET") });
            Serialized(labyrinth, "_onTargetReachedResetCommands", new CommandBehaviour[0]);
        });
        GameState game = StartNewGame();
        // A few frames let the manager spawn the tiles before GetTile is called.
        Host.Step(5);
        LabyrinthTileBehaviour first = (LabyrinthTileBehaviour)tiles.GetTile(0, 0);
        LabyrinthTileBehaviour turning = (LabyrinthTileBehaviour)tiles.GetTile(1, 0);
        LabyrinthTileBehaviour inverting = (LabyrinthTileBehaviour)tiles.GetTile(2, 0);

        // Stepping on the entrance at (-5, 0, 0) starts the puzzle. The turning tile's top gate is
        // still closed, as configured.
        Step(new Vector3(-5f, 0f, 0f));
        Assert.True(labyrinth.IsPuzzleActive);
        Assert.True(first.transform.Find("Target").gameObject.activeSelf);
        Assert.False(turning.TopGate.IsOpen);

        // Stepping straight onto the inverting tile leaves no way on, so the puzzle stops. After
        // the reset the turning tile's top gate reads open, and the inverting tile is not
        // activated and its view is back at height 0.
        Step(inverting.transform.position);
        Assert.False(labyrinth.IsPuzzleActive);
        Assert.True(turning.TopGate.IsOpen);
        Assert.False(inverting.IsActivated);
        Assert.Equal(0f, inverting.transform.Find("View").localPosition.y, 3);
        Step(new Vector3(-5f, 0f, 0f));
        // Coming back through the entrance and onto the inverting tile again gets stuck the same
        // way.
        Step(inverting.transform.position);
        Assert.False(labyrinth.IsPuzzleActive);

        Step(new Vector3(-5f, 0f, 0f));
        // The clockwise tile activates and turns its gates: top stays open, right is closed, and
        // its view sinks to -0.25.
        Step(turning.transform.position);
        Assert.True(turning.IsActivated);
        Assert.True(turning.TopGate.IsOpen);
        Assert.False(turning.RightGate.IsOpen);
        Assert.Equal(-0.25f, turning.transform.Find("View").localPosition.y, 3);

        // The first tile holds the target, so reaching it sets LABYRINTH_TARGET. The puzzle counts
        // as solved only once the hero reaches the exit.
        Step(first.transform.position);
        Assert.True(game.TriggerSystem.IsKeySet("LABYRINTH_TARGET"));
        Assert.False(game.TriggerSystem.IsKeySet("LABYRINTH_SOLVED"));
        Step(new Vector3(-5f, 0f, 13.6f));
        Assert.True(game.TriggerSystem.IsKeySet("LABYRINTH_SOLVED"));
        Assert.False(labyrinth.IsPuzzleActive);
        Assert.Empty(UnexpectedErrors());
    }

    /// <summary>The hero steps onto the place.</summary>
    static void Step(Vector3 position)
    {
        // Height is forced to 0 so the hero always lands inside the tiles' triggers, and 20 frames
        // let the triggers and the tile moves play out.
        Hero.transform.position = new Vector3(position.x, 0f, position.z);
        Host.Step(20);
    }
}
