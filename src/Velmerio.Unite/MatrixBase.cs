/*
 * Turns a voxel matrix into a mesh with merged faces and a packed UV layout. Subclasses supply
 * HasData, ProcessData and BuildMesh, and Init runs ProcessData, BuildMesh and then OptimizeMesh.
 * OptimizeMesh reads quads out of the mesh's triangle list, repeatedly merges neighbouring
 * coplanar quads that share an edge, rebuilds the mesh arrays so each remaining quad owns four
 * vertices, and finally packs every quad into a texture rectangle, enlarging the texture until all
 * fit. The shared state is _mesh and _stQuads; each step rewrites the quad list or the mesh arrays
 * in place, so the steps only work in this order.
 */
using System;
using System.Collections.Generic;
using Velmerio.Unite.Utilities;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Velmerio.Unite
{
    /// <summary>
    /// MatrixBase class.
    /// </summary>
    public abstract class MatrixBase : Object
    {
        #region Private/Protected Fields

        protected string _name = "matrix";
        /// <summary>
        /// The texture size starts at 1x1; OptimizeMesh sets it from the quad count and
        /// UVLayoutPack enlarges it when the quads do not fit.
        /// </summary>
        protected int _minTextureWidth = 1;
        protected int _minTextureHeight = 1;
        /// <summary>
        /// Emptied at the end of PostCoplanarMerge.
        /// </summary>
        protected VelmerioCube[] _stCubes;
        /// <summary>
        /// Working quad list: filled by PreCoplanarMerge, rebuilt by every merge pass, and after
        /// PostCoplanarMerge each quad's four indices point at its own consecutive vertex slots.
        /// </summary>
        protected List<VelmerioQuad> _stQuads = new List<VelmerioQuad>();
        public VelmerioMesh _mesh;
        public MatrixProps _props;

        #endregion
        #region Properties

        public string Name { get { return _name; } }
        public int MinTextureWidth { get { return _minTextureWidth; } }
        public int MinTextureHeight { get { return _minTextureHeight; } }
        public virtual List<VelmerioQuad> Quads { get { return _stQuads; } }
        public virtual VelmerioMesh Mesh { get { return _mesh; } }
        public MatrixProps Props { get { return _props; } }

        #endregion
        #region Constructors

        public MatrixBase()
        {
        }

        /// <summary>
        /// Drops the quad and cube references and clears the mesh when one is set, using the
        /// null-conditional call so a matrix that never built a mesh does not throw.
        /// </summary>
        ~MatrixBase()
        {
            _stCubes = null;
            _stQuads = null;
            _mesh?.Clear();
            _mesh = null;
        }

        #endregion
        #region Class Methods

        /// <summary>
        /// Returns true if Matrix is carrying mesh data, false otherwise.
        /// </summary>
        /// <returns></returns>
        public abstract bool HasData();

        /// <summary>
        /// Converts flat 1D Matrix Data to Collections.
        /// </summary>
        protected abstract void ProcessData();

        /// <summary>
        /// Builds mesh data.
        /// </summary>
        protected abstract void BuildMesh();

        /// <summary>
        /// The default "Init()" implementation initializes in order: 1) ProcessData 2) BuildMesh 3) OptimizeMesh
        /// </summary>
        public virtual void Init()
        {
            // BuildMesh must have filled _mesh before OptimizeMesh reads its triangles, vertices
            // and normals; passing false suppresses the timing log.
            ProcessData();
            BuildMesh();
            OptimizeMesh(false);
        }

        //
        // Mesh optimization
        //
        protected virtual void OptimizeMesh(bool logtime)
        {
            // The timer covers the pre-merge, merge passes and post-merge, not the UV packing that
            // follows.
            DateTime dt1 = DateTime.Now;
            PreCoplanarMerge();
            // Both sides start from the pre-merge quad count: 20 quads gives sqrt 4.47, ceiling 5,
            // next power of two 8, so an 8x8 start that UVLayoutPack may enlarge later.
            _minTextureWidth = Mathf.NextPowerOfTwo((int)Math.Ceiling(Math.Sqrt(_stQuads.Count)));
            _minTextureHeight = Mathf.NextPowerOfTwo((int)Math.Ceiling(Math.Sqrt(_stQuads.Count)));
            int mergecount = 0;
            // Each pass joins a quad with at most one neighbour, so passes repeat until one merges
            // nothing; a strip of four quads needs a pass to form two pairs and another to join
            // them.
            do
            {
                mergecount = CoplanarMerge();
            } while (mergecount != 0);
            PostCoplanarMerge();
            if (logtime)
            {
                TimeSpan ts = DateTime.Now - dt1;
                // Only the seconds and milliseconds components of the elapsed time are printed, so
                // whole minutes do not appear.
                DebugUtil.Log("Coplanar Face optimization: " + ts.Seconds.ToString("00") + ":" + ts.Milliseconds.ToString("000"));
            }
            // Runs after PostCoplanarMerge because packing writes UVs into the compacted vertex
            // slots that each quad now owns.
            UVLayoutPack();
        }

        /// <summary>
        /// Coplanars the merge legacy.
        /// </summary>
        /// <returns></returns>
        [Obsolete("MatrixBase.CoplanarMerge_Legacy_1_0 is a legacy method and replaced by a more efficient one.")]
        protected virtual int CoplanarMerge_Legacy_1_0()
        {
            // Works like CoplanarMerge but copies the vertex and color arrays once up front,
            // requires both quads to share the color of their first corner, and does not touch
            // quad textures.
            Vector3[] lastxyz = _mesh.vertices;
            Color[] lastrgb = _mesh.colors;

            List<VelmerioQuad>[] sorted = SortQuadsByNormal();
            _stQuads.Clear();
            int mergecount = 0;
            for (int i = 0; i < Constants.NUM_FACESPERVOXEL; i++)
            {
                bool[] merged = new bool[sorted[i].Count];
                for (int j = 0; j < sorted[i].Count; j++)
                {
                    if (merged[j]) continue;
                    VelmerioQuad curr = sorted[i][j];
                    Vector3[] currxyz = new Vector3[4];
                    // Only the color at corner 0 stands for the whole quad in the color match
                    // below.
                    Color currrgb = lastrgb[curr.Indices[0]];
                    for (int k = 0; k < 4; k++)
                    {
                        currxyz[k] = lastxyz[curr.Indices[k]];
                    }
                    for (int k = 0; k < sorted[i].Count; k++)
                    {
                        if (merged[j]) // break the loop, the quad we tried to merge with this quad j was already merged
                            break;
                        if (j != k && !merged[k])
                        {
                            VelmerioQuad next = sorted[i][k];
                            Vector3[] nextxyz = new Vector3[4];
                            Color nextrgb = lastrgb[next.Indices[0]];
                            for (int l = 0; l < 4; l++)
                            {
                                nextxyz[l] = lastxyz[next.Indices[l]];
                            }
                            if (currxyz[1] == nextxyz[0] && currxyz[3] == nextxyz[2] && currrgb == nextrgb) // y == w && y == height
                            {
                                VelmerioQuad newquad = new VelmerioQuad();
                                newquad.Indices[0] = curr.Indices[0];
                                newquad.Indices[1] = next.Indices[1];
                                newquad.Indices[2] = curr.Indices[2];
                                newquad.Indices[3] = next.Indices[3];
                                _stQuads.Add(newquad);
                                merged[j] = true;
                                merged[k] = true;
                            }
                            else
                            if (currxyz[0] == nextxyz[1] && currxyz[2] == nextxyz[3] && currrgb == nextrgb)
                            {
                                VelmerioQuad newquad = new VelmerioQuad();
                                newquad.Indices[0] = next.Indices[0];
                                newquad.Indices[1] = curr.Indices[1];
                                newquad.Indices[2] = next.Indices[2];
                                newquad.Indices[3] = curr.Indices[3];
                                _stQuads.Add(newquad);
                                merged[j] = true;
                                merged[k] = true;
                            }
                            else
                            if (currxyz[2] == nextxyz[0] && currxyz[3] == nextxyz[1] && currrgb == nextrgb)
                            {
                                VelmerioQuad newquad = new VelmerioQuad();
                                newquad.Indices[0] = curr.Indices[0];
                                newquad.Indices[1] = curr.Indices[1];
                                newquad.Indices[2] = next.Indices[2];
                                newquad.Indices[3] = next.Indices[3];
                                _stQuads.Add(newquad);
                                merged[j] = true;
                                merged[k] = true;
                            }
                            else
                            if (currxyz[0] == nextxyz[2] && currxyz[1] == nextxyz[3] && currrgb == nextrgb)
                            {
                                VelmerioQuad newquad = new VelmerioQuad();
                                newquad.Indices[0] = next.Indices[0];
                                newquad.Indices[1] = next.Indices[1];
                                newquad.Indices[2] = curr.Indices[2];
                                newquad.Indices[3] = curr.Indices[3];
                                _stQuads.Add(newquad);
                                merged[j] = true;
                                merged[k] = true;
                            }
                        }
                    }
                }
                // Merged pairs were already added as one new quad, so only untouched quads are
                // carried over; mergecount counts consumed quads, two per merge.
                for (int j = 0; j < sorted[i].Count; j++)
                {
                    if (!merged[j])
                    {
                        _stQuads.Add(sorted[i][j]);
                    }
                    else
                    {
                        mergecount += 1;
                    }
                }
            }
            return mergecount;
        }

        /// <summary>
        /// Coplanars the merge.
        /// </summary>
        /// <returns></returns>
        protected virtual int CoplanarMerge()
        {
            // SortQuadsByNormal also empties _stQuads, so this pass rebuilds the list from the six
            // buckets and only quads facing the same axis direction are ever compared.
            List<VelmerioQuad>[] sorted = SortQuadsByNormal();
            _stQuads.Clear();
            int mergecount = 0;
            for (int i = 0; i < Constants.NUM_FACESPERVOXEL; i++)
            {
                bool[] merged = new bool[sorted[i].Count];
                for (int j = 0; j < sorted[i].Count; j++)
                {
                    if (merged[j]) continue;
                    VelmerioQuad curr = sorted[i][j];
                    Vector3[] currxyz = new Vector3[4];
                    for (int k = 0; k < 4; k++)
                    {
                        // Vertex positions never change during merging; a merged quad just keeps
                        // the outer corner indices of its two parts, and the inner corners stay in
                        // the arrays until PostCoplanarMerge compacts them.
                        currxyz[k] = _mesh.vertices[curr.Indices[k]];
                    }
                    for (int k = 0; k < sorted[i].Count; k++)
                    {
                        // Once quad j has been paired in this pass the scan stops, keeping each
                        // quad in at most one merge per pass.
                        if (merged[j]) // break the loop, the quad we tried to merge with this quad j was already merged
                            break;
                        if (j != k && !merged[k])
                        {
                            VelmerioQuad next = sorted[i][k];
                            Vector3[] nextxyz = new Vector3[4];
                            for (int l = 0; l < 4; l++)
                            {
                                nextxyz[l] = _mesh.vertices[next.Indices[l]];
                            }
                            // Corners 0 and 1 run along one edge and 2 and 3 along the opposite
                            // one; when curr's 1 and 3 equal next's 0 and 2, next sits on curr's
                            // right and the new quad takes curr's 0 and 2 with next's 1 and 3.
                            // Unlike CoplanarMerge_Legacy_1_0 there is no color test; the two
                            // textures are combined instead.
                            if (currxyz[1] == nextxyz[0] && currxyz[3] == nextxyz[2]) // y == w && y == height
                            {
                                VelmerioQuad newquad = new VelmerioQuad();
                                newquad.Indices[0] = curr.Indices[0];
                                newquad.Indices[1] = next.Indices[1];
                                newquad.Indices[2] = curr.Indices[2];
                                newquad.Indices[3] = next.Indices[3];
                                // The direction argument tells MergeTextures on which side of
                                // curr's texture next's texture belongs; the other three branches
                                // pass Left, Up and Down for the matching layouts.
                                newquad.Texture = TextureUtility.MergeTextures(curr.Texture, next.Texture, TextureUtility.TexMergeDir.Right);
                                _stQuads.Add(newquad);
                                merged[j] = true;
                                merged[k] = true;
                            }
                            else
                            if (currxyz[0] == nextxyz[1] && currxyz[2] == nextxyz[3])
                            {
                                VelmerioQuad newquad = new VelmerioQuad();
                                newquad.Indices[0] = next.Indices[0];
                                newquad.Indices[1] = curr.Indices[1];
                                newquad.Indices[2] = next.Indices[2];
                                newquad.Indices[3] = curr.Indices[3];
                                newquad.Texture = TextureUtility.MergeTextures(curr.Texture, next.Texture, TextureUtility.TexMergeDir.Left);
                                _stQuads.Add(newquad);
                                merged[j] = true;
                                merged[k] = true;

                            }
                            else
                            if (currxyz[2] == nextxyz[0] && currxyz[3] == nextxyz[1])
                            {
                                VelmerioQuad newquad = new VelmerioQuad();
                                newquad.Indices[0] = curr.Indices[0];
                                newquad.Indices[1] = curr.Indices[1];
                                newquad.Indices[2] = next.Indices[2];
                                newquad.Indices[3] = next.Indices[3];
                                newquad.Texture = TextureUtility.MergeTextures(curr.Texture, next.Texture, TextureUtility.TexMergeDir.Up);
                                _stQuads.Add(newquad);
                                merged[j] = true;
                                merged[k] = true;
                            }
                            else
                            if (currxyz[0] == nextxyz[2] && currxyz[1] == nextxyz[3])
                            {
                                VelmerioQuad newquad = new VelmerioQuad();
                                newquad.Indices[0] = next.Indices[0];
                                newquad.Indices[1] = next.Indices[1];
                                newquad.Indices[2] = curr.Indices[2];
                                newquad.Indices[3] = curr.Indices[3];
                                newquad.Texture = TextureUtility.MergeTextures(curr.Texture, next.Texture, TextureUtility.TexMergeDir.Down);
                                _stQuads.Add(newquad);
                                merged[j] = true;
                                merged[k] = true;
                            }
                        }
                    }
                }
                for (int j = 0; j < sorted[i].Count; j++)
                {
                    if (!merged[j])
                    {
                        _stQuads.Add(sorted[i][j]);
                    }
                    else
                    {
                        // A nonzero count makes OptimizeMesh run another pass; zero ends the loop.
                        mergecount += 1;
                    }
                }
            }
            return mergecount;
        }

        /// <summary>
        /// Pres the Coplanar merge: Creates a representative single 1x1 texture to perform
        /// Coplanar merge on any preferrably flat models with many voxels and optimized <see cref="OptimizeMesh"/>
        /// Caution: DOES ONLY work for flat/single Z dimensional matrix input!
        /// </summary>
        protected virtual void PreCoplanarMerge()
        {
            // Each quad occupies six consecutive triangle indices, so i steps one quad at a time;
            // a leftover shorter than six would make the reads below run past the array.
            for (int i = 0; i < _mesh.triangles.Length; i += 6) // every 6th vertex index is the next quad (= 2x triangle)
            {
                // lookup the position index of the same triangle (0,1,3),(0,2,3)
                int tri1 = i;
                int tri2 = i + 3;
                // A quad is recognised when both triangles start at the same index and the first's
                // second index equals the second's third, which is the pattern PostCoplanarMerge
                // writes: (0,3,1),(0,2,3). Triangle groups that do not match are left out of the
                // quad list.
                if (_mesh.triangles[tri1] == _mesh.triangles[tri2] && _mesh.triangles[tri1 + 1] == _mesh.triangles[tri2 + 2])
                {
                    VelmerioQuad quad = new VelmerioQuad();
                    quad.Indices[0] = _mesh.triangles[tri1];
                    // Mapping back from that pattern: corner 1 is the first triangle's third
                    // index, corner 2 the second triangle's middle index and corner 3 their shared
                    // index.
                    quad.Indices[1] = _mesh.triangles[tri1 + 2];
                    quad.Indices[2] = _mesh.triangles[tri2 + 1];
                    quad.Indices[3] = _mesh.triangles[tri2 + 2];
                    // Each quad starts with a 1x1 texture holding the color of its corner 0, which
                    // the merge passes then combine into larger textures.
                    quad.Texture = new Texture2D(1, 1);
                    quad.Texture.SetPixel(0, 0, _mesh.colors[quad.Indices[0]]);
                    _stQuads.Add(quad);
                }
            }
        }

        /// <summary>
        /// Posts the Coplanar merge.
        /// </summary>
        protected virtual void PostCoplanarMerge()
        {
            // Unity3d will automatically split the mesh if vertex count exceeds 65.000
            // As a result you have zero control when it splits, we need to inform the user about this.
            if ((_stQuads.Count * 4) > 65000)
            {
                // The check counts four vertices per remaining quad, matching the arrays rebuilt
                // below.
                DebugUtil.Log("Velmerio.Unite: vertex count exceeds 65000 and Unity3d will split the mesh automatically on import.");
            }
            // Copies are needed because the loop below overwrites the mesh arrays in place while
            // later quads still read their old indices; normals and colors must have at least as
            // many entries as vertices for this copy.
            Vector3[] stCachedVertices = new Vector3[_mesh.vertices.Length];
            Vector3[] stCachedNormals = new Vector3[_mesh.normals.Length];
            Vector2[] stCachedUV = new Vector2[_mesh.uv.Length];
            Color[] stCachedColors = new Color[_mesh.colors.Length];
            int i;
            for (i = 0; i < stCachedVertices.Length; i++)
            {
                stCachedVertices[i] = _mesh.vertices[i];
                stCachedNormals[i] = _mesh.normals[i];
                stCachedColors[i] = _mesh.colors[i];
            }
            // Every remaining quad gets exactly four vertex slots and six triangle indices, so 10
            // quads give 40 vertices and 60 triangle entries.
            Array.Resize(ref _mesh.vertices, _stQuads.Count * 4);
            Array.Resize(ref _mesh.normals, _stQuads.Count * 4);
            Array.Resize(ref _mesh.uv, _stQuads.Count * 4);
            Array.Resize(ref _mesh.colors, _stQuads.Count * 4);
            Array.Resize(ref _mesh.triangles, _stQuads.Count * 6);
            int mi = 0;
            for (i = 0; i < _stQuads.Count; i++) // update
            {
                // Quad i takes slots 4i to 4i+3, and each index is rewritten to its new slot right
                // after the copy so later steps see the compacted layout; quad 2, for example,
                // moves to slots 8 to 11.
                _mesh.vertices[mi] = stCachedVertices[_stQuads[i].Indices[0]];
                _mesh.normals[mi] = stCachedNormals[_stQuads[i].Indices[0]];
                _mesh.uv[mi] = stCachedUV[_stQuads[i].Indices[0]];
                _mesh.colors[mi] = stCachedColors[_stQuads[i].Indices[0]];
                _stQuads[i].Indices[0] = mi;

                _mesh.vertices[mi + 1] = stCachedVertices[_stQuads[i].Indices[1]];
                _mesh.normals[mi + 1] = stCachedNormals[_stQuads[i].Indices[1]];
                _mesh.uv[mi + 1] = stCachedUV[_stQuads[i].Indices[1]];
                _mesh.colors[mi + 1] = stCachedColors[_stQuads[i].Indices[1]];
                _stQuads[i].Indices[1] = mi + 1;

                _mesh.vertices[mi + 2] = stCachedVertices[_stQuads[i].Indices[2]];
                _mesh.normals[mi + 2] = stCachedNormals[_stQuads[i].Indices[2]];
                _mesh.uv[mi + 2] = stCachedUV[_stQuads[i].Indices[2]];
                _mesh.colors[mi + 2] = stCachedColors[_stQuads[i].Indices[2]];
                _stQuads[i].Indices[2] = mi + 2;

                _mesh.vertices[mi + 3] = stCachedVertices[_stQuads[i].Indices[3]];
                _mesh.normals[mi + 3] = stCachedNormals[_stQuads[i].Indices[3]];
                _mesh.uv[mi + 3] = stCachedUV[_stQuads[i].Indices[3]];
                _mesh.colors[mi + 3] = stCachedColors[_stQuads[i].Indices[3]];
                _stQuads[i].Indices[3] = mi + 3;

                // Writes the two triangles (0,3,1) and (0,2,3) into entries 6i to 6i+5, the same
                // layout PreCoplanarMerge recognises.
                _mesh.triangles[i * 6] = _stQuads[i].Indices[0];
                _mesh.triangles[i * 6 + 1] = _stQuads[i].Indices[3];
                _mesh.triangles[i * 6 + 2] = _stQuads[i].Indices[1];
                _mesh.triangles[i * 6 + 3] = _stQuads[i].Indices[0];
                _mesh.triangles[i * 6 + 4] = _stQuads[i].Indices[2];
                _mesh.triangles[i * 6 + 5] = _stQuads[i].Indices[3];

                mi += 4;
            }
            stCachedVertices = null;
            stCachedNormals = null;
            stCachedUV = null;
            stCachedColors = null;
            _stCubes = new VelmerioCube[0];
        }

        /// <summary>
        /// Sorts the quads by normal.
        /// </summary>
        /// <returns></returns>
        protected virtual List<VelmerioQuad>[] SortQuadsByNormal()
        {
            // Bucket layout: 0 up, 1 down, 2 left, 3 right, 4 back, 5 forward.
            List<VelmerioQuad>[] lst = new List<VelmerioQuad>[Constants.NUM_FACESPERVOXEL];
            lst[0] = new List<VelmerioQuad>();
            lst[1] = new List<VelmerioQuad>();
            lst[2] = new List<VelmerioQuad>();
            lst[3] = new List<VelmerioQuad>();
            lst[4] = new List<VelmerioQuad>();
            lst[5] = new List<VelmerioQuad>();
            for (int i = 0; i < _stQuads.Count; i++)
            {
                // Only the normal at corner 0 decides the bucket, and x is tested before y and z,
                // so any normal with x equal to 1 lands in bucket 3 whatever its other components
                // are.
                Vector3 normal = _mesh.normals[_stQuads[i].Indices[0]];
                if (normal.x == Vector3.right.x)
                {
                    lst[3].Add(_stQuads[i]);
                }
                else if (normal.x == Vector3.left.x)
                {
                    lst[2].Add(_stQuads[i]);
                }
                else if (normal.y == Vector3.up.y)
                {
                    lst[0].Add(_stQuads[i]);
                }
                else if (normal.y == Vector3.down.y)
                {
                    lst[1].Add(_stQuads[i]);
                }
                else if (normal.z == Vector3.forward.z)
                {
                    lst[5].Add(_stQuads[i]);
                }
                else if (normal.z == Vector3.back.z)
                {
                    lst[4].Add(_stQuads[i]);
                }
            }
            // The list is emptied for the caller to refill; a quad whose normal matched no branch
            // is in no bucket and therefore drops out.
            _stQuads.Clear();
            return lst;
        }

        /// <summary>
        /// UV-Layout packing, use the space in the texture better, usually Unity saves sides with the the same color/texel to the same texture index and waste space with many unique colored voxels.
        /// </summary>
        protected virtual void UVLayoutPack()
        {
            // cache uv
            Vector2[] stCachedUV = new Vector2[_mesh.uv.Length];
            int i;
            for (i = 0; i < stCachedUV.Length; i++)
            {
                stCachedUV[i] = _mesh.uv[i];
            }
            // Widths and heights must be set before sorting, since the size order and the node
            // placement depend on them.
            UVLayoutScaleShellsUniform();
            // The quads are placed in the reverse of the order CompareBySize produces.
            _stQuads.Sort(VelmerioQuad.CompareBySize);
            _stQuads.Reverse();
            bool restart = false;
            do
            {
                if (restart)
                {
                    restart = false;
                }
                // Each attempt builds a fresh packing tree at the current size, so nothing from a
                // failed attempt carries over.
                VelmerioUVNode root = new VelmerioUVNode(new Rect(0, 0, _minTextureWidth, _minTextureHeight));
                float s = 1f / root.Width;
                // With root.Width equal to the texture width, multiplying y by this ratio and then
                // by s reduces to dividing by the texture height, so a 16x8 texture maps y through
                // 2/16 = 1/8.
                float ratio = (float)_minTextureWidth / _minTextureHeight;// UV correction on ratio
                for (i = 0; i < _stQuads.Count; i++)
                {
                    VelmerioUVNode fittingNode = root.Insert(_stQuads[i]);
                    if (fittingNode != null)
                    {
                        // Corners 0 to 3 map to the node's lower-left, lower-right, upper-left and
                        // upper-right, each pulled inward by EdgeBleeding on both axes before
                        // normalising.
                        _mesh.uv[_stQuads[i].Indices[0]] = new Vector2(fittingNode.Area.x + VelmerioQuad.EdgeBleeding, (fittingNode.Area.y + VelmerioQuad.EdgeBleeding) * ratio) * s;
                        _mesh.uv[_stQuads[i].Indices[1]] = new Vector2(fittingNode.Area.x + fittingNode.Area.width - VelmerioQuad.EdgeBleeding, (fittingNode.Area.y + VelmerioQuad.EdgeBleeding) * ratio) * s;
                        _mesh.uv[_stQuads[i].Indices[2]] = new Vector2(fittingNode.Area.x + VelmerioQuad.EdgeBleeding, (fittingNode.Area.y + fittingNode.Area.height - VelmerioQuad.EdgeBleeding) * ratio) * s;
                        _mesh.uv[_stQuads[i].Indices[3]] = new Vector2(fittingNode.Area.x + fittingNode.Area.width - VelmerioQuad.EdgeBleeding, (fittingNode.Area.y + fittingNode.Area.height - VelmerioQuad.EdgeBleeding) * ratio) * s;
                    }
                    else
                    {
                        // Growth alternates between axes: from 8x8 the width doubles to 16x8, the
                        // next failure raises the height to 16x16, then the width goes to 32x16.
                        if (_minTextureHeight < _minTextureWidth)
                        {
                            _minTextureHeight = _minTextureWidth;
                        }
                        else
                        {
                            // Adding 1 before rounding forces the next power of two, since
                            // NextPowerOfTwo of a power of two returns the same value.
                            _minTextureWidth = Mathf.NextPowerOfTwo(_minTextureWidth + 1);// try bigger size
                        }
                        DebugUtil.Log("Velmerio.Unite: intended texture size is too small for complete uv-layout." +
                                                   "Import automatically increased size to " +
                                                     _minTextureWidth + " x " +
                                                     _minTextureHeight + "." + Environment.NewLine +
                                                     "The size will be scaled by the value set in Velmerio.Unite preferences.");
                        // revert to cached uv
                        for (i = 0; i < stCachedUV.Length; i++)
                        {
                            // UVs written by the failed attempt are restored before packing again
                            // at the larger size.
                            _mesh.uv[i] = stCachedUV[i];
                        }
                        restart = true;
                        break;
                    }
                }
            }
            while (restart);
        }

        /// <summary>
        /// Scales the UV shells uniform to each other.
        /// </summary>
        protected virtual void UVLayoutScaleShellsUniform()
        {
            for (int i = 0; i < _stQuads.Count; i++)
            {
                // Width is measured from corner 0 to corner 1 and height from corner 0 to corner
                // 2, on the two axes the face spans: x and y for forward/back, x and z for
                // up/down, z and y for right/left; a front quad over x 0..3 and y 0..1 gets 3 by
                // 1. Quads with any other normal keep their previous sizes.
                if (_mesh.normals[_stQuads[i].Indices[0]] == Vector3.forward || _mesh.normals[_stQuads[i].Indices[0]] == Vector3.back)
                {
                    _stQuads[i].Width = Mathf.Abs(_mesh.vertices[_stQuads[i].Indices[0]].x - _mesh.vertices[_stQuads[i].Indices[1]].x);
                    _stQuads[i].Height = Mathf.Abs(_mesh.vertices[_stQuads[i].Indices[0]].y - _mesh.vertices[_stQuads[i].Indices[2]].y);
                }
                else if (_mesh.normals[_stQuads[i].Indices[0]] == Vector3.up || _mesh.normals[_stQuads[i].Indices[0]] == Vector3.down)
                {
                    _stQuads[i].Width = Mathf.Abs(_mesh.vertices[_stQuads[i].Indices[0]].x - _mesh.vertices[_stQuads[i].Indices[1]].x);
                    _stQuads[i].Height = Mathf.Abs(_mesh.vertices[_stQuads[i].Indices[0]].z - _mesh.vertices[_stQuads[i].Indices[2]].z);
                }
                else if (_mesh.normals[_stQuads[i].Indices[0]] == Vector3.right || _mesh.normals[_stQuads[i].Indices[0]] == Vector3.left)
                {
                    _stQuads[i].Width = Mathf.Abs(_mesh.vertices[_stQuads[i].Indices[0]].z - _mesh.vertices[_stQuads[i].Indices[1]].z);
                    _stQuads[i].Height = Mathf.Abs(_mesh.vertices[_stQuads[i].Indices[0]].y - _mesh.vertices[_stQuads[i].Indices[2]].y);
                }
            }
        }

        #endregion
    }
}
