using System.IO;
using System.Linq;
using Xunit;
using ZaldaLio;

namespace Tests
{
	public class GameTests
	{
		[Fact]
		public void StartShowsTheMainMenuAndKeepsTheProfile()
		{
			string screen = Game.Start().Screen();
			foreach (string button in new[] { "Tutorial", "New Party", "Load Party", "Start game", "Options", "Quit" })
				Assert.Contains("\"" + button + "\"", screen);
			Assert.True(File.Exists(Path.Combine(Game.Docs, "Profile.data")));
			Assert.True(Directory.Exists(Path.Combine(Game.Docs, "Savegames", "CAMP946216")));
			string id = GD.user.UserID;
			string profile = File.ReadAllText(Path.Combine(Game.Docs, "Profile.data"));
			// A second start reads the profile back instead of making a new user, and an old Profile.txt left beside it
			// does not take its place.
			File.WriteAllText(Path.Combine(Game.Docs, "Profile.txt"), "*UserID\nX100000009\n*EndUserProfile\n");
			Game.Start(freshUser: false);
			Assert.Equal(id, GD.user.UserID);
			Assert.Equal(profile, File.ReadAllText(Path.Combine(Game.Docs, "Profile.data")));
		}
	}
}
