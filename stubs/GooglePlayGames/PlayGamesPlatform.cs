// Stand-in for the Google Play Games sign-in plug-in: it takes its configuration and signs nobody
// in (the engine's Social stand-in answers not signed in).
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() { return this; }

			public Builder RequireGooglePlus() { return this; }

			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	public static class PlayGamesPlatform
	{
		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { }

		public static void Activate() { }
	}
}
