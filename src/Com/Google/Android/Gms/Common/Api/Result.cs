/*
 * Declares the interface a result type implements to expose its Status.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Status getStatus();
}
}
