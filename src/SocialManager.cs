using System.Collections.Generic;

/// <summary>
/// The player's friends, as the social network gives them.
/// </summary>
public class SocialManager
{
	public class FriendProfile
	{
	}

	public List<FriendProfile> friendProfiles = new List<FriendProfile>();

	static SocialManager _instance;

	public static SocialManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SocialManager();
			}

			return _instance;
		}
	}
}
