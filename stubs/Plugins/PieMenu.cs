// Replacement for the third-party pie menu scripts, written from their callers. A PieMenu names a
// menu of icons and commands on an object; load() shows it through the one PieMenuManager, which
// draws the icons as GUI buttons in a ring around the object's screen point. Choosing a non-empty
// command sends OnSelect(command) to the object, then shows the object's menu of that name if it
// has one, else hides unless suppressHide. A touch off the icons hides it unless suppressHide.
using System.Linq;
using UnityEngine;

public class PieMenu : MonoBehaviour
{
	public string menuName;
	public Texture2D[] icons;
	public string[] commands;
	public PieMenuManager manager;

	void Awake()
	{
		if (manager == null) manager = PieMenuManager.Instance;
	}

	public void load()
	{
		manager.Show(this);
	}
}

public class PieMenuManager : MonoBehaviour
{
	public bool suppressHide;
	public float radius = 150f;
	public float iconSize = 64f;

	static PieMenuManager instance;
	PieMenu shown;

	public static PieMenuManager Instance
	{
		get
		{
			if (instance == null) instance = new GameObject("PieMenuManager").AddComponent<PieMenuManager>();
			return instance;
		}
	}

	public void Show(PieMenu menu)
	{
		shown = menu;
		SetInMenu(true);
	}

	void Hide()
	{
		shown = null;
		SetInMenu(false);
	}

	static void SetInMenu(bool value)
	{
		GameObject toolbox = GameObject.Find("Toolbox");
		if (toolbox != null) toolbox.GetComponent<TBInputManager>().inMenu = value;
	}

	void Update()
	{
		if (shown != null && Input.GetMouseButtonDown(0) && !suppressHide) Hide();
	}

	void OnGUI()
	{
		if (shown == null)
		{
			if (!ReferenceEquals(shown, null)) Hide();
			return;
		}
		Vector3 c = Camera.main.WorldToScreenPoint(shown.transform.position);
		PieMenu menu = shown;
		for (int i = 0; i < menu.icons.Length; i++)
		{
			float a = 2f * Mathf.PI * i / menu.icons.Length;
			Rect r = new Rect(c.x + radius * Mathf.Sin(a) - iconSize / 2, Screen.height - c.y - radius * Mathf.Cos(a) - iconSize / 2, iconSize, iconSize);
			if (GUI.Button(r, menu.icons[i]) && !string.IsNullOrEmpty(menu.commands[i])) Choose(menu, menu.commands[i]);
		}
	}

	void Choose(PieMenu menu, string command)
	{
		menu.gameObject.SendMessage("OnSelect", command);
		PieMenu next = menu.GetComponents<PieMenu>().FirstOrDefault(p => p.menuName == command);
		if (next != null) Show(next);
		else if (!suppressHide) Hide();
	}
}
