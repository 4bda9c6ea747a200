/*
 * How a shape is drawn. Unknown is 0, the default.
 */
namespace TALRETRA.Guardian.Common.ViewModels; 

public enum DrawStyleEnum
{
    Unknown,
    Cylinder,
    LinePath,
    Area
}
