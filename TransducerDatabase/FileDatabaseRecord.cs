/*
 * Parses one "index:name" text line into a byte index and a name, and leaves the name null when
 * the line does not split into exactly two parts.
 */
using System;

namespace TransducerDatabase
{
    public class FileDatabaseRecord
    {
        private byte index;
        private string name;

        public FileDatabaseRecord()
        {
            this.index = 0;
            this.name = string.Empty;
        }

        public FileDatabaseRecord(string line)
        {
            string[] fields = line.Split(':');
            // "3:Probe" gives index 3 and name "Probe"; "3:a:b" splits into three parts and
            // returns early, leaving index 0.
            if ((fields == null) || (fields.Length != 2))
                return;

            // Text that is non-numeric or outside 0 to 255 makes Convert.ToByte throw.
            this.index = Convert.ToByte(fields[0]);
            this.name = fields[1];
        }

        public byte Index { get { return this.index; } }
        public string Name { get { return this.name; } }
    }
}
