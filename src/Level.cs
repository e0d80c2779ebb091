using UnityEngine;

public class Level : MonoBehaviour {

	public Vector3 playerSpawn;
	public float tileSize = 1f;
	public TileLocation[,] contentObjs;

	// Lays the scene's tiles out in a [row, column] grid by their position; cells without a tile stay null.
	void Awake () {
		TileLocation[] tiles = FindObjectsOfType<TileLocation>();
		int rows = 0, columns = 0;
		foreach (TileLocation tile in tiles) {
			Vector2 pos = GetTileByWorldPos(tile.transform.position.x, tile.transform.position.z);
			columns = Mathf.Max(columns, (int)pos.x + 1);
			rows = Mathf.Max(rows, (int)pos.y + 1);
		}
		contentObjs = new TileLocation[rows, columns];
		foreach (TileLocation tile in tiles) {
			Vector2 pos = GetTileByWorldPos(tile.transform.position.x, tile.transform.position.z);
			contentObjs[(int)pos.y, (int)pos.x] = tile;
		}
	}

	// (column, row) of the tile at a world position.
	public Vector2 GetTileByWorldPos (float x, float z) {
		return new Vector2(Mathf.Round(x / tileSize), Mathf.Round(z / tileSize));
	}
}
