/*
 * Creates the top menu and named panels from Resources under the scene's Canvas, or reactivates
 * them, finding each by object name so repeated calls reuse one instance. Opening any panel
 * destroys the top menu, and Start must run first to cache the Canvas.
 */
using UnityEngine;

public class TopMenu : MonoBehaviour
{
	private GameObject canvas;
	private GameObject topMenu;

	// Start is called before the first frame update
	private void Start()
	{
		canvas = GameObject.Find("Canvas");
	}

	public void ShowTopMenu()
	{
		topMenu = GameObject.Find("TopMenu");

		if (!topMenu)
		{
			topMenu = Instantiate(Resources.Load("TopMenu", typeof(GameObject))) as GameObject;
			topMenu.transform.SetParent(canvas.transform);
			topMenu.transform.localScale = Vector3.one;

			RectTransform rt = topMenu.GetComponent<RectTransform>();
			// The band sits 80 to 230 units below the top, pushed down by the safe-area inset. For
			// example, with yMin 40 the offsets are -270 and -120, which keeps the height at 150.
			rt.offsetMin = new Vector2(0.0f, -230.0f - Screen.safeArea.yMin);
			rt.offsetMax = new Vector2(0.0f, -80.0f - Screen.safeArea.yMin);
			
            // This strips Instantiate's "(Clone)" suffix so later lookups by name find this
            // object.
            topMenu.name = "TopMenu";
		}
		else
		{
			topMenu.SetActive(true);
		}

		// As the last child it draws above the other Canvas children.
		topMenu.transform.SetAsLastSibling();
	}

	public void HideTopMenu()
	{
		topMenu = GameObject.Find("TopMenu");

		// The menu is destroyed, not hidden, so the next ShowTopMenu builds a new one.
		Destroy(topMenu);
	}

	public void ShowStats()
	{
		ShowPanel("StatisticsPanel");
	}

	public void ShowSettings()
	{
		ShowPanel("SettingsPanel");
	}

	public void ShowCredits()
	{
		ShowPanel("CreditsPanel");
	}

	public void ShowHelp()
	{
		ShowPanel("HelpPanel");
	}

    public void ShowMoreCoins()
    {
        ShowPanel("MoreCoinsPanel");
    }

    public void ShowMoreCharms()
    {
        ShowPanel("MoreCharmsPanel");
    }

    public void ShowPanel(string panelName)
	{
		GameObject panel = GameObject.Find(panelName);
		if (panel == null)
		{
			panel = Instantiate(Resources.Load(panelName, typeof(GameObject))) as GameObject;
			panel.transform.SetParent(canvas.transform);
			panel.transform.localScale = Vector3.one;
			panel.transform.SetAsLastSibling();
			panel.name = panelName;
		}
		else
		{
			panel.SetActive(true);
		}

		// Opening a panel always closes the top menu.
		HideTopMenu();
	}
}
