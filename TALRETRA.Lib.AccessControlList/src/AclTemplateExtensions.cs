/*
 * Turns a template access control list into a concrete one by resolving every principal URN that
 * contains ":ref:", for the owner and for each entry, while keeping each entry's permission. A
 * reference is looked up in refMap by its full string first and, failing that, passed to the
 * resolver callback. If neither yields a value, InvalidOperationException is thrown. The result
 * goes through the public constructor, so the default system and administrator full-control
 * entries are merged in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TALRETRA.Lib.AccessControlList
{
    public static class AclTemplateExtensions
    {
        /// <summary>
        /// Create a new access control list, by resolving the principal URNs for the owner and each ACE.
        /// </summary>
        public static AccessControlList Instantiate(
            this AccessControlList template,
            IDictionary<string, string> refMap = null,
            Func<string, string> refResolver = null)
        {
            var owner = new Owner(
                ResolveTemplatedPrincipal(template.Owner.Urn, refMap, refResolver));

            // Select is lazy, so principals are resolved only when the constructor enumerates this
            // sequence, and an unresolved reference therefore throws from the constructor call
            // below.
            var aces = template.AccessControlEntries.Select(i => new AccessControlEntry(
                i.Permission,
                ResolveTemplatedPrincipal(i.Principal, refMap, refResolver)));

            return new AccessControlList(owner, aces);
        }

        /// <summary>
        /// Create a new access control list, by resolving the principal URNs for the owner and each ACE.
        /// </summary>
        public static async Task<AccessControlList> InstantiateAsync(
            this AccessControlList template,
            IDictionary<string, string> refMap = null,
            Func<string, CancellationToken, Task<string>> refResolver = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Resolution runs one awaited call at a time: the owner first, then each entry in
            // template order.
            var resolvedOwner = await ResolveTemplatedPrincipalAsync(template.Owner.Urn, refMap, refResolver, cancellationToken);
            var owner = new Owner(resolvedOwner);

            var aces = new List<AccessControlEntry>(template.AccessControlEntries.Count);
            foreach (var i in template.AccessControlEntries)
            {
                var resolvedPrincipal = await ResolveTemplatedPrincipalAsync(i.Principal, refMap, refResolver, cancellationToken);
                aces.Add(new AccessControlEntry(i.Permission, resolvedPrincipal));
            }

            return new AccessControlList(owner, aces);
        }

        public static string ResolveTemplatedPrincipal(
            string templatedPrincipal, IDictionary<string, string> refMap, Func<string, string> refResolver)
        {
            string resolved = null;
            // string.Contains is ordinal and case-sensitive here, so "urn:aa:user:ref:owner" is a
            // reference, but a URN with ":REF:" is passed through unchanged.
            if (templatedPrincipal.Contains(":ref:"))
            {
                // A null map or a missing key falls back to the resolver. With no resolver, or one
                // that returns null, resolved stays null and the throw below fires.
                if (refMap == null || !refMap.TryGetValue(templatedPrincipal, out resolved))
                {
                    resolved = refResolver?.Invoke(templatedPrincipal);
                }
            }
            else
            {
                resolved = templatedPrincipal;
            }

            return resolved ?? throw new InvalidOperationException($"The specified reference '{templatedPrincipal}' could not be resolved");
        }

        public static async Task<string> ResolveTemplatedPrincipalAsync(
            string templatedPrincipal, IDictionary<string, string> refMap, Func<string, CancellationToken, Task<string>> refResolver,
            CancellationToken cancellationToken)
        {
            string resolved = null;
            if (templatedPrincipal.Contains(":ref:"))
            {
                // Same rule as the synchronous version: a null map counts as a miss.
                if (!(refMap?.TryGetValue(templatedPrincipal, out resolved) ?? false))
                {
                    resolved = refResolver != null
                        ? await refResolver(templatedPrincipal, cancellationToken)
                        : null;
                }
            }
            else
            {
                resolved = templatedPrincipal;
            }

            return resolved ?? throw new InvalidOperationException($"The specified reference '{templatedPrincipal}' could not be resolved");
        }
    }
}
