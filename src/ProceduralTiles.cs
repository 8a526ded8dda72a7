/*
 * Builds a strip of terrain from one-dimensional fractal Perlin noise: FractalNoise gives one
 * integer height per column. DrawTilemap clears both tilemaps, then puts a grass tile at each
 * column's height on GrassMap and fills dirt beneath it on this object's own Tilemap. DebugDraw
 * uses a given seed and draws only the surface dirt tiles. Start must run first, since it fetches
 * the dirt tilemap.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using Unity.Mathematics;

public class ProceduralTiles : MonoBehaviour
{
    public Tilemap GrassMap;
    private Tilemap dirtTileMap;
    public RuleTile dirt;
    public Tile grass;
    public Vector2Int offset;
    public int height;
    public int width;
    public float maxHeight, minHeight;
    public float frequency;

    /// <summary>
    /// Compared as a float with an integer counter, so 2.5 runs three octaves.
    /// </summary>
    public float octaves;
    public float lacunarity;
    public float persistence;

    private int[] fractalNoiseHeight;
    public float seed;

    // Start is called before the first frame update
    void Start()
    {
        dirtTileMap = GetComponent<Tilemap>();
        fractalNoiseHeight = new int[width];
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    int[] FractalNoise(int width, float seed){
        int[] values = new int[width];
        
        for(int x=0;x<width;x++)
        {
            float value = 0;
            float octaveFrequency = frequency;
            // With persistence 0.5 and maxHeight 20, octave amplitudes run 10, 5, 2.5.
            float amplitude = maxHeight / 2;

            //add up noise
            for(int i =0;i<octaves;i++)
            {
                float sampleX = x * octaveFrequency;
                // The seed is the sample's y coordinate, choosing which row of the noise field is
                // read.
                value += Mathf.PerlinNoise(sampleX,seed) * amplitude;
                octaveFrequency *= lacunarity;
                amplitude *= persistence;
            }
            value = math.clamp(math.round(value), minHeight,maxHeight);
            values[x] = System.Convert.ToInt32(value); //add value to array
        }
        return values;
    }

    public void DrawTilemap(){
        Delete();
        float newSeed = Random.Range(0.1f, 10000000);
        fractalNoiseHeight = FractalNoise(width,newSeed);
        
        for(int i =0; i < width;i++)
        {
            GrassMap.SetTile(new Vector3Int(i + offset.x, fractalNoiseHeight[i] + offset.y), grass); //draw the one tile which is grass
            // Dirt fills rows from the height down to 1 above offset.y; a height of 0 or less gets
            // none.
            for (int j = fractalNoiseHeight[i];j>0;j--) //draw the dirt
                dirtTileMap.SetTile(new Vector3Int(i + offset.x, j + offset.y), dirt);
        }
        
    }

    public void DebugDraw(float seed){
        Delete();
        fractalNoiseHeight = FractalNoise(width, seed);
        for(int i =0; i < width;i++)
        {
            dirtTileMap.SetTile(new Vector3Int(i + offset.x, offset.y + fractalNoiseHeight[i]), dirt);
        }
    }

    public void Delete(){
        dirtTileMap.ClearAllTiles();
        GrassMap.ClearAllTiles();
    }
}
