/*
 * Map tile set choices. Default is 0, the value when unset.
 */
namespace TALRETRA.Guardian.Common.PubSub; 

public enum CustomMapTileSet
{
    Default,
    GroundLevel
}
