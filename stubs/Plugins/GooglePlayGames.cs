// Stand-in for Google Play Games (Google Play services): the Status type that Result.getStatus returns.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}
}
