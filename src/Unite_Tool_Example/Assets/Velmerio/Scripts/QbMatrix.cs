using UnityEngine;
using System;
using System.Collections.Generic;

namespace Velmerio.Unite
{
    /// <summary>
    /// Data structure class for handling QBMatrix file format
    /// routines: contructor, destructor, HasData, Process, BuildMesh
    /// </summary>
    [System.Serializable]
    public class QbMatrix : MatrixBase
    {
        /// <summary>
        /// QbMatrix constructor 
        /// </summary>
        /// <param name="cubes">Array of VelmerioCube data</param>
        /// <param name="name">Matrix name</param>
        public QbMatrix(VelmerioCube[] cubes, string name)
        {
            _name = name; 
            _mesh = new VelmerioMesh(); 
            _props = new MatrixProps(); 

            // data
            _stCubes = new VelmerioCube[cubes.Length];
            // Copies the array slots, so later changes to the caller's array do not reach
            // _stCubes.
            Array.Copy(cubes, _stCubes, cubes.Length);
        }
        
        /// <summary>
        /// QbMatrix destructor 
        /// </summary>
        ~QbMatrix()
        {
            _stCubes = null; 
            _stQuads = null;
            _mesh.Clear();
            _mesh = null; 
        }

        /// <summary>
        /// Check if QbMatrix contains cubes
        /// </summary>
        /// <returns>True if cubes are present</returns>
        public override bool HasData()
        {
            if (_stCubes != null && _stCubes.Length > 0)
                return true;
            else
                return false;
        }
        
        /// <summary>
        /// Process QuadMesh data from VelmerioCube
        /// for build mesh
        /// </summary>
        protected override void ProcessData()
        {
        }

        /// <summary>
        /// Build mesh from processed (imported) QbMatrix.
        /// The triangles are ordered clockwise so that the visible side 
        /// is toward the camera by default.
        /// </summary>
        protected override void BuildMesh()
        {
            List<Vector3> vertices = new List<Vector3>();
            List<Vector3> normals = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<Color>   colors = new List<Color>(); 
            List<int> triangles = new List<int>();
            
            // pivot alignment for cubes
            Vector3 alignXYZ = _props.PivotAlign.PivotShift(_props.Dimensions);
            for (int n = 0; n < _stCubes.Length; n++)
            {   
                // Count before this cube's vertices are added; it offsets the cube's local
                // triangle indices. If the first cube adds 24 vertices, index 0 of the second cube
                // becomes 24. For the first cube it is 0, so both branches below add the same
                // value.
                int vertexIndex = vertices.Count;

                // process mesh	 
                foreach (Vector3 vertex in _stCubes[n].vertices)
                {
                    // X and Y are shifted by subtracting the pivot offset, Z by adding it. With
                    // alignXYZ (2, 0, 3), vertex (1, 1, 1) becomes (-1, 1, 4).
                    vertices.Add(new Vector3(vertex.x - alignXYZ.x, vertex.y - alignXYZ.y, vertex.z + alignXYZ.z));
                }
                // Normals, UVs and colors are appended per vertex, so each cube must supply as
                // many of each as it has vertices.
                normals.AddRange(_stCubes[n].normals);
                uvs.AddRange(_stCubes[n].uv);
                colors.AddRange(_stCubes[n].colors);
                
                foreach (int triangle in _stCubes[n].triangles)
                {
                    if (n > 0)
                        triangles.Add(triangle + vertexIndex);
                    else
                        triangles.Add(triangle);
                }
            }

            _mesh.vertices = vertices.ToArray();
            _mesh.normals = normals.ToArray();
            _mesh.colors = colors.ToArray();
            _mesh.uv = uvs.ToArray();
            _mesh.triangles = triangles.ToArray();
        }

    }

}
