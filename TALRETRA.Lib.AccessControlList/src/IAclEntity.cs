/*
 * Exposes the access control list attached to an implementing entity.
 */
namespace TALRETRA.Lib.AccessControlList
{
    public interface IAclEntity
    {
        AccessControlList Acl { get; }
    }
}
