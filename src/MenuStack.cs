using System.Collections.Generic;

/// <summary>
/// The stack of open screens: only the top one is processed, and a screen is told when it comes on
/// top and when it leaves.
/// </summary>
public class MenuStack
{
	private readonly Stack<IScreen> screens = new Stack<IScreen>();

	public IScreen Top
	{
		get { return screens.Count > 0 ? screens.Peek() : null; }
	}

	public void Push(IScreen screen)
	{
		screens.Push(screen);
		screen.OnEnter();
	}

	public void Pop()
	{
		screens.Pop().OnExit();
	}

	public void Process()
	{
		if (screens.Count > 0)
			screens.Peek().Process(this);
	}
}
