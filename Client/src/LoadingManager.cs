/*
 * Turns E_ShowLoadingUI events into showing, updating or hiding a single loading board that is
 * loaded on the first open request.
 */
using UnityEngine;

public class LoadingManager : BaseManager<LoadingManager>
{
	private LoadingUIBehavior _loadingBoard;

	public LoadingManager()
	{
		EventManager.RegisterEventHandler<E_ShowLoadingUI>(OnShowLoadingUI);
	}

	private void OnShowLoadingUI(E_ShowLoadingUI evt)
	{
		ShowLoading(evt.show, evt.progress, evt.maxProgress, evt.text);
	}

	public void ShowLoading(bool ifOpen, float progress, float maxProgress, string text)
	{
		// The board loads asynchronously and gets its first progress in the callback. A close
		// request before any board exists does nothing.
		if (_loadingBoard == null && ifOpen)
		{
			UIBehavior.LoadUI(delegate(LoadingUIBehavior b)
			{
				_loadingBoard = b;
				_loadingBoard.ShowLoading(progress, maxProgress, text);
			});
		}
		else if (ifOpen)
		{
			_loadingBoard.ShowLoading(progress, maxProgress, text);
		}
		else if (_loadingBoard != null)
		{
			_loadingBoard.Hide();
		}
	}
}
