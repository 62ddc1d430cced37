namespace DataLayer.Services
{
    /// <summary>
    /// An index stored in the database
    /// </summary>
    public class DBIndex
    {
        public string Name { get; set; }            //name of the index
        public string Table { get; set; }           //table the index is on
        public DBPair[] Fields { get; set; }    //fields in the index


        //generate SQL to create this index
        public string GetCreateSQL()
        {
            //do the field names first
            string field_names = string.Empty;

            // Fields must be set; a null array throws here.
            foreach (DBPair pair in Fields)
            {
                // A comma goes before every field but the first, e.g. "[A] ASC, [B] DESC".
                if (field_names != string.Empty)
                    field_names += ", ";

                // Names are bracketed but not escaped, so a name containing "]" breaks the
                // statement.
                field_names += string.Format("[{0}] {1}", pair.Key, pair.Val);
            }


            //now for the whole caboodle
            return string.Format("CREATE INDEX [{0}] ON [{1}] ({2})", Name, Table, field_names);
        }
    }
}
