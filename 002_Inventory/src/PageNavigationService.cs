/*
 * Keeps the current page and the one shown before it; setting CurrentPage moves the old value into
 * PreviousPage, even if the page is unchanged.
 */
using SolreVel;


public class PageNavigationService
{
	public enum Page
	{
		Null,
		SocialPage,			//social
		StageSelectPage,	//gxPadLobby
		GachaPage,
		NormalStagePage,	//normalStageLobby
		SpecialStagePage
	}

	private Page _previousPage;
	public Page PreviousPage
	{
		get { return _previousPage; }
		set { _previousPage = value; }
	}

	private Page _currentPage;

	public Page CurrentPage
	{
		get { return _currentPage; }
		set
		{
			_previousPage = _currentPage;
			_currentPage = value;
		}
	}
}
