using UnityEngine;

namespace Velmerio.Unite.Utilities
{
	public class MeshUtil 
	{
        public static void Transfer(ref Mesh dest, Mesh source, bool deep )
        {
            // clear the destination
			dest.Clear();
			// assign the source's vertex data and triangles
			dest.vertices = source.vertices;
			dest.uv = source.uv;
			dest.colors = source.colors;
			dest.normals = source.normals;
			// Set after vertices because Unity checks indices against the current vertex count;
			// the earlier Clear keeps old triangles from clashing with fewer vertices.
			dest.triangles = source.triangles;
			
			// assign the skinning, bounds, tangents and further uv sets too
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
