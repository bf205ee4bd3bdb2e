// Stand-in for the Google Play Games plug-in's PlayGamesPlatform: activating it makes it the social platform (see Social).
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}
	}
}
