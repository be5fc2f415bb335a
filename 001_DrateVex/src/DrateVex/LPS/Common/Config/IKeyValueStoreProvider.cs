namespace DrateVex.LPS.Common.Config
{
    /// <summary>
    /// Represents section, key, value storage which is can be an INI or registry based.
    /// </summary>
    public interface IKeyValueStoreProvider
    {
        /// <summary>
        /// Read a value by its key and section name.
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        string Read(string section, string key);

        /// <summary>
        /// Save a value by write key and section name.
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        void Write(string section, string key, string value);


        /// <summary>
        /// Saves the settings if key values are uncommitted
        /// </summary>
        void Save();
    }
}
