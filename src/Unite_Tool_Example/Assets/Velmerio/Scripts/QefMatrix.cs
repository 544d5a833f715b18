using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using Velmerio.Unite.Utilities;
 
namespace Velmerio.Unite
{
    /// <summary>
    /// Data structure class for handling QEFMatrix file format
    /// routines: contructor, destructor, HasData, Process, BuildMesh
    /// </summary>
    [System.Serializable]
    public class QefMatrix: MatrixBase
    {
        /// <summary> Colors list </summary>
        protected Color[] _colors = null;
        /// <summary> String data for mesh </summary>
        public string[] _matrixData = null;

        /// <summary> String data </summary>
        public string[] MatrixData
        {
            get { return _matrixData; }
            set { _matrixData = value; }
        }

        /// <summary> List Colors </summary>
        public virtual Color[] Colors { get { return _colors; } } 
        
        /// <summary> 
        /// Version number 
        /// </summary>
        protected float _qefVersion = 0.2f;

        /// <summary>
        /// QefMatrix constructor 
        /// </summary>
        /// <param name="name">Name</param>
        public QefMatrix(string name) 
        {   
            _name = name; 
            _mesh = new VelmerioMesh(); 
            _props = new MatrixProps(); 
        }

        /// <summary>
        /// QefMatrix destructor 
        /// </summary>
        ~QefMatrix()
        {
            _stCubes = null; 
            _stQuads = null;
            _mesh.Clear();
            _mesh = null; 
        }
       
        /// <summary>
        /// Imports color from QEF file
        /// </summary>
        /// <returns>Array of colors</returns>
        protected Color[] ReadColors()
        {
            if (HasData())
            { 
                List<Color> tmpCols = new List<Color>(); 
                int colorCount = int.Parse(_matrixData[4]);    //number of colors
                // colors
                for (int r = 5; r < 5 + colorCount; r++) 
                {
                    string[] tmp = _matrixData[r].Split(' ');
                    // Invariant culture keeps the decimal point fixed whatever the machine locale.
                    // Only the first three values are read, so alpha takes Unity's default of 1.
                    tmpCols.Add(new Color(float.Parse(tmp[0], CultureInfo.InvariantCulture), float.Parse(tmp[1], CultureInfo.InvariantCulture), float.Parse(tmp[2], CultureInfo.InvariantCulture)));
                }	 
                return tmpCols.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Imports cube from QEF file
        /// </summary>
        /// <returns>Cube</returns>
        protected VelmerioCube[] ReadCubes()
        {
            if (HasData())
            { 
                List<VelmerioCube> tmpCubes = new List<VelmerioCube>(); 
 
                // dimensions
                string[] dimVal = _matrixData[3].Split(new string[] { " " }, StringSplitOptions.None);
                _props.Dimensions = new Vector3(int.Parse(dimVal[0]) - 1, int.Parse(dimVal[1]) - 1, int.Parse(dimVal[2]) - 1);

                // cubes  
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Cube lines start right after the color lines, so ReadColors must have set
                // _colors first. The final line is never parsed.
                for (int n = 5 + _colors.Length; n < _matrixData.Length - 1; n++)
                { 
                    string[] cubeVal = _matrixData[n].Split(new string[] { " " }, StringSplitOptions.None); 
                    int x = int.Parse(cubeVal[0]);
                    int y = int.Parse(cubeVal[1]);
                    // Z is mirrored against the stored size: with Dimensions.z 15, file z 0
                    // becomes 14 and file z 3 becomes 11.
                    int z = (int)_props.Dimensions.z - (int.Parse(cubeVal[2]) + 1);
 
                    // shape
                    Color color = _colors[int.Parse(cubeVal[3])];
                    byte visibility = byte.Parse(cubeVal[4]); 
                    // add cube
                    tmpCubes.Add(new VelmerioCube(x, y, z, color, visibility)); 
                }
                sw.Stop();
                // Times only the cube parsing loop.
                Utilities.DebugUtil.Log("Elapsed during import: " + sw.Elapsed);
                return tmpCubes.ToArray(); 
            }
            return null;
        }
          
        /// <summary>
        /// Check if QefMatrix contains cubes (Constructor should verify before a call)
        /// </summary>
        /// <returns>True if matrix data is present</returns>
        public override bool HasData()
        {
            // Only null counts as no data; the readers then expect at least five lines.
            if (_matrixData != null)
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
            // read colors
            _colors = this.ReadColors();
            // read cubes
            _stCubes = this.ReadCubes(); 
        }

        /// <summary>
        /// Build mesh from processed (imported) QefMatrix 
        /// The triangles are ordered clockwise so that the visible side 
        /// is toward the camera by default.
        /// Negate Z-axis for unity left-right handled coordinate system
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
                // Offsets this cube's local triangle indices by the vertices already added.
                int vertexIndex = vertices.Count;

                // process mesh	 
                foreach (Vector3 vertex in _stCubes[n].vertices)
                {
                    // The pivot offset is subtracted on X and Y but added on Z.
                    vertices.Add(new Vector3(vertex.x - alignXYZ.x, vertex.y - alignXYZ.y, vertex.z + alignXYZ.z));
                }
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
