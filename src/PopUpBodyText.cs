/// <summary>
/// Holds fixed English message texts as string constants, with no other members. They cover leaving
/// for the store page, the three cup placings and the two failure cases, the leaderboard question,
/// unlocked cars and tracks, hints for tracks locked behind a previous track or a shop bundle, and
/// the messages after each purchase. LockedTrack02 to LockedTrack05 each name the track whose cup
/// unlocks them, from Beginner through Expert.
/// </summary>
public class PopUpBodyText
{
	public const string ExitApp = "This leaves the game and opens the store page with our other games. Continue?";

	public const string FirstPlace = "Congratulations! You finished first and won the golden cup.";
	public const string SecondPlace = "Well done! You finished second and won the silver cup.";
	public const string ThirdPlace = "You finished third and won the bronze cup.";
	public const string PositionFail = "You did not score enough points for a cup. Try again?";
	public const string RaceNotFinished = "You did not finish the race. Try again?";
	public const string SubmitScore = "Do you want to submit your score to the leaderboard?";

	public const string UnlockedCar = "Your golden cup unlocked a new car!";
	public const string UnlockedBonusCar = "You unlocked a car on all five tracks and won the bonus car!";
	public const string UnlockedTrack = "You unlocked a new track!";

	public const string LockedTrack02 = "Win a cup on the Beginner track to unlock this track.";
	public const string LockedTrack03 = "Win a cup on the Amateur track to unlock this track.";
	public const string LockedTrack04 = "Win a cup on the Pro track to unlock this track.";
	public const string LockedTrack05 = "Win a cup on the Expert track to unlock this track.";
	public const string TrackBundle1Info = "This track comes with the first bundle in the shop. Do you want to open the shop?";
	public const string TrackBundle2Info = "This track comes with the second bundle in the shop. Do you want to open the shop?";

	public const string InAppBundleEndurance = "The first bundle is unlocked: two new cars and the Endurance track are ready.";
	public const string InAppBundleUnlimited = "The second bundle is unlocked: two new cars and the American and Japan tracks are ready.";
	public const string InAppUpgrade = "The full version is unlocked: all cars, tracks and practice mode are ready, and ads are gone.";
}
