/*
 * A save key: the prefix under which one record's fields are stored in PlayerPrefs.
 */
namespace GameData
{
    public struct K
    {
        private readonly string prefix;

        public K(string prefix)
        {
            this.prefix = prefix;
        }

        /// <summary>
        /// The PlayerPrefs key of one field of the record.
        /// </summary>
        public string Field(string field)
        {
            return prefix + "." + field;
        }

        public override string ToString()
        {
            return prefix;
        }
    }
}
