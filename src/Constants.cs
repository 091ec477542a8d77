/// <summary>
/// Analytics categories and actions.
/// </summary>
public class Constants
{
	/// <summary>
	/// Because these strings are const, each place that uses them gets a copy of the value when it
	/// is compiled.
	/// </summary>
	public const string GA_CATEGORY_TYPE_CROSSPROMO = "Cross Promo";
	public const string GA_CATEGORY_TYPE_GAMEPLAY = "Gameplay";
	public const string GA_CATEGORY_TYPE_LEVELPROGRESSION = "Level Progression";
	public const string GA_ACTION_TYPE_INAPP = "In App";
}
