/// <summary>
/// The Facebook sign-in's state. The sign-in itself is a stand-in: its state is set through the two
/// setters, and each change raises its GSEventManager event.
/// </summary>
public class GSManager
{
	bool facebookLoggedIn;
	bool facebookLoginPossible;

	static GSManager _instance;

	public static GSManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GSManager();
			}

			return _instance;
		}
	}

	public bool IsFacebookLoggedIn()
	{
		return facebookLoggedIn;
	}

	public bool IsFacebookLoginPossible()
	{
		return facebookLoginPossible;
	}

	public void SetFacebookLoggedIn(bool loggedIn)
	{
		if (facebookLoggedIn != loggedIn)
		{
			facebookLoggedIn = loggedIn;
			GSEventManager.FacebookAuthChange(loggedIn);
		}
	}

	public void SetFacebookLoginPossible(bool possible)
	{
		if (facebookLoginPossible != possible)
		{
			facebookLoginPossible = possible;
			GSEventManager.FacebookLoginPossibleChanged(possible);
		}
	}
}
