/*
 * Contract for list entries that show text and carry selection flags.
 */
namespace Cyrotor.Interfaces
{
    public interface ISelectableListItem
    {
        string DisplayText { get; }

        bool IsSelected { get; set; }

        bool Indicator { get; set; }
    }

}
