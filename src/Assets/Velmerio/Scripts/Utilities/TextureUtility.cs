using System;
using System.IO;
using UnityEngine;

namespace Velmerio.Unite.Utilities
{
    public class TextureUtility
    {
        [Serializable]
        public enum TexMergeDir
        {
            Up,
            Down,
            Left,
            Right
        }

        // Given dest filepath to store texture
        public static void CreateTextureForMatrix( string path, MatrixBase matrix, int texelSize )
        {
			// create the base texture
			Texture2D texture = new Texture2D( matrix.MinTextureWidth, matrix.MinTextureHeight, TextureFormat.ARGB32, false );
			
			// get quad uv
			Vector2 uv;
			// Each quad's texture is replaced by its bled copy, so running this twice pads twice.
			// Placement is the first index's UV moved back by EdgeBleeding: uv.x 0.25, width 256,
			// bleeding 2 starts at column 62.
			Color[] pixels;
			// add quad texture pixels to base texture
			for ( int i = 0; i < matrix.Quads.Count; i++ )
			{
				// increate quad texture's size with pixels to enable edge bleeding
                matrix.Quads[i].Texture = EdgeBleedTexture(matrix.Quads[i].Texture, VelmerioQuad.EdgeBleeding);

				// get uv
				uv = matrix.Mesh.uv[matrix.Quads[i].Indices[0]];
				// get quad texture's pixels
				pixels = matrix.Quads[i].Texture.GetPixels();
                // set pixels on texture manually
                texture.SetPixels( (int)Mathf.Floor( uv.x * matrix.MinTextureWidth ) - VelmerioQuad.EdgeBleeding, (int)Mathf.Floor( uv.y * matrix.MinTextureHeight ) - VelmerioQuad.EdgeBleeding, matrix.Quads[i].Texture.width, matrix.Quads[i].Texture.height, pixels );
			}
			// apply changes
			texture.Apply();
			
			// Scaling runs last, turning each texel into a texelSize square: 128x64 with 4 becomes
			// 512x256.
			if ( texelSize > 1 )
			{
				texture = ScaleTexture( texture, texelSize );
			}
			
			// save texture at path
            SaveTextureToPath(texture, path);
        }

		/// <summary>
		/// path must contain a directory separator; with none, LastIndexOf gives -1 and Substring
		/// throws.
		/// </summary>
		public static void SaveTextureToPath(Texture2D texture, string path)
        {
			// get texture's png bytes
			byte[] textureBytes = texture.EncodeToPNG();

            // path
            string directory = "";
            // A path without the platform separator is split at the alternate one instead.
            if (path.IndexOf(Path.DirectorySeparatorChar) != -1)
            {
                directory = path.Substring(0, path.LastIndexOf(Path.DirectorySeparatorChar));
            }
            else
            {
                directory = path.Substring(0, path.LastIndexOf(Path.AltDirectorySeparatorChar));
            }
            // path does not exist, create new folders at path
            if (!Directory.Exists(directory))
            {	// Path is empty, create...
                Directory.CreateDirectory(directory);
            }
			
			// create a filestream to start read/write
			FileStream fileStream = new FileStream(path, FileMode.Create);
			// The file is opened before the try, so open errors reach the caller, and
			// FileMode.Create has already truncated an existing file.
			try
			{
				// set cursor to file's begin
				fileStream.Position = 0;
				// write texture to file
				fileStream.Write(textureBytes, 0, textureBytes.Length);
			}
			catch ( Exception e )
			{
				// Write errors are only logged, and not at all when DebugUtil.ACTIVE is false.
				DebugUtil.Log( "Velmerio.Unite: An exception occured during writing the texture file." + e.Message + Environment.NewLine + e.StackTrace );
			}
			finally
			{
				// dispose bytes
				textureBytes = new byte[0];
				textureBytes = null;
				// flush write buffer
				fileStream.Flush();
				// close file
				fileStream.Close();
			}
			// dispose stream
			fileStream.Dispose();
        }

