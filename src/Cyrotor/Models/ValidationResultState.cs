/*
 * Two-value enum; its default, zero, is Add, and the other is Update.
 */
namespace Cyrotor.Models
{
    public enum ValidationResultState
    {
        Add = 0,
        Update = 1
    }
}
