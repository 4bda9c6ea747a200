/*
 * Defines a sealed attribute, excluded from code coverage, that can be applied to types, members,
 * constructors and delegates and carries two boolean fields.
 */
using System;

namespace Nats.Droid.RefitInternalGenerated
{
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
    sealed class PreserveAttribute : System.Attribute
    {
        // Fields
        public bool AllMembers;
        /// <summary>
        /// Both fields stay false unless set where the attribute is applied.
        /// </summary>
        public bool Conditional;
    }
}
