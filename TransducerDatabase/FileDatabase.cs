/*
 * Loads an index-to-name table from a text file when constructed, and then answers name lookups
 * from that in-memory list. Each usable line is parsed into a record, and records the record
 * cannot read are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;

namespace TransducerDatabase
{
    public class FileDatabase
    {
        private List<FileDatabaseRecord> records; 
        
        public FileDatabase(string path)
        {
            this.records = new List<FileDatabaseRecord>();

            // A missing file stops construction with a general exception before anything is read.
            if( !File.Exists(path) )
                throw new Exception("Invalid path: " + path);

            using( StreamReader sr = File.OpenText(path) )
            {
                string line = string.Empty;
                while( (line = sr.ReadLine()) != null )
                    if( !line.Contains("/*") && line.Length != 0 ) 
                    {
                        // A line the record cannot read leaves its name null and is skipped.
                        FileDatabaseRecord record = new FileDatabaseRecord( line);
                        if( record.Name != null ) records.Add( record );
                    }
            }
        }

        public string GetTransducerNameByIndex( byte index )
        {
            // Linear scan: if an index appears twice, the first loaded line wins, and an unmatched
            // index yields "Unknown".
            foreach (FileDatabaseRecord record in this.records)
            {
                if( record.Index == index ) return record.Name; 
            }
            return "Unknown";
        }
    }
}
