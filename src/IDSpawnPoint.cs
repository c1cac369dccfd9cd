/*
 * A SpawnPoint with an added public integer ID field.
 */
using UnityEngine;

public class IDSpawnPoint : SpawnPoint {
    public int ID;
}
