/*
 * Chooses a spawn point uniformly at random, but reseeds Unity's global generator with Seed on
 * every call. The same seed and list size therefore always return the same index, and the shared
 * Random sequence is reset for all other users. An empty list yields null.
 */
using System;

using System.Collections.Generic;

using UnityEngine;




public class RandomEqualSpawnDistribution : ISpawnDistribution {
	
	public RandomEqualSpawnDistribution(int seed){
		this.Seed = seed;
	}
	
	public int Seed{ get; private set; }
	
	#region ISpawnDistribution implementation
	
	public void SetSeed(int seed){
		this.Seed = seed;
	}
	
	public SpawnPoint GetSpawnPoint(List<SpawnPoint> spawnPoints){
		if (spawnPoints.Count == 0)
			return null;
		UnityEngine.Random.seed = Seed;
		int randomIndex = UnityEngine.Random.Range(0, spawnPoints.Count);
		return spawnPoints[randomIndex];
	}
	
	#endregion
}
