/*
 * Exposes the shared Instance of four converter classes as static properties and forwards
 * implicit-conversion checks to ConvertOperations, so callers reach all of them through one class.
 */
namespace Lormenex.Mobile.Additional.Helpers
{
    public static class ConvertHelper
    {
	    public static CommonConvert Common => CommonConvert.Instance;
	    public static ForceConvert Force => ForceConvert.Instance;
	    public static NativeConvert Native => NativeConvert.Instance;
	    public static SafeConvert Safe => SafeConvert.Instance;

	    public static bool HasImplicitConversion(Type source, Type destination)
	    {
		    return ConvertOperations.HasImplicitConversion(source, destination);
	    }
    }
}
