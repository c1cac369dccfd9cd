/*
 * Keeps a cube of gridSize³ spawned objects centred on this object's grid cell, so the field
 * appears endless as the object moves. SpawnObjects creates one object per cell, at a random spot
 * inside the cell, under a new parent instance. From then on, Update recomputes the current cell;
 * for each changed axis it moves only the layers left behind to the newly uncovered side and
 * re-indexes the rest. Two arrays are swapped per axis so a shift never reads a slot it has
 * already overwritten. The parent is shown, hidden and destroyed along with this component.
 */
using UnityEngine;
using System;
using System.Linq;

public class InfiniteSpawnBehaviour : MonoBehaviour
{
    public GameObject spawnObject;
    public GameObject parentPrefab;
    public float gridUnitSize = 1f;
    public int gridSize = 3;
    /// <summary>
    /// This is gridSize / 2. For gridSize 3 it is 1, so indices 0..2 map to cell offsets -1..1.
    /// </summary>
    private int halfGridSize;
    /// <summary>
    /// The cell the grid is centred on. Each axis is updated only after that axis has been shifted.
    /// </summary>
    private int previousGridUnitX, previousGridUnitY, previousGridUnitZ;
    private GameObject parentObject;
    /// <summary>
    /// localGrid[i, j, k] holds the object at offset (i, j, k) minus halfGridSize from the centre
    /// cell. newLocalGrid is scratch space that is swapped with it after each axis shift.
    /// </summary>
    private Transform[,,] localGrid, newLocalGrid;
    private bool objectsSpawned = false;

    public Transform[,,] SpawnObjects()
    {
        if (spawnObject == null)
            throw new ArgumentNullException("spawnObject");
        if (parentPrefab == null)
            throw new ArgumentNullException("parentPrefab");
        // An odd size gives the centre cell the same number of layers on each side.
        if (gridSize % 2 == 0)
            throw new ArgumentOutOfRangeException("gridSize");
        if (gridUnitSize <= 0)
            throw new ArgumentOutOfRangeException("gridUnitSize");
        halfGridSize = (gridSize / 2);
        CalculateWorldGridUnit(out previousGridUnitX, out previousGridUnitY, out previousGridUnitZ);
        // A grid spawned before is replaced, not left behind.
        if (parentObject != null)
            Destroy(parentObject);
        parentObject = Instantiate(parentPrefab);
        parentObject.name = "Plankton";
        localGrid = new Transform[gridSize, gridSize, gridSize];
        newLocalGrid = new Transform[gridSize, gridSize, gridSize];
        for (int i = 0; i < gridSize; i++)
        {
            for (int j = 0; j < gridSize; j++)
            {
                for (int k = 0; k < gridSize; k++)
                {
                    var vector = RandomGridUnitPosition(previousGridUnitX + i - halfGridSize, previousGridUnitY + j - halfGridSize, previousGridUnitZ + k - halfGridSize);
                    GameObject spawnedObject = ((GameObject) Instantiate(spawnObject, vector, Quaternion.identity));
                    spawnedObject.transform.parent = parentObject.transform;
                    localGrid[i, j, k] = spawnedObject.transform;
                }
            }
        }
        // Update ignores the grid until this flag is set.
        objectsSpawned = true;
        return localGrid;
    }

    /// <summary>
    /// The parent is created at the scene root rather than under this object, so its active state
    /// and lifetime are mirrored by hand.
    /// </summary>
    void OnEnable()
    {
        if (parentObject != null)
        {
            parentObject.SetActive(true);
        }
    }

