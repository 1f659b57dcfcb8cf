/*
 * Checks FileDatabase, which loads an index:name file and names a type by its index, returning
 * Unknown for an index not in the file.
 */
using System;
using System.IO;
using TransducerDatabase;
using Xunit;

namespace Tests
{
    public class TransducerDatabaseTests
    {
        [Fact]
        public void FileDatabaseNamesTheTypesOfLvdtDat()
        {
            var database = new FileDatabase(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../TransducerSequence/Utils/LVDT.dat"));
            // The text after the colon is kept as it is, leading space included.
            Assert.Equal(" LVDT 10 mm", database.GetTransducerNameByIndex(1));
            Assert.Equal("Unknown", database.GetTransducerNameByIndex(9));
        }

        [Fact]
        public void AMissingFileThrowsAndALineWithoutAColonIsSkipped()
        {
            // A missing file raises a plain Exception, the exact type Assert.Throws demands. A
            // line with no colon is skipped while the later line still loads. The lookups after
            // File.Delete show that the whole file was read in the constructor.
            Assert.Throws<Exception>(() => new FileDatabase("missing.dat"));

            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "no colon here", "3:Three" });
            var database = new FileDatabase(path);
            File.Delete(path);
            Assert.Equal("Unknown", database.GetTransducerNameByIndex(0));
            Assert.Equal("Three", database.GetTransducerNameByIndex(3));
        }
    }
}
