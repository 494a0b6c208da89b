/// <summary>
/// A loading screen shown while scenes load. Nothing is drawn, so updating and destroying do nothing here.
/// </summary>
public class Loading
{
    public virtual void ManualUpdate()
    {
    }

    public virtual void ManualDestroy()
    {
    }
}
