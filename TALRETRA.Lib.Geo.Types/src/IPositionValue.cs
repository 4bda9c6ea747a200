namespace TALRETRA.Lib.Geo.Types
{
    /// <summary>
    /// Marks the coordinate kinds a <see cref="Position{T}"/> can hold.
    /// </summary>
    public interface IPositionValue
    {
    }
}