        // Bleeds the texture's pixels with filterwidth rows/columns sizes
        public static Texture2D EdgeBleedTexture(Texture2D texture, int edgebleeding)
        {
			// 0 or less returns the same texture object, not a copy.
			if ( edgebleeding <= 0 )
			{
				DebugUtil.Log( "Velmerio.Unite: EdgeBleedTexture expects a edgebleeding value of 1 or above to make sense. Given edgebleeding is: " + edgebleeding );
                return texture;
			}
			
			// Grows by edgebleeding on every side: 16x16 with 2 becomes 20x20.
			Texture2D bledTexture = new Texture2D( texture.width + edgebleeding * 2, texture.height + edgebleeding * 2 );

            // cache edges pixels
            Color[] topEdge = texture.GetPixels( 0, 0, texture.width, 1 );
            // Row 0 is the lowest row in Unity's pixel coordinates, so topEdge holds the bottom
            // row and bottomEdge the highest.
            Color[] bottomEdge = texture.GetPixels( 0, texture.height - 1, texture.width, 1 );
            Color[] leftEdge = texture.GetPixels( 0, 0, 1, texture.height );
            Color[] rightEdge = texture.GetPixels( texture.width - 1, 0, 1, texture.height );
			// cache and copy texture pixels
			bledTexture.SetPixels( edgebleeding, edgebleeding, texture.width, texture.height, texture.GetPixels() );
			
			// generate edges of tex
			int i;
			// Border strips repeat the nearest source row or column and span only the inner size,
			// leaving the corner squares for later.
			for ( i = 0; i < edgebleeding; i++ )
			{	// generate edge pixels on top and bottom edges
				bledTexture.SetPixels( edgebleeding, i, texture.width, 1, topEdge );
				bledTexture.SetPixels( edgebleeding, bledTexture.height - 1 - i, texture.width, 1, bottomEdge );
			}
			for ( i = 0; i < edgebleeding; i++ )
			{	// generate edge pixels on left and right edges
				bledTexture.SetPixels( i, edgebleeding, 1, texture.height, leftEdge );
				bledTexture.SetPixels( bledTexture.width - 1 - i, edgebleeding, 1, texture.height, rightEdge );
			}

			
			// generate corners of tex
			int bleedingArea = edgebleeding * edgebleeding;
			Color[] leftTopCorners = new Color[bleedingArea];
			Color[] rightTopCorners = new Color[bleedingArea];
			Color[] leftBottomCorners = new Color[bleedingArea];
			Color[] rightBottomCorners = new Color[bleedingArea];
			// Each corner square is one flat color from the nearest source corner pixel; bleeding
			// 2 fills 4 texels per corner.
			for ( i = 0; i < leftTopCorners.Length; i++ )
			{	// cache corners color
				leftTopCorners[i] = texture.GetPixel( 0, 0 );
				rightTopCorners[i] = texture.GetPixel( texture.width - 1, 0 );
				leftBottomCorners[i] = texture.GetPixel( 0, texture.height - 1 );
				rightBottomCorners[i] = texture.GetPixel( texture.width - 1, texture.height - 1 );
			}
			// copy corners
			int top;
			int bottom;
			int left;
			int right;
			left = 0;
			// Far corners start edgebleeding texels before the far edge: width 20, bleeding 2
			// starts at 18.
			right = bledTexture.width - edgebleeding;
			top = 0;
			bottom = bledTexture.height - edgebleeding;
			
			bledTexture.SetPixels( left, top, edgebleeding, edgebleeding, leftTopCorners );
			bledTexture.SetPixels( right, top, edgebleeding, edgebleeding, rightTopCorners );
			bledTexture.SetPixels( left, bottom, edgebleeding, edgebleeding, leftBottomCorners );
			bledTexture.SetPixels( right, bottom, edgebleeding, edgebleeding, rightBottomCorners );
			
			bledTexture.Apply();
			
			// return the bled texture
			return bledTexture;
		}
		
