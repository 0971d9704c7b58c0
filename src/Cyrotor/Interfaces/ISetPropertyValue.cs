/*
 * Contract for objects that accept a property value given by name.
 */
namespace Cyrotor.Interfaces
{
    public interface ISetPropertyValue
    {
        void SetPropertyValue(string propertyName, object value);
    }
}
