/*
 * Names the two controller families with fixed numeric values, zero and one.
 */
namespace Dravotec.AV_Origin
{
    public enum EControllerObjectSelectionType
    {
        XBOX = 0,
        PLAYSTATION = 1
    }
}
