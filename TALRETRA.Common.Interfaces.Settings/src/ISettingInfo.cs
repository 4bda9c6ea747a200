namespace TALRETRA.Common.Interfaces.Settings
{
    /// <summary>
    /// T is covariant, so a descriptor of a derived type can stand in for one of its base type.
    /// </summary>
    public interface ISettingInfo<out T>
    {
        /// <summary>
        /// Key of this setting.
        /// </summary>
        string Key { get; }

        /// <summary>
        /// Default value of this setting.
        /// </summary>
        T Default { get; }

        /// <summary>
        /// Indicates whether this setting has a default value.
        /// </summary>
        bool HasDefault { get; }

        /// <summary>
        /// Indicates if the key is set.
        /// </summary>
        bool HasKey { get; }
    }
}
