namespace TALRETRA.Common.Interfaces.Settings
{
    internal class NameWrapper<T> : ISettingInfo<T>
    {
        private readonly ISettingInfo<T> inner;
        private readonly string name;

        // Key of this setting.
        public string Key => this.inner.Key + "." + name;

        // Default value of this setting.
        public T Default => this.inner.Default;

        // Indicates whether this setting has a default value.
        public bool HasDefault => this.inner.HasDefault;

        // Indicates if the key is set.
        public bool HasKey => this.inner.HasKey;

        public NameWrapper(ISettingInfo<T> inner, string name)
        {
            this.inner = inner;
            this.name = name;
        }
    }
}
