/*
 * Lets an object be asked to show all its properties through a supplied PropertyManager.
 */
namespace Console.Shared
{
    public interface IPropertiesRoot
    {
        void ShowAllProperties(PropertyManager pm);
    }
}
