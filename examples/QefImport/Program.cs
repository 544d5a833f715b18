/*
 * Reads a .qef text file into a QefMatrix, initialises it, writes its texture as a PNG through
 * TextureUtility, then prints the vertex, triangle and quad counts and the texture size.
 */
using System;
using System.IO;
using Velmerio.Unite.Utilities;

namespace Velmerio.Unite.Examples
{
    /// <summary>
    /// Imports a .qef model, builds its optimised mesh and writes the matching texture as a PNG.
    /// Usage: QefImport MODEL.qef OUT.png [TEXELSIZE]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: dotnet run --project examples/QefImport -- MODEL.qef OUT.png [TEXELSIZE]");
                // Exit code 2 marks a usage error, while 1 marks a file with no matrix data.
                return 2;
            }
            // The texel size defaults to 1, and int.Parse throws on a non-numeric third argument.
            int texelSize = args.Length > 2 ? int.Parse(args[2]) : 1;

            QefMatrix matrix = new QefMatrix(Path.GetFileNameWithoutExtension(args[0]));
            matrix.MatrixData = File.ReadAllText(args[0]).Split('\n');
            if (!matrix.HasData())
            {
                Console.Error.WriteLine("no matrix data in " + args[0]);
                return 1;
            }
            matrix.Init();
            TextureUtility.CreateTextureForMatrix(args[1], matrix, texelSize);

            Console.WriteLine("vertices: " + matrix.Mesh.vertexCount);
            // The triangles array holds three vertex indices per triangle, so 36 indices give 12
            // triangles.
            Console.WriteLine("triangles: " + matrix.Mesh.triangles.Length / 3);
            Console.WriteLine("quads: " + matrix.Quads.Count);
            Console.WriteLine("texture: " + matrix.MinTextureWidth + " x " + matrix.MinTextureHeight + ", texel size " + texelSize + ", written to " + args[1]);
            return 0;
        }
    }
}
