// Stand-in for the Google Play Games sign-in plug-in: the configuration is kept, and the platform
// signs nobody in (the engine's Social stand-in answers not signed in).
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public bool EnableSavedGames { get; private set; }
		public bool RequireGooglePlus { get; private set; }

		public class Builder
		{
			readonly PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration();

			public Builder EnableSavedGames() { configuration.EnableSavedGames = true; return this; }

			public Builder RequireGooglePlus() { configuration.RequireGooglePlus = true; return this; }

			public PlayGamesClientConfiguration Build() { return configuration; }
		}
	}
}

namespace GooglePlayGames
{
	public static class PlayGamesPlatform
	{
		public static BasicApi.PlayGamesClientConfiguration Configuration { get; private set; }
		public static bool Activated { get; private set; }

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { Configuration = configuration; }

		public static void Activate() { Activated = true; }
	}
}
