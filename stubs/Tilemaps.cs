// Stand-in for Unity's tilemaps (UnityEngine.Tilemaps), the 2D extras' RuleTile and the scene
// manager's namespace: tiles are kept by cell in memory and none is drawn.
using System.Collections.Generic;
using UnityEngine.Tilemaps;

namespace UnityEngine.Tilemaps
{
    public class TileBase { }
    public class Tile : TileBase { }

    public class Tilemap : Behaviour
    {
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public void SetTile(Vector3Int position, TileBase tile) => tiles[position] = tile;
        public TileBase GetTile(Vector3Int position) => tiles.GetValueOrDefault(position);
        public void ClearAllTiles() => tiles.Clear();
    }
}

namespace UnityEngine
{
    public class RuleTile : TileBase { }
}

namespace UnityEngine.SceneManagement { }
