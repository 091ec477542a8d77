/// <summary>
/// Where the house-ad banner sits on the screen.
/// </summary>
public enum BannerGravity
{
	bottom
}
