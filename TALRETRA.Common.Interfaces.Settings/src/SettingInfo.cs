/*
 * Describes one setting by an optional key and an optional default value, with two flags recording
 * which were supplied. Each getter throws InvalidOperationException when its flag is false, so
 * callers check HasKey or HasDefault before reading.
 */
using System;

namespace TALRETRA.Common.Interfaces.Settings
{
    public class SettingInfo<T> : ISettingInfo<T>
    {
        private readonly T defaultValue;
        private readonly string key;

        public string Key
        {
            get
            {
                if (this.HasKey)
                {
                    return this.key;
                }

                throw new InvalidOperationException("There is no key for this setting.");
            }
        }

        public T Default
        {
            get
            {
                if (this.HasDefault)
                {
                    return this.defaultValue;
                }

                // The message reads Key, so with neither a key nor a default the key's exception
                // is thrown here instead.
                throw new InvalidOperationException(
                    $"There is no default value set for setting {this.Key}.");
            }
        }

        public bool HasDefault { get; }

        public bool HasKey { get; }

        /// <summary>
        /// Both flags stay false, so both getters throw.
        /// </summary>
        public SettingInfo()
        {
        }

        public SettingInfo(string key)
            : this(key, default(T), true, false) { }

        public SettingInfo(string key, T defaultValue) : this(key, defaultValue, true, true) { }

        /// <summary>
        /// With no key, Key throws, and so does the key of any Named wrapper.
        /// </summary>
        public SettingInfo(T defaultValue) : this(null, defaultValue, false, true) { }

        protected SettingInfo(string key, T defaultValue, bool hasKey, bool hasDefault)
        {
            this.key = key;
            this.defaultValue = defaultValue;
            this.HasKey = hasKey;
            this.HasDefault = hasDefault;
        }
    }
}
