// Stand-in for the Facebook SDK's FB class: nobody is signed in, so the user id is empty.
public static class FB
{
	public static string UserId
	{
		get { return string.Empty; }
	}
}
