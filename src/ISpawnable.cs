/// <summary>
/// Something that can be placed at a spawn point.
/// </summary>
public interface ISpawnable {
	void Spawn(ISpawnPoint spawnpoint);
}
