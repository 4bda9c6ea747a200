/*
 * Builds and parses device URNs whose segments after the base ones are the organization ID, then
 * the device ID. BuildInternal and PopulateProperties must keep that order so that a built URN
 * parses back to the same values.
 */
using TALRETRA.Lib.UrnHandling;

namespace TALRETRA.IdentityManager.Types.Urns
{
    public class DeviceUrn : AAUrn<DeviceUrn>
    {
        public const string UrnType = "device";
        /// <summary>
        /// The protected parameterless constructor builds an instance with both segments empty.
        /// </summary>
        protected DeviceUrn() : this(string.Empty, string.Empty) { }

        public DeviceUrn(string orgId, string deviceId) : base(UrnType)
        {
            OrgId = orgId;
            DeviceId = deviceId;
            Build();
        }

        public string OrgId { get; private set; }

        public string DeviceId { get; private set; }

        protected override void BuildInternal(INamespacedUrnBuilder builder)
        {
            base.BuildInternal(builder);
            builder.AppendSegment(OrgId);
            builder.AppendSegment(DeviceId);
        }

        protected override void PopulateProperties(ISegmentParser parser)
        {
            base.PopulateProperties(parser);
            OrgId = parser.GetSegment();
            DeviceId = parser.GetSegment();
        }

        public static implicit operator DeviceUrn(string urn) => Parse(urn);
    }
}
