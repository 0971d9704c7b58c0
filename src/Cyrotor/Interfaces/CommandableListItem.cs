namespace Cyrotor.Interfaces
{
    /// <summary>
    /// Base of the items of a list whose cells run a command when tapped.
    /// </summary>
    public abstract class CommandableListItem
    {
    }
}
