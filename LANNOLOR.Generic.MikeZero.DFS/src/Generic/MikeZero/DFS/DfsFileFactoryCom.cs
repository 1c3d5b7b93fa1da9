/*
 * Opens dfs files for COM clients by wrapping each generic open in a typed file class, and reads
 * mesh text files into MeshFile objects. Each typed Open, OpenEdit and OpenAppend method calls the
 * matching DfsGenericOpen method of this class, which forwards to DfsFileFactory, and passes the
 * resulting IDfsFile to the Dfs1File, Dfs2File, Dfs3File or DfsuFile constructor. Overloads
 * without parameters end up with the values from CreateDefaultParameters. MeshFileRead does not
 * touch dfs handles: it reads the whole text file into memory and walks it with one shared line
 * counter.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;
using LANNOLOR.Generic.MikeZero.DFS.dfsu;
using LANNOLOR.Generic.MikeZero.DFS.mesh;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// The dfs file factory as an object: each member hands on to <see cref="DfsFileFactory"/> and
    /// the constructors of the typed files.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class DfsFileFactoryCom : IDfsFileFactory
    {
        public IDfs1File Dfs1FileOpen(string filename) => new Dfs1File(DfsGenericOpen(filename));
        public IDfs1File Dfs1FileOpenEdit(string filename) => new Dfs1File(DfsGenericOpenEdit(filename));
        public IDfs1File Dfs1FileOpenAppend(string filename) => new Dfs1File(DfsGenericOpenAppend(filename));
        public IDfs1File Dfs1FileOpen(string filename, IDfsParameters parameters) => new Dfs1File(DfsGenericOpen(filename, parameters));
        public IDfs1File Dfs1FileOpenEdit(string filename, IDfsParameters parameters) => new Dfs1File(DfsGenericOpenEdit(filename, parameters));
        public IDfs1File Dfs1FileOpenAppend(string filename, IDfsParameters parameters) => new Dfs1File(DfsGenericOpenAppend(filename, parameters));
        public IDfs2File Dfs2FileOpen(string filename) => new Dfs2File(DfsGenericOpen(filename));
        public IDfs2File Dfs2FileOpenEdit(string filename) => new Dfs2File(DfsGenericOpenEdit(filename));
        public IDfs2File Dfs2FileOpenAppend(string filename) => new Dfs2File(DfsGenericOpenAppend(filename));
        public IDfs2File Dfs2FileOpen(string filename, IDfsParameters parameters) => new Dfs2File(DfsGenericOpen(filename, parameters));
        public IDfs2File Dfs2FileOpenEdit(string filename, IDfsParameters parameters) => new Dfs2File(DfsGenericOpenEdit(filename, parameters));
        public IDfs2File Dfs2FileOpenAppend(string filename, IDfsParameters parameters) => new Dfs2File(DfsGenericOpenAppend(filename, parameters));
        public IDfs3File Dfs3FileOpen(string filename) => new Dfs3File(DfsGenericOpen(filename));
        public IDfs3File Dfs3FileOpenEdit(string filename) => new Dfs3File(DfsGenericOpenEdit(filename));
        public IDfs3File Dfs3FileOpenAppend(string filename) => new Dfs3File(DfsGenericOpenAppend(filename));
        public IDfs3File Dfs3FileOpen(string filename, IDfsParameters parameters) => new Dfs3File(DfsGenericOpen(filename, parameters));
        public IDfs3File Dfs3FileOpenEdit(string filename, IDfsParameters parameters) => new Dfs3File(DfsGenericOpenEdit(filename, parameters));
        public IDfs3File Dfs3FileOpenAppend(string filename, IDfsParameters parameters) => new Dfs3File(DfsGenericOpenAppend(filename, parameters));
        public IDfsuFile DfsuFileOpen(string filename) => new DfsuFile(DfsGenericOpen(filename));
        public IDfsuFile DfsuFileOpenEdit(string filename) => new DfsuFile(DfsGenericOpenEdit(filename));
        public IDfsuFile DfsuFileOpenAppend(string filename) => new DfsuFile(DfsGenericOpenAppend(filename));
        public IDfsuFile DfsuFileOpen(string filename, IDfsParameters parameters) => new DfsuFile(DfsGenericOpen(filename, parameters));
        public IDfsuFile DfsuFileOpenEdit(string filename, IDfsParameters parameters) => new DfsuFile(DfsGenericOpenEdit(filename, parameters));
        public IDfsuFile DfsuFileOpenAppend(string filename, IDfsParameters parameters) => new DfsuFile(DfsGenericOpenAppend(filename, parameters));
        /// <summary>
        /// DfsFileFactory.DfsGenericOpen(filename) supplies the default parameters itself, so this
        /// overload needs none here.
        /// </summary>
        public IDfsFile DfsGenericOpen(string filename) => DfsFileFactory.DfsGenericOpen(filename);
        /// <summary>
        /// DfsFileFactory has no one-argument edit or append overload, so default parameters are
        /// created here for this and the append method below.
        /// </summary>
        public IDfsFile DfsGenericOpenEdit(string filename) => DfsFileFactory.DfsGenericOpenEdit(filename, CreateDefaultParameters());
        public IDfsFile DfsGenericOpenAppend(string filename) => DfsFileFactory.DfsGenericOpenAppend(filename, CreateDefaultParameters());
        public IDfsFile DfsGenericOpen(string filename, IDfsParameters parameters) => DfsFileFactory.DfsGenericOpen(filename, parameters);
        public IDfsFile DfsGenericOpenEdit(string filename, IDfsParameters parameters) => DfsFileFactory.DfsGenericOpenEdit(filename, parameters);
        public IDfsFile DfsGenericOpenAppend(string filename, IDfsParameters parameters) => DfsFileFactory.DfsGenericOpenAppend(filename, parameters);
        public IDfsParameters CreateDefaultParameters() => DfsFileFactory.CreateDefaultParameters();

        /// <summary>
        /// Reads a mesh text file: a line with item type code, unit code, number of nodes and
        /// projection (an older line has only the number of nodes and the projection), a line per
        /// node (id, x, y, z, code), a line with the number of elements, the largest number of nodes
        /// of an element and the element type code, and a line per element (id and node numbers,
        /// 1-based; a 0 fills an unused place).
        /// </summary>
        public MeshFile MeshFileRead(string filename)
        {
            // Checked first so a missing file gives a DfsException that carries the path, not an
            // exception from ReadAllLines.
            if (!File.Exists(filename))
            {
                throw new DfsException("Mesh file not found: " + filename);
            }
            string[] lines = File.ReadAllLines(filename);
            int lineNo = 0;
            // Each call splits the next line on any whitespace, drops empty fields and advances
            // lineNo, so lineNo always equals the 1-based number of the line being read.
            Func<string[]> values = () => lines[lineNo++].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // Two optional integers (item and unit codes), then the node count, then the rest
                // of the line, trimmed, as projection. For "12 34 4 LONG/LAT" groups 1 to 4 are
                // 12, 34, 4 and LONG/LAT; for "4 LONG/LAT" only groups 3 and 4 match.
                Match header = Regex.Match(lines[lineNo++], @"^\s*(?:(\d+)\s+(\d+)\s+)?(\d+)\s+(.+?)\s*$");
                // If the header does not match at all, group 3 is empty and int.Parse throws a
                // FormatException, reported below as an unreadable first line.
                int nodes = int.Parse(header.Groups[3].Value);
                // Without item and unit codes the quantity is bathymetry in meters. All five node
                // arrays get the node count as length.
                var mesh = new MeshFile
                {
                    ProjectionString = header.Groups[4].Value,
                    EumQuantity = header.Groups[1].Success
                        ? new eumQuantity((eumItem)int.Parse(header.Groups[1].Value), (eumUnit)int.Parse(header.Groups[2].Value))
                        : new eumQuantity(eumItem.eumIBathymetry, eumUnit.eumUmeter),
                    NodeIds = new int[nodes], X = new double[nodes], Y = new double[nodes], Z = new double[nodes], Code = new int[nodes]
                };
                for (int i = 0; i < nodes; i++)
                {
                    // Fields after the fifth are ignored; fewer than five give an
                    // IndexOutOfRangeException, reported with the line number. Coordinates use the
                    // invariant culture, so a dot is the decimal separator whatever the machine's
                    // locale.
                    string[] node = values();
                    mesh.NodeIds[i] = int.Parse(node[0]);
                    mesh.X[i] = double.Parse(node[1], CultureInfo.InvariantCulture);
                    mesh.Y[i] = double.Parse(node[2], CultureInfo.InvariantCulture);
                    mesh.Z[i] = double.Parse(node[3], CultureInfo.InvariantCulture);
                    mesh.Code[i] = int.Parse(node[4]);
                }
                // Only the first field, the element count, is used; the largest node count and the
                // element type code on this line are not read.
                int elements = int.Parse(values()[0]);
                mesh.ElementIds = new int[elements];
                mesh.ElementTable = new int[elements][];
                for (int i = 0; i < elements; i++)
                {
                    // Every field on an element line must parse as an integer, the first being the
                    // element id.
                    int[] element = Array.ConvertAll(values(), int.Parse);
                    mesh.ElementIds[i] = element[0];
                    // Zero places are dropped, so "7 1 2 3 0" gives id 7 and node list [1, 2, 3];
                    // node numbers stay 1-based as in the file.
                    mesh.ElementTable[i] = element.Skip(1).Where(n => n != 0).ToArray();
                }
                return mesh;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException)
            {
                // Only format, overflow and index errors are wrapped; any other exception passes
                // through unchanged.
                throw new DfsException(string.Format("Line {0} of mesh file {1} can not be read", lineNo, filename), e);
            }
        }
    }
}
