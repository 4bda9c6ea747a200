/*
 * Unit tests of shared libraries, run without the app or server: URN parsing and building, an
 * access control list's grants and its JSON round trip, distance unit conversion and password
 * generation.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using TALRETRA.IdentityManager.Types.Urns;
using TALRETRA.Lib.AccessControlList;
using TALRETRA.Lib.AccessControlList.Serialization.Newtonsoft;
using TALRETRA.Lib.Geo.Types;
using TALRETRA.Lib.Security;
using Xunit;

namespace TALRETRA.Tests.Libraries
{
    public class LibraryTests
    {
        [Fact]
        public void UrnIsParsedAndBuiltBack()
        {
            // A string converts to a UserUrn implicitly, and a URN of another kind throws
            // InvalidOperationException on conversion. A value holding a slash survives ToString
            // and back.
            UserUrn parsed = "urn:aa:user:42";
            Assert.Equal("42", parsed.Value);
            Assert.Equal("urn:aa:group:builtin:everyone", new GroupUrn("builtin", "everyone").ToString());
            Assert.Equal("a/b", ((UserUrn)new UserUrn("a/b").ToString()).Value);
            Assert.Throws<InvalidOperationException>(() => { UserUrn wrong = "urn:aa:device:42"; });
        }

        [Fact]
        public void AclGrantsThroughEveryoneAndSurvivesJson()
        {
            var acl = AccessControlList.CreateAclWithoutDefaultAces(new Owner("urn:aa:user:owner"),
                new[] { new AccessControlEntry("urn:aa:perm:std:read", new GroupUrn("builtin", "everyone").ToString()) });
            // The read entry names the builtin everyone group, so it grants any user; write has no
            // entry and is refused.
            Assert.True(acl.IsPermitted("urn:aa:perm:std:read", new[] { "urn:aa:user:someone" }, new string[0]));
            Assert.False(acl.IsPermitted("urn:aa:perm:std:write", new[] { "urn:aa:user:someone" }, new string[0]));

            var settings = new JsonSerializerSettings().CreateJsonAclConverters();
            // Both directions use the same settings, so the ACL converters handle both writing and
            // reading.
            var back = JsonConvert.DeserializeObject<AccessControlList>(JsonConvert.SerializeObject(acl, settings), settings);
            Assert.Equal("urn:aa:user:owner", back.Owner.Urn);
            Assert.Equal(acl.AccessControlEntries, back.AccessControlEntries);
        }

        [Fact]
        public void DistanceConvertsBetweenUnits()
        {
            var feet = new Distance(100, DistanceUnits.Meters).ConvertUnits(DistanceUnits.Feet);
            Assert.Equal(DistanceUnits.Feet, feet.Units);
            // 100 m is 328.084 ft, compared to three decimal places.
            Assert.Equal(328.084, feet.Length, 3);
            Assert.Throws<InvalidOperationException>(() => feet.ConvertUnits(DistanceUnits.Other));
        }

        [Fact]
        public void GeneratedPasswordTakesFromEverySet()
        {
            var password = new PasswordGenerator(PasswordGenerator.Lowercase, PasswordGenerator.Digits).Generate(12);
            Assert.Equal(12, password.Length);
            Assert.Contains(password, char.IsLower);
            Assert.Contains(password, char.IsDigit);
            // A length of 1, shorter than the two sets to draw from, throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => new PasswordGenerator(PasswordGenerator.Lowercase, PasswordGenerator.Digits).Generate(1));
            // The default generator's output is limited to letters, digits and those four symbols.
            Assert.All(PasswordGenerator.MakePasswordGenerator().Generate(8), c => Assert.True(char.IsLetterOrDigit(c) || "@#[]".Contains(c)));
        }
    }
}