		// Scales a texture visually, not changing the texture size like Resize does.
        public static Texture2D ScaleTexture(Texture2D texture, int scale)
		{
			// 1 or less returns the same texture object.
			if ( scale <= 1 )
			{
				DebugUtil.Log( "Velmerio.Unite: ScaleTexture expects a scale value of 2 or above to make sense. Given scale is: " + scale );
				return texture;
			}
			
			// One block buffer reused for every source pixel: scale 3 means 9 entries, and 4x4
			// becomes 12x12.
			Color[] pixels = new Color[scale*scale];
			Texture2D scaled = new Texture2D( texture.width*scale, texture.height*scale );
			
			for (int y = 0; y < texture.height; y++)
			{	
				for (int x = 0; x < texture.width; x++)
				{
					Color pixel = texture.GetPixel( x, y );
					// cache colors
					for ( int i = 0; i < pixels.Length; i++ )
					{
						pixels[i] = pixel;
					}
					// add scaled version to scaled texture
					scaled.SetPixels(x*scale, y*scale, scale, scale, pixels );
				}
			}
			// apply changes to scaled version
			scaled.Apply();
			return scaled;
		}
		
		
        // Merges two textures given the merging direction: top, bottom, left, right
        public static Texture2D MergeTextures(Texture2D t1, Texture2D t2, TexMergeDir mergeDir)
		{
			Texture2D mergedTex = new Texture2D( 1, 1 ) ;
			// Size starts from t1, so on the axis not merged t2 must be no larger than t1 for its
			// SetPixels to fit.
			int combinedWidth = t1.width;
			int combinedHeight = t1.height;
			
			switch ( mergeDir )
			{
				// Unity's y grows upward, so Up stacks t2 above t1: 64x32 t1 and 64x16 t2 give
				// 64x48 with t2 from row 32.
				case TexMergeDir.Up:
					combinedHeight += t2.height;
					mergedTex = new Texture2D( combinedWidth, combinedHeight );
					mergedTex.SetPixels( 0, 0, t1.width, t1.height, t1.GetPixels(0, 0, t1.width, t1.height) );
					mergedTex.SetPixels( 0, t1.height, t2.width, t2.height, t2.GetPixels(0, 0, t2.width, t2.height) );
					break;
				case TexMergeDir.Down:
					combinedHeight += t2.height;
					mergedTex = new Texture2D( combinedWidth, combinedHeight );
					mergedTex.SetPixels( 0, 0, t2.width, t2.height, t2.GetPixels(0, 0, t2.width, t2.height) );
					mergedTex.SetPixels( 0, t2.height, t1.width, t1.height, t1.GetPixels(0, 0, t1.width, t1.height) );
					break;
				// Left puts t2 at x 0 and shifts t1 right by t2's width; Right appends t2 after
				// t1.
				case TexMergeDir.Left:
					combinedWidth += t2.width;
					mergedTex = new Texture2D( combinedWidth, combinedHeight );
					mergedTex.SetPixels( 0, 0, t2.width, t2.height, t2.GetPixels(0, 0, t2.width, t2.height) );
					mergedTex.SetPixels( t2.width, 0, t1.width, t1.height, t1.GetPixels(0, 0, t1.width, t1.height) );
					break;
				case TexMergeDir.Right:
					combinedWidth += t2.width;
					mergedTex = new Texture2D( combinedWidth, combinedHeight );
					mergedTex.SetPixels( 0, 0, t1.width, t1.height, t1.GetPixels(0, 0, t1.width, t1.height) );
					mergedTex.SetPixels( t1.width, 0, t2.width, t2.height, t2.GetPixels(0, 0, t2.width, t2.height) );
					break;
			}
			return mergedTex;
		}
    }
}
