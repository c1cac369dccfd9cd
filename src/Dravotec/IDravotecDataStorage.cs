/*
 * Delegate that converts data to a target version; the bool reports success and the out parameter
 * holds the result.
 */
namespace Dravotec
{
    public delegate bool ConvertSaveData<T>(T toConvert, int targetVersion, out T convertedOutput);
}