    void OnDisable()
    {
        if (parentObject != null)
        {
            parentObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (parentObject != null)
        {
            Destroy(parentObject);
        }
    }

    void Update()
    {
        if (objectsSpawned)
        {
            UpdateGrid();
        }
    }

    private Vector3 RandomGridUnitPosition(int gridUnitX, int gridUnitY, int gridUnitZ)
    {
        // Each component lies within half a cell of the cell's centre before scaling. For example,
        // cell 2 with unit size 1.5 gives a coordinate between 2.25 and 3.75.
        return new Vector3(
            gridUnitX + UnityEngine.Random.Range(-0.5f, 0.5f),
            gridUnitY + UnityEngine.Random.Range(-0.5f, 0.5f),
            gridUnitZ + UnityEngine.Random.Range(-0.5f, 0.5f)
        ) * gridUnitSize;
    }

    private void CalculateWorldGridUnit(out int gridUnitX, out int gridUnitY, out int gridUnitZ)
    {
        // Adding 0.5 before flooring rounds to the nearest cell, with halves rounding up. For
        // example, x = 1.4 gives 1 and x = -0.5 gives 0 when the unit size is 1.
        gridUnitX = Mathf.FloorToInt(transform.position.x / gridUnitSize + 0.5f);
        gridUnitY = Mathf.FloorToInt(transform.position.y / gridUnitSize + 0.5f);
        gridUnitZ = Mathf.FloorToInt(transform.position.z / gridUnitSize + 0.5f);
    }

    private void UpdateGrid()
    {
        int gridUnitX, gridUnitY, gridUnitZ;
        CalculateWorldGridUnit(out gridUnitX, out gridUnitY, out gridUnitZ);
        if (previousGridUnitX != gridUnitX)
        {
            // The delta is clamped to ±gridSize. A jump wider than the grid then re-places every
            // object once, copies none, and stays inside the arrays.
            var deltaGridUnitX = Mathf.Max(Mathf.Min(gridUnitX - previousGridUnitX, gridSize), -gridSize);
            var iDirection = deltaGridUnitX > 0 ? 1 : -1;
            // For gridSize 3 and delta +1, slot 0 moves to target 0 + 3 - 1 = 2 and slots 1..2
            // copy down to 0..1. For delta -1, slot 2 moves to 2 - 3 + 1 = 0 and slots 0..1 copy
            // up to 1..2.
            var beginIndex = deltaGridUnitX > 0 ? 0 : gridSize + deltaGridUnitX;
            var endIndex = deltaGridUnitX > 0 ? deltaGridUnitX : gridSize;
            var sourceBeginIndex = deltaGridUnitX > 0 ? deltaGridUnitX : 0;
            var sourceEndIndex = deltaGridUnitX > 0 ? gridSize : gridSize + deltaGridUnitX;
            for (int j = 0; j < gridSize; j++)
            {
                for (int k = 0; k < gridSize; k++)
                {
                    for (int i = beginIndex; i < endIndex; i++)
                    {
                        var targetOffset = i + iDirection * gridSize - deltaGridUnitX;
                        var spawnObjectTransform = localGrid[i, j, k];
                        // The moved object gets a fresh random position inside its new cell.
                        spawnObjectTransform.position = RandomGridUnitPosition(gridUnitX + targetOffset - halfGridSize, gridUnitY + j - halfGridSize, gridUnitZ + k - halfGridSize);
                        newLocalGrid[targetOffset, j, k] = spawnObjectTransform;
                    }
                    for (int i = sourceBeginIndex; i < sourceEndIndex; i++)
                    {
                        newLocalGrid[i - deltaGridUnitX, j, k] = localGrid[i, j, k];
                    }
                }
            }
            // Every target slot is written exactly once: delta slots are moved and gridSize minus
            // delta are copied. The old array can therefore serve as scratch for the next axis
            // without being cleared.
            var oldGrid = localGrid;
            localGrid = newLocalGrid;
            newLocalGrid = oldGrid;

            previousGridUnitX = gridUnitX;
        }

        // Y and Z repeat the X shift along their own axis, each reading the array left by the
        // previous axis.
        if (previousGridUnitY != gridUnitY)
        {
            var deltaGridUnitY = Mathf.Max(Mathf.Min(gridUnitY - previousGridUnitY, gridSize), -gridSize);
            var iDirection = deltaGridUnitY > 0 ? 1 : -1;
            var beginIndex = deltaGridUnitY > 0 ? 0 : gridSize + deltaGridUnitY;
            var endIndex = deltaGridUnitY > 0 ? deltaGridUnitY : gridSize;
            var sourceBeginIndex = deltaGridUnitY > 0 ? deltaGridUnitY : 0;
            var sourceEndIndex = deltaGridUnitY > 0 ? gridSize : gridSize + deltaGridUnitY;
            for (int i = 0; i < gridSize; i++)
            {
                for (int k = 0; k < gridSize; k++)
                {
                    for (int j = beginIndex; j < endIndex; j++)
                    {
                        var targetOffset = j + iDirection * gridSize - deltaGridUnitY;
                        var spawnObjectTransform = localGrid[i, j, k];
                        spawnObjectTransform.position = RandomGridUnitPosition(gridUnitX + i - halfGridSize, gridUnitY + targetOffset - halfGridSize, gridUnitZ + k - halfGridSize);
                        newLocalGrid[i, targetOffset, k] = spawnObjectTransform;
                    }
                    for (int j = sourceBeginIndex; j < sourceEndIndex; j++)
                    {
                        newLocalGrid[i, j - deltaGridUnitY, k] = localGrid[i, j, k];
                    }
                }
            }
            var oldGrid = localGrid;
            localGrid = newLocalGrid;
            newLocalGrid = oldGrid;

            previousGridUnitY = gridUnitY;
        }

        if (previousGridUnitZ != gridUnitZ)
        {
            var deltaGridUnitZ = Mathf.Max(Mathf.Min(gridUnitZ - previousGridUnitZ, gridSize), -gridSize);
            var iDirection = deltaGridUnitZ > 0 ? 1 : -1;
            var beginIndex = deltaGridUnitZ > 0 ? 0 : gridSize + deltaGridUnitZ;
            var endIndex = deltaGridUnitZ > 0 ? deltaGridUnitZ : gridSize;
            var sourceBeginIndex = deltaGridUnitZ > 0 ? deltaGridUnitZ : 0;
            var sourceEndIndex = deltaGridUnitZ > 0 ? gridSize : gridSize + deltaGridUnitZ;
            for (int i = 0; i < gridSize; i++)
            {
                for (int j = 0; j < gridSize; j++)
                {
                    for (int k = beginIndex; k < endIndex; k++)
                    {
                        var targetOffset = k + iDirection * gridSize - deltaGridUnitZ;
                        var spawnObjectTransform = localGrid[i, j, k];
                        spawnObjectTransform.position = RandomGridUnitPosition(gridUnitX + i - halfGridSize, gridUnitY + j - halfGridSize, gridUnitZ + targetOffset - halfGridSize);
                        newLocalGrid[i, j, targetOffset] = spawnObjectTransform;
                    }
                    for (int k = sourceBeginIndex; k < sourceEndIndex; k++)
                    {
                        newLocalGrid[i, j, k - deltaGridUnitZ] = localGrid[i, j, k];
                    }
                }
            }
            var oldGrid = localGrid;
            localGrid = newLocalGrid;
            newLocalGrid = oldGrid;

            previousGridUnitZ = gridUnitZ;
        }
    }
}
