// Stand-in for the Google Play Games plug-in's multiplayer Invitation, the type InvitationReceivedDelegate takes.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}
