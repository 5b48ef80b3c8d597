/*
 * Base MonoBehaviour for a menu manager. Every navigation method is virtual and throws
 * NotImplementedException, so a subclass has to override each one it expects callers to use. The
 * class is neither abstract nor an interface, so a call that reaches a method that was not
 * overridden fails at run time rather than at compile time.
 */
using UnityEngine;

public class IMenuManager : MonoBehaviour
{
	public virtual void PopMenu()
	{
		throw new System.NotImplementedException("IMenuManager: PopMenu Not Implemented");
	}
	
	public virtual void DisplayMainMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayMainMenu Not Implemented");
	}
	
	public virtual void DisplayOptionsMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
	}
	
	/// <summary>
	/// From here through DisplayStoreMenu, the thrown message says DisplayOptionsMenu, so rely on
	/// the stack trace to tell which method threw.
	/// </summary>
	public virtual void DisplayMoreCoinsMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
	}
	
	public virtual void DisplayAchievementsMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
	}
	
	public virtual void DisplayDailyTaskMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
	}

	public virtual void DisplayLevelEndMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
	}

    public virtual void DisplayMissionsMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
	}

    public virtual void DisplayPauseMenu()
    {
        throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
    }

    public virtual void DisplayPlayMenu()
    {
        throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
    }

    public virtual void DisplayStoreMenu()
    {
        throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
    }

	public virtual void DisplayGetJarMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayGetJarMenu Not Implemented");
	}
}
