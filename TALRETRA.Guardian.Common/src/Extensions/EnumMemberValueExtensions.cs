using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace TALRETRA.Guardian.Common.Extensions
{
    /// <summary>
    /// Extracts the serialized EnumMember string value from a C# enum.
    /// </summary>
    public static class EnumMemberValueExtensions
    {
        /// <summary>
        /// Gets the Enum Member value.  This is basically like Description, but it will look for whatever the configured serialized name is.
        /// </summary>
        /// <param name="value">The T to transform to the Enum Member equivalent string.</param>
        /// <typeparam name="T">The Enum System to grab the value from.</typeparam>
        /// <returns>The Enum Member value as a string, or null if none is configured.</returns>
        public static String GetEnumMemberValue<T>(this T value)
            where T : Enum
            => typeof(T)
                .GetTypeInfo()
                .DeclaredMembers
                .SingleOrDefault(x => x.Name == value.ToString())
                ?.GetCustomAttribute<EnumMemberAttribute>(false)
                ?.Value;
    }
}
