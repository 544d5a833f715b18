using UnityEngine;

namespace Velmerio.Unite.Utilities
{
	public class MeshUtil 
	{
        public static void Transfer(ref Mesh dest, Mesh source, bool deep )
        {
            // params
			dest.Clear();
			// assign only-path-values from source's param that were updated
			dest.vertices = source.vertices;
			dest.uv = source.uv;
			dest.colors = source.colors;
			dest.normals = source.normals;
			dest.triangles = source.triangles;
			
			// assign all path values and full look
			if ( deep )
			{
				dest.bindposes = source.bindposes;
				dest.boneWeights = source.boneWeights;
				dest.bounds = source.bounds;
				dest.tangents = source.tangents;
				dest.uv1 = source.uv1;
				dest.uv2 = source.uv2;
			}
        }
    }
}
