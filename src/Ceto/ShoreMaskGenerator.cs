using UnityEngine;

using Ceto.Common.Containers.Interpolation;

namespace Ceto
{
	/// <summary>
	/// Generates a shore mask along a terrain's edges.  
	/// This is mainly an example of masking non repeating geometry in Ceto.
	/// The mask size can be adjusted, but larger will add longer to generate as it creates a texture on the CPU within a double for loop.
	/// The shore level should match the water level so the generated mask represents the shore.  Using 0.0 is sea level, or the middle of the tide.
	/// Use spread to control how large an area is around the shore is masked.  spread is in metres.
	/// Use format to controll the texture format.
	/// To generate the mask at runtime call CreateHeightMap passing in the terrain, 
	/// then CreateMask passing in the returned float[] height map, mask size, shore level, the spread and the texture format wanted.
	/// </summary>
	public static class ShoreMaskGenerator
	{
		/// <summary>
		/// Create a Height Map ready for passing to CreateMask.
		/// All masking is done in texture space.
		/// This method copies the terrain's height map into a float[] as world space heights.
		/// </summary>
		/// <returns>a float[] copy of terrain height map data</returns>
		/// <param name="terrain">Terrain.</param>
		public static float[] CreateHeightMap (Terrain terrain) {

			TerrainData terrainData = terrain.terrainData;
			int res = terrainData.heightmapResolution;
			Vector3 scale = terrainData.heightmapScale;

			// GetHeights returns heights normalised to 0..1 and indexed [row, column]; each row i
			// is stored contiguously so the flat array matches row-major texture pixel order.
			float[,] heightMap = terrainData.GetHeights(0,0,res,res);

			float[] heights = new float[res*res];

			for(int i = 0; i < res; i++)
			{
				for(int j = 0; j < res; j++)
				{
					// Converts to world height: 0.25 normalised × scale.y 600 + terrain y -100 =
					// 50 metres.
					heights[j + i * res] = heightMap[i,j] * scale.y + terrain.transform.position.y;
				}
			}
			return heights;
		}


		/// <summary>
		/// heightMap must hold at least size*size values, so size should equal the heightmap
		/// resolution. spread must be above zero, or 0/0 is written.
		/// </summary>
		public static Texture2D CreateMask (float[] heightMap, int size, float shoreLevel, float spread, TextureFormat format) {
			Texture2D mask = new Texture2D(size,size,format,false,true);
			mask.filterMode = FilterMode.Bilinear;

			int length = size * size;
			Color[] pixels = new Color[length];

			for (int i = 0; i < length; i++)
			{
				// Depth below the shore is capped at spread. With shore 0 and spread 10, a height
				// of -4 gives 4, then 1 - 4/10 = 0.6; dry land gives 1 and anything 10 m or deeper
				// gives 0.
				float masking = Mathf.Clamp(shoreLevel - heightMap[i],0f,spread);
				masking = 1.0f - masking / spread;
				pixels[i].r = masking;
				pixels[i].g = masking;
				pixels[i].b = masking;
				pixels[i].a = masking;
			}
			mask.SetPixels(pixels);
			mask.Apply();
			return mask;
		}


		/// <summary>
		/// When the sizes match, Data is read by the same index as the pixels; otherwise it is
		/// sampled at normalised u,v.
		/// </summary>
		public static Texture2D CreateMask (InterpolatedArray2f heightMap, int width, int height, float shoreLevel, float spread, TextureFormat format) {
			Texture2D mask = new Texture2D(width,height,format,false,true);
			mask.filterMode = FilterMode.Bilinear;
			Color[] pixels = new Color[width * height];

			bool sameSize = (width == heightMap.SX && height == heightMap.SY);

			for (int x = 0; x < height; x++)
			{
				for (int i = 0; i < width; i++)
				{
					int index = i + x * width;
					float masking = 0f;
					if (sameSize) 
					{
						masking = Mathf.Clamp(shoreLevel - heightMap.Data[index],0f,spread);
					}
					else
					{
						// u and v run from 0 to 1 inclusive (width 5 gives 0, 0.25 … 1), so edge
						// pixels hit the heightmap edges; width and height must be at least 2 on
						// this path.
						float u = i / (width - 1f);
						float v = x /(height - 1f);
						masking = Mathf.Clamp(shoreLevel - heightMap.Get(u,v,0),0f,spread);
					}

					masking = 1.0f - masking / spread;
					pixels[index].r = masking;
					pixels[index].g = masking;
					pixels[index].b = masking;
					pixels[index].a = masking;
				}
			}

			mask.SetPixels(pixels);
			mask.Apply();
			return mask;
		}


		/// <summary>
		/// Binary mask: heights strictly above shoreLevel become 1 and the rest become 0, so only
		/// bilinear filtering softens the edge.
		/// </summary>
		public static Texture2D CreateClipMask (float[] heightMap, int size, float shoreLevel, TextureFormat format) {
			Texture2D mask = new Texture2D(size,size,format,false,true);
			mask.filterMode = FilterMode.Bilinear;

			int length = size * size;
			Color[] pixels = new Color[length];

			for (int i = 0; i < length; i++)
			{
				float masking = Mathf.Clamp(heightMap[i] - shoreLevel,0f,1f);
				if (masking > 0f) {
					masking = 1f;
				}
				pixels[i].r = masking;
				pixels[i].g = masking;
				pixels[i].b = masking;
				pixels[i].a = masking;
			}
			mask.SetPixels(pixels);
			mask.Apply();
			return mask;
		}


		public static Texture2D CreateClipMask (InterpolatedArray2f heightMap, int width, int height, float shoreLevel, TextureFormat format) {
			Texture2D mask = new Texture2D(width,height,format,false,true);
			mask.filterMode = FilterMode.Bilinear;
			Color[] pixels = new Color[width * height];

			bool sameSize = (width == heightMap.SX && height == heightMap.SY);

			for (int x = 0; x < height; x++)
			{
				for (int i = 0; i < width; i++)
				{
					int index = i + x * width;
					float masking = 0f;
					if (sameSize) 
					{
						masking = Mathf.Clamp(heightMap.Data[index] - shoreLevel,0f,1f);
					}
					else
					{
						float u = i / (width - 1f);
						float v = x /(height - 1f);
						masking = Mathf.Clamp(heightMap.Get(u,v,0) - shoreLevel,0f,1f);
					}

					if (masking > 0f) {
						masking = 1f;
					}
					pixels[index].r = masking;
					pixels[index].g = masking;
					pixels[index].b = masking;
					pixels[index].a = masking;
				}
			}

			mask.SetPixels(pixels);
			mask.Apply();
			return mask;
		}



	}
}
