// Stand-in for the YTOP10 coupon partner API: it knows no coupon, so every code answers as not found.
public static class YtopApi
{
	public static string getBonus(string coupon)
	{
		return "{\"result\":\"fail\",\"code\":\"NOT_FOUND\"}";
	}
}
