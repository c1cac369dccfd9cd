/*
 * Declares a source that supplies a zipline on request.
 */
namespace Dravotec.Common.Zipline
{
	public interface IZiplineGetter
	{
		IZipline GetZipline();
	}
}
