using UnityEngine;

/// <summary>
/// Base of the plugin test screens: Start sets the screen up, OnGUI draws it, and the helpers lay
/// out a title bar, a menu window of buttons and a scrolling list of groups, each with a button
/// that runs its executor. Rows and buttons are 30 high, so every topic fits without scrolling.
/// </summary>
public abstract class BaseUI : MonoBehaviour
{
	protected const float modelScreenWidth = 1280;
	protected const float menuTopMargin = 70;
	protected const float menuWindowHeight = 100;
	protected const float subMenuTopMargin = 180;
	protected const float subMenuHeight = 530;
	protected const float groupHeightSeparator = 10;
	
	protected string viewTopicTitle = "";
	protected float scrollViewSize;
	
	public abstract eNavScreen getID();
	public abstract void initializeInterface();
	public abstract bool DrawGUI();
	
	void Start()
	{
		initializeInterface();
	}
	
	void OnGUI()
	{
		DrawGUI();
	}
	
	/// <summary>
	/// The i-th button of the menu window, in window coordinates; three fit in a row.
	/// </summary>
	protected Rect menuButtonRectForButton(int i)
	{
		float width = (modelScreenWidth - 40) / 3;
		return new Rect(10 + i * (width + 10), 30, width, 50);
	}
	
	/// <summary>
	/// Draws the bar with both titles; true when its Back button is clicked.
	/// </summary>
	protected bool DrawTitleBar(string title, string subtitle, bool showBack)
	{
		GUI.Box(new Rect(0, 0, modelScreenWidth, 60), title);
		GUI.Label(new Rect(modelScreenWidth / 2, 30, modelScreenWidth / 2, 30), subtitle);
		return showBack && GUI.Button(new Rect(10, 10, 100, 40), "Back");
	}
	
	/// <summary>
	/// Begins the scroll view of the sub menu window for content of the given height (or count
	/// groups, before the height is known); the caller ends it with GUI.EndScrollView.
	/// </summary>
	protected Vector2 scrollView(Vector2 position, int count, float height)
	{
		if (height <= 0)
			height = count * 80;
		Rect area = new Rect(10, 30, modelScreenWidth - 20, subMenuHeight - 40);
		return GUI.BeginScrollView(area, position, new Rect(0, 0, modelScreenWidth - 40, height));
	}
	
	/// <summary>
	/// A box with a button that runs the executor; returns the height it takes.
	/// </summary>
	protected float drawGroup(string title, string label, float top, IExecutor executor)
	{
		GUI.Box(new Rect(0, top, modelScreenWidth - 40, 70), title);
		if (GUI.Button(new Rect(10, top + 30, 300, 30), label))
			executor.execute();
		return 70 + groupHeightSeparator;
	}
	
	/// <summary>
	/// A box with a label and an editable text field for each row, and a button that runs the
	/// executor with the values in row order; returns the height it takes.
	/// </summary>
	protected float drawGroupWithInput(string title, string label, float top, IInputExecutor executor, string[,] rows)
	{
		int count = rows.GetLength(0);
		float height = 30 * (count + 2) + 10;
		GUI.Box(new Rect(0, top, modelScreenWidth - 40, height), title);
		object[] values = new object[count];
		for (int i = 0; i < count; i++)
		{
			float y = top + 30 * (i + 1);
			GUI.Label(new Rect(10, y, 290, 25), rows[i, 0]);
			rows[i, 1] = GUI.TextField(new Rect(310, y, modelScreenWidth - 360, 25), rows[i, 1]);
			values[i] = rows[i, 1];
		}
		if (GUI.Button(new Rect(10, top + 30 * (count + 1), 300, 30), label))
			executor.execute(values);
		return height + groupHeightSeparator;
	}
}
