using System.Collections.Generic;

/// <summary>
/// Picks a spawn point from the candidates; null when none is left.
/// </summary>
public interface ISpawnDistribution {
	void SetSeed(int seed);
	
	SpawnPoint GetSpawnPoint(List<SpawnPoint> spawnPoints);
}
