/*
 * Stores rows in a key-to-values hashtable and in three index-aligned lists kept in insertion
 * order.
 */
using System.Collections.Generic;
using System.Collections;


namespace LordeLor
{
    public class DataTable
    {
        public Hashtable data_table;
        public List<string> list_key;
        public List<string[]> list_val;
        public List<string> list_str;

        public DataTable()
        {

            data_table = new Hashtable();
            list_key = new List<string>();
            list_val = new List<string[]>();
            list_str = new List<string>();

        }

        public void add(string key, string[] val, string str_val)
        {

            // A repeated key replaces the hashtable value while the lists still grow, so the lists
            // can hold that key twice.
            data_table[key] = val;
            list_key.Add(key);
            list_val.Add(val);
            list_str.Add(str_val);
        }
    }
}
