namespace GarriTec.Data
{
    /// <summary>
    /// Name-value configuration entry of an ECU
    /// </summary>
    public class ECUConfigItem
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Tag { get; set; }

        /// <summary>
        /// Tag is an empty string when the database holds no tag.
        /// </summary>
        public ECUConfigItem(string name, string value, string tag)
        {
            Name = name;
            Value = value;
            Tag = tag;
        }
    }
}
