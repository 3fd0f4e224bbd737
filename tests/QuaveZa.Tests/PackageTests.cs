/*
 * Tests Project.Package and Unpackage. The round trip must keep every file's bytes, and a package
 * must hold only the chosen content groups. Entry paths using either separator must unpack, an
 * entry that climbs out of the destination must be refused, and so must packages of another format
 * or an older version. WritePackage builds packages by hand in the layout these tests rely on: a
 * double version, a format string, a header count with its strings, then each entry's path string
 * followed by a uint zero.
 */
using System;
using System.IO;
using System.Text;
using QuaveZa.Agent.Projects;
using Xunit;

namespace QuaveZa.Tests
{
    public class PackageTests
    {
        /// <summary>
        /// These five header strings are passed to Package and also written into the hand-made
        /// packages.
        /// </summary>
        private static readonly string[] HEADER = { "Demo", "Ann", "Acme", "555", "ann@acme.test" };

        private static string TempFolder()
        {
            // Only a random path is made here. Create or CreateDirectory creates the folder later.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        }

        private static Project NewProject()
        {
            Project prj = new Project();
            Assert.Equal(Project.Create_Results.Success, prj.Create(Path.Combine(TempFolder(), "Demo")));
            return prj;
        }

        // A package written by hand: header, then entries of empty files (no zlib data).
        private static string WritePackage(double dVersion, string strFormat, params string[] arrEntries)
        {
            string strPackage = Path.Combine(TempFolder(), "hand.cpb");
            Directory.CreateDirectory(Path.GetDirectoryName(strPackage));
            using (BinaryWriter bw = new BinaryWriter(File.Create(strPackage)))
            {
                // BinaryWriter writes each string with a length prefix, so the reader can split
                // the version, the format, the header and the entries without separators.
                bw.Write(dVersion);
                bw.Write(strFormat);
                bw.Write(HEADER.Length);
                foreach (string str in HEADER)
                    bw.Write(str);
                foreach (string str in arrEntries)
                {
                    bw.Write(str);
                    // A length of zero means each entry unpacks as an empty file.
                    bw.Write((uint)0);
                }
            }
            return strPackage;
        }

        [Fact]
        public void PackagedProjectUnpackagesByteForByte()
        {
            Project prj = NewProject();
            string strRoot = prj.RootDirectory;
            // 70000 seeded random bytes hardly compress, unlike the 5000 repeated characters
            // below, so both kinds of data go through the round trip.
            byte[] bytNoise = new byte[70000];
            new Random(5).NextBytes(bytNoise);
            string[] arrFiles = { Path.Combine("CF", "pages", "a.ctv"), Path.Combine("CF", "logos", "noise.ctl"),
                                  Path.Combine("CF", "text", "empty.txt"), Path.Combine("HTML", "index.html") };
            // Encoding.UTF8 writes a byte order mark, so the byte comparison also checks that the
            // mark and the two-byte é survive.
            File.WriteAllText(Path.Combine(strRoot, arrFiles[0]), "<page>\u00e9</page>", Encoding.UTF8);
            File.WriteAllBytes(Path.Combine(strRoot, arrFiles[1]), bytNoise);
            File.WriteAllBytes(Path.Combine(strRoot, arrFiles[2]), new byte[0]);
            File.WriteAllText(Path.Combine(strRoot, arrFiles[3]), new string('x', 5000));

            string strPackage = Path.Combine(TempFolder(), "demo" + Project.PACKAGE_EXTENSION);
            Assert.Equal(Project.Package_Results.Success, prj.Package(strPackage, Project.ProjectContents.All, HEADER));

            string strDest = TempFolder();
            // With true, the files unpack under a folder named after the project. With false,
            // below, they go straight into the destination.
            Assert.Equal(Project.Unpackage_Results.Success, prj.Unpackage(strPackage, strDest, true));
            foreach (string strFile in arrFiles)
                Assert.Equal(File.ReadAllBytes(Path.Combine(strRoot, strFile)), File.ReadAllBytes(Path.Combine(strDest, "Demo", strFile)));
            // Exactly four files arrive, so unpacking adds nothing beyond the packaged ones.
            Assert.Equal(arrFiles.Length, Directory.GetFiles(strDest, "*", SearchOption.AllDirectories).Length);

            // only the chosen groups go in
            Assert.Equal(Project.Package_Results.Success, prj.Package(strPackage, Project.ProjectContents.Logos, HEADER));
            string strLogos = TempFolder();
            Assert.Equal(Project.Unpackage_Results.Success, prj.Unpackage(strPackage, strLogos, false));
            Assert.Equal(new[] { Path.Combine(strLogos, arrFiles[1]) }, Directory.GetFiles(strLogos, "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void EntriesWithEitherSeparatorUnpackInsideTheDestinationOnly()
        {
            Project prj = NewProject();
            string strDest = TempFolder();
            Assert.Equal(Project.Unpackage_Results.Success,
                prj.Unpackage(WritePackage(4.1, "QuaveZa Project", "\\CF\\PAGES\\win.ctv", "/CF/TEXT/linux.txt"), strDest, false));
            Assert.True(File.Exists(Path.Combine(strDest, "CF", "PAGES", "win.ctv")));
            Assert.True(File.Exists(Path.Combine(strDest, "CF", "TEXT", "linux.txt")));

            string strEscape = TempFolder();
            // Under strEscape/in, the entry would resolve to strEscape/outside.txt. Unpackage must
            // fail and write nothing there.
            Assert.Equal(Project.Unpackage_Results.Failure_ReadFile,
                prj.Unpackage(WritePackage(4.1, "QuaveZa Project", "\\..\\outside.txt"), Path.Combine(strEscape, "in"), false));
            Assert.False(File.Exists(Path.Combine(strEscape, "outside.txt")));
        }

        [Fact]
        public void PackagesOfAnotherFormatOrAnOlderVersionAreRefused()
        {
            string strDest = TempFolder();
            Assert.Equal(Project.Unpackage_Results.Failure_InvalidPackageFormat,
                NewProject().Unpackage(WritePackage(4.1, "Other Format", "/CF/TEXT/a.txt"), strDest, false));
            // Version 3.9 is older than the 4.1 the project writes, so it is refused. Neither
            // refused package leaves a file in the destination.
            Assert.Equal(Project.Unpackage_Results.Failure_InvalidPackageVersion,
                NewProject().Unpackage(WritePackage(3.9, "QuaveZa Project", "/CF/TEXT/a.txt"), strDest, false));
            Assert.False(File.Exists(Path.Combine(strDest, "CF", "TEXT", "a.txt")));
        }
    }
}
