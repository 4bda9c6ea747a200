using System;

namespace TALRETRA.Lib.AccessControlList
{
    [Serializable]
    public class Owner
    {
        public Owner(string urn)
        {
            // A null urn throws NullReferenceException here, not ArgumentException.
            if (!urn.StartsWith("urn:aa:", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException($"Owner ({urn}) must be an TALRETRA URN.");
            }

            Urn = urn;
        }
        /// <summary>
        /// The urn of the source/entity that owns the resource.
        /// </summary>
        public string Urn { get; }
    }
}
